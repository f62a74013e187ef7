using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh PlayerPrefs folder, with the output caught and the statics reset.
/// </summary>
public abstract class Fresh
{
    /// <summary>
    /// What the stand-ins printed.
    /// </summary>
    protected StringWriter output = new StringWriter();

    /// <summary>
    /// A fresh folder, human black against the computer, move mode and engine log reset.
    /// </summary>
    protected Fresh()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "gobang-" + Guid.NewGuid());
        PlayerLoop.Out = output;
        PlayerLoop.quit = false;
        Game.isBlackComputer = false;
        Game.isWhiteComputer = true;
        Setting._GoMode = -1;
        GameActivity.current.commands.Clear();
    }

    /// <summary>
    /// Saves prefs given as name, value pairs, loads the scene and lets it start.
    /// </summary>
    protected static void Start(string scene, params object[] prefs)
    {
        for (int i = 0; i < prefs.Length; i += 2)
        {
            PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
        }
        Player.Load(scene);
        Player.Run("wait 0");
    }

    /// <summary>
    /// Runs command lines as a user types them.
    /// </summary>
    protected static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Player.Run(line);
        }
    }

    /// <summary>
    /// The stone on board point x,y: 'X' black, 'O' white, '.' none.
    /// </summary>
    protected static char At(int x, int y)
    {
        GameObject stone = PlayerLoop.Objects().FirstOrDefault(o => o.tag != "Untagged" && o.transform.position.x == x - 7 && o.transform.position.y == y - 7);
        return stone == null ? '.' : stone.tag == "Black" ? 'X' : 'O';
    }

    /// <summary>
    /// The number of stones on the board.
    /// </summary>
    protected static int Stones()
    {
        return PlayerLoop.Objects().Count(o => o.tag != "Untagged");
    }

    /// <summary>
    /// The text of the label with that name.
    /// </summary>
    protected static string Label(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    /// <summary>
    /// Places stones at board points x0,y0,x1,y1,... for the side to move, as the engines do.
    /// </summary>
    protected static void Place(params int[] points)
    {
        for (int i = 0; i < points.Length; i += 2)
        {
            Game.instance.MovePiece(points[i] - 7, points[i + 1] - 7);
        }
    }
}
