/// <summary>
/// Twelve kinds in declaration order; Auto comes first, so it is the zero default.
/// </summary>
internal enum TypeKind
{
    Auto,

    Menu,

    Main,

    Online,

    Dungeon,

    WorldMartial,

    DailyReward,

    House,

    Spaceship,

    Shop,

    Tutorial,

    Npc
}
