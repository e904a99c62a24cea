/// <summary>
/// Normal tiles match by template, Flower, Season and Gold by type; Bird tiles never match.
/// </summary>
public enum TileType
{
    Normal,
    Flower,
    Season,
    Bird,
    Gold
}
