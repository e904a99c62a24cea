/*
 * Checks the game's tile, scoring, item, menu and save rules against the shared objects GameTest
 * sets up, read through fields such as Gc, Hud, Menu and Saved. Each test sets fields directly or
 * plays through Play, Tap, Press and Player.Wait, then asserts on the state or on the Screen text.
 * Tile rules are reached by method name through Call, so the solver helpers decide freedom and
 * matching exactly as the game does. Clears, FreePairs and RunsOut form a depth-first search over
 * shrinking boards, and each search shares one deadEnds set of board keys so that no board is
 * explored twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the jobs rest on, each group in its part of the game.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Builds a bare Tile with only potentialPos set, so freedom tests depend on position alone.
    /// </summary>
    static Tile TileAt(float x, float y, float z)
    {
        Tile tile = new GameObject("Tile").AddComponent<Tile>();
        tile.potentialPos = new Vector3i(new Vector3(x, y, z));
        return tile;
    }

    /// <summary>
    /// Copies the prefab's type and keeps the prefab as templateTile, which the match tests show
    /// decides whether two normal tiles pair.
    /// </summary>
    static Tile MadeFrom(Tile prefab)
    {
        Tile tile = new GameObject(prefab.name).AddComponent<Tile>();
        tile.tileType = prefab.tileType;
        tile.templateTile = prefab;
        return tile;
    }

    /// <summary>
    /// The board is every tile the game weighs against the given tile, and it should include that
    /// tile, as each test here does.
    /// </summary>
    static bool Free(Tile tile, params Tile[] board) => Call<bool>(Gc, "CanTileBeSelectedFromPotentialList", tile, board.ToList());

    static bool Match(Tile a, Tile b) => Call<bool>(Gc, "DoTilesMatch", a, b);

    [Fact]
    public void ATileIsFreeWhenNothingCoversItAndASideIsOpen()
    {
        // A tile at the origin with one side neighbour 0.75 away stays free, and with both side
        // neighbours it is blocked; a tile at (0.3, 0.5, -0.5) blocks it from another layer, while
        // tiles at z -0.5 beside it or at z 0.5 on top of it do not block it.
        Tile tile = TileAt(0f, 0f, 0f), left = TileAt(-0.75f, 0f, 0f), right = TileAt(0.75f, 0f, 0f);
        Assert.True(Free(tile, tile));
        Assert.True(Free(tile, tile, left));
        Assert.True(Free(tile, tile, right));
        Assert.False(Free(tile, tile, left, right));
        Assert.False(Free(tile, tile, TileAt(0.3f, 0.5f, -0.5f)));
        Assert.True(Free(tile, tile, TileAt(0.75f, 0f, -0.5f), TileAt(0f, 0f, 0.5f)));
        // With the left side blocked, a tile one unit off in y and one 1.5 away in x do not close
        // the right side, so the tile is still free.
        Assert.True(Free(tile, tile, left, TileAt(0.75f, 1f, 0f), TileAt(1.5f, 0f, 0f)));
    }

    [Fact]
    public void NormalTilesMatchByTemplateOthersByTypeAndBirdsNever()
    {
        Tile dot = MadeFrom(Gc.allTilePrefabs[0]), sameDot = MadeFrom(Gc.allTilePrefabs[0]), otherDot = MadeFrom(Gc.allTilePrefabs[1]);
        Tile plum = MadeFrom(Gc.allFlowerPrefabs[0]), orchid = MadeFrom(Gc.allFlowerPrefabs[1]);
        Tile spring = MadeFrom(Gc.allSeasonPrefabs[0]), winter = MadeFrom(Gc.allSeasonPrefabs[3]);
        Assert.True(Match(dot, sameDot));
        Assert.False(Match(dot, otherDot));
        // A tile never matches itself, even though it shares its own template.
        Assert.False(Match(dot, dot));
        // Flowers match any flower and seasons match any season, but a flower never matches a
        // season.
        Assert.True(Match(plum, orchid));
        Assert.True(Match(spring, winter));
        Assert.False(Match(plum, spring));
        Assert.False(Match(spring, dot));
        Assert.True(Match(MadeFrom(Gc.goldPrefab), MadeFrom(Gc.goldPrefab)));
        // Gold tiles pair with each other, but two birds never match.
        Assert.False(Match(MadeFrom(Gc.birdPrefab), MadeFrom(Gc.birdPrefab)));
    }

    [Fact]
    public void SelectingShakesBlockedAndWrongTilesAndClearsTheSelection()
    {
        Play(0);
        // Picks the first blocked tile. Tapping it must leave nothing selected, tip it to -90
        // degrees on x and play the WrongTile sound.
        int dark = Gc.allTiles.FindIndex(t => !IsFree(t));
        Tap(dark);
        Assert.Null(Gc.selectedTile);
        Assert.Equal(-90f, Gc.allTiles[dark].transform.rotation.eulerAngles.x);
        Assert.True(Gc.transform.Find("WrongTile").GetComponent<AudioSource>().isPlaying);

        List<Tile> free = Gc.allTiles.Where(IsFree).ToList();
        // Needs level 0 to hold two free tiles that don't match; otherwise First throws.
        Tile first = free[0], other = free.First(t => t != first && !Matches(first, t));
        Tap(Gc.allTiles.IndexOf(first));
        Assert.Equal(first, Gc.selectedTile);
        // The object at child 0, child 3 is active only while its tile is selected.
        Assert.True(first.transform.GetChild(0).GetChild(3).gameObject.activeSelf);
        Tap(Gc.allTiles.IndexOf(other));
        Assert.Null(Gc.selectedTile);
        Assert.False(first.transform.GetChild(0).GetChild(3).gameObject.activeSelf);
        Assert.Equal(-90f, first.transform.rotation.eulerAngles.x);
        // A second tap on the selected tile deselects it, and the unchanged count of 8 shows that
        // no tiles were removed.
        Tap(Gc.allTiles.IndexOf(first));
        Tap(Gc.allTiles.IndexOf(first));
        Assert.Null(Gc.selectedTile);
        Assert.Equal(8, Gc.allTiles.Count);
    }

    [Fact]
    public void ScoreIsTheBaseOfTheTypeTimesTheMultiplierWhichRisesEveryThirdMatchAndDecays()
    {
        // Select is lazy and runs at the assertion, after the multiplier is set to 3, so the
        // expected values are bases of 10, 40, 40, 50 and 50 times 3.
        Gc.currentMultiplier = 3;
        var scores = new[] { TileType.Normal, TileType.Flower, TileType.Season, TileType.Gold, TileType.Bird }.Select(type =>
        {
            Tile tile = TileAt(0f, 0f, 0f);
            tile.tileType = type;
            return Call<int>(Gc, "CalculateScoreForMatching", tile);
        });
        Assert.Equal(new[] { 30, 120, 120, 150, 150 }, scores);

        // The first two matches keep the multiplier at 1 and the third raises it to 2. Three
        // normal pairs at 10 each give the score of 30, and the decay restarts near 5 seconds.
        Play(2);
        MatchFreePair();
        MatchFreePair();
        Assert.Equal(1, Gc.currentMultiplier);
        MatchFreePair();
        Assert.Equal((2, 2, 30), (Gc.currentMultiplier, Gc.highestMultiplier, Gc.currentScore));
        Assert.InRange(Gc.multiplierDecay, 4.7f, 5f);
        Player.Wait(0.5f);
        Assert.True(Hud.earnedStar.activeSelf);
        // Unstick and the field writes below set up the decay case directly.
        Unstick();
        Gc.currentMultiplier = 2;
        Gc.multiplierDecay = 2f;
        // A normal pair at multiplier 2 scores 10 × 2 = 20, taking the score from 30 to 50, and
        // lifts the 2 seconds of decay left to about 3.5.
        MatchFreePair();
        Assert.Equal(50, Gc.currentScore);
        Assert.InRange(Gc.multiplierDecay, 3.3f, 3.7f);
        // Once the decay runs out, the multiplier falls back to 1 while the highest one reached
        // stays 2.
        Player.Wait(Gc.multiplierDecay + 0.1f);
        Assert.Equal((1, 2), (Gc.currentMultiplier, Gc.highestMultiplier));
        Assert.Equal(0f, Gc.multiplierDecay, 1);
    }

    [Fact]
    public void BirdsFlyOffAndALastStuckPairGoesByItself()
    {
        Play(4);
        Assert.Contains(Gc.allTiles, t => t.tileType == TileType.Bird);
        ClearBoard();
        Assert.True(Menu.gameCompleteMenu.gameObject.activeSelf);

        Menu.gameCompleteMenu.gameObject.SetActive(false);
        Play(1);
        // Level 1 holds one free season tile and one blocked one, so ClearBoard only completes the
        // game if a last stuck pair goes by itself.
        Assert.Equal(new[] { false, true }, Gc.allTiles.Where(t => t.tileType == TileType.Season).Select(IsFree).OrderBy(free => free));
        ClearBoard();
        Assert.True(Menu.gameCompleteMenu.gameObject.activeSelf);
    }

    [Fact]
    public void EveryDealOfEachLayoutCanBeCleared()
    {
        foreach (int level in new[] { 0, 1, 2, 3, 4, 5, 6, 8 })
        {
            for (int deal = 0; deal < 10; deal++)
            {
                // Each ResetLevel deals the layout again, so every level is tried with ten deals.
                Gc.currentLevel = level;
                Gc.ResetLevel();
                // Each deal starts a fresh deadEnds set, because board keys are indexes into the
                // Gc.allTiles of that deal.
                Assert.True(Clears(Gc.allTiles.ToList(), new HashSet<string>()), "level " + level + " deal " + deal);
            }
        }
    }

    /// <summary>
    /// Searches by the game's own rules for an order of matches that clears the board: birds go
    /// once free, and a last pair with no move goes by itself.
    /// </summary>
    static bool Clears(List<Tile> board, HashSet<string> deadEnds)
    {
        // Repeats until no free bird is left, because removing one bird can free another; freedom
        // is checked against the board as it shrinks.
        while (board.Find(t => t.tileType == TileType.Bird && Free(t, board.ToArray())) is Tile bird)
        {
            board.Remove(bird);
        }
        // The board is clear when it is empty or holds only a matching pair, whether or not both
        // tiles of that pair are free.
        if (board.Count == 0 || board.Count == 2 && Match(board[0], board[1])) return true;
        // The key lists the tiles' indexes in Gc.allTiles, and Except keeps the order, so the same
        // set of tiles always gives the same key. A board seen before can only have failed, since
        // a success would already have ended the search.
        if (!deadEnds.Add(string.Join(",", board.Select(t => Gc.allTiles.IndexOf(t))))) return false;
        // Any stops at the first pair whose removal leads to a clear board.
        return FreePairs(board).Any(pair => Clears(board.Except(pair).ToList(), deadEnds));
    }

    /// <summary>
    /// The pairs of free tiles that match, by the game's own rules.
    /// </summary>
    static List<Tile[]> FreePairs(List<Tile> board)
    {
        // The array is built once so that each Free call weighs the same full board.
        Tile[] tiles = board.ToArray();
        List<Tile> free = board.Where(t => Free(t, tiles)).ToList();
        // Pairs each free tile only with the tiles after it, so free [A, B, C] yields at most AB,
        // AC and BC, each once.
        return free.SelectMany((a, i) => free.Skip(i + 1).Where(b => Match(a, b)), (a, b) => new[] { a, b }).ToList();
    }

    /// <summary>
    /// Searches by the game's own rules for matches that leave tiles with no free pair, and
    /// returns their tiles in order, or null.
    /// </summary>
    static List<Tile> RunsOut(List<Tile> board, HashSet<string> deadEnds)
    {
        // Boards of two or fewer tiles never count as stuck, because a last pair goes by itself. A
        // key already in deadEnds was searched without finding a way to run out.
        if (board.Count <= 2 || !deadEnds.Add(string.Join(",", board.Select(t => Gc.allTiles.IndexOf(t))))) return null;
        List<Tile[]> pairs = FreePairs(board);
        // An empty list marks a stuck board of three or more tiles. Callers above put their pairs
        // in front of it.
        if (pairs.Count == 0) return new List<Tile>();
        foreach (Tile[] pair in pairs)
        {
            // Puts this pair before the rest, so the result is the order in which to tap the
            // tiles.
            if (RunsOut(board.Except(pair).ToList(), deadEnds) is List<Tile> rest) return pair.Concat(rest).ToList();
        }
        return null;
    }

    [Fact]
    public void WithNoMoveLeftTheShufflePanelOffersShuffleRestartOrHome()
    {
        Play(5);
        List<Tile> matches;
        // Shuffles until a deal has a way to run out of moves, for at most 40 tries.
        for (int deal = 0; (matches = RunsOut(Gc.allTiles.ToList(), new HashSet<string>())) == null; deal++)
        {
            Assert.True(deal < 40, "no deal of level 5 runs out of moves");
            Press("Shuffle");
            Player.Wait(2.5f);
        }
        foreach (Tile tile in matches)
        {
            // Consecutive tiles in matches form matching pairs, so tapping in order clears them
            // pair by pair.
            Tap(Gc.allTiles.IndexOf(tile));
            Player.Wait(0.1f);
        }
        Player.Wait(1f);
        string screen = Screen;
        Assert.Contains("Title: No more moves!", screen);
        // ShuffleNow is disabled and shows a count of 0 when no shuffles are in stock, which
        // leaves Home and Restart as the ways out.
        Assert.Contains("[ShuffleNow] (disabled)", screen);
        Assert.Contains("Count: 0", screen);
        Assert.Contains("[ShuffleHome]", screen);
        // The count-up clock must stand still while the panel is open.
        float clock = Gc.timerCountUp;
        Player.Wait(1f);
        Assert.Equal(clock, Gc.timerCountUp);
        // Restart must close the panel and deal level 5 again with its 16 tiles.
        Press("ShuffleRestart");
        Assert.False(Hud.shufflePanel.activeSelf);
        Assert.Equal(16, Gc.allTiles.Count);
    }

    [Fact]
    public void CompleteScreenAddsTimeLeftStreakAndTileSetBonuses()
    {
        GameCompleteMenu complete = Menu.gameCompleteMenu;
        Menu.tilesMenu.tileSetsUnlocked.Add(Menu.tilesMenu.allTileSets[1]);
        Mc.currentStreak = 3;
        Gc.currentScore = 100;
        Gc.highestMultiplier = 2;
        Gc.timerCountDownInitial = 90f;
        Gc.timerCountUp = 30.4f;
        complete.CompleteGame();
        // The prize is the score of 100, a time bonus of 60 from 90 - 30.4 = 59.6 seconds left, 30
        // for a streak of 3, and a 50 tile set bonus plus a 100 bonus for unlocked tile sets.
        Assert.Equal(100 + 60 + 30 + 50 + 100, complete.currentCoinPrize);
        Assert.Equal((complete.currentCoinPrize, 4), (Mc.coins, Mc.stars));
        Assert.Equal(new[] { "60", "30", "50", "2", "100" }, new[] { complete.timeBonusText, complete.streakBonusText, complete.tilesetBonusCoinsText,
            complete.tilesetBonusStarsText, complete.tilesetsUnlockedBonusCoinsText }.Select(t => t.text));

        // With no countdown, the time bonus comes from the count-up clock: 80 at 100 seconds and 0
        // at 200.
        Gc.timerCountDownInitial = 0f;
        Gc.timerCountUp = 100f;
        complete.CompleteGame();
        Assert.Equal("80", complete.timeBonusText.text);
        Gc.timerCountUp = 200f;
        complete.CompleteGame();
        Assert.Equal("0", complete.timeBonusText.text);
    }

    /// <summary>
    /// Starts the given level through PlayNextLevel and waits 2.5 seconds so that the deal is in
    /// place before any assertion.
    /// </summary>
    static void Level(int level)
    {
        Gc.currentLevel = level;
        Menu.PlayNextLevel();
        Player.Wait(2.5f);
    }

    /// <summary>
    /// Reads the count label shown on an item button.
    /// </summary>
    static string CountText(Button button) => button.transform.Find("CountText").GetComponent<Text>().text;

    [Fact]
    public void ItemsAreFreeOnTheLevelThatIntroducesThemAndNeedStockElsewhere()
    {
        // The add-time stock is set to 1, yet its button stays disabled on level 3, which does not
        // offer it.
        Hud.addTimes = 1;
        Level(3);
        Assert.Equal((false, ""), (Hud.hintButton.interactable, CountText(Hud.hintButton)));
        Assert.False(Hud.addTimeButton.interactable);

        Level(4);
        // On the level that introduces hints, the count shows "*" and the hint works without
        // stock.
        Assert.Equal((true, "*"), (Hud.hintButton.interactable, CountText(Hud.hintButton)));
        Press("Hint");
        Assert.NotNull(Gc.selectedTile);
        Level(5);
        Press("Shuffle");
        Level(9);
        Press("Bomb");
        Assert.Equal(6, Gc.allTiles.Count);
        // With no add-time stock left, level 12 must still add 30 seconds.
        Hud.addTimes = 0;
        Level(12);
        float time = Gc.timerCountDown;
        Press("AddTime");
        Assert.Equal(time + 30f, Gc.timerCountDown, 1);
        // Every stock ends at 0 and none of today's use counters moves, because free uses cost
        // nothing and are not counted.
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { Hud.hints, Hud.shuffles, Hud.bombs, Hud.addTimes });
        DailyMissionsMenu missions = Menu.dailyMissionsMenu;
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { missions.hintsToday, missions.shufflesToday, missions.bombsToday, missions.addTimesToday });
    }

    [Fact]
    public void DailyLoginKeepsTheSameDayAndResetsAMissedOne()
    {
        DailyLoginMenu login = Menu.dailyLoginMenu;
        int today = DateTime.Today.DayOfYear;
        login.currentLoginDays = 4;
        // When the last login was today, the menu stays hidden and the day count is kept.
        login.ShowMenu();
        Assert.False(login.gameObject.activeSelf);
        Assert.Equal(4, login.currentLoginDays);

        // A gap of two days counts as a missed day. The count resets to 0 and is saved, and only
        // the close button is shown.
        login.lastLoginDayOfYear = today - 2;
        login.ShowMenu();
        Assert.True(login.gameObject.activeSelf);
        Assert.Equal((0, today), (login.currentLoginDays, login.lastLoginDayOfYear));
        Assert.Equal((0, today), (Saved.currentLoginDays, Saved.lastLoginDayOfYear));
        Assert.False(login.collectButton.activeSelf);
        Assert.True(login.closeButton.activeSelf);
    }

    [Fact]
    public void GiftShowsOnceAnHourWithAmountsByKind()
    {
        GiftMenu gift = Menu.giftMenu;
        int hour = DateTime.Now.Hour;
        gift.ShowMenu();
        Assert.False(gift.gameObject.activeSelf);

        // Sets the previous hour, wrapping so that hour 0 gives 23.
        gift.lastGiftHour = (hour + 23) % 24;
        gift.ShowMenu();
        Assert.True(gift.gameObject.activeSelf);
        Assert.Equal(hour, gift.lastGiftHour);
        Assert.Equal(4, gift.rewardTypes.Count);
        for (int i = 0; i < 4; i++)
        {
            // Coins must be 500 or 1500, stars 3 or 6, and any other kind 1 or 2.
            int[] amounts = gift.rewardTypes[i] == RewardType.Coins ? new[] { 500, 1500 } : gift.rewardTypes[i] == RewardType.Stars ? new[] { 3, 6 } : new[] { 1, 2 };
            Assert.Contains(gift.rewardAmounts[i], amounts);
        }
    }

    [Fact]
    public void DailyMissionsStartAgainEachDayAndCollectClaimsOnlyTheFirstComplete()
    {
        DailyMissionsMenu missions = Menu.dailyMissionsMenu;
        List<DailyMissionType> today = missions.currentMissions.ToList();
        // On the same day, CheckProgress keeps the current missions.
        missions.CheckProgress();
        Assert.Equal(today, missions.currentMissions);

        for (int day = 0; day < 10; day++)
        {
            // Each pass pretends the missions date from yesterday. CheckProgress must zero all
            // seven counters and pick three different missions.
            missions.dailyMissionsDayOfYear = DateTime.Today.DayOfYear - 1;
            missions.coinsCollectedToday = missions.starsCollectedToday = missions.layoutsCompletedToday = 9;
            missions.shufflesToday = missions.bombsToday = missions.hintsToday = missions.addTimesToday = 9;
            missions.CheckProgress();
            Assert.Equal(3, missions.currentMissions.Distinct().Count());
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0 }, new[] { missions.coinsCollectedToday, missions.starsCollectedToday, missions.layoutsCompletedToday,
                missions.shufflesToday, missions.bombsToday, missions.hintsToday, missions.addTimesToday });
        }
        Assert.Equal(DateTime.Today.DayOfYear, Saved.dailyMissionsDayOfYear);
        Assert.Equal(missions.currentMissions.Select(m => (int)m), Saved.currentMissions);

        // Stars at 400 and layouts at 15 complete those missions, while coins stay incomplete.
        missions.currentMissions = new List<DailyMissionType> { DailyMissionType.Coins, DailyMissionType.Stars, DailyMissionType.Layouts };
        missions.starsCollectedToday = 400;
        missions.layoutsCompletedToday = 15;
        Press("Missions");
        // Each collect claims only the first complete mission: Stars first, then Layouts, after
        // which Collect is disabled.
        Press("MissionsCollect");
        Assert.Equal(new[] { DailyMissionType.Coins, DailyMissionType.Layouts }, missions.currentMissions);
        Press("MissionsCollect");
        Assert.Equal(new[] { DailyMissionType.Coins }, missions.currentMissions);
        Assert.Contains("[MissionsCollect] (disabled)", Screen);
    }

    [Fact]
    public void AwardGoalsGrowWithClaimsItemCountersStartAgainAndShortListsArePadded()
    {
        AwardsMenu awards = Menu.awardsMenu;
        // A one-entry completion list must be padded with zeros to seven entries and saved that
        // way.
        awards.awardCompletions = new List<int> { 2 };
        awards.bombsAward = 12;
        Menu.tilesMenu.tileSetsUnlocked.Add(Menu.tilesMenu.allTileSets[1]);
        Press("Awards");
        Player.Wait(0.1f);
        Assert.Equal(new[] { 2, 0, 0, 0, 0, 0, 0 }, awards.awardCompletions);
        Assert.Equal(7, Saved.awardCompletions.Count);
        Award tileset = awards.awardsHolder.GetChild(0).GetComponent<Award>();
        // With two completions, the tile set award asks for 3 sets, pays 15, lights two stars and
        // fills its slider to one third.
        Assert.Equal(("Collect 3 Tilesets", "1/3", "15"), (tileset.titleText.text, tileset.progressText.text, tileset.collectButton.GetComponentInChildren<Text>().text));
        Assert.Equal(2, tileset.starPanel.Cast<Transform>().Count(star => star.GetChild(0).gameObject.activeSelf));
        Assert.Equal(1f / 3f, tileset.slider.value, 3);
        // The claim button at index 4 claims the bomb award, reached with 12 bombs. The counter
        // resets, the completion count rises, and the next goal becomes 20 bombs for 10 stars.
        Press("Claim", 4);
        Assert.Equal((5, 0, 1), (Mc.stars, awards.bombsAward, awards.awardCompletions[(int)AwardType.Bomb]));
        Assert.Equal(10, awards.StarsForAward(AwardType.Bomb));
        Player.Wait(0.1f);
        Assert.Contains("Title: Use 20 bombs", Screen);
    }

    [Fact]
    public void DishesUnlockInTowerOrderAndCompletingAFloorOpensTheNextWithItsCharacters()
    {
        TowerMenu tower = Menu.towerMenu;
        Mc.coins = 10000;
        List<Dish> dishes = tower.towerLevels.SelectMany(l => l.dishes).ToList();
        // The first five dishes must unlock in tower order while floor 0 is still the highest
        // unlocked.
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(dishes[i], tower.GetNextDishToUnlock());
            Assert.Equal(0, tower.towerLevelUnlocked);
            tower.UnlockDish(dishes[i]);
        }
        // Those five dishes cost 1500 in total. Finishing the floor opens floor 1, unlocks every
        // character and saves the floor and the dishes.
        Assert.Equal(10000 - 1500, Mc.coins);
        Assert.Equal(1, tower.towerLevelUnlocked);
        Assert.True(tower.towerLevels[1].gameObject.activeSelf);
        Assert.Equal(tower.characters, tower.GetUnlockedCharacters());
        Assert.Equal(dishes[5], tower.GetNextDishToUnlock());
        Assert.Equal((1, 5), (Saved.towerLevelUnlocked, Saved.unlockedDishes.Count));
        // Unlocking every remaining dish leaves the floor index at 1 and nothing left to unlock.
        foreach (Dish dish in dishes.Skip(5))
        {
            tower.UnlockDish(dish);
        }
        Assert.Equal(1, tower.towerLevelUnlocked);
        Assert.Null(tower.GetNextDishToUnlock());
    }

    [Fact]
    public void SaveAndLoadKeepEveryCounter()
    {
        // Gives each counter its own value from 11 to 22, so a field that loads into the wrong
        // place fails the check.
        Mc.coins = 11;
        Mc.stars = 12;
        Mc.currentStreak = 13;
        Gc.currentLevel = 14;
        Hud.hints = 15;
        Hud.addTimes = 16;
        Menu.towerMenu.unlockedDishes.Add(Menu.towerMenu.towerLevels[0].dishes[0]);
        Menu.tilesMenu.tileSetsUnlocked.Add(Menu.tilesMenu.allTileSets[1]);
        Menu.tilesMenu.currentTileSet = Menu.tilesMenu.allTileSets[1];
        Menu.dailyLoginMenu.currentLoginDays = 17;
        DailyMissionsMenu missions = Menu.dailyMissionsMenu;
        missions.coinsCollectedToday = 18;
        missions.starsCollectedToday = 19;
        missions.layoutsCompletedToday = 20;
        Menu.awardsMenu.bombsAward = 21;
        Menu.statsMenu.layoutsCompleted = 22;
        Menu.settingsMenu.musicOn = false;
        Mc.dataControl.SaveData();
        // Captures the missions after saving so they can be compared once Start has run again.
        List<DailyMissionType> saved = missions.currentMissions.ToList();
        // Start runs the setup again, so every value below must come back from the saved data.
        Start();
        Assert.Equal(new[] { 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22 }, new[] { Mc.coins, Mc.stars, Mc.currentStreak, Gc.currentLevel, Hud.hints, Hud.addTimes,
            Menu.dailyLoginMenu.currentLoginDays, Menu.dailyMissionsMenu.coinsCollectedToday, Menu.dailyMissionsMenu.starsCollectedToday,
            Menu.dailyMissionsMenu.layoutsCompletedToday, Menu.awardsMenu.bombsAward, Menu.statsMenu.layoutsCompleted });
        Assert.Equal(new[] { Menu.towerMenu.towerLevels[0].dishes[0] }, Menu.towerMenu.unlockedDishes);
        Assert.Equal(Menu.tilesMenu.allTileSets, Menu.tilesMenu.tileSetsUnlocked);
        Assert.Equal(Menu.tilesMenu.allTileSets[1], Menu.tilesMenu.currentTileSet);
        Assert.Equal(saved, Menu.dailyMissionsMenu.currentMissions);
        Assert.False(Menu.settingsMenu.musicOn);
        // A saved music setting of off must also keep the music source silent after loading.
        Assert.False(Gc.musicSource.isPlaying);
    }
}
