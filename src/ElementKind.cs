/// <summary>
/// Seventeen element choices; None is zero, the default for an unset field, and the others follow
/// declaration order.
/// </summary>
public enum ElementKind
{
    None,

    SpaceShip,

    Wsot,

    SuperServerB,

    IntenseCombat,

    Resist,

    TenkaichiBudokai,

    Legend,

    MonaCoins,

    Basic,

    RitualFierceFightingSoldiers,

    WeekelyReward,

    Dungeon,

    PlanetChangePopup,

    MeteorMeteors,

    SummonAvailablePopup,

    SummonsAvailablePopup
}
