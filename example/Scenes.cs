// The scenes of the build, as the engine would load them: build index 0 the start scene, 1-40 the
// levels (one builder, the route differs by index), and the main menu.
using UnityEngine;

public static class Scenes
{
    public const int MainMenuIndex = 41;

    public static void Register()
    {
        EngineHost.AddScene(0, "Scenes/StartScene", i => StartScene.Build());
        for (int i = 1; i <= 40; i++) EngineHost.AddScene(i, "Scenes/Level" + i, Level.Build);
        EngineHost.AddScene(MainMenuIndex, "Scenes/MainUIScene", i => MainMenu.Build());
    }

    // The bus the player drives.
    public static Transform Bus() => PrefabsClone.Instance.playerCar;
}
