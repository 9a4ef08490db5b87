/// <summary>
/// Three mode choices; None is zero and the default value.
/// </summary>
internal enum ModeKind
{
    None,

    ManySkinnedMeshes,

    UseRender
}
