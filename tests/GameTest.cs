// The tests' world: each test runs the example's scenes in a new engine world, with its own PlayerPrefs
// and Steam store folder, English, and a fixed random seed.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    protected Level level;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        Engine.Reset();
        // The game's statics as a new process has them.
        EnemySpawner.spawnBoss = false;
        Health.nukeCount = 0;
        GameAchievements.Threx = 0;
        KeyInputControlInGame.Pause = KeyInputControlInGame.IsLevelEnd = false;
        for (int i = 0; i < GameAchievements.m_Achievements.Length; i++)
            GameAchievements.m_Achievements[i].isAchieved = false;
        Localisation.LoadLanguage();
        PrefsManager.ControlsSelected = true; // the first-run control choice is made
        UnityEngine.Random.InitState(7);
        LevelEvents.OnNewLevelCreate += Created;
        Scenes.Register();
    }

    void Created(Level created) => level = created;

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    protected static void Press(KeyCode key)
    {
        InputSim.PressKey(key);
        Engine.Frame();
    }

    // A mouse click, as Unity's event system sends it.
    protected static void Click(Component target) =>
        ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

    protected static void Wait(float seconds) => Engine.Run(seconds);

    // Runs frames until the condition holds; fails the test when the time is up first.
    protected static void Until(Func<bool> done, float seconds = 30f)
    {
        for (float t = 0f; !done(); t += Engine.FrameTime)
        {
            Assert.True(t < seconds, "waited " + seconds + " s in vain");
            Engine.Frame();
        }
    }

    // A private serialized field that nothing else reaches.
    protected static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 0.02f, expected + " != " + actual);

    public void Dispose()
    {
        LevelEvents.OnNewLevelCreate -= Created;
        Engine.Reset();
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
    }
}
