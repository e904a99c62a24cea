// The start: builds the scene, lets the first second pass, shows the screen, then runs the
// player's commands from standard input until it ends. The save is kept in the folder that
// GAME_SAVE_DIR names, else in the working folder.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        PlayerPrefs.folder = Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? ".";
        SceneBuilder.Build();
        Player.Wait(1f);
        Console.Write(Player.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Player.Run(line));
        }
    }
}
