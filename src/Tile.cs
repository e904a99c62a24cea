using UnityEngine;

/// <summary>
/// One tile of a layout. templateTile is the prefab it was made from, and potentialPos the slot
/// that every freedom check reads.
/// </summary>
public class Tile : MonoBehaviour
{
    public TileType tileType;
    public Tile templateTile;
    public Vector3i potentialPos;
}
