/// <summary>
/// Nine result choices; None is zero and the default value.
/// </summary>
public enum ResultKind
{
    None,

    ThreeLineCasablanca,

    LinelineRagdoll,

    ThreeLineSide,

    LineOneBrakeBlue,

    MultiLineIndicator,

    Line2FlagSkew,

    Line2Flags,

    Line2Flipper
}
