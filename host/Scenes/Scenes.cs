// The scene registry: each scene the code loads, by the name it loads it under, and its builder.
// Each part of the game adds its scenes and its share of the shared scenes through its own partial method.
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterAll()
    {
        Engine.RegisterScene(Host.LoadingScene, Loading);
        Engine.RegisterScene("[3]MainScene", MainScene);
        RegisterLevelAndTutorial();
        RegisterTwoPlayers();
        RegisterOneScreenDuel();
        RegisterOnline();
    }

    static partial void RegisterLevelAndTutorial();
    static partial void RegisterTwoPlayers();
    static partial void RegisterOneScreenDuel();
    static partial void RegisterOnline();
}
