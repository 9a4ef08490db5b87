using UnityEngine;

/// <summary>
/// The behaviour base that LoadUIView derives from; it adds nothing to MonoBehaviour.
/// </summary>
public class OldBehaviour : MonoBehaviour
{
}
