/// <summary>
/// Background music tracks: main, arcade, prepare, VERUS and battle.
/// </summary>
public enum MusicIndex
{
    MAIN,
    ARCADE,
    PREPARE,
    VERUS,
    BATTLE
}
