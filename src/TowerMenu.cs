using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The restaurant tower: floors of dishes bought in order, and the characters standing on the open
/// floors. The fields under Saving are copied in and out by DataControl.
/// </summary>
public class TowerMenu : BasicMenu
{
    public List<TowerLevel> towerLevels = new List<TowerLevel>();
    public List<Character> characters = new List<Character>();
    public List<string> randomTalking = new List<string>();
    public List<string> randomTalkingChef = new List<string>();
    public GameObject speechBubblePrefab;
    public ScrollRect scrollRect;

    //Saving
    public List<Dish> unlockedDishes = new List<Dish>();
    public int towerLevelUnlocked;

    public override void ShowMenu()
    {
        base.ShowMenu();
        RenderTower();
    }

    /// <summary>
    /// The first locked dish in tower order, or null once every dish is unlocked.
    /// </summary>
    public Dish GetNextDishToUnlock()
    {
        foreach (var level in towerLevels)
        {
            foreach (var dish in level.dishes)
            {
                if (!unlockedDishes.Contains(dish))
                {
                    return dish;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Pays for the dish, which saves. Completing the dishes of the highest open floor opens the
    /// floor above it, with its characters.
    /// </summary>
    public void UnlockDish(Dish dish)
    {
        unlockedDishes.Add(dish);
        if (towerLevelUnlocked + 1 < towerLevels.Count && towerLevels[towerLevelUnlocked].dishes.TrueForAll(unlockedDishes.Contains))
        {
            towerLevelUnlocked++;
        }
        MenuControl.Instance.RemoveCoins(dish.cost);
        RenderTower();
    }

    /// <summary>
    /// Characters in the order of the characters list whose floor is open.
    /// </summary>
    public List<Character> GetUnlockedCharacters()
    {
        List<Character> unlocked = new List<Character>();
        foreach (var character in characters)
        {
            if (towerLevels.IndexOf(character.GetComponentInParent<TowerLevel>()) <= towerLevelUnlocked)
            {
                unlocked.Add(character);
            }
        }
        return unlocked;
    }

    public void RenderTower()
    {
        for (int i = 0; i < towerLevels.Count; i++)
        {
            towerLevels[i].gameObject.SetActive(i <= towerLevelUnlocked);
            foreach (var dish in towerLevels[i].dishes)
            {
                dish.GetComponent<Image>().sprite = unlockedDishes.Contains(dish) ? dish.sprite : MenuControl.Instance.mainMenu.dishMenu.lockedSprite;
            }
        }
    }

    /// <summary>
    /// The ground floor is at the bottom of the view.
    /// </summary>
    public void ScrollTowerDown(bool animate)
    {
        if (animate)
        {
            LeanTween.value(scrollRect.gameObject, (val) => { scrollRect.verticalNormalizedPosition = val; }, scrollRect.verticalNormalizedPosition, 0f, 0.7f).setEaseInOutSine();
        }
        else
        {
            scrollRect.verticalNormalizedPosition = 0f;
        }
    }
}
