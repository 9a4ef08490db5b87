public enum GameMode
{
    SINGLE,
    VERSUS,
    SURVIVAL,
    TRANING,
    /// <summary>
    /// The single-player match under another name.
    /// </summary>
    PVE = SINGLE
}
