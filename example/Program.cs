// The host: it registers the scenes, starts at scene 0 and turns typed commands, one a line, into the
// player's touches, the physics' contacts and the clock, as the engine would.
using System;
using System.Globalization;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Set before Start, which reads PlayerPrefs from this path.
        Host.prefsPath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Host.prefsPath;
        Start();
        string line;
        // Ends at the end of input or once Application.Quit has set Host.quit.
        while (!Host.quit && (line = Console.ReadLine()) != null)
            Do(line);
        // Saves again on exit, so prefs changed since the last save reach the file.
        PlayerPrefs.Save();
    }

    public static void Start()
    {
        Scenes.Register();
        Host.Start();
    }

    /// <summary>Carries out one command; see the README for the list.</summary>
    public static void Do(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        // Find prefers an active object of that name over an inactive one; a one-word command gets
        // null.
        GameObject target = w.Length > 1 ? Host.Find(w[1]) : null;
        switch (w[0])
        {
            case "click":
                Button button = target?.GetComponent<Button>();
                // Only an enabled Button active in the hierarchy takes the click; the optional
                // third word is the int passed to its call, else 0.
                if (button != null && button.enabled && target.activeInHierarchy)
                    button.onClick(w.Length > 2 ? int.Parse(w[2]) : 0);
                else
                    Debug.Log("cannot click " + w[1]);
                break;
            case "down":
            case "up":
                // All enabled SimpleButtons on the object act, so BRAKE, which has two, presses
                // both names.
                foreach (SimpleButton b in target.GetComponents<SimpleButton>().Where(b => b.enabled))
                    if (w[0] == "down") b.OnPointerDown(); else b.OnPointerUp();
                // The scene's event-trigger call runs after the virtual buttons have changed.
                if (Scenes.pointerHooks.TryGetValue(target, out var hook))
                    (w[0] == "down" ? hook.down : hook.up)();
                break;
            case "trigger":
            case "collide":
                // Made outside the scene, so it is never found, listed or awoken; the third word
                // is both its name and its tag, e.g. 'trigger Car Coin' sends one tagged Coin.
                var other = new GameObject(w[2], false) { tag = w[2] };
                bool exit = w.Length > 3 && w[3] == "exit";
                if (w[0] == "trigger")
                    Host.SendMessage(target, exit ? "OnTriggerExit2D" : "OnTriggerEnter2D", other.AddComponent<Collider2D>());
                else
                    Host.SendMessage(target, exit ? "OnCollisionExit2D" : "OnCollisionEnter2D", new Collision2D
                    { gameObject = other, contacts = new[] { new ContactPoint2D { point = target.transform.position } } });
                break;
            case "break":
                // Destroy only queues the joint; it goes at the end of the next frame, so a run
                // must follow.
                UnityEngine.Object.Destroy(target.GetComponent<FixedJoint2D>());
                break;
            case "run":
                Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            case "scene":
                SceneManager.LoadScene(int.Parse(w[1]));
                // LoadScene only marks the load pending; the end of this frame carries it out.
                Host.Frame();
                break;
            case "list":
                foreach (GameObject g in Host.ActiveObjects)
                    Console.WriteLine(g.name + (g.GetComponent<Text>() is Text t ? ": " + t.text : ""));
                Console.WriteLine("coins: " + CoinManager.Instance?.coins);
                foreach (var kv in PlayerPrefs.All)
                    Console.WriteLine("pref " + kv.Key + " = " + kv.Value);
                break;
            default:
                Debug.Log("unknown command: " + line);
                break;
        }
    }
}
