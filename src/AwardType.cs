/// <summary>
/// Lists seven award kinds; Tileset is first, so it is the default value.
/// </summary>
public enum AwardType
{
    Tileset,
    Streak,
    DailyLogin,
    Bomb,
    Hint,
    Shuffle,
    AddTime
}
