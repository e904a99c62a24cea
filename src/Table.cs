using UnityEngine;

/// <summary>
/// A table the layouts are played on; its colour is the game camera's background.
/// </summary>
public class Table : MonoBehaviour
{
    public Color color;
}
