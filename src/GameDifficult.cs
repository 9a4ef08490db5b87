/// <summary>
/// Difficulty levels; Normal is declared last, so its value is 3.
/// </summary>
public enum GameDifficult
{
    EASY,
    MEDIUM,
    HARD,
    Normal
}
