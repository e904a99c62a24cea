/*
 * Keeps per-day counters and shows three DailyMissionType missions, each with a description, a
 * progress count, a slider and a shared Collect button. ShowMenu runs CheckProgress, which resets
 * or refills the list, before RenderMissions draws it. CollectPressed removes one completed
 * mission, grants a reward and shows the menu again, so the third claim leads to a fresh set. A
 * countdown to local midnight is refreshed every frame. DataControl saves and restores the
 * counters and the list, storing missions as ints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Three distinct random daily missions. Their counters reset whenever the stored day-of-year
/// differs from today, and when all three are claimed.
/// </summary>
public class DailyMissionsMenu : BasicMenu
{
    //Saving
    public int coinsCollectedToday;
    public int starsCollectedToday;
    public int layoutsCompletedToday;
    public int shufflesToday;
    public int bombsToday;
    public int hintsToday;
    public int addTimesToday;
    public int dailyMissionsDayOfYear;
    /// <summary>
    /// AddMission only draws values not already present, so this list holds no duplicates. Its
    /// order sets the numbers 1 to 3 shown in RenderMissions.
    /// </summary>
    public List<DailyMissionType> currentMissions = new List<DailyMissionType>();

    public Button collectButton;
    public Transform missionHolder;
    public GameObject dailyMissionPrefab;
    public Text timeLeftTodayText;

    private void Update()
    {
        if(gameObject.activeInHierarchy)
        {
            // This is the time until the next local midnight. At 21:15:30 the span is 2:44:30,
            // shown as "02 : 44 : 30", and Hours stays below 24, so days are not shown.
            var tomorrow = DateTime.Now.AddDays(1).Date;
            var timeSpan = tomorrow - DateTime.Now;
            string timeFormated = string.Format("{0:D2} : {1:D2} : {2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            timeLeftTodayText.text = timeFormated;
        }
    }

    public void CheckProgress()
    {
        int todayDayOfYear = DateTime.Today.DayOfYear;
        // A new day, or a list emptied by claims, clears every counter and the mission list. The
        // block below then refills the list.
        if(dailyMissionsDayOfYear != todayDayOfYear || currentMissions.Count == 0)
        {
            dailyMissionsDayOfYear = todayDayOfYear;
            coinsCollectedToday = 0;
            starsCollectedToday = 0;
            layoutsCompletedToday = 0;
            shufflesToday = 0;
            bombsToday = 0;
            hintsToday = 0;
            addTimesToday = 0;
            MenuControl.Instance.dataControl.SaveData();
            currentMissions.Clear();
        }
        if(currentMissions.Count == 0)
        {
            // IsDailyMissionComplete handles seven mission types, so each of the three draws has
            // at least five candidates left.
            for (int i = 0; i < 3; i++)
            {
                AddMission();
            }
            // Persists the newly drawn missions so the same three come back after a restart.
            MenuControl.Instance.dataControl.SaveData();
        }
    }

    public override void ShowMenu()
    {
        // CheckProgress runs before rendering so that a new day or an emptied list is refilled
        // before anything is drawn.
        base.ShowMenu();
        CheckProgress();
        RenderMissions();
    }

    private void AddMission()
    {
        List<DailyMissionType> possibleMissions = new List<DailyMissionType>();
        foreach(DailyMissionType value in Enum.GetValues(typeof(DailyMissionType)))
        {
            if(!currentMissions.Contains(value))
            {
                possibleMissions.Add(value);
            }
        }
        // The int overload of Random.Range excludes its upper bound, so the result is always a
        // valid index into possibleMissions.
        int randomItem = UnityEngine.Random.Range(0, possibleMissions.Count);
        var chosenItem = possibleMissions[randomItem];
        currentMissions.Add(chosenItem);
    }

    private void RenderMissions()
    {
        foreach(Transform child in missionHolder)
        {
            Destroy(child.gameObject);
        }
        
        int index = 0;
        foreach(DailyMissionType mission in currentMissions)
        {
            var obj = Instantiate(dailyMissionPrefab, missionHolder);
            // Child 0 holds the number, child 1 the description and child 3 the count; the slider
            // is found anywhere below the entry.
            obj.transform.GetChild(0).GetComponentInChildren<Text>().text = (index+1).ToString();
            if(mission == DailyMissionType.Coins)
            {
                obj.transform.GetChild(1).GetComponent<Text>().text = "Get 40,000 coins";
                obj.transform.GetChild(3).GetComponent<Text>().text = coinsCollectedToday.ToString() + " / 40,000";
                // The float division gives the fill fraction, for example 10,000 coins gives 0.25.
                obj.GetComponentInChildren<Slider>().value = coinsCollectedToday / 40000f;
            }
            else if(mission == DailyMissionType.Stars)
            {
                obj.transform.GetChild(1).GetComponent<Text>().text = "Get 400 stars";
                obj.transform.GetChild(3).GetComponent<Text>().text = starsCollectedToday.ToString() + " / 400";
                obj.GetComponentInChildren<Slider>().value = starsCollectedToday / 400f;
            }
            else if(mission == DailyMissionType.Layouts)
            {
                obj.transform.GetChild(1).GetComponent<Text>().text = "Complete 15 layouts";
                obj.transform.GetChild(3).GetComponent<Text>().text = layoutsCompletedToday.ToString() + " / 15";
                obj.GetComponentInChildren<Slider>().value = layoutsCompletedToday / 15f;
            }
            else if(mission == DailyMissionType.Bombs)
            {
                obj.transform.GetChild(1).GetComponent<Text>().text = "Use 5 bombs";
                obj.transform.GetChild(3).GetComponent<Text>().text = bombsToday.ToString() + " / 5";
                obj.GetComponentInChildren<Slider>().value = bombsToday / 5f;
            }
            else if(mission == DailyMissionType.Shuffles)
            {
                obj.transform.GetChild(1).GetComponent<Text>().text = "Use 5 shuffles";
                obj.transform.GetChild(3).GetComponent<Text>().text = shufflesToday.ToString() + " / 5";
                obj.GetComponentInChildren<Slider>().value = shufflesToday / 5f;
            }
            else if(mission == DailyMissionType.Hints)
            {
                obj.transform.GetChild(1).GetComponent<Text>().text = "Use 5 hints";
                obj.transform.GetChild(3).GetComponent<Text>().text = hintsToday.ToString() + " / 5";
                obj.GetComponentInChildren<Slider>().value = hintsToday / 5f;
            }
            else if(mission == DailyMissionType.AddTimes)
            {
                obj.transform.GetChild(1).GetComponent<Text>().text = "Use 5 +30s";
                obj.transform.GetChild(3).GetComponent<Text>().text = addTimesToday.ToString() + " / 5";
                obj.GetComponentInChildren<Slider>().value = addTimesToday / 5f;
            }
            index++;
        }

        // Collect becomes clickable once at least one listed mission has reached its target.
        collectButton.interactable = IsAnyDailyMissionComplete();
    }

    /// <summary>
    /// The targets must match the texts in RenderMissions: 40,000 coins, 400 stars, 15 layouts and
    /// 5 of each power-up. Reaching the target exactly counts as complete, and a type without a
    /// branch returns false.
    /// </summary>
    public bool IsDailyMissionComplete(DailyMissionType missionType)
    {   
        if(missionType == DailyMissionType.Coins)
        {
            return coinsCollectedToday >= 40000;
        }
        else if(missionType == DailyMissionType.Stars)
        {
            return starsCollectedToday >= 400;
        }
        else if(missionType == DailyMissionType.Layouts)
        {
            return layoutsCompletedToday >= 15;
        }
        else if(missionType == DailyMissionType.Bombs)
        {
            return bombsToday >= 5;
        }
        else if(missionType == DailyMissionType.Shuffles)
        {
            return shufflesToday >= 5;
        }
        else if(missionType == DailyMissionType.Hints)
        {
            return hintsToday >= 5;
        }
        else if(missionType == DailyMissionType.AddTimes)
        {
            return addTimesToday >= 5;
        }
        return false;
    }

    /// <summary>
    /// Only the listed missions are checked, so a counter over its target for an unlisted type does
    /// not enable Collect.
    /// </summary>
    public bool IsAnyDailyMissionComplete()
    {
        foreach(var mission in currentMissions)
        {
            if(IsDailyMissionComplete(mission))
            {
                return true;
            }
        }   
        return false;
    }

    public void CollectPressed()
    {
        // Iterates over a copy so the list can be changed inside the loop. The break removes only
        // the first completed mission, so each press claims one.
        foreach(var mission in currentMissions.ToArray())
        {
            if(IsDailyMissionComplete(mission))
            {
                currentMissions.Remove(mission);
                break;
            }
        }
        // Each claim grants the same reward: RewardType.ThreePack with amount 3.
        MenuControl.Instance.mainMenu.giftMenu.GiveReward(RewardType.ThreePack, 3);
        // ShowMenu runs CheckProgress again. After the third claim the list is empty, so the
        // counters reset and three new missions are drawn.
        ShowMenu();
        MenuControl.Instance.LogEvent("DailyMissionClaimed");
    }
}
