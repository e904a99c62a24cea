/*
 * Acts as the root of the menu screens and holds a reference to each submenu. Start loads saved
 * data, hides every submenu and shows the tower scrolled down. Every time the object is enabled, a
 * coroutine waits for the end of the frame, checks mission and dish progress, and asks the daily
 * login and gift menus to show. The gift menu hides itself within the same hour. ShowMenu and
 * HideMenu slide the whole menu vertically, pause or resume the game timer, and toggle the button
 * that brings the menu back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuControl : MonoBehaviour {

    public PauseMenuControl pauseMenu;
    public SettingsMenu settingsMenu;
    public StatsMenu statsMenu;
    public AwardsMenu awardsMenu;
    public DailyMissionsMenu dailyMissionsMenu;
    public TilesMenu tilesMenu;
    public CharactersMenu charactersMenu;
    public ItemsMenu itemsMenu;
    public SaleMenu saleMenu;
    public LuckyTilesMenu luckyTilesMenu;
    public TablesMenu tablesMenu;
    public TileDetailMenu tileDetailMenu;
    public CharacterDetailMenu characterDetailMenu;
    public TowerMenu towerMenu;
    public DishMenu dishMenu;
    public GiftMenu giftMenu;
    public DailyLoginMenu dailyLoginMenu;
    public GameCompleteMenu gameCompleteMenu;
    public GameObject showButton;

    private void OnEnable() {
        StartCoroutine(CheckTimedRewards());
    }

    IEnumerator CheckTimedRewards() {
        // Waiting until the end of the frame lets Start, and with it LoadData, run before these
        // checks on the first enable.
        yield return new WaitForEndOfFrame();
        MenuControl.Instance.mainMenu.dailyMissionsMenu.CheckProgress();
        MenuControl.Instance.CheckProgress();
        dailyLoginMenu.ShowMenu();
        giftMenu.ShowMenu();
    }

    void Start() {
        // Saved data is loaded before any submenu or the tower is drawn.
        MenuControl.Instance.dataControl.LoadData();
        HideAllSubMenus();
        towerMenu.ShowMenu();
        towerMenu.ScrollTowerDown(false);
        GameControl.Instance.PlayMusic(-1);
        MenuControl.Instance.LogEvent("bootup");
    }

    public void HideAllSubMenus() {
        pauseMenu.HideMenu();
        settingsMenu.HideMenu();
        statsMenu.HideMenu();
        awardsMenu.HideMenu();
        dailyMissionsMenu.HideMenu();
        tilesMenu.HideMenu();
        charactersMenu.HideMenu();
        itemsMenu.HideMenu();
        saleMenu.HideMenu();
        luckyTilesMenu.HideMenu();
        tablesMenu.HideMenu();
        tileDetailMenu.HideMenu();
        characterDetailMenu.HideMenu();
        dishMenu.HideMenu();
        gameCompleteMenu.HideMenu();
        giftMenu.HideMenu();
        dailyLoginMenu.HideMenu();
    }

    public void ShowMenu() {
        RectTransform rt = GetComponent<RectTransform>();
        // Slides in only when away from its rest position: it jumps to 1600 and eases to 0. If it
        // is already at 0, nothing moves.
        if (rt.anchoredPosition.y != 0) {
            rt.anchoredPosition = new Vector2(0, 1600f);
            LeanTween.moveLocalY(gameObject, 0f, 0.7f).setEaseInOutSine();
        }
        // Opening the menu pauses the countdown, and HideMenu resumes it.
        GameControl.Instance.PauseTimer();
        showButton.SetActive(false);
    }

    public void HideMenu() {
        RectTransform rt = GetComponent<RectTransform>();
        // Briefly sets the off-screen anchored position to read the matching local y. It then
        // snaps back to 0 and tweens to that local y.
        rt.anchoredPosition = new Vector2(0, 1600f);
        float yPos = transform.localPosition.y;
        rt.anchoredPosition = Vector2.zero;
        LeanTween.moveLocalY(gameObject, yPos, 0.7f).setEaseInOutSine();
        GameControl.Instance.ResumeTimer();
        showButton.SetActive(true);
    }

    public void PauseGame() {
        ShowMenu();
        pauseMenu.ShowMenu();
    }

    public void PlayNextLevel() {
        // Resets the layout, then hides the menu, which also resumes the timer.
        GameControl.Instance.ResetLevel();
        MenuControl.Instance.mainMenu.HideMenu();
    }
}
