/// <summary>
/// Subclass of CachedMonoBehaviour that declares no members of its own.
/// </summary>
public class ViewContainerObject : CachedMonoBehaviour
{
}
