/*
 * Persists all progress as one PlayerPrefs string under "SavedData". SaveData copies fields from
 * MenuControl, GameControl, GameUI and the menus into a new SaveProgress. JsonUtility turns that
 * into JSON, and StringUtil encrypts it with DES and encodes it as Base64. LoadData reverses the
 * chain, or builds first-run defaults when nothing is stored, and reads back every field SaveData
 * writes into the same place. Object references are stored as list positions, so the tower, table
 * and tile-set lists must keep their order between saves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;


/// <summary>
/// JsonUtility serializes this type's public fields, including its lists, which DataControl fills
/// per save.
/// </summary>
[System.Serializable]
public class SaveProgress
{
    public int currentStreak;
    public int coins;
    public int stars;
    public int currentLevel;

    //TowerMenu
    public int towerLevelUnlocked;

    //GameUI
    public int hints;
    public int bombs;
    public int shuffles;
    public int addTimes;

    //DishMenu
    public List<string> unlockedDishes = new List<string>();

    //TableMenu
    public List<int> tablesUnlocked = new List<int>(); //Will be given as indexes to access the tables in TableMenu.
    public int currentTable;

    //TileMenu
    public List<int> tileSetsUnlocked = new List<int>();
    public int currentTileSet;

    //DailyLogin
    public int lastLoginDayOfYear;
    public int currentLoginDays;

    //DailyGift
    public int lastGiftHour;

    //DailyMissions
    public int dailyMissionsDayOfYear;
    public int coinsCollectedToday;
    public int starsCollectedToday;
    public int layoutsCompletedToday;
    public int shufflesToday;
    public int bombsToday;
    public int hintsToday;
    public int addTimesToday;
    public List<int> currentMissions = new List<int>();

    //Awards
    public int shufflesAward;
    public int bombsAward;
    public int hintsAward;
    public int addTimesAward;
    public List<int> awardCompletions = new List<int>();

    //Settings
    public bool musicOn;
    public bool soundsOn;

    //StatsMenu
    public int layoutsCompleted;


    /// <summary>
    /// Only non-empty text is decrypted; empty text goes to JsonUtility unchanged. LoadData checks
    /// for empty before calling, so it always takes the decrypt path.
    /// </summary>
    public static SaveProgress CreateFromJSONString(string jsonString)
    {
        if(jsonString == string.Empty)
        {
            return JsonUtility.FromJson<SaveProgress>(jsonString);
        }
        else return JsonUtility.FromJson<SaveProgress>(StringUtil.Decrypt(jsonString));
    }

    //Convert to encrypted JSON
    public string SaveToString()
    {
        // The chain is JSON, then UTF-16 bytes, then DES, then Base64, and Decrypt undoes it in
        // reverse order.
        return StringUtil.Crypt(JsonUtility.ToJson(this));
    }
}

public static class StringUtil
{
    static byte[] key = System.Text.Encoding.ASCII.GetBytes("KEY_HERE");
    static byte[] iv = System.Text.Encoding.ASCII.GetBytes("IV__HERE");

    /// <summary>
    /// Each call creates a new DES instance with the fixed key and IV, so equal text always gives
    /// equal output. Encoding.Unicode produces UTF-16, and the final block is padded to whole
    /// 8-byte blocks. For example, 10 characters become 20 bytes, which pad to 24 bytes and then 32
    /// Base64 characters.
    /// </summary>
    public static string Crypt(this string text)
    {
        var algorithm = System.Security.Cryptography.DES.Create();
        var transform = algorithm.CreateEncryptor(key, iv);
        byte[] inputBytes = System.Text.Encoding.Unicode.GetBytes(text);
        byte[] outputBytes = transform.TransformFinalBlock(inputBytes, 0, inputBytes.Length);
        return System.Convert.ToBase64String(outputBytes);
    }

    /// <summary>
    /// This must use the same key, IV and encoding as Crypt. Invalid Base64 throws FormatException
    /// and bad padding throws CryptographicException, and either exception propagates to the
    /// caller.
    /// </summary>
    public static string Decrypt(this string text)
    {
        var algorithm = System.Security.Cryptography.DES.Create();
        var transform = algorithm.CreateDecryptor(key, iv);
        byte[] inputBytes = System.Convert.FromBase64String(text);
        byte[] outputBytes = transform.TransformFinalBlock(inputBytes, 0, inputBytes.Length);
        return System.Text.Encoding.Unicode.GetString(outputBytes);
    }
}

public class DataControl : MonoBehaviour
{
    /// <summary>
    /// Every saved or loaded value is reached through this reference.
    /// </summary>
    public MenuControl mc;

    public void SaveData()
    {
        // A fresh object per call means the lists start empty and nothing accumulates across
        // saves.
        SaveProgress saveProgress = new SaveProgress();
        
        //MenuControl
        saveProgress.currentStreak = mc.currentStreak;
        saveProgress.coins = mc.coins;
        saveProgress.stars = mc.stars;

        //GameControl
        saveProgress.currentLevel = mc.gc.currentLevel;

        //TowerMenu
        saveProgress.towerLevelUnlocked = mc.mainMenu.towerMenu.towerLevelUnlocked;

        //DishMenu
        for(int i=0; i < mc.mainMenu.towerMenu.towerLevels.Count; i++)
        {
            for(int j=0; j < mc.mainMenu.towerMenu.towerLevels[i].dishes.Count; j++)
            {
                var currentDish = mc.mainMenu.towerMenu.towerLevels[i].dishes[j];
                if(mc.mainMenu.towerMenu.unlockedDishes.Contains(currentDish))
                {
                    saveProgress.unlockedDishes.Add("L" + i.ToString() + "D" + j.ToString());
                }
            }
        }

        //GameUI
        saveProgress.hints = mc.gameUI.hints;
        saveProgress.bombs = mc.gameUI.bombs;
        saveProgress.shuffles = mc.gameUI.shuffles;
        saveProgress.addTimes = mc.gameUI.addTimes;

        //TablesMenu
        foreach (var table in mc.mainMenu.tablesMenu.tablesUnlocked)
        {
            // Each table is stored as its index in allTables, and LoadData indexes allTables with
            // that number.
            saveProgress.tablesUnlocked.Add(mc.mainMenu.tablesMenu.allTables.IndexOf(table));
        }
        saveProgress.currentTable = mc.mainMenu.tablesMenu.allTables.IndexOf(mc.mainMenu.tablesMenu.currentTable);

        //TilesMenu
        foreach (var tileSet in mc.mainMenu.tilesMenu.tileSetsUnlocked)
        {
            saveProgress.tileSetsUnlocked.Add(mc.mainMenu.tilesMenu.allTileSets.IndexOf(tileSet));
        }
        saveProgress.currentTileSet = mc.mainMenu.tilesMenu.allTileSets.IndexOf(mc.mainMenu.tilesMenu.currentTileSet);

        //DailyLoginMenu
        saveProgress.lastLoginDayOfYear = mc.mainMenu.dailyLoginMenu.lastLoginDayOfYear;
        saveProgress.currentLoginDays = mc.mainMenu.dailyLoginMenu.currentLoginDays;

        //DailyGiftMenu
        saveProgress.lastGiftHour = mc.mainMenu.giftMenu.lastGiftHour;

        //DailyMissionsMenu
        saveProgress.dailyMissionsDayOfYear = mc.mainMenu.dailyMissionsMenu.dailyMissionsDayOfYear;
        saveProgress.coinsCollectedToday = mc.mainMenu.dailyMissionsMenu.coinsCollectedToday;
        saveProgress.starsCollectedToday = mc.mainMenu.dailyMissionsMenu.starsCollectedToday;
        saveProgress.layoutsCompletedToday = mc.mainMenu.dailyMissionsMenu.layoutsCompletedToday;
        saveProgress.shufflesToday = mc.mainMenu.dailyMissionsMenu.shufflesToday;
        saveProgress.bombsToday = mc.mainMenu.dailyMissionsMenu.bombsToday;
        saveProgress.hintsToday = mc.mainMenu.dailyMissionsMenu.hintsToday;
        saveProgress.addTimesToday = mc.mainMenu.dailyMissionsMenu.addTimesToday;
        foreach(var mission in mc.mainMenu.dailyMissionsMenu.currentMissions)
        {
            // Each mission is stored as its enum's integer value. LoadData casts it back, so
            // renumbering the enum changes which missions load.
            saveProgress.currentMissions.Add((int)mission);
        }

        //AwardsMenu
        saveProgress.shufflesAward = mc.mainMenu.awardsMenu.shufflesAward;
        saveProgress.bombsAward = mc.mainMenu.awardsMenu.bombsAward;
        saveProgress.hintsAward = mc.mainMenu.awardsMenu.hintsAward;
        saveProgress.addTimesAward = mc.mainMenu.awardsMenu.addTimesAward;
        foreach(var awardCompletion in mc.mainMenu.awardsMenu.awardCompletions)
        {
            saveProgress.awardCompletions.Add(awardCompletion);
        }

        //SettingsMenu
        saveProgress.musicOn = mc.mainMenu.settingsMenu.musicOn;
        saveProgress.soundsOn = mc.mainMenu.settingsMenu.soundsOn;

        //StatsMenu
        saveProgress.layoutsCompleted = mc.mainMenu.statsMenu.layoutsCompleted;

        // This overwrites the single save key. PlayerPrefs writes to disk on PlayerPrefs.Save or
        // on quitting the application.
        PlayerPrefs.SetString("SavedData", saveProgress.SaveToString());
    }

    public void LoadData()
    {
        SaveProgress savedData;
        // GetString returns "" for a missing key, so an empty string means no save exists yet.
        if(PlayerPrefs.GetString("SavedData") != string.Empty)
        {
            savedData = SaveProgress.CreateFromJSONString(PlayerPrefs.GetString("SavedData"));
        }
        else
        {
            // On first run, table 0 and tile set 0 are unlocked and sound and music are on. With
            // lastLoginDayOfYear set to today, the daily login menu closes itself on day one. The
            // mission list is still empty, so CheckProgress draws three missions on first show.
            savedData = new SaveProgress();
            savedData.tablesUnlocked.Add(0);
            savedData.tileSetsUnlocked.Add(0);
            savedData.lastLoginDayOfYear = DateTime.Today.DayOfYear;
            savedData.dailyMissionsDayOfYear = DateTime.Today.DayOfYear;
            savedData.lastGiftHour = DateTime.Now.Hour;
            savedData.musicOn = true;
            savedData.soundsOn = true;
        }

        //MenuControl
        mc.currentStreak = savedData.currentStreak;
        mc.coins = savedData.coins;
        mc.stars = savedData.stars;

        //GameControl
        mc.gc.currentLevel = savedData.currentLevel;

        //TowerMenu
        mc.mainMenu.towerMenu.towerLevelUnlocked = savedData.towerLevelUnlocked;

        //DishMenu
        for(int i=0; i < mc.mainMenu.towerMenu.towerLevels.Count; i++)
        {
            for(int j=0; j < mc.mainMenu.towerMenu.towerLevels[i].dishes.Count; j++)
            {
                var currentDish = mc.mainMenu.towerMenu.towerLevels[i].dishes[j];
                var savedString = "L" + i.ToString() + "D" + j.ToString();
                if(savedData.unlockedDishes.Contains(savedString))
                {
                    mc.mainMenu.towerMenu.unlockedDishes.Add(currentDish);
                }
            }
        }

        //GameUI
        mc.gameUI.hints = savedData.hints;
        mc.gameUI.bombs = savedData.bombs;
        mc.gameUI.shuffles = savedData.shuffles;
        mc.gameUI.addTimes = savedData.addTimes;

        //TablesMenu
        foreach (var savedTable in savedData.tablesUnlocked)
        {
            // A saved index outside allTables throws here, so allTables must keep its length and
            // order between sessions.
            mc.mainMenu.tablesMenu.tablesUnlocked.Add(mc.mainMenu.tablesMenu.allTables[savedTable]);
        }
        // The default save has currentTable 0, so allTables needs at least one entry; the same
        // holds for allTileSets below.
        mc.mainMenu.tablesMenu.currentTable = mc.mainMenu.tablesMenu.allTables[savedData.currentTable];

        //TilesMenu
        foreach (var savedTileSet in savedData.tileSetsUnlocked)
        {
            mc.mainMenu.tilesMenu.tileSetsUnlocked.Add(mc.mainMenu.tilesMenu.allTileSets[savedTileSet]);
        }
        mc.mainMenu.tilesMenu.currentTileSet = mc.mainMenu.tilesMenu.allTileSets[savedData.currentTileSet];

        //DailyLoginMenu
        mc.mainMenu.dailyLoginMenu.lastLoginDayOfYear = savedData.lastLoginDayOfYear;
        mc.mainMenu.dailyLoginMenu.currentLoginDays = savedData.currentLoginDays;

        //DailyGiftMenu
        mc.mainMenu.giftMenu.lastGiftHour = savedData.lastGiftHour;

        //DailyMissionsMenu
        mc.mainMenu.dailyMissionsMenu.dailyMissionsDayOfYear = savedData.dailyMissionsDayOfYear;
        mc.mainMenu.dailyMissionsMenu.coinsCollectedToday = savedData.coinsCollectedToday;
        mc.mainMenu.dailyMissionsMenu.starsCollectedToday = savedData.starsCollectedToday;
        mc.mainMenu.dailyMissionsMenu.layoutsCompletedToday = savedData.layoutsCompletedToday;
        mc.mainMenu.dailyMissionsMenu.shufflesToday = savedData.shufflesToday;
        mc.mainMenu.dailyMissionsMenu.bombsToday = savedData.bombsToday;
        mc.mainMenu.dailyMissionsMenu.hintsToday = savedData.hintsToday;
        mc.mainMenu.dailyMissionsMenu.addTimesToday = savedData.addTimesToday;
        foreach(var savedMission in savedData.currentMissions)
        {
            // Casts each saved int back to its mission type, keeping the order the missions had
            // when saved.
            mc.mainMenu.dailyMissionsMenu.currentMissions.Add(((DailyMissionType)savedMission));
        }

        //AwardsMenu
        mc.mainMenu.awardsMenu.shufflesAward = savedData.shufflesAward;
        mc.mainMenu.awardsMenu.bombsAward = savedData.bombsAward;
        mc.mainMenu.awardsMenu.hintsAward = savedData.hintsAward;
        mc.mainMenu.awardsMenu.addTimesAward = savedData.addTimesAward;
        foreach(var savedAward in savedData.awardCompletions)
        {
            mc.mainMenu.awardsMenu.awardCompletions.Add(savedAward);
        }

        //SettingsMenu
        mc.mainMenu.settingsMenu.musicOn = savedData.musicOn;
        mc.mainMenu.settingsMenu.soundsOn = savedData.soundsOn;

        //StatsMenu
        mc.mainMenu.statsMenu.layoutsCompleted = savedData.layoutsCompleted;
    }
}
