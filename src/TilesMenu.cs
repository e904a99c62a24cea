using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tile sets. The fields under Saving are copied in and out by DataControl.
/// </summary>
public class TilesMenu : BasicMenu
{
    public List<TileSet> allTileSets = new List<TileSet>();

    //Saving
    public List<TileSet> tileSetsUnlocked = new List<TileSet>();
    public TileSet currentTileSet;

    /// <summary>
    /// The highest bonus among the unlocked sets, 0 when none pays one.
    /// </summary>
    public int GetHighestBonusCoinsTileSet()
    {
        int highest = 0;
        foreach (var tileSet in tileSetsUnlocked)
        {
            highest = Mathf.Max(highest, tileSet.bonusCoins);
        }
        return highest;
    }

    public int GetHighestBonusStarsTileSet()
    {
        int highest = 0;
        foreach (var tileSet in tileSetsUnlocked)
        {
            highest = Mathf.Max(highest, tileSet.bonusStars);
        }
        return highest;
    }
}
