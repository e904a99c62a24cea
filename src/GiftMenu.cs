/*
 * Runs the hourly gift picker. ShowMenu opens only when the clock hour differs from the one last
 * stored. It then rolls four random rewards and fills rewardTypes and rewardAmounts in button
 * order. PlayerChoseOption records the picked index and locks the buttons. CollectPressed passes
 * the picked pair to GiveReward, which adds coins or stars through MenuControl, or tool charges on
 * GameUIControl, and shows the result panel. MenuControl.GameCompleted also calls GiveReward
 * directly, bypassing the roll.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GiftMenu : BasicMenu
{
    /// <summary>
    /// Index of the chosen button; it is read by CollectPressed against the parallel reward lists.
    /// </summary>
    public int currentIndex;
    public GameObject collectButton;
    
    public GameObject giftInnerPanel;
    public GameObject rewardInnerPanel;
    public Text rewardText;
    public Image rewardImage;
    /// <summary>
    /// Hour of day, 0 to 23, when the gift last opened. Only the hour is kept, so a last opening at
    /// 14 blocks every later opening during any hour 14, including on another day.
    /// </summary>
    public int lastGiftHour;
    /// <summary>
    /// Indexed by the integer value of RewardType. rewardTypes and rewardAmounts run parallel to
    /// the buttons list.
    /// </summary>
    public List<Sprite> rewardSprites = new List<Sprite>();
    public List<RewardType> rewardTypes = new List<RewardType>();
    public List<int> rewardAmounts = new List<int>();

    public List<Button> buttons = new List<Button>();

    public override void ShowMenu() {
        var hour = System.DateTime.Now.Hour;
        // Both tests together mean "hour differs". A new hour is stored and the menu proceeds; the
        // same hour hides it.
        if (lastGiftHour < hour || lastGiftHour > hour) {
            lastGiftHour = hour;
        }else{
            HideMenu();
            return;
        }
        base.ShowMenu();
        rewardTypes.Clear();
        rewardAmounts.Clear();
        collectButton.SetActive(false);
        giftInnerPanel.SetActive(true);
        rewardInnerPanel.SetActive(false);
        for (int i = 0; i < 4; i++) {
            // Picks one RewardType index uniformly. The same index selects the enum value and the
            // sprite.
            int rewardIndex = Random.Range(0, System.Enum.GetValues(typeof(RewardType)).Length);
            rewardTypes.Add((RewardType)rewardIndex);
            buttons[i].transform.localScale = Vector3.one * 0.7f;
            buttons[i].transform.GetChild(1).GetComponent<Image>().sprite = rewardSprites[rewardIndex];
            buttons[i].transform.GetChild(2).gameObject.SetActive(true);
            buttons[i].interactable = true;
            // Each index has two amounts with equal chance. Index 0 gives 500 or 1500, index 1
            // gives 3 or 6, and indexes 2 to 6 give 1 or 2.
            if (rewardIndex == 0) {
                int amount = Random.Range(0, 2) == 0 ? 500 : 1500;
                buttons[i].transform.GetChild(0).GetComponent<Text>().text = "x" + amount.ToString();
                rewardAmounts.Add(amount);
            }else if (rewardIndex == 1) {
                int amount = Random.Range(0, 2) == 0 ? 3 : 6;
                buttons[i].transform.GetChild(0).GetComponent<Text>().text = "x" + amount.ToString();
                rewardAmounts.Add(amount);
            }else if (rewardIndex == 2) {
                int amount = Random.Range(0, 2) == 0 ? 1 : 2;
                buttons[i].transform.GetChild(0).GetComponent<Text>().text = "x" + amount.ToString();
                rewardAmounts.Add(amount);
            }else if (rewardIndex == 3) {
                int amount = Random.Range(0, 2) == 0 ? 1 : 2;
                buttons[i].transform.GetChild(0).GetComponent<Text>().text = "x" + amount.ToString();
                rewardAmounts.Add(amount);
            }else if (rewardIndex == 4) {
                int amount = Random.Range(0, 2) == 0 ? 1 : 2;
                buttons[i].transform.GetChild(0).GetComponent<Text>().text = "x" + amount.ToString();
                rewardAmounts.Add(amount);
            }else if (rewardIndex == 5) {
                int amount = Random.Range(0, 2) == 0 ? 1 : 2;
                buttons[i].transform.GetChild(0).GetComponent<Text>().text = "x" + amount.ToString();
                rewardAmounts.Add(amount);
            }else if (rewardIndex == 6) {
                int amount = Random.Range(0, 2) == 0 ? 1 : 2;
                buttons[i].transform.GetChild(0).GetComponent<Text>().text = "x" + amount.ToString();
                rewardAmounts.Add(amount);
            }
        }
    }

    /// <summary>
    /// Disables every button so only one pick is possible. The chosen button bounces to 0.8 scale
    /// and the rest shrink to 0.6.
    /// </summary>
    public void PlayerChoseOption(int index) {
        currentIndex = index;
        collectButton.SetActive(true);
        for (int i = 0; i < 4; i++) {
            buttons[i].transform.GetChild(2).gameObject.SetActive(false);
            buttons[i].interactable = false;
            LeanTween.scale(buttons[i].gameObject, Vector3.one * (i == index? 0.8f : 0.6f), 0.7f).setEaseOutBounce();
        }
        GameControl.Instance.PlaySound("GiftChosen");
    }

    public void CollectPressed() {
        // Uses the index stored by PlayerChoseOption to read the matching type and amount.
        GiveReward(rewardTypes[currentIndex], rewardAmounts[currentIndex]);
    }

    /// <summary>
    /// Calls base.ShowMenu so the result panel appears even when called from GameCompleted. Coins
    /// and stars go through MenuControl, which saves and counts them toward daily missions. Tool
    /// charges are added directly and saved here. ThreePack adds the amount to bombs, shuffles and
    /// add-times, but not hints.
    /// </summary>
    public void GiveReward(RewardType rewardType, int amount) {
        base.ShowMenu();
        GameControl.Instance.PlaySound("GetReward");
        giftInnerPanel.SetActive(false);
        rewardInnerPanel.SetActive(true);
        rewardImage.sprite = rewardSprites[(int)rewardType];
        if (rewardType == RewardType.Coins) {
            MenuControl.Instance.AddCoins(amount);
            rewardText.text = amount.ToString() + " Coins";
        }else if (rewardType == RewardType.Stars) {
            MenuControl.Instance.AddStars(amount);
            rewardText.text = amount.ToString() + " Stars";
        }else if (rewardType == RewardType.Bomb) {
            MenuControl.Instance.gameUI.bombs += amount;
            MenuControl.Instance.dataControl.SaveData();
            rewardText.text = "Bomb x" + amount.ToString();
        }else if (rewardType == RewardType.Hint) {
            MenuControl.Instance.gameUI.hints += amount;
            MenuControl.Instance.dataControl.SaveData();
            rewardText.text = "Hint x" + amount.ToString();
        }else if (rewardType == RewardType.Shuffle) {
            MenuControl.Instance.gameUI.shuffles += amount;
            MenuControl.Instance.dataControl.SaveData();
            rewardText.text = "Shuffle x" + amount.ToString();
        }else if (rewardType == RewardType.AddTime) {
            MenuControl.Instance.gameUI.addTimes += amount;
            MenuControl.Instance.dataControl.SaveData();
            rewardText.text = "+30s x" + amount.ToString();
        } else if (rewardType == RewardType.ThreePack) {
            MenuControl.Instance.gameUI.bombs += amount;
            MenuControl.Instance.gameUI.shuffles += amount;
            MenuControl.Instance.gameUI.addTimes += amount;
            MenuControl.Instance.dataControl.SaveData();
            rewardText.text = "Bomb x" + amount.ToString() + "\nShuffle x" + amount.ToString() + "\n+30s x" + amount.ToString();
        }
    }
}
