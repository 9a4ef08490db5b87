/// <summary>
/// Callback type that takes one SkeletonRendererInstruction and returns nothing.
/// </summary>
internal delegate void InstructionCallback(Spine.Unity.SkeletonRendererInstruction instruction);
