/// <summary>
/// Callback type that takes one SkeletonRenderer and returns nothing.
/// </summary>
internal delegate void RendererCallback(Spine.Unity.SkeletonRenderer skeletonRenderer);
