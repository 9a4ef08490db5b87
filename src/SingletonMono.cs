using UnityEngine;

/// <summary>
/// A behaviour with one live instance in the loaded scenes. I finds it again once the cached one
/// is destroyed, as when its scene is unloaded.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T I
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
