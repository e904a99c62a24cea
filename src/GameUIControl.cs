/*
 * Drives the in-game screen for a layout. Each frame, Update copies the timer, score, multiplier,
 * star count and remaining tile count from the cached GameControl into text fields and the
 * multiplier fill bar. The class also owns the player's charges of four tools (hint, bomb,
 * shuffle, add-time). Each press handler first has GameControl perform the action, then spends a
 * charge only if one is left. ShowMenu resets the panels when a layout opens, refreshes the
 * buttons, queues tutorial pages for certain levels and slides the lower panel in. Tutorial pages
 * are typed out one letter at a time by a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class GameUIControl : MonoBehaviour
{ 
    public Text multiplierText;
    public Text scoreText;
    public Text starsText;
    public Text timerText;
    public Text piecesText;
    public GameObject shufflePanel;
    public GameObject outOfTimePanel;

    /// <summary>
    /// Cached GameControl singleton, assigned in Start; Update and the handlers read it from then
    /// on.
    /// </summary>
    GameControl gc;

    /// <summary>
    /// Remaining tool charges. GiftMenu adds to them and ItemsMenu displays them. The press
    /// handlers decrement only while a count is above zero, so these handlers never drive a count
    /// negative.
    /// </summary>
    public int hints;
    public int bombs;
    public int shuffles;
    public int addTimes;

    public Button hintButton;
    public Button bombButton;
    public Button shuffleButton;
    public Button addTimeButton;

    public GameObject lowerPanel;
    public GameObject tutorialPanel;

    public Image multiplierFillImage;

    public GameObject earnedStar;
    
    public SkeletonGraphic tutorialCharacter;

    /// <summary>
    /// Resting position of the lower panel, captured in Start. ShowMenu places the panel 5 units
    /// below this point and tweens it back, so it must be recorded before any slide-in runs.
    /// </summary>
    Vector3 lowerPanelOrigPos;

    /// <summary>
    /// Pages not yet shown. ShowTutorial fills the list and removes the page it displays at once,
    /// so the list only ever holds unseen pages.
    /// </summary>
    public List<string> tutorialStrings = new List<string>();

    // Start is called before the first frame update
    void Start()
    {
        gc = GameControl.Instance;
        lowerPanelOrigPos = lowerPanel.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Skips the HUD refresh while this object or one of its parents is inactive.
        if (!gameObject.activeInHierarchy)
            return;
        // Cleared first so the timer reads blank on untimed layouts and once the countdown reaches
        // zero.
        timerText.text = string.Empty;
        if (gc.timerCountDown > 0) {
            // Example: 95.4 seconds gives minutes 1 and seconds 35, both floored: "01:35".
            float minutes = Mathf.Floor(gc.timerCountDown / 60);
            string minutesText = minutes.ToString("00");
            float seconds = Mathf.Floor(gc.timerCountDown % 60);
            string secondsText = seconds.ToString("00");
            timerText.text = string.Format("{0}:{1}", minutesText, secondsText);
        }
        multiplierText.text = "x" + gc.currentMultiplier.ToString();
        scoreText.text = gc.currentScore.ToString();
        starsText.text = gc.highestMultiplier.ToString();
        piecesText.text = "x" + gc.allTiles.Count.ToString();
        // The bar shows the share of decay time left; for example, a decay of 1.5 against a
        // maximum of 3 gives a half-full bar.
        multiplierFillImage.fillAmount = gc.multiplierDecay / gc.MaxMultiplierDecayTime();
    }
    
    /// <summary>
    /// Snaps the star back to its anchor point and full alpha so repeated calls restart the effect.
    /// It then flies to the stars counter over 0.7 s, fades out between 0.5 s and 0.7 s, and
    /// deactivates when the move completes.
    /// </summary>
    public void ShowEarnedStar() {
        earnedStar.GetComponent<RectTransform> ().anchoredPosition = Vector3.zero;
        earnedStar.SetActive(true);
        earnedStar.GetComponent<CanvasGroup>().alpha = 1;
        LeanTween.alphaCanvas(earnedStar.GetComponent<CanvasGroup>(), 0, 0.2f).setDelay(0.5f);
        LeanTween.move(earnedStar, starsText.transform.position, 0.7f).setEaseInOutSine().setOnComplete(()=> {
            earnedStar.SetActive(false);
        });
    }

    /// <summary>
    /// On the level that introduces a tool (4 hint, 5 shuffle, 9 bomb, 12 add-time), the button is
    /// enabled with zero charges and its label shows "*". Before that level the label is blank but
    /// the button still follows the charge count. Afterwards the label shows the real count. For
    /// example, level 3 with 2 hints gives an enabled button and an empty label.
    /// </summary>
    public void UpdateButtons() {
        hintButton.interactable = gc.currentLevel == 4? true : hints > 0;
        shuffleButton.interactable = gc.currentLevel == 5? true : shuffles > 0;
        bombButton.interactable = gc.currentLevel == 9? true : bombs > 0;
        // Add-time also needs a running countdown, so it stays disabled on untimed layouts.
        addTimeButton.interactable = (gc.currentLevel == 12? true : addTimes > 0) && gc.timerCountDown > 0;
        hintButton.transform.Find("CountText").GetComponent<Text>().text = gc.currentLevel < 4? string.Empty: gc.currentLevel == 4? "*" : hints.ToString();
        shuffleButton.transform.Find("CountText").GetComponent<Text>().text = gc.currentLevel < 5? string.Empty: gc.currentLevel == 5? "*" : shuffles.ToString();
        bombButton.transform.Find("CountText").GetComponent<Text>().text = gc.currentLevel < 9? string.Empty: gc.currentLevel == 9? "*" : bombs.ToString();
        addTimeButton.transform.Find("CountText").GetComponent<Text>().text = gc.currentLevel < 12? string.Empty: gc.currentLevel == 12? "*" : addTimes.ToString();
    }

    public void ShowMenu() {
        outOfTimePanel.SetActive(false);
        shufflePanel.SetActive(false);
        tutorialPanel.SetActive(false);
        earnedStar.SetActive(false);
        // The timer frame is shown only when the layout starts with time on the clock.
        timerText.transform.parent.gameObject.SetActive(gc.timerCountDown > 0);
        gc.gameCamera.backgroundColor = MenuControl.Instance.mainMenu.tablesMenu.currentTable.color;
        // The image just after the fill image in sibling order takes the table colour, so it
        // matches the camera background.
        multiplierFillImage.transform.parent.GetChild(multiplierFillImage.transform.GetSiblingIndex() + 1).GetComponent<Image>().color = gc.gameCamera.backgroundColor;
        UpdateButtons();
        // Only the listed level indexes get tutorial pages; every other level opens without one.
        if (gc.currentLevel == 0) {
            List<string> l = new List<string> ();
            l.Add("Hey there Chef! Welcome to Mahjong Cooking Tower!");
            l.Add("Let's get started by matching any two of the same tiles.");
            l.Add("Then keep going till you complete the layout!");
            ShowTutorial(l);
        }else if (gc.currentLevel == 1) {
            List<string> l = new List<string> ();
            l.Add("A Special tile can only be matched with another Special tile.");
            l.Add("Also, a Season tile only matches with another Season tile!");
            ShowTutorial(l);
        }else if (gc.currentLevel == 2) {
            List<string> l = new List<string> ();
            l.Add("Each time you make 3 matches in a short time you gain a higher score multiplier.");
            l.Add("You also earn stars by increasing your score multiplier!");
            ShowTutorial(l);
        }else if (gc.currentLevel == 4) {
            List<string> l = new List<string> ();
            l.Add("Look out for several Bird tiles you can set free!");
            l.Add("The Hint tool down the bottom, will highlight a potential match for you!");
            ShowTutorial(l);
        }else if (gc.currentLevel == 5) {
            List<string> l = new List<string> ();
            l.Add("The Shuffle tool will rearrange the tiles if you get stuck.");
            l.Add("You can try it now as many times as you like down the bottom!");
            ShowTutorial(l);
        }else if (gc.currentLevel == 9) {
            List<string> l = new List<string> ();
            l.Add("The Bomb tool will remove 3 pairs of tiles at random.");
            l.Add("You can try it now as many times as you like down the bottom!");
            ShowTutorial(l);
        }else if (gc.currentLevel == 11) {
            List<string> l = new List<string> ();
            l.Add("This time you have 90 seconds to complete the layout!");
            ShowTutorial(l);
        }else if (gc.currentLevel == 12) {
            List<string> l = new List<string> ();
            l.Add("The +30s tool will give you another 30s to complete the layout.");
            l.Add("You can try it now as many times as you like down the bottom!");
            ShowTutorial(l);
        }else if (gc.currentLevel == 17) {
            List<string> l = new List<string> ();
            l.Add("There are several Golden tiles to match on this one!");
            ShowTutorial(l);
        }
        // Starts 5 units below rest and eases up over 0.7 s.
        lowerPanel.transform.position = lowerPanelOrigPos + (Vector3.down * 5f);
        LeanTween.move(lowerPanel, lowerPanelOrigPos, 0.7f).setEaseOutSine();
    }

	/// <summary>
	/// GameControl gives the hint before the charge check. On level 4, where the button stays
	/// enabled, a player with no hints still gets one without spending a charge. With charges left,
	/// one is spent, the daily-mission and award counters rise, data is saved, the buttons refresh
	/// and an event tagged with the level is logged.
	/// </summary>
	public void HintButtonPressed() {
        GameControl.Instance.PlayerRequestsHint();
        if (hints > 0) {
            hints--;
            MenuControl.Instance.mainMenu.dailyMissionsMenu.hintsToday++;
            MenuControl.Instance.mainMenu.awardsMenu.hintsAward++;
            MenuControl.Instance.dataControl.SaveData();
            UpdateButtons ();
            MenuControl.Instance.LogEvent("HintUsed" + gc.currentLevel.ToString());
        }
    }

    /// <summary>
    /// Follows the same order as HintButtonPressed: GameControl removes pairs first, then a bomb
    /// charge is spent only if one remains.
    /// </summary>
    public void BombButtonPressed() {
        GameControl.Instance.Remove3Pairs();
        if (bombs > 0) {
            bombs--;
            MenuControl.Instance.mainMenu.dailyMissionsMenu.bombsToday++;
            MenuControl.Instance.mainMenu.awardsMenu.bombsAward++;
            MenuControl.Instance.dataControl.SaveData();
            UpdateButtons ();
            MenuControl.Instance.LogEvent("BombUsed" + gc.currentLevel.ToString());
        }
    }

    /// <summary>
    /// Same pattern: shuffle first, then a charge is spent only if any are left, which makes level
    /// 5 shuffles free when the count is zero.
    /// </summary>
    public void ShuffleButtonPressed() {
        GameControl.Instance.ShuffleNormalTiles();
        if (shuffles > 0) {
            shuffles--;
            MenuControl.Instance.mainMenu.dailyMissionsMenu.shufflesToday++;
            MenuControl.Instance.mainMenu.awardsMenu.shufflesAward++;
            MenuControl.Instance.dataControl.SaveData();
            UpdateButtons ();
            MenuControl.Instance.LogEvent("ShuffleUsed" + gc.currentLevel.ToString());
        }
    }

    /// <summary>
    /// Same pattern: time is added first, then a charge is spent only if any are left.
    /// </summary>
    public void AddTimeButtonPressed() {
        GameControl.Instance.AddTime();
        if (addTimes > 0) {
            addTimes--;
            MenuControl.Instance.mainMenu.dailyMissionsMenu.addTimesToday++;
            MenuControl.Instance.mainMenu.awardsMenu.addTimesAward++;
            MenuControl.Instance.dataControl.SaveData();
            UpdateButtons ();
            MenuControl.Instance.LogEvent("AddTimeUsed" + gc.currentLevel.ToString());
        }
    }

    /// <summary>
    /// Relies on the panel's hierarchy. Child 4 is the shuffle button and its child 1 is the count
    /// label. The button is disabled when no shuffles remain.
    /// </summary>
    public void ShowShufflePanel() {
        shufflePanel.gameObject.SetActive (true);
        shufflePanel.transform.GetChild (4).GetComponent<Button>().interactable = shuffles > 0;
        shufflePanel.transform.GetChild (4).GetChild (1).GetComponent<Text>().text = shuffles.ToString ();
        gc.PlaySound("TryAgain");
        MenuControl.Instance.LogEvent("OutOfMoves" + gc.currentLevel.ToString());
    }
    
    /// <summary>
    /// Uses the same child layout as the shuffle panel, but for add-time charges.
    /// </summary>
    public void ShowOutOfTimePanel() {
        outOfTimePanel.gameObject.SetActive (true);
        outOfTimePanel.transform.GetChild (4).GetComponent<Button>().interactable = addTimes > 0;
        outOfTimePanel.transform.GetChild (4).GetChild (1).GetComponent<Text>().text = addTimes.ToString ();
        gc.PlaySound("TryAgain");
        MenuControl.Instance.LogEvent("OutOfTime" + gc.currentLevel.ToString());
    }

	/// <summary>
	/// Closes the shuffle and tutorial panels before GameControl resets the layout.
	/// </summary>
	public void RestartGame() {
        shufflePanel.gameObject.SetActive (false);
        tutorialPanel.SetActive(false);
        GameControl.Instance.ResetLevel ();
        MenuControl.Instance.LogEvent("LayoutRestarted" + gc.currentLevel.ToString());
    }

    /// <summary>
    /// Closes both failure panels, then both controllers leave the game. MenuControl's leave resets
    /// the win streak and brings up the main menu.
    /// </summary>
    public void HomeButtonPressed() {
        shufflePanel.gameObject.SetActive (false);
        outOfTimePanel.gameObject.SetActive (false);
        GameControl.Instance.LeaveGame ();
        MenuControl.Instance.LeaveGame ();
        MenuControl.Instance.LogEvent("QuitLayout" + gc.currentLevel.ToString());
    }

    //Tutorial code
    public void ShowTutorial(string tutorialString) {
        // Wraps a single page so it goes through the list overload.
        List<string> l = new List<string>();
        l.Add(tutorialString);
        ShowTutorial(l);
    }

    /// <summary>
    /// Copies the given pages into the field, which the parameter shadows, then types the first one
    /// and drops it. The list needs at least one entry, since index 0 is read. Any running tween on
    /// the button is cancelled before it is pushed 1000 units right, so the button slides back
    /// after a 0.7 s delay. The open sound plays at 0.8 s.
    /// </summary>
    public void ShowTutorial(List<string> tutorialStrings) {
        this.tutorialStrings.Clear();
        this.tutorialStrings.AddRange(tutorialStrings);
        tutorialPanel.SetActive(true);
        WriteText(tutorialPanel.GetComponentInChildren<Text>(), tutorialStrings[0]);
        this.tutorialStrings.RemoveAt(0);
        var tutorialButton = tutorialPanel.GetComponentInChildren<Button>().gameObject;
        LeanTween.cancel(tutorialButton);
        tutorialButton.transform.localPosition += Vector3.right * 1000f;
        LeanTween.moveLocalX(tutorialButton, 0f, 0.3f).setEaseOutSine().setDelay(0.7f);
        GameControl.Instance.PlaySoundDelayed("MenuOpen", 0.8f);

        //Tutorial code
        StartTutorialSpeaker();
    }

    public void NextTutorialPage() {
        // Types the next page while any remain. Otherwise the button slides 1000 units right and
        // the panel deactivates when that tween completes. The button sound plays in both cases.
        if (tutorialStrings.Count > 0) {
            tutorialPanel.SetActive(true);
            WriteText(tutorialPanel.GetComponentInChildren<Text>(), tutorialStrings[0]);
            tutorialStrings.RemoveAt(0);
            
            //Tutorial code
            StartTutorialSpeaker();
        }else{
            var tutorialButton = tutorialPanel.GetComponentInChildren<Button>().gameObject;
            LeanTween.cancel(tutorialButton);
            LeanTween.moveLocalX(tutorialButton, 1000f, 0.3f).setEaseInSine().setOnComplete(()=> {
                tutorialPanel.SetActive(false);
            });
        }
        gc.PlaySound("ButtonPressed");
    }
    //This function makes the text look like it is being typed
    private void WriteText(Text textBox, string aMessage)
    {   
        // Stopping by name halts any page still being typed, so two coroutines never append to the
        // same box. This works because the coroutine is also started by its name string.
        StopCoroutine("TypeText");
        textComp = textBox;
        message = aMessage;
        textComp.text = ""; //Gets cleared so text can be rewritten

        StartCoroutine("TypeText");
    }
    /// <summary>
    /// State shared with TypeText: the text to type, the target box and the pause per letter in
    /// seconds.
    /// </summary>
    private string message;
    private Text textComp;
    private float letterPause = 0.02f;

    //A helper function that adds each letter one by one to the textbox
    IEnumerator TypeText()
    {
        // Each letter waits one frame plus letterPause. A 50-letter page therefore takes at least
        // 50 × 0.02 = 1 s, plus 50 frames.
        foreach (char letter in message.ToCharArray())
        {
            textComp.text += letter; //Adds letter to textbox
            yield return 0;
            yield return new WaitForSeconds(letterPause); //Waits certain amount to make it look like it has paused
        }
    }

    //Tutorial code
    void StartTutorialSpeaker() {
        // Each new page restarts the speech sound and the looping talk animation on track 0.
        GameControl.Instance.PlaySound("TutorialSpeech");
        tutorialCharacter.AnimationState.SetAnimation(0, "talk", true);
        // Switches back to idle 3 seconds after the latest page starts, whatever the length of the text.
        LeanTween.cancel(tutorialCharacter.gameObject);
        LeanTween.delayedCall(tutorialCharacter.gameObject, 3, ()=> {
            tutorialCharacter.AnimationState.SetAnimation(0, "idle", true);
        });
    }
}
