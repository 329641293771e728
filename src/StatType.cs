/// <summary>
/// Kinds of stat value: STAT_INT is 0, STAT_FLOAT 1, STAT_AVGRATE 2.
/// </summary>
public enum StatType
{
    STAT_INT = 0,
    STAT_FLOAT,
    STAT_AVGRATE
}
