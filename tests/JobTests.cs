/*
 * Tests each job of the game end to end. The GameTest constructor gives every test a fresh scene
 * on an empty save, and the test drives it through Press, Tap, Play and Player.Wait, then checks
 * game fields, the text Screen returns, the log and the decoded save. Player.Wait lets game time
 * pass, so typed text, clocks and delayed payouts reach their next state. To test a change to the
 * save, a test sets fields, calls SaveData and calls Start again, which clears the player loop and
 * rebuilds the scene from the stored data. Tests run one at a time because the static scene lists,
 * PlayerPrefs.folder and the console are shared.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of the game, played through the host's scene and commands.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// A fresh save starts on the first table with only the first tile set, and with both audio
    /// switches on.
    /// </summary>
    [Fact]
    public void StartLoadsTheSaveHidesTheMenusDrawsTheTowerAndOffersWhatIsDue()
    {
        Assert.Equal(Menu.tablesMenu.allTables[0], Menu.tablesMenu.currentTable);
        Assert.Equal(new[] { Menu.tilesMenu.allTileSets[0] }, Menu.tilesMenu.tileSetsUnlocked);
        Assert.True(Menu.settingsMenu.musicOn && Menu.settingsMenu.soundsOn);
        Assert.Equal(DateTime.Today.DayOfYear, Menu.dailyMissionsMenu.dailyMissionsDayOfYear);
        // Every listed sub-menu must start hidden; each menu's name is its failure message.
        BasicMenu[] subMenus = { Menu.pauseMenu, Menu.settingsMenu, Menu.statsMenu, Menu.awardsMenu, Menu.dailyMissionsMenu, Menu.tilesMenu, Menu.charactersMenu, Menu.itemsMenu,
            Menu.saleMenu, Menu.luckyTilesMenu, Menu.tablesMenu, Menu.tileDetailMenu, Menu.characterDetailMenu, Menu.dishMenu, Menu.gameCompleteMenu, Menu.giftMenu, Menu.dailyLoginMenu };
        Assert.All(subMenus, m => Assert.False(m.gameObject.activeSelf, m.name));
        Assert.True(Menu.towerMenu.towerLevels[0].gameObject.activeSelf);
        Assert.False(Menu.towerMenu.towerLevels[1].gameObject.activeSelf);
        Assert.Contains("[Ramen] <Locked>", Screen);
        // 0 is the bottom of the tower's scroll, where floor 0 is shown.
        Assert.Equal(0f, Menu.towerMenu.scrollRect.verticalNormalizedPosition);
        Assert.True(Gc.musicSource.isPlaying);
        Assert.Equal(Gc.musicClips[0], Gc.musicSource.clip);
        // The game writes to standard error, which the base class redirects into log.
        Assert.Contains("Analytics event: bootup", log.ToString());
        Assert.Equal(3, Menu.dailyMissionsMenu.currentMissions.Count);

        // The 150 coins are more than the 100 that the dish test shows the first dish costs, so
        // the restart offers that dish.
        Mc.coins = 150;
        Menu.dailyLoginMenu.lastLoginDayOfYear = DateTime.Today.DayOfYear - 1;
        // (Hour + 1) % 24 is never the current hour, e.g. 23 gives 0, so the stored gift hour
        // always differs from now and a gift is due.
        Menu.giftMenu.lastGiftHour = (DateTime.Now.Hour + 1) % 24;
        Mc.dataControl.SaveData();
        // Start rebuilds the scene, so the checks below see what SaveData stored, not the live
        // fields set above.
        Start();
        Assert.Equal(Menu.towerMenu.towerLevels[0].dishes[0], Menu.dishMenu.currentDish);
        Assert.True(Menu.dishMenu.gameObject.activeSelf);
        Assert.True(Menu.dailyLoginMenu.gameObject.activeSelf);
        Assert.True(Menu.giftMenu.gameObject.activeSelf);
    }

    [Fact]
    public void PlayFillsTheLayoutFramesItAndRunsTheClock()
    {
        Play(0);
        // Layout 0 holds 8 tiles, 4 of them free; IsFree reads that a tile's third overlay child
        // is hidden.
        Assert.Equal(8, Gc.allTiles.Count);
        Assert.All(Gc.allTiles, t => Assert.StartsWith("Classic Dot", t.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite.name));
        Assert.Equal(4, Gc.allTiles.Count(IsFree));
        Assert.Equal(Menu.tablesMenu.currentTable.color, Gc.gameCamera.backgroundColor);
        // Compared after rounding to 3 decimals.
        Assert.Equal(5.25f, Gc.gameCamera.orthographicSize, 3);
        // During play the main menu's anchored y is 1600; the pause test expects the same after
        // Resume.
        Assert.Equal(1600f, Menu.GetComponent<RectTransform>().anchoredPosition.y);
        string screen = Screen;
        Assert.Contains("Score: 0", screen);
        Assert.Contains("Multiplier: x1", screen);
        Assert.Contains("Pieces: x8", screen);
        // Layout 0 has no countdown, and the hint starts disabled.
        Assert.Contains("[Hint] (disabled)", screen);
        Assert.DoesNotContain("Timer:", screen);
        float clock = Gc.timerCountUp;
        Player.Wait(1f);
        // The count-up clock must grow by the waited second, compared after rounding to one
        // decimal.
        Assert.Equal(clock + 1f, Gc.timerCountUp, 1);

        // With the collider under the layout's second child disabled, the reset layout has 5 free
        // tiles instead of 4, so which tiles are free follows the layout's colliders.
        Gc.levels[0].transform.GetChild(1).GetComponent<Collider>().enabled = false;
        Gc.ResetLevel();
        Player.Wait(2f);
        Assert.Equal(5, Gc.allTiles.Count(IsFree));
    }

    [Fact]
    public void TutorialTypesItsPagesAndHoldsPlayUntilClosed()
    {
        Press("Play");
        Player.Wait(0.5f);
        Text page = Hud.tutorialPanel.GetComponentInChildren<Text>();
        // Half a second in, the first page is still being typed, so only 1 to 20 characters show.
        Assert.InRange(page.text.Length, 1, 20);
        // A tap on a free tile while the tutorial is open selects nothing and the clock stays at
        // 0.
        Tap(Gc.allTiles.FindIndex(IsFree));
        Assert.Null(Gc.selectedTile);
        Assert.Equal(0f, Gc.timerCountUp);
        Player.Wait(3f);
        Assert.StartsWith("Hey there Chef!", page.text);
        Press("Next");
        Player.Wait(3.5f);
        Assert.Equal("Let's get started by matching any two of the same tiles.", page.text);
        Press("Next");
        Press("Next");
        Player.Wait(0.5f);
        Assert.False(Hud.tutorialPanel.activeSelf);

        // Levels whose reset opens the tutorial; every other level from 0 to 17 must leave it
        // closed.
        int[] tutorialLevels = { 0, 1, 2, 4, 5, 9, 11, 12, 17 };
        for (int level = 0; level <= 17; level++)
        {
            Gc.currentLevel = level;
            Gc.ResetLevel();
            Assert.Equal(tutorialLevels.Contains(level), Hud.tutorialPanel.activeSelf);
        }
    }

    [Fact]
    public void MatchingAFreePairRemovesItForItsScore()
    {
        Play(0);
        // One matched pair: 8 tiles become 6 and the score goes from 0 to 10.
        MatchFreePair();
        Assert.Equal(6, Gc.allTiles.Count);
        Assert.Equal(10, Gc.currentScore);
        Assert.Contains("Pieces: x6", Screen);
    }

    [Fact]
    public void TimedLayoutCountsDownAndOffersMoreTimeAtZero()
    {
        // One add-time item in stock, so AddTimeNow can be used when the clock runs out.
        Hud.addTimes = 1;
        Play(4);
        // "01:2" matches any start from 01:20 to 01:29.
        Assert.Contains("Timer: 01:2", Screen);
        // 59.7 s less one frame shows as 00:59, so the shown seconds are the whole seconds left,
        // not rounded up.
        Gc.timerCountDown = 59.7f;
        Player.Wait(Player.FrameTime);
        Assert.Contains("Timer: 00:59", Screen);
        // Waiting the time left plus 0.1 s runs the countdown out.
        Player.Wait(Gc.timerCountDown + 0.1f);
        string screen = Screen;
        Assert.Contains("Out of time!", screen);
        Assert.Contains("[TimeRestart]", screen);
        Assert.Contains("[TimeHome]", screen);
        Press("AddTimeNow");
        Assert.False(Hud.outOfTimePanel.activeSelf);
        Assert.Equal(0, Hud.addTimes);
        // The added time is about 30 s; the range allows for the frames already run since.
        Assert.InRange(Gc.timerCountDown, 29f, 30f);
    }

    [Fact]
    public void ItemsUseTheirStockCountForMissionsAndAwardsAndAreSaved()
    {
        // Two of each item, so each can be used once with 1 left to show.
        Hud.hints = Hud.bombs = Hud.shuffles = Hud.addTimes = 2;
        Play(5);
        Press("Hint");
        // A hint selects a tile and turns on that tile's fourth overlay child.
        Assert.True(Gc.selectedTile.transform.GetChild(0).GetChild(3).gameObject.activeSelf);
        Press("Bomb");
        Assert.Equal(10, Gc.allTiles.Count);
        Press("Shuffle");
        Press("AddTime");
        // Each single use must show alike in the stock, today's missions, the awards and the save.
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { Hud.hints, Hud.bombs, Hud.shuffles, Hud.addTimes });
        DailyMissionsMenu missions = Menu.dailyMissionsMenu;
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { missions.hintsToday, missions.bombsToday, missions.shufflesToday, missions.addTimesToday });
        AwardsMenu awards = Menu.awardsMenu;
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { awards.hintsAward, awards.bombsAward, awards.shufflesAward, awards.addTimesAward });
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { Saved.hints, Saved.bombs, Saved.shuffles, Saved.addTimes });
        Assert.Contains("CountText: 1", Screen);
    }

    [Fact]
    public void CompletingALayoutPaysTheBonusesCountsItAndShowsTheAdEveryFifth()
    {
        // Four layouts done before, so clearing this one makes the fifth, which shows the
        // interstitial ad.
        Menu.statsMenu.layoutsCompleted = 4;
        Play(0);
        ClearBoard();
        Assert.True(Menu.gameCompleteMenu.gameObject.activeSelf);
        // Worked: with a clock of 20 s the time bonus is 180 - 20 = 160, and the prize is the
        // score + 160 + 10 streak + 10 tile-set + 50 unlocked-tile-set coins.
        int timeBonus = 180 - Mathf.RoundToInt(Gc.timerCountUp);
        int prize = Gc.currentScore + timeBonus + 10 + 10 + 50;
        string screen = Screen;
        Assert.Contains("TimeBonus: " + timeBonus, screen);
        Assert.Contains("StreakBonus: 10", screen);
        Assert.Contains("TilesetBonusCoins: 10", screen);
        Assert.Contains("TilesetBonusStars: 1", screen);
        Assert.Contains("TilesetsUnlockedBonusCoins: 50", screen);
        // Right after the board clears, TotalCoins still shows only the score and OK is disabled;
        // after 5 s it has counted up to the full prize.
        Assert.Contains("TotalCoins: " + Gc.currentScore, screen);
        Assert.Contains("[OK] (disabled)", screen);
        Assert.Equal(prize, Mc.coins);
        // Stars are the highest multiplier plus the 1 tile-set star.
        Assert.Equal(Gc.highestMultiplier + 1, Mc.stars);
        // The streak becomes 1, the level moves on to 1 and the completed count reaches 5, and the
        // save holds the same.
        Assert.Equal((1, 1, 5), (Mc.currentStreak, Gc.currentLevel, Menu.statsMenu.layoutsCompleted));
        Assert.Equal((1, 1, prize), (Saved.currentStreak, Saved.currentLevel, Saved.coins));
        Player.Wait(5f);
        Assert.Contains("TotalCoins: " + prize, Screen);
        Press("OK");
        Assert.False(Menu.gameCompleteMenu.gameObject.activeSelf);
        Assert.True(Menu.dishMenu.gameObject.activeSelf);
        Assert.Contains("Interstitial ad shown", log.ToString());
    }

    [Fact]
    public void VideoPaysThePrizeAgainOnce()
    {
        Play(0);
        ClearBoard();
        int prize = Menu.gameCompleteMenu.currentCoinPrize;
        Player.Wait(0.1f);
        Press("Video");
        // The video pays the prize a second time; the repeat press finds the button disabled and
        // the coins stay at twice the prize.
        Assert.Equal(2 * prize, Mc.coins);
        Assert.Contains("Reward: " + prize + " Coins", Screen);
        Assert.Equal("Video is disabled", Player.Press("Video"));
        Assert.Equal(2 * prize, Mc.coins);
    }

    [Fact]
    public void PauseStopsTheClockAndRestartOrHomeLeaveTheLayout()
    {
        // A streak of 3 is set so that PauseHome can be seen resetting it to 0.
        Mc.currentStreak = 3;
        Play(2);
        MatchFreePair();
        Press("Menu");
        Player.Wait(1f);
        // Read after the pause menu has opened; the next waited second must leave it unchanged.
        float clock = Gc.timerCountUp;
        Assert.True(Menu.pauseMenu.gameObject.activeSelf);
        Player.Wait(1f);
        Assert.Equal(clock, Gc.timerCountUp);
        Press("Resume");
        Player.Wait(1f);
        // Resume puts the main menu back at its play position of 1600 and lets the clock run
        // again.
        Assert.Equal(1600f, Menu.GetComponent<RectTransform>().anchoredPosition.y);
        Assert.True(Gc.timerCountUp > clock);
        Press("Menu");
        Player.Wait(1f);
        Press("PauseRestart");
        // Restart rebuilds layout 2 in full, 12 tiles, and zeroes the score, undoing the earlier
        // match.
        Assert.Equal((12, 0), (Gc.allTiles.Count, Gc.currentScore));
        Player.Wait(1f);
        Press("Menu");
        Player.Wait(1f);
        Press("PauseHome");
        Assert.Equal(0, Mc.currentStreak);
        Assert.Equal(GameState.Menu, Gc.gameState);
        Assert.Contains("[Play]", Screen);
        Assert.False(Menu.pauseMenu.gameObject.activeSelf);
    }

    [Fact]
    public void NextDayOfLoginRaisesTheStreakAndCollectPaysThatDay()
    {
        // AddDays(-1) gives yesterday's day of year even on 1 January; with 2 days already logged,
        // today is day 3.
        Menu.dailyLoginMenu.lastLoginDayOfYear = DateTime.Today.AddDays(-1).DayOfYear;
        Menu.dailyLoginMenu.currentLoginDays = 2;
        Mc.dataControl.SaveData();
        Start();
        Assert.Equal(3, Menu.dailyLoginMenu.currentLoginDays);
        // The grid has 15 days, and only the 2 days before today show a tick.
        Assert.Equal(15, Menu.dailyLoginMenu.gridHolder.childCount);
        Assert.Equal(2, Screen.Split('\n').Count(l => l.Contains("Claimed: <Tick>")));
        Press("LoginCollect");
        // Day 3 pays 3 stars, starting from 0.
        Assert.Equal(3, Mc.stars);
        Assert.Contains("Reward: 3 Stars", Screen);
        Assert.Contains("[CloseLogin]", Screen);

        Menu.dailyLoginMenu.lastLoginDayOfYear = DateTime.Today.AddDays(-1).DayOfYear;
        // After 15 days the next collect pays 100 coins and leaves a single tick, so the count has
        // started over at the first day.
        Menu.dailyLoginMenu.currentLoginDays = 15;
        Menu.dailyLoginMenu.ShowMenu();
        Press("LoginCollect");
        Assert.Contains("Reward: 100 Coins", Screen);
        Assert.Equal(1, Screen.Split('\n').Count(l => l.Contains("Claimed: <Tick>")));
    }

    [Fact]
    public void GiftOfTheHourShowsFourCoveredGiftsAndPaysThePickedOne()
    {
        Menu.giftMenu.lastGiftHour = (DateTime.Now.Hour + 1) % 24;
        Mc.dataControl.SaveData();
        Start();
        // Four covered gifts and no amounts until one is picked.
        Assert.Equal(4, Screen.Split('\n').Count(l => l.Contains("Cover: <Gift box>")));
        Assert.DoesNotContain("Amount:", Screen);
        // Gift2 is index 1 in rewardTypes and rewardAmounts.
        Press("Gift2");
        Assert.Contains("Amount: x" + Menu.giftMenu.rewardAmounts[1], Screen);
        int[] before = Stock();
        Press("GiftCollect");
        int[] after = Stock();
        RewardType type = Menu.giftMenu.rewardTypes[1];
        int amount = Menu.giftMenu.rewardAmounts[1];
        // A ThreePack is checked by its bomb count; any other type indexes Stock by its enum
        // value.
        int index = type == RewardType.ThreePack ? (int)RewardType.Bomb : (int)type;
        Assert.Equal(before[index] + amount, after[index]);
        Assert.False(Menu.giftMenu.giftInnerPanel.activeSelf);
    }

    /// <summary>
    /// The order must follow RewardType's values: coins 0, stars 1, bombs 2, hints 3, shuffles 4,
    /// add-times 5.
    /// </summary>
    static int[] Stock() => new[] { Mc.coins, Mc.stars, Hud.bombs, Hud.hints, Hud.shuffles, Hud.addTimes };

    [Fact]
    public void DailyMissionsShowThreeAndCollectClaimsACompleteOne()
    {
        Press("Missions");
        DailyMissionsMenu missions = Menu.dailyMissionsMenu;
        Assert.Equal(3, missions.currentMissions.Distinct().Count());
        // Time left until the missions change, as hh : mm : ss.
        Assert.Matches(@"TimeLeft: \d\d : \d\d : \d\d", Screen);
        Assert.Contains("[MissionsCollect] (disabled)", Screen);
        // Counts high enough that each mission shown is complete.
        missions.coinsCollectedToday = 40000;
        missions.starsCollectedToday = 400;
        missions.layoutsCompletedToday = 15;
        missions.shufflesToday = missions.bombsToday = missions.hintsToday = missions.addTimesToday = 5;
        // Closing and reopening refreshes the menu, which enables Collect.
        Press("CloseMissions");
        Press("Missions");
        DailyMissionType first = missions.currentMissions[0];
        Press("MissionsCollect");
        // Collecting claims the first mission and takes it off the list.
        Assert.Equal(2, missions.currentMissions.Count);
        Assert.DoesNotContain(first, missions.currentMissions);
        Assert.Equal(new[] { 3, 3, 3, 0 }, new[] { Hud.bombs, Hud.shuffles, Hud.addTimes, Hud.hints });
        Assert.DoesNotContain("Hint", Menu.giftMenu.rewardText.text);
        Press("MissionsCollect");
        Press("MissionsCollect");
        // After all three are claimed the list holds 3 again, none complete yet, so Collect is
        // disabled.
        Assert.Equal(3, missions.currentMissions.Count);
        Assert.Contains("[MissionsCollect] (disabled)", Screen);
    }

    [Fact]
    public void AwardsShowSevenGoalsAndAMetOneIsClaimedForStars()
    {
        // A streak of 10 meets the streak award's first goal of 10.
        Mc.currentStreak = 10;
        Press("Awards");
        Player.Wait(0.1f);
        Assert.Equal(7, Menu.awardsMenu.awardsHolder.childCount);
        Assert.Contains("Progress: 10/10", Screen);
        // Claim 1 belongs to an award not met here; Claim 2 is the streak's and pays 5 stars.
        Assert.Equal("Claim is disabled", Player.Press("Claim", 1));
        Press("Claim", 2);
        Assert.Equal(5, Mc.stars);
        Assert.Equal(1, Menu.awardsMenu.awardCompletions[(int)AwardType.Streak]);
        Player.Wait(0.1f);
        // The streak award's next goal is 20.
        Assert.Contains("Title: Complete 20 layouts in a row", Screen);
    }

    [Fact]
    public void ItemsMenuShowsTheStock()
    {
        // Distinct counts show that each line reads its own item.
        Hud.hints = 1;
        Hud.bombs = 2;
        Hud.shuffles = 3;
        Hud.addTimes = 4;
        Press("Items");
        string screen = Screen;
        Assert.Contains("Hints: 1", screen);
        Assert.Contains("Bombs: 2", screen);
        Assert.Contains("Shuffles: 3", screen);
        Assert.Contains("AddTimes: 4", screen);
    }

    [Fact]
    public void CharactersShowInTheGalleryInTheirDetailAndTalkInTheTower()
    {
        Press("Characters");
        Player.Wait(0.1f);
        string screen = Screen;
        // A fresh save knows 3 of the 6 characters; the other 3 show as ???.
        Assert.Contains("Progress: 3 / 6", screen);
        Assert.Contains("Name: Mrs. Lee", screen);
        Assert.Equal(3, screen.Split('\n').Count(l => l.Contains("Name: ???")));
        // The fourth character cannot be opened; the second is Sam.
        Assert.Equal("Open is disabled", Player.Press("Open", 4));
        Press("Open", 2);
        Player.Wait(0.1f);
        Assert.False(Menu.charactersMenu.gameObject.activeSelf);
        Assert.Equal("Sam", Menu.characterDetailMenu.characterName.text);
        Press("CharacterNext");
        Press("CharacterNext");
        Assert.Equal("Mrs. Lee", Menu.characterDetailMenu.characterName.text);
        Press("CharacterPrev");
        Assert.Equal("Sam", Menu.characterDetailMenu.characterName.text);
        Press("CloseCharacter");

        // Pressing Chef Rosa in the tower shows a line, which is gone after 5 s.
        Press("Chef Rosa");
        Assert.Contains("Says: ", Screen);
        Player.Wait(5f);
        Assert.DoesNotContain("Says: ", Screen);
    }

    [Fact]
    public void DishesShowTheirFloorAndTheNextIsBoughtAndShared()
    {
        Press("Dumplings");
        Assert.Contains("Restaurant: Noodle Bar", Screen);
        // Dumplings is on the Noodle Bar floor and has no Buy button.
        Assert.False(Menu.dishMenu.buyButton.gameObject.activeSelf);
        Press("DishPrev");
        Assert.Contains("Description: Preparing your next dish!", Screen);
        Assert.Contains("[Buy] (disabled)", Screen);
        Press("CloseDish");
        // 150 coins pay for Ramen at 100, leaving 50; the 3 s wait lets the purchase finish.
        Mc.AddCoins(150);
        Press("Ramen");
        Press("Buy");
        Player.Wait(3f);
        Assert.Equal(50, Mc.coins);
        Assert.Contains(Menu.towerMenu.towerLevels[0].dishes[0], Menu.towerMenu.unlockedDishes);
        Assert.Contains("Description: A deep bowl of broth and noodles.", Screen);
        Assert.Contains("[Ramen] <Ramen>", Screen);
        Press("Share");
        Assert.Contains("Share: " + Path.Combine(Path.GetTempPath(), "sharedimg.png"), log.ToString());
        // The shared file begins with the PNG signature bytes 137, 'P', 'N', 'G'.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(Path.Combine(Path.GetTempPath(), "sharedimg.png")).Take(4));
    }

    [Fact]
    public void EveryChangeIsSavedEncryptedAndTheNextStartContinuesIt()
    {
        Mc.AddCoins(250);
        // The stored string never contains "coins", so it is not plain JSON, yet Saved decodes it
        // to 250.
        Assert.DoesNotContain("coins", PlayerPrefs.GetString("SavedData"));
        Assert.Equal(250, Saved.coins);
        // The restart loads the 250 coins from the save.
        Start();
        Assert.Equal(250, Mc.coins);
    }

    [Fact]
    public void MusicPlaysInTurnAndSoundsPlayByNameWhileOn()
    {
        Assert.Equal(Gc.musicClips[0], Gc.musicSource.clip);
        Player.Wait(90f);
        // After 90 s the second clip plays, so the clips play in turn.
        Assert.Equal(Gc.musicClips[1], Gc.musicSource.clip);
        Assert.True(Gc.musicSource.isPlaying);
        Gc.PlaySound("Combo");
        // Each sound is an AudioSource on a child of GameControl named after the sound.
        Assert.True(Gc.transform.Find("Combo").GetComponent<AudioSource>().isPlaying);
        // With both switches off, neither a sound nor the music plays.
        Menu.settingsMenu.soundsOn = false;
        Menu.settingsMenu.musicOn = false;
        Gc.PlaySound("Hint");
        Assert.False(Gc.transform.Find("Hint").GetComponent<AudioSource>().isPlaying);
        Gc.PlayMusic();
        Assert.False(Gc.musicSource.isPlaying);
    }

    [Fact]
    public void PlainMenusOpenAndClose()
    {
        // Each menu opens by its name and closes by Close plus the name; Screen lists an open menu
        // as its name plus "Menu:".
        foreach (string name in new[] { "Settings", "Stats", "Tiles", "Tables", "Sale", "LuckyTiles" })
        {
            Press(name);
            Assert.Contains(name + "Menu:", Screen);
            Press("Close" + name);
            Assert.DoesNotContain(name + "Menu:", Screen);
        }
        Press("Tiles");
        Press("TileDetail");
        Assert.True(Menu.tileDetailMenu.gameObject.activeSelf);
        Press("CloseTileDetail");
        Assert.False(Menu.tileDetailMenu.gameObject.activeSelf);
    }
}
