/*
 * Fills one award row for a single AwardType using the completion counts and usage counters held
 * by the parent AwardsMenu. Each award has tiers. The next target is (completions + 1) times a
 * step: 10 for streak and usage awards, 3 for daily login, 1 for tilesets. The star icons, title,
 * slider, progress text and claim button all derive from that target. For example, a Streak with 2
 * completions and a current streak of 12 has a target of 30, so the slider reads 0.4, the text
 * reads "12/30" and the button stays disabled. Pressing the button hands the claim back to
 * AwardsMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class Award : MonoBehaviour
{
    public AwardType awardType;
    public Text titleText;
    /// <summary>
    /// Found only inside RenderAward, so ButtonPressed depends on RenderAward having run first.
    /// </summary>
    AwardsMenu awardsMenu;
    public Transform starPanel;
    public Button collectButton;
    public Slider slider;
    public Text progressText;
    public void RenderAward(AwardType awardType)
    {
        awardsMenu = GetComponentInParent<AwardsMenu>();

        this.awardType = awardType;

        // The number of claimed tiers equals the number of stars to fill. Each star's first child
        // is the fill, shown when the star's sibling index is below the count; with 2 completions,
        // stars 0 and 1 are lit.
        int starsToColor = awardsMenu.awardCompletions[(int)awardType];
        foreach (Transform star in starPanel)
        {
            star.GetChild(0).gameObject.SetActive(star.GetSiblingIndex() < starsToColor);
        }

        // The button label shows the stars this tier pays, taken from AwardsMenu.StarsForAward.
        collectButton.GetComponentInChildren<Text>().text = awardsMenu.StarsForAward(awardType).ToString();

        if (awardType == AwardType.Tileset)
        {
            titleText.text = "Collect " + (awardsMenu.awardCompletions[(int)awardType] + 1) + " Tilesets";
            // Unlocked tilesets minus one are counted. For example, 4 unlocked and 2 completions
            // gives 3 >= 3, so the award can be claimed.
            collectButton.interactable = MenuControl.Instance.mainMenu.tilesMenu.tileSetsUnlocked.Count - 1 >= awardsMenu.awardCompletions[(int)awardType] + 1;
            // The float cast prevents integer division; 3 / 3f gives a full slider, and 1 / 3f
            // gives about 0.33.
            slider.value = (MenuControl.Instance.mainMenu.tilesMenu.tileSetsUnlocked.Count - 1) / (float)(awardsMenu.awardCompletions[(int)awardType] + 1);

            progressText.text = (MenuControl.Instance.mainMenu.tilesMenu.tileSetsUnlocked.Count - 1).ToString() + "/" + (awardsMenu.awardCompletions[(int)awardType] + 1).ToString();      
        }
        else if (awardType == AwardType.Streak)
        {
            titleText.text = "Complete " + (awardsMenu.awardCompletions[(int)awardType] + 1) * 10 + " layouts in a row";
            collectButton.interactable = MenuControl.Instance.currentStreak >= (awardsMenu.awardCompletions[(int)awardType] + 1) * 10;
            // Dividing by 10f keeps the fraction; an integer divide would stay 0 until the target
            // is reached.
            slider.value = MenuControl.Instance.currentStreak / ((awardsMenu.awardCompletions[(int)awardType] + 1) * 10f);

            progressText.text = MenuControl.Instance.currentStreak.ToString() + "/" + ((awardsMenu.awardCompletions[(int)awardType] + 1) * 10).ToString();  
        }
        else if (awardType == AwardType.DailyLogin)
        {
            titleText.text = "Play " + (awardsMenu.awardCompletions[(int)awardType] + 1) * 3 + " days in a row";
            // Daily login tiers go up in steps of 3 days. With 0 completions, 3 consecutive days
            // are needed.
            collectButton.interactable = MenuControl.Instance.mainMenu.dailyLoginMenu.currentLoginDays >= (awardsMenu.awardCompletions[(int)awardType] + 1) * 3;
            slider.value = MenuControl.Instance.mainMenu.dailyLoginMenu.currentLoginDays / ((awardsMenu.awardCompletions[(int)awardType] + 1) * 3f);

            progressText.text = MenuControl.Instance.mainMenu.dailyLoginMenu.currentLoginDays.ToString() + "/" + ((awardsMenu.awardCompletions[(int)awardType] + 1) * 3).ToString();  
        }
        else if (awardType == AwardType.Bomb)
        {
            titleText.text = "Use " + (awardsMenu.awardCompletions[(int)awardType] + 1) * 10 + " bombs";
            // The bomb, hint, shuffle and +30s counters are reset to 0 by AwardsMenu.AwardClaimed,
            // so each tier counts from zero. With 1 completion, 20 new bombs are needed.
            collectButton.interactable = awardsMenu.bombsAward >= (awardsMenu.awardCompletions[(int)awardType] + 1) * 10;
            slider.value = awardsMenu.bombsAward / ((awardsMenu.awardCompletions[(int)awardType] + 1) * 10f);

            progressText.text = awardsMenu.bombsAward.ToString() + "/" + ((awardsMenu.awardCompletions[(int)awardType] + 1) * 10).ToString();              
        }
        else if (awardType == AwardType.Hint)
        {
            titleText.text = "Use " + (awardsMenu.awardCompletions[(int)awardType] + 1) * 10 + " hints";
            collectButton.interactable = awardsMenu.hintsAward >= (awardsMenu.awardCompletions[(int)awardType] + 1) * 10;
            slider.value = awardsMenu.hintsAward / ((awardsMenu.awardCompletions[(int)awardType] + 1) * 10f);

            progressText.text = awardsMenu.hintsAward.ToString() + "/" + ((awardsMenu.awardCompletions[(int)awardType] + 1) * 10).ToString();  
        }
        else if (awardType == AwardType.Shuffle)
        {
            titleText.text = "Use " + (awardsMenu.awardCompletions[(int)awardType] + 1) * 10 + " shuffles";
            collectButton.interactable = awardsMenu.shufflesAward >= (awardsMenu.awardCompletions[(int)awardType] + 1) * 10;
            slider.value = awardsMenu.shufflesAward / ((awardsMenu.awardCompletions[(int)awardType] + 1) * 10f);

            progressText.text = awardsMenu.shufflesAward.ToString() + "/" + ((awardsMenu.awardCompletions[(int)awardType] + 1) * 10).ToString();  
        }
        else if (awardType == AwardType.AddTime)
        {
            titleText.text = "Use " + (awardsMenu.awardCompletions[(int)awardType] + 1) * 10 + " +30s";
            collectButton.interactable = awardsMenu.addTimesAward >= (awardsMenu.awardCompletions[(int)awardType] + 1) * 10;
            slider.value = awardsMenu.addTimesAward / ((awardsMenu.awardCompletions[(int)awardType] + 1) * 10f);

            progressText.text = awardsMenu.addTimesAward.ToString() + "/" + ((awardsMenu.awardCompletions[(int)awardType] + 1) * 10).ToString();  
        }


        // The green tint is applied only when the award can be claimed. Rows are new prefab
        // instances on each render, so other rows keep the prefab's color.
        if (collectButton.interactable)
        {
            //green
            collectButton.GetComponent<Image>().color = new Color(174f/255f, 217f/255f, 44f/255f);
        }

    }

    public void ButtonPressed()
    {
        // Claiming rebuilds the whole list, including this row.
        awardsMenu.AwardClaimed(awardType);
    }
}
