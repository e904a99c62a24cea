/*
 * Shows one dish of a tower level as a detail view and rebuilds a horizontal strip of all that
 * level's dishes around it. ShowDish sets the texts and buy button from three states (already
 * unlocked, next to unlock, locked), then starts PositionScroll to slide the strip onto the chosen
 * dish. PreviousDish and NextDish step through the level's dish list by calling ShowDish again.
 * BuyDish unlocks the current dish, plays a chain of tweens on its strip entry and ends by calling
 * ShowDish, which rebuilds the strip. The dish being shown is held in currentDish, which the
 * coroutine, the navigation and BuyDish all read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DishMenu : BasicMenu
{
    public Text coinsText;
    
    public Text restaurantNameText;
    public Text progressText;

    public Text itemDescriptionText;
    public GameObject sharePanel;

    public Button buyButton;

    public Dish currentDish;

    public List<Sprite> preparingDishSprite = new List<Sprite>();

    public Sprite lockedSprite;

    public Transform dishHolder;

    public GameObject dishContainerPrefab;

    public GameObject closeButton;
    public GameObject prevButton;
    public GameObject nextButton;

    /// <summary>
    /// With unlockOnly set, the close, previous and next buttons are hidden so the view stays on
    /// this dish.
    /// </summary>
    public void ShowDish(Dish dish, bool unlockOnly)
    {
        if (!gameObject.activeInHierarchy)
        {
            ShowMenu();
        }

        closeButton.SetActive(!unlockOnly);
        prevButton.SetActive(!unlockOnly);
        nextButton.SetActive(!unlockOnly);

        currentDish = dish;

        coinsText.text = MenuControl.Instance.coins.ToString();

        var towerLevel = dish.GetTowerLevel();
        restaurantNameText.text = towerLevel.levelName;
        // The position is the dish's 1-based index in its level over a fixed total of 5, so the
        // third dish reads "3 / 5" with the 3 in green.
        progressText.text = "<color=\"green\">" + (towerLevel.dishes.IndexOf(dish) + 1) + "</color> / 5";

        if (MenuControl.Instance.mainMenu.towerMenu.unlockedDishes.Contains(dish))
        {
            itemDescriptionText.text = dish.dishDescription;
            sharePanel.SetActive(true);
            buyButton.gameObject.SetActive(false);
        }
        else if (MenuControl.Instance.mainMenu.towerMenu.GetNextDishToUnlock() == dish)
        {
            if (dish.cost <= MenuControl.Instance.coins)
            {
                itemDescriptionText.text = "New dish prepared!";
            }
            else
            {
                itemDescriptionText.text = "Preparing your next dish!";
            }
            sharePanel.SetActive(false);
            buyButton.gameObject.SetActive(true);
            buyButton.GetComponentInChildren<Text>().text = dish.cost.ToString();
            // The button always shows the price, but can only be pressed once the player has
            // enough coins.
            buyButton.interactable = dish.cost <= MenuControl.Instance.coins;
        }
        else
        {
            itemDescriptionText.text = string.Empty;
            sharePanel.SetActive(false);
            buyButton.gameObject.SetActive(false);
        }


        // Every existing entry is destroyed and one is created per dish, so the strip always
        // matches the level's current unlock state.
        foreach (Transform t in dishHolder)
        {
            Destroy(t.gameObject);
        }
        foreach (var d in towerLevel.dishes)
        {
            var dishContainer = Instantiate(dishContainerPrefab, dishHolder);
            if (MenuControl.Instance.mainMenu.towerMenu.unlockedDishes.Contains(d))
            {
                // The second Image found in the container takes the dish sprite; the first is
                // hidden for every entry below.
                dishContainer.GetComponentsInChildren<Image>()[1].sprite = d.sprite;
                dishContainer.GetComponentInChildren<Text>().text = d.dishName;
                dishContainer.transform.GetChild(3).gameObject.SetActive(false);
            }
            else if (MenuControl.Instance.mainMenu.towerMenu.GetNextDishToUnlock() == d)
            {
                // Float division gives the share of the cost already saved: 30 coins against a
                // cost of 120 gives 0.25, shown as "25%". With more coins than the cost the label
                // stops at 100.
                var fill = (float)MenuControl.Instance.coins / d.cost;
                dishContainer.transform.GetChild(3).GetChild(0).GetComponent<Image>().fillAmount = fill;
                dishContainer.transform.GetChild(3).GetComponentInChildren<Text>().text = Mathf.Min(100, Mathf.FloorToInt(fill * 100)).ToString() + "%";
                dishContainer.GetComponentsInChildren<Image>()[1].gameObject.SetActive(false);
                dishContainer.GetComponentInChildren<Text>().text = "Cooking...";
            }
            else
            {
                dishContainer.transform.GetChild(3).gameObject.SetActive(false);
                dishContainer.GetComponentsInChildren<Image>()[1].sprite = lockedSprite;
                dishContainer.GetComponentInChildren<Text>().text = "Locked";
            }
            dishContainer.GetComponentsInChildren<Image>()[0].gameObject.SetActive(false);
        }

        StartCoroutine(PositionScroll());
    }

    private IEnumerator PositionScroll()
    {
        // Waiting to the end of the frame lets the destroyed containers go and the new ones take
        // their positions before an x offset is read from them.
        yield return new WaitForEndOfFrame();

        var towerLevel = currentDish.GetTowerLevel();
        var index = towerLevel.dishes.IndexOf(currentDish);
        var xPos = dishHolder.GetChild(index).GetComponent<RectTransform>().anchoredPosition.x;
        var fromVec3 = dishHolder.transform.localPosition;
        // The holder is moved to the target once only to learn the matching localPosition, then
        // put back and tweened there over 0.3 seconds. A dish at x 600 puts the holder at -600,
        // centring it.
        dishHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(-xPos, 0);
        var toVec3 = dishHolder.transform.localPosition;
        dishHolder.transform.localPosition = fromVec3;
        LeanTween.moveLocal(dishHolder.gameObject, toVec3, 0.3f).setEaseInOutSine();
    }

    public void PreviousDish()
    {
        var towerLevel = currentDish.GetComponentInParent<TowerLevel>();
        var index = towerLevel.dishes.IndexOf(currentDish);
        // Stepping past either end of the list does nothing, so there is no wrap-around.
        index--;
        if (index < 0)
        {
            return;
        }
        ShowDish(towerLevel.dishes[index], false);
    }

    public void NextDish()
    {
        var towerLevel = currentDish.GetComponentInParent<TowerLevel>();
        var index = towerLevel.dishes.IndexOf(currentDish);
        index++;
        if (index >= towerLevel.dishes.Count)
        {
            return;
        }
        ShowDish(towerLevel.dishes[index], false);
    }

    public void BuyDish()
    {
        if (MenuControl.Instance.coins >= currentDish.cost)
        {
            // Disabling the button first stops a second purchase while the animation runs.
            buyButton.interactable = false;
            GameControl.Instance.PlaySound("BuyDish");
            MenuControl.Instance.mainMenu.towerMenu.UnlockDish(currentDish);
            var towerLevel = currentDish.GetTowerLevel();
            var index = towerLevel.dishes.IndexOf(currentDish);
            var holder = dishHolder.GetChild(index);
            // The entry's third child image is scaled to zero, swapped for a random preparing
            // sprite, which needs at least one in preparingDishSprite, and scaled back.
            var image = holder.GetChild(2).GetComponent<Image>();
            image.gameObject.SetActive(true);
            holder.transform.GetChild(3).gameObject.SetActive(false);
            LeanTween.scale(image.gameObject, Vector3.zero, 0.2f).setEaseInSine().setOnComplete(() =>
            {
                image.sprite = preparingDishSprite[Random.Range(0, preparingDishSprite.Count)];
                var fillingImage = holder.GetChild(1).GetComponent<Image>();
                fillingImage.gameObject.SetActive(true);
                LeanTween.scale(image.gameObject, Vector3.one, 0.2f).setEaseOutBounce().setOnComplete(() =>
                {
                    // The fill drains from full to empty over 1.5 seconds, and the delay of 1.5 on
                    // the next tween makes the dish sprite swap start as the drain ends.
                    LeanTween.value(fillingImage.gameObject, (val) => { fillingImage.fillAmount = val; }, 1.0f, 0.0f, 1.5f).setOnComplete(() =>
                    {
                        fillingImage.gameObject.SetActive(false);
                    });

                    LeanTween.scale(image.gameObject, Vector3.zero, 0.2f).setEaseInSine().setDelay(1.5f).setOnComplete(() =>
                    {
                        image.sprite = currentDish.sprite;
                        LeanTween.scale(image.gameObject, Vector3.one, 0.2f).setEaseOutBounce().setOnComplete(() =>
                        {
                            // ShowDish destroys and rebuilds the strip, so the pulse looks the
                            // entry up again by the saved index instead of reusing holder; it
                            // scales to 1.2 and back once.
                            ShowDish(currentDish, false);
                            LeanTween.delayedCall(0.1f, () =>
                            {
                                var dishContainer = dishHolder.GetChild(index);
                                var dishImage = dishContainer.GetChild(2).GetComponent<Image>();
                                LeanTween.scale(dishImage.gameObject, Vector3.one * 1.2f, 0.35f).setEaseOutSine().setLoopPingPong(1);
                            });
                        });
                    });
                });
            });
        }
    }
}
