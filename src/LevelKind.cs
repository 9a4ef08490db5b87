/// <summary>
/// Six level choices; None is zero and the default value.
/// </summary>
public enum LevelKind
{
    None,

    SystemMsg,

    Facebook,

    ItemInfo,

    ResultBattle,

    GetReward
}
