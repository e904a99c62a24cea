using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the scene that host/ builds, on an empty save in a folder of its own, and
/// plays it through the host's commands. The game's log is kept to be read.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
    readonly TextWriter standardError = Console.Error;
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Directory.CreateDirectory(saveFolder);
        PlayerPrefs.folder = saveFolder;
        Console.SetError(log);
        Start();
    }

    public void Dispose()
    {
        Console.SetError(standardError);
        Directory.Delete(saveFolder, true);
    }

    protected static MenuControl Mc => MenuControl.Instance;
    protected static GameControl Gc => GameControl.Instance;
    protected static MainMenuControl Menu => MenuControl.Instance.mainMenu;
    protected static GameUIControl Hud => MenuControl.Instance.gameUI;

    /// <summary>
    /// A start of the game, which continues the save.
    /// </summary>
    protected static void Start()
    {
        PlayerLoop.Clear();
        SceneBuilder.Build();
        Player.Wait(0.5f);
    }

    protected static void Press(string name, int n = 1) => Assert.Equal("pressed " + name, Player.Press(name, n));

    protected static void Tap(int tile) => Assert.Equal("tapped tile " + tile, Player.Tap(tile));

    protected static string Screen => Player.Screen();

    protected static SaveProgress Saved => SaveProgress.CreateFromJSONString(PlayerPrefs.GetString("SavedData"));

    /// <summary>
    /// Plays a level from the main menu, reads its tutorial through and waits for the tiles to land.
    /// </summary>
    protected static void Play(int level)
    {
        Gc.currentLevel = level;
        Press("Play");
        Player.Wait(0.5f);
        while (Hud.tutorialPanel.activeSelf)
        {
            Press("Next");
            Player.Wait(0.4f);
        }
        Player.Wait(2f);
    }

    protected static bool IsFree(Tile tile) => !tile.transform.GetChild(0).GetChild(2).gameObject.activeSelf;

    protected static bool Matches(Tile a, Tile b) =>
        a != b && (a.tileType == TileType.Normal ? a.templateTile == b.templateTile : a.tileType == b.tileType && a.tileType != TileType.Bird);

    protected static (int, int)? FreePair()
    {
        List<Tile> tiles = Gc.allTiles;
        for (int i = 0; i < tiles.Count; i++)
        {
            for (int j = i + 1; j < tiles.Count; j++)
            {
                if (IsFree(tiles[i]) && IsFree(tiles[j]) && Matches(tiles[i], tiles[j])) return (i, j);
            }
        }
        return null;
    }

    /// <summary>
    /// With no free pair left the tiles are shuffled, as the shuffle panel would.
    /// </summary>
    protected static void Unstick()
    {
        if (FreePair() == null)
        {
            Player.Wait(1f);
            Gc.ShuffleNormalTiles();
            Hud.shufflePanel.SetActive(false);
            Player.Wait(2.5f);
        }
    }

    protected static void MatchFreePair()
    {
        Unstick();
        (int a, int b) = FreePair().Value;
        Tap(a);
        Tap(b);
        Player.Wait(0.1f);
    }

    /// <summary>
    /// Matches free pairs until the board is empty and waits for the complete screen.
    /// </summary>
    protected static void ClearBoard()
    {
        for (int moves = 0; Gc.allTiles.Count > 0; moves++)
        {
            Assert.True(moves < 30, "the board does not clear");
            MatchFreePair();
        }
        Player.Wait(1.2f);
    }

    protected static T Call<T>(object target, string method, params object[] args) =>
        (T)target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
}
