// Builds the game's scene in code, as the engine would load it from the scene file: every object
// that the game's scripts read through a field, the prefabs and layouts they copy, the game's data
// (made up and small) and each button wired to what its screen calls. The art is blank sprites and
// the sounds are silent clips.
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the scene in code: each object is a new GameObject placed at its parent's origin, and the
/// game's components find each other only through the fields set here.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// The root that every prefab and level template is built under; Build makes it inactive before
    /// anything is added, so the copies' sources sit inactive in the hierarchy.
    /// </summary>
    static Transform prefabs;

    /// <summary>
    /// Layouts as rows of tiles, layers split by '/', rows by '|': N normal, F flower, S season,
    /// B bird, G gold, '.' empty. Side neighbours are 0.75 apart, rows 1 apart, layers 0.5 apart
    /// toward -z. Shuffle leaves bird and gold tiles in place (and flowers and seasons on level
    /// 1) and doesn't count them, so none of them stands beside or over another tile. Level 1's
    /// stacked seasons are always the last pair, removed by themselves. Quick Tower deals eight
    /// normal pairs over six faces, so matching a like tile of another pair can leave no move.
    /// </summary>
    static readonly (string name, int timeLimit, string layers)[] layouts =
    {
        ("First Steps", 0, "NNNN|NNNN"),
        ("Flowers and Seasons", 0, "FN.NN|NN.NF|..S../...NN|NN...|..S.."),
        ("Little Stack", 0, "NNNN|NNNN/.NN.|.NN."),
        ("Gold Rush", 0, "G.NN.G|.NNNN."),
        ("Bird Nest", 90, "B.B.B|NNNNNN/N.N.N|..N.."),
        ("Quick Tower", 120, "NNNN|NNNN|NNNN/.NN.|.NN."),
        ("Garden", 0, "FNNNS|G...G|SNNNF/..N..|N...N|..N.."),
    };

    /// <summary>
    /// Two floors, each with five dishes at rising cost and three characters, one chef, one worker
    /// and one customer; BuildTower turns each tuple into a TowerLevel with these as children in
    /// this order.
    /// </summary>
    static readonly (string level, (string name, string description, int cost)[] dishes, (string name, CharacterType type, bool female, string description)[] characters)[] tower =
    {
        ("Noodle Bar",
            new[] { ("Ramen", "A deep bowl of broth and noodles.", 100), ("Dumplings", "Steamed and pinched by hand.", 200), ("Fried Rice", "Tossed high over a hot wok.", 300), ("Spring Rolls", "Crisp and golden.", 400), ("Bao Buns", "Soft as a cloud.", 500) },
            new[] { ("Chef Rosa", CharacterType.Chef, true, "Noodles are my whole life."), ("Sam", CharacterType.Worker, false, "I wash, I chop, I smile."), ("Mrs. Lee", CharacterType.Customer, true, "Here every day at noon.") }),
        ("Sushi Counter",
            new[] { ("Maki", "Rolled tight in seaweed.", 700), ("Nigiri", "Rice and fish, nothing more.", 900), ("Tempura", "Light batter, quick fry.", 1100), ("Sashimi", "Sliced thin.", 1300), ("Mochi", "Sweet rice to finish.", 1500) },
            new[] { ("Chef Marco", CharacterType.Chef, false, "A sharp knife is a happy knife."), ("Ana", CharacterType.Worker, true, "Table four is waiting!"), ("Mr. Brown", CharacterType.Customer, false, "Just one more plate.") }),
    };

    /// <summary>
    /// Fifteen entries; BuildMainMenu splits them into two lists, so entry i's type and amount
    /// share index i: the fifth day gives 500 coins.
    /// </summary>
    static readonly (RewardType type, int amount)[] dailyLoginRewards =
    {
        (RewardType.Coins, 100), (RewardType.Hint, 1), (RewardType.Stars, 3), (RewardType.Shuffle, 1), (RewardType.Coins, 500),
        (RewardType.Bomb, 1), (RewardType.AddTime, 1), (RewardType.Stars, 5), (RewardType.Hint, 2), (RewardType.ThreePack, 1),
        (RewardType.Coins, 300), (RewardType.Shuffle, 2), (RewardType.Bomb, 2), (RewardType.Stars, 10), (RewardType.Coins, 1500),
    };

    public static void Build()
    {
        prefabs = Node("Prefabs", null);
        prefabs.gameObject.SetActive(false);

        // DataControl goes on MenuControl's own object; the links after this are plain field
        // assignments, made before any Build step reads them.
        var menuControl = Add<MenuControl>("MenuControl", null);
        var dataControl = menuControl.gameObject.AddComponent<DataControl>();
        var gc = Add<GameControl>("GameControl", null);
        var gameUI = Add<GameUIControl>("GameUI", null);
        var mainMenu = Add<MainMenuControl>("MainMenu", null);
        Add<AdsControl>("AdsControl", null);
        menuControl.gc = gc;
        menuControl.gameUI = gameUI;
        menuControl.mainMenu = mainMenu;
        menuControl.dataControl = dataControl;
        dataControl.mc = menuControl;
        gc.menuControl = menuControl;

        // The order matters: BuildGame fills the tile prefab lists that TileSetOf names sprites
        // from during BuildMainMenu, and BuildGameUI must run first because it wires the game UI's
        // Menu button to the main menu.
        BuildGame(gc);
        BuildGameUI(gameUI, mainMenu);
        BuildMainMenu(mainMenu, menuControl, gameUI, gc);
    }

    static void BuildGame(GameControl gc)
    {
        // Each sound gets its own child AudioSource with a half-second clip: 17 named sounds,
        // FemaleGreeting0 to 4, Greeting0 to 8, SelectTile1 to 3 and WinGame1 to 5 make 39
        // sources.
        var sounds = new List<string> { "AddTime", "Bird", "ButtonPressed", "BuyDish", "Combo", "DailyReward", "GetReward", "GiftChosen", "Hint", "MatchTiles", "MenuOpen", "Shuffle", "TileConnect", "TryAgain", "TutorialSpeech", "WrongTile", "Yay" };
        sounds.AddRange(Enumerable.Range(0, 5).Select(i => "FemaleGreeting" + i));
        sounds.AddRange(Enumerable.Range(0, 9).Select(i => "Greeting" + i));
        sounds.AddRange(Enumerable.Range(1, 3).Select(i => "SelectTile" + i));
        sounds.AddRange(Enumerable.Range(1, 5).Select(i => "WinGame" + i));
        foreach (string sound in sounds)
        {
            Add<AudioSource>(sound, gc.transform).clip = Clip(sound, 0.5f);
        }
        gc.musicSource = Add<AudioSource>("Music", gc.transform);
        gc.musicClips.Add(Clip("Kitchen Waltz", 90f));
        gc.musicClips.Add(Clip("Night Market", 120f));

        gc.gameCamera = Add<Camera>("GameCamera", null);
        // The camera sits at z -10, in front of the board, whose layers run from z 0 toward -z;
        // Tap projects tile positions through this camera.
        gc.gameCamera.transform.position = new Vector3(0f, 0f, -10f);
        gc.tileBoard = Node("TileBoard", null);
        gc.puff = Add<ParticleSystem>("Puff", null);
        gc.scoreBox = Add<Canvas>("ScoreBox", prefabs);
        gc.scoreBox.gameObject.AddComponent<CanvasGroup>();
        Label("Score", gc.scoreBox.transform, "");

        // Screen reads this canvas by child index (1 face, 2 darkener, 3 highlight), so reordering
        // these parts changes what the board list reports.
        Transform tileCanvas = Node("TileCanvas", prefabs);
        foreach (string part in new[] { "Base", "Face", "Darkener", "Highlight" })
        {
            Add<Image>(part, tileCanvas);
        }
        Add<SkeletonGraphic>("Bird", tileCanvas);
        gc.TileCanvasPrefab = tileCanvas.gameObject;

        // Each prefab's name also names its sprites in every tile set, so "Dot1" becomes "Classic
        // Dot1" and "Jade Dot1".
        foreach (string face in new[] { "Dot1", "Dot2", "Dot3", "Dot4", "Dot5", "Dot6" })
        {
            gc.allTilePrefabs.Add(TilePrefab(face, TileType.Normal));
        }
        foreach (string face in new[] { "Plum", "Orchid", "Chrysanthemum", "Bamboo" })
        {
            gc.allFlowerPrefabs.Add(TilePrefab(face, TileType.Flower));
        }
        foreach (string face in new[] { "Spring", "Summer", "Autumn", "Winter" })
        {
            gc.allSeasonPrefabs.Add(TilePrefab(face, TileType.Season));
        }
        gc.birdPrefab = TilePrefab("Bird", TileType.Bird);
        gc.goldPrefab = TilePrefab("Gold", TileType.Gold);

        // One template per layout, in table order, so levels[0] is First Steps and levels[6] is
        // Garden.
        gc.levels = layouts.Select(layout => Layout(layout.name, layout.timeLimit, layout.layers)).ToArray();
    }

    /// <summary>
    /// A level template from rows of tiles: see layouts.
    /// </summary>
    public static GameObject Layout(string name, int timeLimit, string layout)
    {
        // A character other than these five and '.' makes the lookup below throw.
        var types = new Dictionary<char, TileType> { ['N'] = TileType.Normal, ['F'] = TileType.Flower, ['S'] = TileType.Season, ['B'] = TileType.Bird, ['G'] = TileType.Gold };
        var level = Add<Level>(name, prefabs);
        level.timeLimit = timeLimit;
        string[] layers = layout.Split('/');
        for (int z = 0; z < layers.Length; z++)
        {
            string[] rows = layers[z].Split('|');
            for (int row = 0; row < rows.Length; row++)
            {
                for (int col = 0; col < rows[row].Length; col++)
                {
                    if (rows[row][col] == '.') continue;
                    var tile = Add<Tile>("Tile", level.transform);
                    tile.tileType = types[rows[row][col]];
                    tile.gameObject.AddComponent<BoxCollider>();
                    // Each row is centred on its own length and each layer on its row count. In a
                    // row of four, column 0 sits at (0 - 1.5) × 0.75 = -1.125 and column 3 at
                    // 1.125; two rows sit at y 0.5 and -0.5, and layer 1 sits at z -0.5. The '.'
                    // cells keep columns aligned between rows.
                    tile.transform.localPosition = new Vector3((col - (rows[row].Length - 1) / 2f) * 0.75f, (rows.Length - 1) / 2f - row, -0.5f * z);
                }
            }
        }
        return level.gameObject;
    }

    static Tile TilePrefab(string name, TileType tileType)
    {
        var tile = Add<Tile>(name, prefabs);
        tile.tileType = tileType;
        // The colliders are 0.7 wide and 0.95 tall, so with side neighbours 0.75 apart and rows 1
        // apart, a 0.05 gap is left between neighbouring tiles.
        tile.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.7f, 0.95f, 0.4f);
        tile.gameObject.AddComponent<MeshRenderer>();
        return tile;
    }

    static void BuildGameUI(GameUIControl ui, MainMenuControl mainMenu)
    {
        Transform t = ui.transform;
        // The starting texts are "0", "x1" and "1" until the game writes its own values.
        ui.scoreText = Label("Score", t, "0");
        ui.multiplierText = Label("Multiplier", t, "x1");
        ui.starsText = Label("Stars", t, "1");
        ui.piecesText = Label("Pieces", t, "");
        ui.timerText = Label("Timer", Node("TimerFrame", t), "");
        Transform bar = Node("MultiplierBar", t);
        ui.multiplierFillImage = Add<Image>("MultiplierFill", bar);
        Add<Image>("MultiplierBack", bar);

        ui.lowerPanel = Node("LowerPanel", t).gameObject;
        // Each item button carries a CountText label child for its stock.
        ui.hintButton = ItemButton("Hint", ui.lowerPanel.transform, ui.HintButtonPressed);
        ui.bombButton = ItemButton("Bomb", ui.lowerPanel.transform, ui.BombButtonPressed);
        ui.shuffleButton = ItemButton("Shuffle", ui.lowerPanel.transform, ui.ShuffleButtonPressed);
        ui.addTimeButton = ItemButton("AddTime", ui.lowerPanel.transform, ui.AddTimeButtonPressed);
        // The game UI's Menu button pauses through the main menu and is stored as that menu's
        // showButton.
        mainMenu.showButton = ButtonOf("Menu", t, mainMenu.PauseGame).gameObject;

        // Both panels share one shape and differ only in texts, button names and the item their
        // use button spends.
        ui.shufflePanel = Panel("ShufflePanel", t, "No more moves!", "Shuffle", "Shuffle the tiles?", "ShuffleNow", ui.ShuffleButtonPressed, ui);
        ui.outOfTimePanel = Panel("OutOfTimePanel", t, "Out of time!", "Time", "Add 30 seconds?", "AddTimeNow", ui.AddTimeButtonPressed, ui);

        ui.tutorialPanel = Node("TutorialPanel", t).gameObject;
        ui.tutorialCharacter = Add<SkeletonGraphic>("TutorialChef", ui.tutorialPanel.transform);
        Label("Tutorial", ui.tutorialPanel.transform, "");
        ButtonOf("Next", ui.tutorialPanel.transform, ui.NextTutorialPage);
        ui.earnedStar = Add<CanvasGroup>("EarnedStar", t).gameObject;
    }

    static Button ItemButton(string name, Transform parent, UnityAction action)
    {
        Button button = ButtonOf(name, parent, action);
        Label("CountText", button.transform, "");
        return button;
    }

    /// <summary>
    /// Child 4 is the button that uses the item, its child 1 the stock; it closes the panel.
    /// </summary>
    static GameObject Panel(string name, Transform parent, string title, string prefix, string question, string useName, UnityAction use, GameUIControl ui)
    {
        Transform panel = Node(name, parent);
        Label("Title", panel, title);
        ButtonOf(prefix + "Restart", panel, ui.RestartGame);
        ButtonOf(prefix + "Home", panel, ui.HomeButtonPressed);
        Label("Question", panel, question);
        Button useButton = ButtonOf(useName, panel, use);
        // This listener is added after the item's own action, so the item is used before the panel
        // closes.
        useButton.onClick.AddListener(() => panel.gameObject.SetActive(false));
        Add<Image>("Icon", useButton.transform);
        Label("Count", useButton.transform, "");
        return panel.gameObject;
    }

    static void BuildMainMenu(MainMenuControl mm, MenuControl menuControl, GameUIControl ui, GameControl gc)
    {
        Transform t = mm.transform;
        // Children print in the order they are added, so Screen lists the tower before the menu
        // buttons.
        mm.towerMenu = BuildTower(t);
        Transform buttons = Node("Buttons", t);
        ButtonOf("Play", buttons, mm.PlayNextLevel);

        PauseMenuControl pause = Add<PauseMenuControl>("PauseMenu", t);
        mm.pauseMenu = pause;
        // Resume hides the menu and then closes the pause menu; Restart does both and then
        // restarts; PauseHome closes the pause menu and goes home without calling HideMenu.
        ButtonOf("Resume", pause.transform, mm.HideMenu).onClick.AddListener(pause.CloseMenu);
        Button restart = ButtonOf("PauseRestart", pause.transform, mm.HideMenu);
        restart.onClick.AddListener(pause.CloseMenu);
        restart.onClick.AddListener(ui.RestartGame);
        ButtonOf("PauseHome", pause.transform, pause.CloseMenu).onClick.AddListener(ui.HomeButtonPressed);

        // Each menu with an opener gets an opening button of the same name under Buttons, so
        // "press Settings" opens SettingsMenu.
        mm.settingsMenu = Menu<SettingsMenu>("Settings", t, buttons);
        mm.statsMenu = Menu<StatsMenu>("Stats", t, buttons);

        mm.awardsMenu = Menu<AwardsMenu>("Awards", t, buttons);
        mm.awardsMenu.starsText = Label("Stars", mm.awardsMenu.transform, "");
        mm.awardsMenu.awardsHolder = Node("AwardRows", mm.awardsMenu.transform);
        mm.awardsMenu.awardPrefab = Add<Award>("Award", prefabs);
        Award award = mm.awardsMenu.awardPrefab;
        award.titleText = Label("Title", award.transform, "");
        award.starPanel = Node("StarPanel", award.transform);
        // Each of the five stars is its own Star node holding a Lit image.
        for (int i = 0; i < 5; i++)
        {
            Add<Image>("Lit", Node("Star", award.starPanel)).sprite = Art("Star");
        }
        award.slider = Add<Slider>("Slider", award.transform);
        award.progressText = Label("Progress", award.transform, "");
        award.collectButton = ButtonOf("Claim", award.transform, award.ButtonPressed);
        Label("Stars", award.collectButton.transform, "");

        mm.dailyMissionsMenu = Menu<DailyMissionsMenu>("Missions", t, buttons);
        DailyMissionsMenu missions = mm.dailyMissionsMenu;
        missions.timeLeftTodayText = Label("TimeLeft", missions.transform, "");
        missions.missionHolder = Node("MissionRows", missions.transform);
        missions.collectButton = ButtonOf("MissionsCollect", missions.transform, missions.CollectPressed);
        // Each mission row holds Badge (with Number), Description, Slider and Progress, in that
        // order.
        Transform mission = Node("Mission", prefabs);
        Label("Number", Node("Badge", mission), "");
        Label("Description", mission, "");
        Add<Slider>("Slider", mission);
        Label("Progress", mission, "");
        missions.dailyMissionPrefab = mission.gameObject;

        mm.tilesMenu = Menu<TilesMenu>("Tiles", t, buttons);
        // TileSetOf parents each set under mm.tilesMenu, so the tiles menu must be assigned first.
        mm.tilesMenu.allTileSets.Add(TileSetOf("Classic", 10, 1, gc));
        mm.tilesMenu.allTileSets.Add(TileSetOf("Jade", 50, 2, gc));
        // The tile detail menu's opening button sits inside the tiles menu, not under Buttons.
        mm.tileDetailMenu = Menu<TileDetailMenu>("TileDetail", t, mm.tilesMenu.transform);

        mm.charactersMenu = Menu<CharactersMenu>("Characters", t, buttons);
        mm.charactersMenu.progressText = Label("Progress", mm.charactersMenu.transform, "");
        mm.charactersMenu.charactersHolder = Node("Icons", mm.charactersMenu.transform);
        mm.charactersMenu.hiddenIconSprite = Art("Hidden character");
        CharacterIcon icon = Add<CharacterIcon>("CharacterIcon", prefabs);
        icon.iconImage = Add<Image>("Icon", icon.transform);
        icon.characterNameText = Label("Name", icon.transform, "");
        icon.button = ButtonOf("Open", icon.transform, icon.ButtonPressed);
        mm.charactersMenu.characterIconPrefab = icon;

        // A null opener gives this menu only its close button, as with the login, gift and dish
        // menus.
        mm.characterDetailMenu = Menu<CharacterDetailMenu>("Character", t, null);
        CharacterDetailMenu detail = mm.characterDetailMenu;
        detail.progressText = Label("Progress", detail.transform, "");
        detail.holder = Node("Figures", detail.transform);
        detail.characterName = Label("Name", detail.transform, "");
        detail.characterDescription = Label("Description", detail.transform, "");
        ButtonOf("CharacterPrev", detail.transform, detail.PreviousCharacter);
        ButtonOf("CharacterNext", detail.transform, detail.NextCharacter);
        Transform container = Node("CharacterContainer", prefabs);
        Add<Image>("Frame", container);
        detail.characterContainerPrefab = container.gameObject;

        mm.itemsMenu = Menu<ItemsMenu>("Items", t, buttons);
        mm.itemsMenu.hintCounterText = Label("Hints", mm.itemsMenu.transform, "");
        mm.itemsMenu.bombCounterText = Label("Bombs", mm.itemsMenu.transform, "");
        mm.itemsMenu.shuffleCounterText = Label("Shuffles", mm.itemsMenu.transform, "");
        mm.itemsMenu.addTimeCounterText = Label("AddTimes", mm.itemsMenu.transform, "");

        mm.saleMenu = Menu<SaleMenu>("Sale", t, buttons);
        mm.luckyTilesMenu = Menu<LuckyTilesMenu>("LuckyTiles", t, buttons);
        mm.tablesMenu = Menu<TablesMenu>("Tables", t, buttons);
        Table table = Add<Table>("Oak Table", mm.tablesMenu.transform);
        table.color = new Color(0.55f, 0.36f, 0.2f);
        mm.tablesMenu.allTables.Add(table);

        BuildDishMenu(mm, menuControl);
        BuildGameCompleteMenu(mm);

        mm.dailyLoginMenu = Menu<DailyLoginMenu>("Login", t, null);
        DailyLoginMenu login = mm.dailyLoginMenu;
        // Find depends on Menu having just added "Close" + "Login"; if either name changes, Find
        // returns null.
        login.closeButton = login.transform.Find("CloseLogin").gameObject;
        login.gridHolder = Node("Days", login.transform);
        login.collectButton = ButtonOf("LoginCollect", login.transform, login.CollectPressed).gameObject;
        Transform day = Add<Image>("Day", prefabs).transform;
        Label("Day", day, "");
        Label("Amount", day, "");
        Add<Image>("Reward", day);
        Add<Image>("Claimed", day).sprite = Art("Tick");
        login.dailyRewardPrefab = day.gameObject;
        // These two lists are filled in step, so an index means the same day in both.
        login.rewardTypes.AddRange(dailyLoginRewards.Select(r => r.type));
        login.rewardAmounts.AddRange(dailyLoginRewards.Select(r => r.amount));

        mm.giftMenu = Menu<GiftMenu>("Gift", t, null);
        GiftMenu gift = mm.giftMenu;
        // One sprite for each RewardType name, named after that name.
        gift.rewardSprites.AddRange(System.Enum.GetNames(typeof(RewardType)).Select(Art));
        gift.giftInnerPanel = Node("Gifts", gift.transform).gameObject;
        for (int i = 0; i < 4; i++)
        {
            // Each lambda captures its own copy, so Gift1 to Gift4 pass 0 to 3; capturing i itself
            // would give every button the value i has after the loop, 4.
            int option = i;
            Button button = ButtonOf("Gift" + (i + 1), gift.giftInnerPanel.transform, () => gift.PlayerChoseOption(option));
            Label("Amount", button.transform, "");
            Add<Image>("Reward", button.transform);
            // Cover is added last, so Screen hides each gift's amount and reward while the cover
            // is active.
            Add<Image>("Cover", button.transform).sprite = Art("Gift box");
            gift.buttons.Add(button);
        }
        gift.collectButton = ButtonOf("GiftCollect", gift.giftInnerPanel.transform, gift.CollectPressed).gameObject;
        gift.rewardInnerPanel = Node("RewardPanel", gift.transform).gameObject;
        gift.rewardImage = Add<Image>("Reward", gift.rewardInnerPanel.transform);
        gift.rewardText = Label("Reward", gift.rewardInnerPanel.transform, "");
    }

    static TowerMenu BuildTower(Transform parent)
    {
        TowerMenu towerMenu = Add<TowerMenu>("TowerMenu", parent);
        towerMenu.scrollRect = towerMenu.gameObject.AddComponent<ScrollRect>();
        towerMenu.randomTalking.AddRange(new[] { "What a lovely day!", "I could eat here every day.", "Have you tried the specials?" });
        towerMenu.randomTalkingChef.AddRange(new[] { "Order up!", "More heat on that pan!", "Taste this, it's perfect." });
        Transform bubble = Add<Image>("SpeechBubble", prefabs).transform;
        Label("Says", bubble, "");
        towerMenu.speechBubblePrefab = bubble.gameObject;
        // Each floor becomes a TowerLevel named after it, with dishes and then characters as
        // children; towerMenu.characters collects the characters of all floors, six here, in floor
        // order.
        foreach (var floor in tower)
        {
            TowerLevel level = Add<TowerLevel>(floor.level, towerMenu.transform);
            level.levelName = floor.level;
            towerMenu.towerLevels.Add(level);
            foreach (var d in floor.dishes)
            {
                Dish dish = Add<Dish>(d.name, level.transform);
                dish.dishName = d.name;
                dish.dishDescription = d.description;
                dish.sprite = Art(d.name);
                dish.cost = d.cost;
                dish.gameObject.AddComponent<Image>();
                // Each dish is its own button, so "press Ramen" calls that dish's DishPressed.
                dish.gameObject.AddComponent<Button>().onClick.AddListener(dish.DishPressed);
                level.dishes.Add(dish);
            }
            foreach (var c in floor.characters)
            {
                Character character = Add<Character>(c.name, level.transform);
                character.characterName = c.name;
                character.characterType = c.type;
                character.isFemale = c.female;
                character.characterDescription = c.description;
                // Each character gets one comment built from its floor name, such as "Welcome to
                // the Noodle Bar!".
                character.comments.Add("Welcome to the " + floor.level + "!");
                character.gameObject.AddComponent<SkeletonGraphic>();
                Label("Name", Node("NameTag", character.transform), c.name);
                towerMenu.characters.Add(character);
            }
        }
        return towerMenu;
    }

    static void BuildDishMenu(MainMenuControl mm, MenuControl menuControl)
    {
        DishMenu dishMenu = Menu<DishMenu>("Dish", mm.transform, null);
        mm.dishMenu = dishMenu;
        Transform t = dishMenu.transform;
        // As with the login menu, Find relies on the close button Menu named "CloseDish".
        dishMenu.closeButton = t.Find("CloseDish").gameObject;
        dishMenu.coinsText = Label("Coins", t, "");
        dishMenu.restaurantNameText = Label("Restaurant", t, "");
        dishMenu.progressText = Label("Progress", t, "");
        dishMenu.dishHolder = Node("Dishes", t);
        dishMenu.itemDescriptionText = Label("Description", t, "");
        dishMenu.prevButton = ButtonOf("DishPrev", t, dishMenu.PreviousDish).gameObject;
        dishMenu.nextButton = ButtonOf("DishNext", t, dishMenu.NextDish).gameObject;
        dishMenu.buyButton = ButtonOf("Buy", t, dishMenu.BuyDish);
        Label("Cost", dishMenu.buyButton.transform, "");
        dishMenu.sharePanel = Node("SharePanel", t).gameObject;
        ButtonOf("Share", dishMenu.sharePanel.transform, menuControl.ShareScreenShot);
        dishMenu.lockedSprite = Art("Locked");
        dishMenu.preparingDishSprite.Add(Art("Pot"));
        dishMenu.preparingDishSprite.Add(Art("Pan"));
        // Each dish container holds Name, Filling, Dish and a Cooking node with Fill and Percent,
        // in that order.
        Transform container = Node("DishContainer", prefabs);
        Label("Name", container, "");
        Add<Image>("Filling", container).sprite = Art("Filling");
        Add<Image>("Dish", container);
        Transform cooking = Node("Cooking", container);
        Add<Image>("Fill", cooking);
        Label("Percent", cooking, "");
        dishMenu.dishContainerPrefab = container.gameObject;
    }

    static void BuildGameCompleteMenu(MainMenuControl mm)
    {
        GameCompleteMenu complete = Add<GameCompleteMenu>("GameCompleteMenu", mm.transform);
        mm.gameCompleteMenu = complete;
        Transform t = complete.transform;
        // The complete menu plays its two-second coin-counting clip from its own AudioSource.
        complete.gameObject.AddComponent<AudioSource>().clip = Clip("Coins counting", 2f);
        complete.timeBonusText = Label("TimeBonus", t, "");
        complete.streakBonusText = Label("StreakBonus", t, "");
        complete.tilesetBonusCoinsText = Label("TilesetBonusCoins", t, "");
        complete.tilesetBonusStarsText = Label("TilesetBonusStars", t, "");
        complete.tilesetsUnlockedBonusCoinsText = Label("TilesetsUnlockedBonusCoins", t, "");
        complete.totalCoinsText = Label("TotalCoins", t, "");
        complete.totalStarsText = Label("TotalStars", t, "");
        complete.videoButton = ButtonOf("Video", t, complete.PressedDoubleCoinButton);
        complete.doubleCoinText = Label("DoubleCoins", complete.videoButton.transform, "");
        complete.collectButton = ButtonOf("OK", t, complete.OKButtonPressed);
        Add<ParticleSystem>("Confetti", t);
        Add<ParticleSystem>("Sparkles", t);
        Add<SkeletonGraphic>("Cook", t);
        Add<SkeletonGraphic>("Waiter", t);
    }

    static TileSet TileSetOf(string name, int bonusCoins, int bonusStars, GameControl gc)
    {
        // Reading gc.menuControl.mainMenu.tilesMenu needs the links set in Build and tilesMenu
        // assigned in BuildMainMenu.
        TileSet tileSet = Add<TileSet>(name, gc.menuControl.mainMenu.tilesMenu.transform);
        tileSet.baseTileSprite = Art(name + " base");
        // The sprite lists follow the prefab lists' order, and names join the set and the face:
        // "Jade Dot3", "Classic Plum".
        tileSet.normalTileSprites.AddRange(gc.allTilePrefabs.Select(p => Art(name + " " + p.name)));
        tileSet.flowerTileSprites.AddRange(gc.allFlowerPrefabs.Select(p => Art(name + " " + p.name)));
        tileSet.seasonTileSprites.AddRange(gc.allSeasonPrefabs.Select(p => Art(name + " " + p.name)));
        tileSet.goldSprite = Art(name + " Gold");
        tileSet.birdSprite = Art(name + " Bird");
        tileSet.bonusCoins = bonusCoins;
        tileSet.bonusStars = bonusStars;
        return tileSet;
    }

    /// <summary>
    /// A menu under the main menu with its close button; its open button goes where it is opened.
    /// </summary>
    static T Menu<T>(string name, Transform parent, Transform opener) where T : BasicMenu
    {
        T menu = Add<T>(name + "Menu", parent);
        if (opener)
        {
            ButtonOf(name, opener, menu.ShowMenu);
        }
        // The close button is added when the menu is built, before any of the fields the caller
        // adds, so it is the menu's first child.
        ButtonOf("Close" + name, menu.transform, menu.CloseMenu);
        return menu;
    }

    static Transform Node(string name, Transform parent)
    {
        var g = new GameObject(name);
        // The local position is reset after parenting, so each node starts at its parent's origin;
        // Layout and the camera set their own positions afterwards.
        g.transform.parent = parent;
        g.transform.localPosition = Vector3.zero;
        return g.transform;
    }

    /// <summary>
    /// Each call makes a new GameObject; two components share an object only when AddComponent is
    /// called directly, as with DataControl.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component => Node(name, parent).gameObject.AddComponent<T>();

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button ButtonOf(string name, Transform parent, UnityAction action)
    {
        // Each button's object also carries an Image, so Print can show its sprite when one is
        // set.
        Button button = Add<Image>(name, parent).gameObject.AddComponent<Button>();
        button.onClick.AddListener(action);
        return button;
    }

    /// <summary>
    /// A blank sprite that carries only a name; that name is what Screen shows between &lt; and
    /// &gt;.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// Mono at 44100 samples a second, so 0.5 s gives 22050 samples; the cast truncates any
    /// fraction of a sample.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
}
