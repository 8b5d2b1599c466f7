// The start: does Unity's part of running the game. Registers the build list, loads the splash, then runs
// the loop at 60 frames per second of game time, one command from standard input a line.
using System;
using System.Globalization;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Program
{
    static Level level;

    public static void Main(string[] args)
    {
        MenuBuilder.ShowCheats = Array.IndexOf(args, "cheats") >= 0;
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

    /// <summary>`wait N`, `pointer X Y`, a key name pressed for one frame, `click NAME` (a UI object or path),
    /// `device PC|XBOX|PS4`, `stick left|right X Y`, `button NAME` (gamepad), `tilt X Y Z`, `focus on|off`,
    /// `overlay on|off`. Every command but `wait` runs one frame.</summary>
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
            InputSim.PressKey(key);
        else if (words[0] == "click" && words.Length == 2)
        {
            // As Unity's event system sends a click.
            var go = GameObject.Find(words[1]);
            if (go == null || !ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler))
            {
                Console.WriteLine("no active object with a click handler: " + words[1]);
                return false;
            }
        }
        else if (words[0] == "device" && words.Length == 2 && Array.IndexOf(new[] { "PC", "XBOX", "PS4" }, words[1]) >= 0)
            InputSim.SwitchDevice(words[1]);
        else if (words[0] == "stick" && words.Length == 4 && (words[1] == "left" || words[1] == "right"))
            InputSim.SetStick(words[1] + "Stick", new Vector2(float.Parse(words[2], number), float.Parse(words[3], number)));
        else if (words[0] == "button" && words.Length == 2)
            InputSim.PressButton(words[1]);
        else if (words[0] == "tilt" && words.Length == 4)
            InputSim.Acceleration = new Vector3(float.Parse(words[1], number), float.Parse(words[2], number), float.Parse(words[3], number));
        else if (words[0] == "focus" && words.Length == 2 && (words[1] == "on" || words[1] == "off"))
            Engine.SendMessageToAll("OnApplicationFocus", words[1] == "on");
        else if (words[0] == "overlay" && words.Length == 2 && (words[1] == "on" || words[1] == "off"))
        {
            // Steam's callback runs in the frame.
            if (words[1] == "on") SteamFriends.ActivateGameOverlay();
            else SteamFriends.CloseGameOverlay();
        }
        else
        {
            Console.WriteLine("unknown command: " + line + " (wait N | pointer X Y | a key name | click NAME | device PC|XBOX|PS4"
                + " | stick left|right X Y | button NAME | tilt X Y Z | focus on|off | overlay on|off)");
            return false;
        }
        Engine.Frame();
        return true;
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
