/// <summary>
/// Lists seven daily mission kinds, numbered zero to six in declaration order.
/// </summary>
public enum DailyMissionType
{
    Coins,
    Stars,
    Layouts,
    Shuffles,
    Bombs,
    Hints,
    AddTimes
}
