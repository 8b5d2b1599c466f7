// The build list: the scenes the game loads, each built in code from the game's own classes.
using UnityEngine;

public static class Scenes
{
    public const string Splash = "Scene - Splash", Menu = "Scene - Menu", Game = "Scene - Game";

    public static void Register()
    {
        Engine.AddScene(Splash, SplashBuilder.Build);
        Engine.AddScene(Menu, MenuBuilder.Build);
        Engine.AddScene(Game, GameBuilder.Build);
    }
}
