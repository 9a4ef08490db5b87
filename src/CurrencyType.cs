public enum CurrencyType
{
    ZENI,
    /// <summary>
    /// Zeni under its other spelling.
    /// </summary>
    ZENIE = ZENI,
    DIAMOND,
    ADS
}
