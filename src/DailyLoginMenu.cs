/*
 * Runs a daily-login streak over a 15-slot reward grid. ShowMenu compares the stored day of year
 * with today. The same day closes the menu, yesterday extends the streak and offers Collect, and
 * any other gap restarts the streak at zero with only Close offered. RenderGrid rebuilds the slots
 * and ticks the days already claimed, while CollectPressed redraws, grants the current day's
 * reward and logs it. DataControl saves and loads the two streak fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyLoginMenu : BasicMenu
{
    public Transform gridHolder;
    public GameObject dailyRewardPrefab;
    public GameObject collectButton;
    public GameObject closeButton;

    //Saving
    public int lastLoginDayOfYear;
    /// <summary>
    /// This counts consecutive days. ShowMenu raises it by one on a next-day visit and sets it to 0
    /// after a gap.
    /// </summary>
    public int currentLoginDays;
    /// <summary>
    /// Read at indexes 0 to 14 by RenderGrid and CollectPressed, so both lists need at least 15
    /// entries; rewardTypes values also index giftMenu.rewardSprites.
    /// </summary>
    public List<RewardType> rewardTypes = new List<RewardType>();
    public List<int> rewardAmounts = new List<int>();

    public override void ShowMenu()
    {
        collectButton.SetActive(true);
        closeButton.SetActive(false);

        int todayDayOfYear = DateTime.Today.DayOfYear;
        if(lastLoginDayOfYear == todayDayOfYear)
        {
            HideMenu();
            return;
        }
        else if(lastLoginDayOfYear == DateTime.Today.AddDays(-1).DayOfYear)
        {
            currentLoginDays++;
            lastLoginDayOfYear = todayDayOfYear;
        }
        else
        {
            // A gap of two or more days resets the streak, and no reward is offered for this
            // showing.
            currentLoginDays = 0;
            lastLoginDayOfYear = todayDayOfYear;
            MenuControl.Instance.dataControl.SaveData();
            collectButton.SetActive(false);
            closeButton.SetActive(true);
        }

        base.ShowMenu();
        // Draws the grid as it was before today's claim. With currentLoginDays 3, daysShown =
        // (3-1)%15+1-1 = 2, so days 1 and 2 are ticked and slot index 2 pulses. After a reset to
        // 0, C# gives (0-1)%15 = -1, so daysShown is -1 and nothing is ticked.
        RenderGrid(-1);
    }

    private void RenderGrid(int adjustment)
    {
        foreach(Transform child in gridHolder)
        {
            Destroy(child.gameObject);
        }

        // Days of the current 15-day round, so from day 16 the ticks start again with the rewards.
        int daysShown = (currentLoginDays - 1) % 15 + 1 + adjustment;
        for(int i=0; i < 15; i++)
        {
            var obj = Instantiate(dailyRewardPrefab, gridHolder);
            // Every fifth slot (days 5, 10 and 15) gets a distinct background colour.
            if((i + 1) % 5 == 0)
            {
                obj.GetComponent<Image>().color = new Color(64f/255f, 144f/255f, 144f/255f);
            }
            obj.transform.GetChild(0).GetComponent<Text>().text = (i + 1).ToString();
            obj.transform.GetChild(1).GetComponent<Text>().text = rewardAmounts[i].ToString();
            obj.transform.GetChild(2).GetComponent<Image>().sprite = MenuControl.Instance.mainMenu.giftMenu.rewardSprites[(int)rewardTypes[i]];
            // Child 3 is the claimed tick, shown for each slot before daysShown.
            obj.transform.GetChild(3).gameObject.SetActive(i < daysShown);

            // This only fires in the -1 render, where index daysShown is today's unticked slot.
            // Its reward icon then pulses for 5 ping-pong loops.
            if(i == daysShown && adjustment != 0)
            {
                LeanTween.scale(obj.transform.GetChild(2).gameObject, Vector3.one * 1.1f, 1f).setEaseOutSine().setLoopPingPong(5);
            }
        }
    }

    public void CollectPressed()
    {
        // Swaps Collect for Close so the reward is claimed once per showing. The redraw with
        // adjustment 0 then ticks today's slot.
        collectButton.SetActive(false);
        closeButton.SetActive(true);
        RenderGrid(0);
        GameControl.Instance.PlaySound("DailyReward");
        // After the increment, currentLoginDays counts from 1, so day n uses index n-1. For
        // example, the third consecutive day uses index 2. From day 16 the 15 rewards start again.
        MenuControl.Instance.mainMenu.giftMenu.GiveReward(rewardTypes[(currentLoginDays-1) % 15], rewardAmounts[(currentLoginDays-1) % 15]);
        MenuControl.Instance.LogEvent("DailyLoginClaimed" + currentLoginDays.ToString());
    }
}
