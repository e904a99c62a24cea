/*
 * Holds award progress and renders the awards list. ShowMenu pads the completion list to one entry
 * per AwardType and then rebuilds a row for each type. A claim resets the matching usage counter,
 * pays stars for the tier just finished, advances the tier and re-shows the menu so every row
 * shows its new target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AwardsMenu : BasicMenu
{
    public Text starsText;
    /// <summary>
    /// Indexed by the AwardType's int value; each entry counts the tiers already claimed for that
    /// type.
    /// </summary>
    public List<int> awardCompletions = new List<int>();

    public Transform awardsHolder;
    public Award awardPrefab;

    /// <summary>
    /// Usage counts since the last claim of the matching award; AwardClaimed sets them back to 0.
    /// </summary>
    public int shufflesAward = 0;
    public int bombsAward = 0;
    public int hintsAward = 0;
    public int addTimesAward = 0;

    public void CheckProgress()
    {
        if (awardCompletions.Count < System.Enum.GetValues(typeof(AwardType)).Length)
        {
            // Pads with zeros; for example, a saved list of 5 with 7 enum values gets 2 added,
            // then the data is saved.
            int difference = System.Enum.GetValues(typeof(AwardType)).Length - awardCompletions.Count;

            for (int i = 0; i < difference; i++)
            {
                awardCompletions.Add(0);
            }

            MenuControl.Instance.dataControl.SaveData();

        }
    }

    public override void ShowMenu()
    {
        base.ShowMenu();
        starsText.text = MenuControl.Instance.stars.ToString();
        CheckProgress();
        RenderList();
    }

    void RenderList()
    {
        // Unity destroys objects at the end of the frame, so old rows are removed while the new
        // ones are appended below.
        foreach (Transform award in awardsHolder)
        {
            Destroy(award.gameObject);
        }

        foreach (AwardType award in System.Enum.GetValues(typeof(AwardType)))
        {
            Award newAward = Instantiate(awardPrefab, awardsHolder);
            newAward.RenderAward(award);
        }
    }

    public void AwardClaimed(AwardType awardType)
    {
        if(awardType == AwardType.Bomb)
        {
            bombsAward = 0;
        }
        else if (awardType == AwardType.Hint)
        {
            hintsAward = 0;
        }
        else if (awardType == AwardType.Shuffle)
        {
            shufflesAward = 0;
        }
        else if (awardType == AwardType.AddTime)
        {
            addTimesAward = 0;
        }

        // Stars are read before the increment, so the payment matches the tier just finished. For
        // example, a Hint award with 1 completion pays 10, and its next tier would pay 15.
        int stars = StarsForAward(awardType);
        awardCompletions[(int)awardType]++;
        MenuControl.Instance.mainMenu.giftMenu.GiveReward(RewardType.Stars, stars);
        // Re-showing redraws the rows with their new targets and also replays the open sound and
        // animation.
        ShowMenu();
        MenuControl.Instance.LogEvent("AwardClaimed" + awardType.ToString());
    }

    public int StarsForAward(AwardType awardType)
    {
        int awardCount = awardCompletions[(int)awardType] + 1;

        if (awardType == AwardType.Tileset)
        {
            return 5 * awardCount;
        }
        else if (awardType == AwardType.Streak)
        {
            return 5 * awardCount;
        }
        else if (awardType == AwardType.DailyLogin)
        {
            // Daily login pays 10 stars per tier number; all the other types pay 5.
            return 10 * awardCount;
        }
        else if (awardType == AwardType.Bomb)
        {
            return 5 * awardCount;
        }
        else if (awardType == AwardType.Hint)
        {
            return 5 * awardCount;
        }
        else if (awardType == AwardType.Shuffle)
        {
            return 5 * awardCount;
        }
        else if (awardType == AwardType.AddTime)
        {
            return 5 * awardCount;
        }
        // Any type not listed pays nothing.
        return 0;
    }
}
