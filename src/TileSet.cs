using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Faces for every tile. The sprite lists follow the order of GameControl's prefab lists, and the
/// bonuses are paid at the end of each layout while the set is unlocked.
/// </summary>
public class TileSet : MonoBehaviour
{
    public Sprite baseTileSprite;
    public List<Sprite> normalTileSprites = new List<Sprite>();
    public List<Sprite> flowerTileSprites = new List<Sprite>();
    public List<Sprite> seasonTileSprites = new List<Sprite>();
    public Sprite goldSprite;
    public Sprite birdSprite;

    public int bonusCoins;
    public int bonusStars;
}
