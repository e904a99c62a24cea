// The player's side of the engine: time passing at the game's 60 frames a second, presses and
// taps handed on as the engine's input would, and what the screen shows, as text.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Press and Tap each step one frame after they act, and Wait steps as many frames as its time
/// covers, all through PlayerLoop.Frame with FrameTime; Screen reads the scene and changes nothing.
/// </summary>
public static class Player
{
    /// <summary>
    /// One frame at 60 a second is about 0.0167 s, the step that Wait, Press and Tap hand to the
    /// loop.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>
    /// Runs one command line: press NAME [N], tap N, wait SECONDS or screen.
    /// </summary>
    public static string Run(string line)
    {
        // Runs of spaces split like a single space, and a blank or all-space line gives no words,
        // so it returns an empty reply.
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        // Names may hold spaces: everything after the command word is joined back with one space
        // between words.
        string rest = string.Join(" ", words.Skip(1));
        if (words[0] == "press" && words.Length > 1)
        {
            // A trailing number counts as the index only when at least three words are given, so
            // "press Dumplings 2" presses the second Dumplings, while "press 2" looks for an
            // object named "2".
            if (words.Length > 2 && int.TryParse(words[^1], out int n))
            {
                return Press(string.Join(" ", words.Skip(1).SkipLast(1)), n);
            }
            return Press(rest);
        }
        // Tap only checks that the argument is an integer; Tap itself turns an index outside the
        // board into "no tile N".
        if (words[0] == "tap" && words.Length == 2 && int.TryParse(words[1], out int tile))
        {
            return Tap(tile);
        }
        // The invariant culture makes "0.5" a half second on any machine; the reply echoes the
        // argument as it was typed.
        if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Wait(seconds);
            return "waited " + words[1] + " s";
        }
        if (words[0] == "screen" && words.Length == 1)
        {
            return Screen();
        }
        // A known command with the wrong number of arguments also falls through to this usage
        // line.
        return "unknown command: " + line.Trim() + " (press NAME [N], tap N, wait SECONDS, screen)";
    }

    public static void Wait(float seconds)
    {
        // The frame count is seconds over frame time, rounded: 1 s gives 60 frames and 0.25 s
        // gives 15, while a negative time or one under about 0.0083 s gives none.
        for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime); i++)
        {
            PlayerLoop.Frame(FrameTime);
        }
    }

    /// <summary>
    /// Clicks the n-th object of that name on screen: its button when interactable, else its click
    /// handler.
    /// </summary>
    public static string Press(string name, int n = 1)
    {
        // Matches come depth first in child order from the active part of whichever root is on
        // screen, and n counts in that order; an object with neither a Button nor a click handler
        // never counts, so pressing a plain label reports it missing.
        List<GameObject> found = Active(OnScreen)
            .Where(g => g.name == name && (g.GetComponent<Button>() || g.GetComponent<IPointerClickHandler>() != null)).ToList();
        // An n below 1, or above the number of matches, gives "no NAME on screen", with the number
        // added only when n is above 1.
        if (n < 1 || found.Count < n)
        {
            return "no " + name + (n > 1 ? " " + n : "") + " on screen";
        }
        GameObject target = found[n - 1];
        Button button = target.GetComponent<Button>();
        // A button that isn't interactable falls back to a click handler on the same object; only
        // with neither does the press report disabled, and then no frame passes.
        if (button && button.interactable)
        {
            button.onClick.Invoke();
        }
        else if (target.GetComponent<IPointerClickHandler>() != null)
        {
            // The handler gets new, empty event data that carries no screen position.
            target.GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData());
        }
        else
        {
            return name + " is disabled";
        }
        PlayerLoop.Frame(FrameTime);
        return "pressed " + name;
    }

    /// <summary>
    /// A finger lifted over tile n of the board: the game's camera and physics find what it hit.
    /// </summary>
    public static string Tap(int n)
    {
        // Tile n is the index into allTiles, the same numbering that the board list in Screen
        // prints.
        List<Tile> tiles = GameControl.Instance.allTiles;
        if (n < 0 || n >= tiles.Count)
        {
            return "no tile " + n;
        }
        // The tile's world position goes through the game camera to a screen point and is handed
        // on as a touch, so the game's own hit test picks the target.
        Input.Touch(GameControl.Instance.gameCamera.WorldToScreenPoint(tiles[n].transform.position));
        PlayerLoop.Frame(FrameTime);
        return "tapped tile " + n;
    }

    public static string Screen()
    {
        var text = new StringBuilder();
        // The UI tree under whichever root is on screen comes first; the board list follows only
        // while the main menu is not covering the game.
        Print(OnScreen.transform, "", text);
        if (!MainMenuOnScreen)
        {
            text.AppendLine("Board:");
            List<Tile> tiles = GameControl.Instance.allTiles;
            for (int i = 0; i < tiles.Count; i++)
            {
                // The tile's first child is read as its canvas; children 1, 2 and 3 of that canvas
                // are taken as face, darkener and highlight, the order the scene's tile canvas is
                // built in. Tiles without a child are left out.
                Transform canvas = tiles[i].transform.childCount > 0 ? tiles[i].transform.GetChild(0) : null;
                if (!canvas) continue;
                // Layers sit 0.5 apart toward -z, so -z / 0.5 rounded gives the layer: z 0 is
                // layer 0 and z -1 is layer 2.
                Vector3i p = tiles[i].potentialPos;
                // A tile prints "dark" while its darkener is active and "free" otherwise, with ",
                // selected" added while its highlight is active.
                text.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0}: {1}, {2}{3} (x {4}, y {5}, layer {6})", i,
                    canvas.GetChild(1).GetComponent<Image>().sprite.name, canvas.GetChild(2).gameObject.activeSelf ? "dark" : "free",
                    canvas.GetChild(3).gameObject.activeSelf ? ", selected" : "", p.x, p.y, Mathf.RoundToInt(-p.z / 0.5f)));
            }
        }
        return text.ToString();
    }

    /// <summary>
    /// The main menu covers the game while it is more than half way in.
    /// </summary>
    static bool MainMenuOnScreen => MenuControl.Instance.mainMenu.GetComponent<RectTransform>().anchoredPosition.y < 800f;

    /// <summary>
    /// Press and Screen search a single root, the main menu or the game UI, never both.
    /// </summary>
    static GameObject OnScreen => MainMenuOnScreen ? MenuControl.Instance.mainMenu.gameObject : MenuControl.Instance.gameUI.gameObject;

    /// <summary>
    /// An object that is itself inactive ends its whole branch, so only objects whose ancestors up
    /// to the root are all active are yielded; an inactive root yields nothing.
    /// </summary>
    static IEnumerable<GameObject> Active(GameObject g)
    {
        if (!g.activeSelf) yield break;
        yield return g;
        foreach (Transform child in g.transform)
        {
            foreach (GameObject found in Active(child.gameObject)) yield return found;
        }
    }

    /// <summary>
    /// Menus and tower floors head their contents. A cover hides the siblings before it.
    /// </summary>
    static void Print(Transform t, string indent, StringBuilder text)
    {
        GameObject g = t.gameObject;
        if (!g.activeSelf) return;
        // A menu or tower floor prints a heading and indents its subtree by two more spaces; a
        // floor is headed by its levelName instead of its object name.
        if (g.GetComponent<BasicMenu>() || g.GetComponent<TowerLevel>())
        {
            text.AppendLine(indent + (g.GetComponent<TowerLevel>() ? g.GetComponent<TowerLevel>().levelName : g.name) + ":");
            indent += "  ";
        }
        Text label = g.GetComponent<Text>();
        Image image = g.GetComponent<Image>();
        // An Image without a sprite adds no suffix and so doesn't make a line by itself.
        string sprite = image && image.sprite ? " <" + image.sprite.name + ">" : "";
        // At most one line describes the object itself: a button with its disabled mark, a
        // clickable without a Button, or an image with a sprite. Bare nodes print nothing, but
        // their children still print.
        if (g.GetComponent<Button>())
        {
            text.AppendLine(indent + "[" + g.name + "]" + sprite + (g.GetComponent<Button>().interactable ? "" : " (disabled)"));
        }
        else if (g.GetComponent<IPointerClickHandler>() != null)
        {
            text.AppendLine(indent + "[" + g.name + "]");
        }
        else if (sprite != "")
        {
            text.AppendLine(indent + g.name + ":" + sprite);
        }
        if (label && label.text != "")
        {
            // Rich-text tags are stripped and line breaks are shown as " / ", so each label stays
            // on one line; empty labels are left out.
            text.AppendLine(indent + g.name + ": " + Regex.Replace(label.text, "<[^>]*>", "").Replace("\n", " / "));
        }
        List<Transform> children = t.Cast<Transform>().ToList();
        // Printing starts at the last active Cover, so its earlier siblings are hidden. A gift
        // button has children Amount, Reward and Cover: with the cover active only Cover prints.
        // With no active cover the index is -1, Max turns it into 0, and every child prints.
        int cover = children.FindLastIndex(c => c.name == "Cover" && c.gameObject.activeSelf);
        foreach (Transform child in children.Skip(Mathf.Max(cover, 0)))
        {
            Print(child, indent, text);
        }
    }
}
