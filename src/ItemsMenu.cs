/*
 * Opening the menu shows the player's tool charges as read from GameUIControl at that moment; the
 * values are not refreshed while the menu stays open.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemsMenu : BasicMenu {

    public Text shuffleCounterText;
    public Text hintCounterText;
    public Text bombCounterText;
    public Text addTimeCounterText;

    public override void ShowMenu() {
        base.ShowMenu();
        shuffleCounterText.text = MenuControl.Instance.gameUI.shuffles.ToString();
        hintCounterText.text = MenuControl.Instance.gameUI.hints.ToString();
        bombCounterText.text = MenuControl.Instance.gameUI.bombs.ToString();
        addTimeCounterText.text = MenuControl.Instance.gameUI.addTimes.ToString();
    }

}
