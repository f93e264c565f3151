using UnityEngine;

/// <summary>
/// Does Unity's part: builds what the scene would hold and runs frames of the player loop.
/// </summary>
public static class Program
{
    public static RatSpawner BuildScene()
    {
        PlayerLoop.NewScene();
        Screen.width = 1920;
        Screen.height = 1080;
        new GameObject("Main Camera").AddComponent<Camera>();

        // Inactive, so the spawner's SetActive(true) is what starts a fresh rat.
        var rat = new GameObject("Rat");
        rat.SetActive(false);
        rat.AddComponent<RatMovement>();

        var spawner = new GameObject("Rat Spawner");
        var pool = spawner.AddComponent<ObjectPool>();
        pool.prefab = rat;
        var ratSpawner = spawner.AddComponent<RatSpawner>();
        ratSpawner.ratPool = pool;
        return ratSpawner;
    }

    public static void Main()
    {
        BuildScene();
        // 30 seconds of game time in frames of 1/30 s.
        for (int frame = 0; frame < 900; frame++)
        {
            PlayerLoop.Frame(1f / 30);
        }
    }
}
