/*
 * Drives the game through Program.Run, the same command interpreter the terminal uses, and checks
 * either the printed screen or objects found in the scene. xUnit builds a new instance for each
 * test, and its constructor signs out the stub user and reloads, so each test starts from the
 * screen kept in _start. The tracker and scene-group tests instead build their own objects and
 * call them directly.
 */
using System.Linq;
using Eflatun.SceneReference;
using Firebase.Auth;
using SceneManagement;
using UnityEngine;
using Xunit;
using static Program;

public class GameTests
{
    readonly string _start;

    public GameTests()
    {
        // Only the user is reset. The stub database is static, so scores stored by one test remain
        // for later tests in the same run.
        FirebaseAuth.DefaultInstance.CurrentUser = null;
        _start = Run("reload");
    }

    [Fact]
    public void StartShowsZeroScoresAndSwingsTheSpawner()
    {
        // These three screens show the start, 1.98 seconds later and 2 seconds after that, with
        // the spawner swinging between x -2 and 2.
        Assert.StartsWith("Score=0 HighScore=0 | spawner x=-1.96 | hats 1", _start);
        Assert.Contains("spawner x=2 ", Run("wait 1.98"));
        Assert.Contains("spawner x=-2 ", Run("wait 2"));
    }

    [Fact]
    public void ClickDropsTheHatAndOnlyItsFirstLandingScores()
    {
        var hat = HatSpawner.Instance.CurrentHat;
        Assert.EndsWith("Cosmo dropped", Run("click"));
        Assert.True(hat.GetComponent<Rigidbody2D>().simulated);
        Assert.Equal("Tower", hat.transform.parent.gameObject.name);

        // One land scores the falling hat, spawns the next hat, shows Cosmo holding again and
        // plays the audio.
        var screen = Run("land");
        Assert.StartsWith("Score=1 ", screen);
        Assert.Contains("hats 2", screen);
        Assert.EndsWith("Cosmo holding", screen);
        Assert.True(Object.FindObjectsOfType<AudioSource>()[0].isPlaying);
        Assert.Contains("Main Camera y=1 ", Run("wait 0.5"));
        // Landing again without a new click must not score a second time.
        Assert.StartsWith("Score=1 ", Run("land"));
    }

    [Theory, InlineData("pause"), InlineData("gameover")]
    public void NoDropWhilePausedOrAfterGameOver(string command)
    {
        Run(command);
        Assert.EndsWith("Cosmo holding", Run("click"));
    }

    [Fact]
    public void HoldSpeedsUpUnlessPaused()
    {
        // Holding gives x3, pause forces 0 even while the hold is pressed, and resume gives 1
        // because the hold was released in the meantime.
        Assert.Contains("time x3", Run("hold"));
        Assert.Contains("time x0", Run("pause"));
        Assert.Contains("time x0", Run("release"));
        Assert.Contains("time x1", Run("resume"));
    }

    [Fact]
    public void GameOverKeepsTheBestAndStoresItForSignedInUsers()
    {
        Run("click");
        Run("land");
        // Splitting at " spawner" keeps only the texts. AuthCanvas still shows because no user is
        // signed in.
        Assert.Equal("AuthCanvas=Sign in GameOver=1 Score=1 HighScore=1 |", Run("gameover").Split(" spawner")[0]);
        Run("restart");
        Assert.StartsWith("AuthCanvas=Sign in GameOver=0 Score=0 HighScore=1 |", Run("gameover"));

        foreach (var (user, score) in new[] { ("ann", 1), ("bob", 2) })
        {
            Run("signin " + user);
            Run("reload");
            for (int i = 0; i < score; i++)
            {
                Run("click");
                Run("land");
            }
            Run("gameover");
        }
        // "wait 0" runs no loop frames, since 0 / 0.02 is below the first i of 1, so only the
        // final frame runs. The rows list bob's 2 above ann's 1.
        Assert.Contains("HighScore=2 Row=bob Row=2 Row=ann Row=1 |", Run("wait 0"));
        // After reload with bob still signed in, his stored 2 becomes the high score.
        Assert.StartsWith("Score=0 HighScore=2 |", Run("reload"));
    }

    [Fact]
    public void RestartStartsAFreshRound()
    {
        Run("click");
        Run("land");
        Run("wait 0.5");
        Run("gameover");
        var screen = Run("restart");
        Assert.StartsWith("Score=0 HighScore=1", screen);
        Assert.Contains("hats 1 | time x1 | Main Camera y=0 ", screen);
    }

    [Fact]
    public void QuitGameEndsTheApplication()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Run("quit");
        Assert.True(quit);
    }

    [Fact]
    public void TowerCameraFramesBothPointsWithTheMargin()
    {
        var tracker = new GameObject("Tracker").AddComponent<TowerCameraTracker>();
        var camera = tracker.gameObject.AddComponent<Camera>();
        tracker.pointA = new GameObject("A").transform;
        tracker.pointB = new GameObject("B").transform;
        tracker.pointB.position = new Vector3(0, 10, 0);
        Engine.Frame();
        // With A at y 0 and B at y 10, the camera centres on 5, and its size of 7 is the half span
        // of 5 plus 2.
        Assert.Equal(7, camera.orthographicSize);
        Assert.Equal(5, tracker.transform.position.y);
    }

    [Fact]
    public void FindSceneNameByTypeGivesTheFirstMatchOrNull()
    {
        var group = new SceneGroup { Scenes = new[] { SceneType.UserInterface, SceneType.ActiveScene, SceneType.ActiveScene }
            .Select((type, i) => new SceneData { Reference = new SceneReference($"Scenes/{i}.unity"), SceneType = type }).ToList() };
        // Scenes are named by file, so index 1 gives "1", and the first ActiveScene wins over the
        // one at index 2.
        Assert.Equal("1", group.FindSceneNameByType(SceneType.ActiveScene));
        group.Scenes.RemoveRange(1, 2);
        Assert.Null(group.FindSceneNameByType(SceneType.ActiveScene));
    }
}
