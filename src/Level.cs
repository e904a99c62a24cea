/*
 * Holds per-layout settings: tile counts by kind and a time limit.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    public int normalTiles;
    public int birdTiles;
    public int goldTiles;
    public int timeLimit;
}
