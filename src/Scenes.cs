using UnityEngine;

/// <summary>
/// The game's Unity scenes. There is one: "Main", the boot scene, whose root object carries Main
/// (every other view is made at run time by SceneTransitions, and App, Session and the loaders
/// live on objects kept across loads). Register tells an engine without scene files how to build
/// each scene, so Application.LoadLevel(MAIN) works there.
/// </summary>
public static class Scenes
{
    public const string MAIN = "Main";

    public static void Register()
    {
        EngineHost.RegisterScene(MAIN, () => new GameObject(MAIN).AddComponent<Main>());
    }
}
