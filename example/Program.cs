// The start: does Unity's part of running the game. Registers the build list, loads the splash, then runs
// the loop at 60 frames per second of game time, one command from standard input a line.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    static Level level;

    public static void Main()
    {
        LevelEvents.OnNewLevelCreate += created => level = created;
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame();
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            if (!Command(line.Trim()))
                continue;
            Console.WriteLine(Status());
        }
        // Closing the window: Unity runs OnApplicationQuit and writes PlayerPrefs.
        if (!Engine.HasQuit)
        {
            Application.Quit();
            Engine.Frame();
        }
    }

    /// <summary>`wait N`, `pointer X Y`, or a key name pressed for one frame.</summary>
    static bool Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return false;
        var number = CultureInfo.InvariantCulture;
        if (words[0] == "wait" && words.Length == 2)
        {
            Engine.Run(float.Parse(words[1], number));
            return true;
        }
        if (words[0] == "pointer" && words.Length == 3)
        {
            InputSim.SetPointer(new Vector2(float.Parse(words[1], number), float.Parse(words[2], number)));
            Engine.Frame();
            return true;
        }
        if (words.Length == 1 && Enum.TryParse(words[0], true, out KeyCode key))
        {
            InputSim.PressKey(key);
            Engine.Frame();
            return true;
        }
        Console.WriteLine("unknown command: " + line + " (wait N | pointer X Y | a key name)");
        return false;
    }

    public static string Status()
    {
        var scene = SceneManager.GetActiveScene().name;
        var inGame = scene == Scenes.Game && level != null;
        return string.Format(CultureInfo.InvariantCulture,
            "[{0}] state={1} waves={2} coins={3} difficulty={4:0.00} score={5} health={6}",
            scene, inGame ? level.State.ToString() : "-", inGame ? level.wavesLeft.ToString() : "-",
            PrefsManager.Coins, PrefsManager.Difficulty, GameBuilder.Score != null ? GameBuilder.Score.text : "-",
            inGame && GameBuilder.Player != null ? GameBuilder.Player.health.ToString(CultureInfo.InvariantCulture) : "-");
    }
}
