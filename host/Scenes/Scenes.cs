// The scene registry: each scene the code loads, by the name it loads it under, and its builder.
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterAll()
    {
        Engine.RegisterScene(Host.LoadingScene, Loading);
        Engine.RegisterScene("[3]MainScene", MainScene);
    }
}
