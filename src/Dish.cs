/*
 * A dish entry holding display data and a cost. Pressing it opens the dish menu for this dish.
 * GetTowerLevel returns the first tower level whose dish list contains it, or null if none does.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Dish : MonoBehaviour
{
    public string dishName;
    public string dishDescription;
    public Sprite sprite;
    public int cost;

    public void DishPressed()
    {
        MenuControl.Instance.mainMenu.dishMenu.ShowDish(this, false);
    }

    public TowerLevel GetTowerLevel()
    {
        foreach(var level in MenuControl.Instance.mainMenu.towerMenu.towerLevels)
        {
            if(level.dishes.Contains(this))
            {
                return level;
            }
        }
        return null;
    }
}
