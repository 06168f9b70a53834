// The engine's part for a terminal: starts the game, then runs one typed command a line, a frame, and prints what the screen shows.
using System;
using System.Linq;
using Firebase.Auth;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    const string Commands = "commands: click, hold, release, land, wait SECONDS, pause, resume, gameover, restart, start, quit, signin NAME, reload";
    static bool _quit;

    public static void Main()
    {
        // Once anything raises Application.quitting, such as the quit command, the loop stops
        // after printing that command's screen.
        Application.quitting += () => _quit = true;
        // reload runs the startup methods and one frame, so a screen is printed before any input
        // is read.
        Console.WriteLine(Run("reload"));
        for (string line; !_quit && (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Run(line));
        }
    }

    /// Runs one command and a frame, and returns what the screen shows.
    public static string Run(string line)
    {
        // The appended blank keeps words[0] and words[1] in range. An empty line gives [""], which
        // falls to the default case, and "signin" alone signs in a user whose id and name are
        // empty.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
        var game = GameManager.Instance;
        switch (words[0])
        {
            // Each component on the spawner's object that has an OnClick method gets the message,
            // and the others ignore it.
            case "click": HatSpawner.Instance.gameObject.SendMessage("OnClick"); break;
            case "hold" or "release": game.holdClickAction.action.pressed = words[0] == "hold"; break;
            case "land":
                // The first active object tagged Hat serves as the ground collider that each
                // falling hat is told it touched.
                var ground = GameObject.FindGameObjectWithTag("Hat").GetComponent<Collider2D>();
                // Only bodies with simulated set receive the trigger, which excludes hats that
                // were never dropped.
                foreach (var hat in Object.FindObjectsOfType<Rigidbody2D>().Where(h => h.simulated))
                {
                    hat.gameObject.SendMessage("OnTriggerEnter2D", ground);
                }
                break;
            case "wait":
                // With deltaTime 0.02, "wait 1" runs frames for i from 1 to 49, and the frame
                // below makes 50, which is one second of unscaled steps.
                for (int i = 1; i < float.Parse(words[1]) / Time.deltaTime; i++)
                {
                    Engine.Frame();
                }
                break;
            case "pause": game.PauseGame(true); break;
            case "resume": game.PauseGame(false); break;
            case "gameover": game.GameOver(); break;
            case "restart": game.Restart(); break;
            case "start": game.StartGame(); break;
            case "quit": game.QuitGame(); break;
            case "signin": FirebaseAuth.DefaultInstance.CurrentUser = new FirebaseUser { UserId = words[1], DisplayName = words[1] }; break;
            case "reload": Engine.Start(); break;
            default: return Commands;
        }
        Engine.Frame();
        // Each active text prints as name=text, followed by the spawner's x, the count of Hat
        // components, the time scale, each camera, and the name of the first active Cosmo object.
        return string.Join(" ", Object.FindObjectsOfType<TMP_Text>().Select(t => $"{t.gameObject.name}={t.text}"))
            + $" | spawner x={HatSpawner.Instance.transform.position.x:0.##} | hats {Object.FindObjectsOfType<Hat>().Length} | time x{Time.timeScale} | "
            + string.Join(" ", Object.FindObjectsOfType<Camera>().Select(c => $"{c.gameObject.name} y={c.transform.position.y:0.##} size={c.orthographicSize:0.##}"))
            + " | " + Object.FindObjectsOfType<Transform>().First(t => t.gameObject.name.StartsWith("Cosmo ")).gameObject.name;
    }
}
