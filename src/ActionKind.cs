/// <summary>
/// Three action choices; None is zero and the default value.
/// </summary>
public enum ActionKind
{
    None,

    Video,

    Local
}
