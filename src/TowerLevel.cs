using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One floor of the tower. Its dishes and characters are its children.
/// </summary>
public class TowerLevel : MonoBehaviour
{
    public string levelName;
    public List<Dish> dishes = new List<Dish>();
}
