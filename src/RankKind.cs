/// <summary>
/// Five outcomes numbered from Lose at zero to Max at four.
/// </summary>
public enum RankKind
{
    Lose,

    Win,

    ContinueBattle,

    EndBattle,

    Max
}
