/*
 * Acts as the singleton set in Awake and keeps the coin, star and win-streak totals. Each change
 * to coins or stars saves at once, and additions also count toward daily missions. GameCompleted
 * shows the completion screens, grants the rewards tied to tool-introduction levels, advances
 * currentLevel and saves. LogEvent forwards to Firebase Analytics unless testMode is set.
 * ScreenShare captures the screen to a PNG and hands it to the native share sheet.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Firebase.Analytics;
using UnityEngine;

public class MenuControl : MonoBehaviour
{
    public bool testMode;
    public GameControl gc;
    public GameUIControl gameUI;
    public MainMenuControl mainMenu;
    public DataControl dataControl;
    /// <summary>
    /// Assigned in Awake, so scripts that read it in Start or later find it set.
    /// </summary>
    public static MenuControl Instance;

    public int coins;
    public int stars;
    public int currentStreak;
    void Awake() {
        Instance = this;
    }

    public void AddCoins(int coinsToAdd) {
        coins += coinsToAdd;
        Instance.mainMenu.dailyMissionsMenu.coinsCollectedToday += coinsToAdd;
        dataControl.SaveData();
    }

    public void RemoveCoins(int coinsToRemove) {
        // Only additions count toward daily missions; removals just change the total and save.
        coins -= coinsToRemove;
        dataControl.SaveData();
    }

    public void AddStars(int starsToAdd) {
        stars += starsToAdd;
        Instance.mainMenu.dailyMissionsMenu.starsCollectedToday += starsToAdd;
        dataControl.SaveData();
    }

    public void RemoveStars(int starsToRemove) {
        stars -= starsToRemove;
        dataControl.SaveData();
    }

    public void LeaveGame() {
        // Leaving a layout early resets the win streak to zero.
        currentStreak = 0;
        mainMenu.towerMenu.RenderTower();
        dataControl.SaveData();
        mainMenu.ShowMenu();
    }

    public void GameCompleted() {
        // The rewards check the just-finished level before currentLevel is incremented. For
        // example, finishing level 4 grants 4 shuffles, moves currentLevel to 5 and logs
        // "LayoutCompleted4".
        gc.gameState = GameState.Menu;
        currentStreak++;
        mainMenu.HideAllSubMenus();
        mainMenu.ShowMenu();
        mainMenu.gameCompleteMenu.CompleteGame();
        mainMenu.towerMenu.RenderTower();
        if (gc.currentLevel == 4) {
            mainMenu.giftMenu.GiveReward(RewardType.Shuffle, 4);
        }
        if (gc.currentLevel == 5) {
            mainMenu.giftMenu.GiveReward(RewardType.Hint, 4);
        }
        if (gc.currentLevel == 9) {
            mainMenu.giftMenu.GiveReward(RewardType.Bomb, 4);
        }
        if (gc.currentLevel == 12) {
            mainMenu.giftMenu.GiveReward(RewardType.AddTime, 3);
        }
        mainMenu.statsMenu.layoutsCompleted++;
        gc.currentLevel++;
        Instance.mainMenu.dailyMissionsMenu.layoutsCompletedToday++;
        dataControl.SaveData();
        // Random.Range on integers excludes the upper bound, so the sound suffix is 1 to 5.
        GameControl.Instance.PlaySound("WinGame" + Random.Range(1, 6).ToString());
        LogEvent("LayoutCompleted" + (gc.currentLevel - 1).ToString());
    }

    public void CheckProgress() {
        Dish d = mainMenu.towerMenu.GetNextDishToUnlock();
        // The dish may be null. It is shown only when the player can afford it.
        if (d && d.cost <= coins) {
            mainMenu.dishMenu.ShowDish(d, true);
        }
    }

    public void LogEvent(string eventString) {
        if (!testMode)
            FirebaseAnalytics.LogEvent(eventString.Replace(" ", "_"));
    }

    /**Sharing **/
    public void ShareScreenShot() {
        StartCoroutine(ScreenShare());
    }

    IEnumerator ScreenShare() {
        // Waits for the end of the frame so the rendered frame is complete before ReadPixels
        // copies it.
        yield return new WaitForEndOfFrame();
        var ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();
        // The same temporary path is overwritten on each share. The texture is destroyed once
        // encoded, since only the file is passed on.
        string filePath = Path.Combine(Application.temporaryCachePath, "sharedimg.png");
        File.WriteAllBytes(filePath, ss.EncodeToPNG());
        Destroy(ss);
        new NativeShare().AddFile(filePath, null).SetSubject("Mahjong Cooking Tower").SetText("Take a look at what I found!").Share();
    }
}
