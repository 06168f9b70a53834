// Stand-in for the Unity scene "Bootstrapper": builds its objects and sets their serialized fields, as the engine does on load.
using SceneManagement;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public static class GameScene
{
    static T Make<T>(string name, params object[] fields) where T : Component, new()
    {
        var c = new GameObject(name).AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], Engine.Members).SetValue(c, fields[i + 1]);
        }
        return c;
    }

    public static void Bootstrapper()
    {
        var row = Make<ScoreElement>("Row");
        row.usernameText = row.gameObject.AddComponent<TMP_Text>();
        row._scoreText = row.gameObject.AddComponent<TMP_Text>();
        row.gameObject.SetActive(false);
        Make<FirebaseManager>("FirebaseManager", "_scoreboardContent", new GameObject("Leaderboard").transform, "_scoreElement", row.gameObject);
        Make<BootStrapper>("BootStrapper");

        var camera = Make<Camera>("Main Camera", "orthographic", true, "orthographicSize", 5f);
        var background = new GameObject("Background");
        var cosmo = Make<CosmoManager>("CosmoManager", "_cosmoHolding", new GameObject("Cosmo holding"), "_cosmoDropped", new GameObject("Cosmo dropped"));

        var hat = Make<Hat>("Hat").gameObject;
        hat.AddComponent<Rigidbody2D>();
        hat.AddComponent<Collider2D>();
        hat.tag = "Hat";
        hat.SetActive(false);
        var spawner = Make<HatSpawner>("HatSpawner", "_hat", hat, "CanvasParent", new GameObject("Tower").transform, "_speed", 0.5f, "_distance", 2f,
            "_panUpDistance", 1f, "_currentCamera", camera, "_background", background, "_cosmoManager", cosmo);
        spawner.transform.position = new Vector3(0, 4, 0);
        var ground = Make<Collider2D>("Base");
        ground.gameObject.tag = "Hat";
        ground.transform.position = new Vector3(0, -4, 0);

        var tracker = Make<TowerCameraTracker>("Tower Camera", "pointA", ground.transform, "pointB", spawner.transform);
        tracker.gameObject.AddComponent<Camera>().orthographic = true;

        Make<TMP_Text>("AuthCanvas", "text", "Sign in").gameObject.tag = "AuthCanvas";
        var gameOver = Make<TMP_Text>("GameOver");
        gameOver.gameObject.SetActive(false);
        Make<GameManager>("GameManager", "_scoreTMPText", Make<TMP_Text>("Score"), "_highScoreTMPText", Make<TMP_Text>("HighScore"), "_gameOverScoreUI", gameOver,
            "_gameOverPanel", gameOver.gameObject, "_audioSource", Make<AudioSource>("Audio"), "holdClickAction", new InputActionReference());
    }
}
