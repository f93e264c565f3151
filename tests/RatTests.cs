/*
 * xUnit tests that build the example scene with Program.BuildScene and drive it frame by frame
 * with PlayerLoop.Frame. They check the pool, the spawner and the rats' movement through object
 * state and through the text the scripts write to the console. Each test starts a new scene. The
 * constructor points standard output and error at one StringWriter, so Count reads the Debug.Log
 * and Debug.LogError lines written during that test.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// One class, so the tests, which share the engine's static state, never run in parallel.
public class RatTests
{
    const float Step = 1f / 30;
    readonly StringWriter log = new StringWriter();

    public RatTests()
    {
        Console.SetOut(log);
        Console.SetError(log);
    }

    static void Run(float seconds)
    {
        // Runs about seconds × 30 frames, e.g. about 150 for Run(5).
        for (float time = 0; time < seconds; time += Step) PlayerLoop.Frame(Step);
    }

    int Count(string line) => Regex.Matches(log.ToString(), Regex.Escape(line)).Count;

    [Fact]
    public void PoolHandsOutItsRatsThenFreshOnesThatComeBack()
    {
        var pool = Program.BuildScene().ratPool;
        pool.initialSize = 2;
        PlayerLoop.Frame(Step); // fills the pool; the spawner draws one rat
        pool.gameObject.SetActive(false);

        var rat = pool.GetObject();
        Assert.True(rat.activeSelf);
        pool.ReturnObject(rat);
        Assert.False(rat.activeSelf);
        Assert.Same(rat, pool.GetObject());

        pool.prefab.SetActive(true);
        var fresh = pool.GetObject();
        // The prefab is now active, yet the pool's new rat comes back inactive, so the caller's
        // SetActive(true) is what starts it.
        Assert.False(fresh.activeSelf);
        fresh.SetActive(true);
        Vector2 spawned = fresh.transform.position;
        PlayerLoop.Frame(Step);
        Assert.NotEqual(spawned, (Vector2)fresh.transform.position);
        Run(10);
        Assert.False(fresh.activeSelf);
    }

    [Fact]
    public void SpawnerDrawsOneRatAtOnceThenOneEachIntervalUntilDisabled()
    {
        var spawner = Program.BuildScene();
        PlayerLoop.Frame(Step);
        Assert.Equal(1, Count("Rat spawned and activated"));
        Run(5); // 2 s and 4 s
        Assert.Equal(3, Count("Rat spawned and activated"));
        spawner.gameObject.SetActive(false);
        Run(5);
        Assert.Equal(3, Count("Rat spawned and activated"));
    }

    [Fact]
    public void RatWalksFromAnEdgeTowardTheCentreAndGoesBackOffScreen()
    {
        var pool = Program.BuildScene().ratPool;
        PlayerLoop.Frame(Step);
        var rat = pool.GetObject();
        var movement = rat.GetComponent<RatMovement>();
        float height = Camera.main.orthographicSize, width = height * Screen.width / Screen.height, buffer = movement.screenEdgeBuffer;
        Vector2 start = rat.transform.position; // the camera stands at the origin
        // The rat starts screenEdgeBuffer outside the view on at least one axis. The larger of its
        // overshoots past the half-width and past the half-height equals the buffer. With size 5
        // at 1920×1080, the half-height is 5 and the half-width is 5 × 1920 / 1080 ≈ 8.89.
        Assert.Equal(buffer, Math.Max(Math.Abs(start.x) - width, Math.Abs(start.y) - height), 3);

        PlayerLoop.Frame(Step);
        Vector2 toCentre = (Vector2.zero - start).normalized;
        Vector2 moved = (Vector2)rat.transform.position - start;
        Assert.Equal(toCentre.x * movement.speed * Step, moved.x, 4);
        Assert.Equal(toCentre.y * movement.speed * Step, moved.y, 4);

        for (int frame = 0; frame < 300; frame++)
        {
            Vector2 at = rat.transform.position;
            // Before each of 300 frames (10 s), the rat must be active exactly while it is inside
            // the view widened by the buffer on every side.
            Assert.Equal(Math.Abs(at.x) <= width + buffer && Math.Abs(at.y) <= height + buffer, rat.activeSelf);
            PlayerLoop.Frame(Step);
        }
        Assert.False(rat.activeSelf);
    }

    [Fact]
    public void SpawnerLogsMissingCameraAndMissingRatMovement()
    {
        Program.BuildScene();
        Camera.main.gameObject.SetActive(false);
        PlayerLoop.Frame(Step);
        Assert.Equal(1, Count("Main camera not found."));
        Assert.Equal(0, Count("Rat spawned at"));

        Program.BuildScene().ratPool.prefab = new GameObject("No rat");
        PlayerLoop.Frame(Step);
        Assert.Equal(1, Count("RatMovement component not found on rat object."));
    }
}
