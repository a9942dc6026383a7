using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game on the engine stand-in and plays the commands typed on standard input, one a
/// line. The first argument is the saved-settings file (PlayerPrefs); by default it sits in the
/// user's local data folder, so quitting and starting again resumes a saved round.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string prefs = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ball-game", "prefs.json");
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefs)));
        PlayerPrefs.FilePath = prefs;
        Host host = new Host(GameScene.Build());
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                Console.Write(host.Run(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
            if (line.Trim() == "quit")
            {
                break;
            }
        }
    }
}
