// The start: it does Unity's part and no more. It registers the scenes, loads Splash, then reads typed
// commands, one a line, and turns them into frames, keys, tilt and taps until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Settings come from the file named by PLAYERPREFS, else PlayerPrefs.txt, so saved values
        // carry over to the next run.
        Host.Start(Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt");
        string line;
        while (!Player.quit && (line = Console.ReadLine()) != null) Host.Run(line);
    }
}

public static class Host
{
    public static void Start(string prefsFile)
    {
        Player.Reset();
        PlayerPrefs.Use(prefsFile);
        Scenes.Register();
        // No scene is loaded yet, so Player.Load builds Splash at once rather than at the end of a
        // frame.
        SceneManager.LoadScene("Splash");
    }

    public static void Run(string line)
    {
        // A blank line gives no words, so the switch sees null and ignores the line.
        var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words.FirstOrDefault())
        {
            case null: break;
            case "wait":
                // Frames are 0.02 s each: "wait 1" runs 50 frames and "wait 0.5" runs 25, while a
                // zero or negative time runs none and a quit stops the loop early.
                for (int n = (int)Math.Round(Number(arg) / 0.02f); n > 0 && !Player.quit; n--) Player.Frame();
                break;
            case "down": Input.Press(Enum.Parse<KeyCode>(arg, true)); break;
            case "up": Input.Release(Enum.Parse<KeyCode>(arg, true)); break;
            case "tilt": Input.acceleration = new Vector3(Number(arg), 0, 0); break;
            case "click": Tap(arg, b => b.onClick); break;
            case "press": Tap(arg, b => b.onPointerDown); break;
            case "release": Tap(arg, b => b.onPointerUp); break;
            case "show": Show(); break;
            default:
                Console.WriteLine("commands: wait S | down K | up K (K: W, A, D, Escape) | tilt X | click NAME | press NAME | release NAME | show");
                break;
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Tap(string name, Func<Button, Action> handler)
    {
        // Find takes the first active object of that name in creation order, so of two active OK
        // buttons the earlier one wins; a null handler does nothing, and a thrown exception is
        // printed so the session goes on.
        var button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null) Console.WriteLine("no active button " + name);
        else if (!button.interactable) Console.WriteLine(name + " is locked");
        else
        {
            try { handler(button)?.Invoke(); }
            catch (Exception e) { Console.WriteLine(e); }
        }
    }

    static void Show()
    {
        Console.WriteLine("scene " + Player.scene);
        // Lists active objects in creation order, giving a position only for objects that carry a
        // BoxCollider.
        foreach (var g in GameObject.all.Where(g => g.activeInHierarchy))
        {
            var text = g.GetComponent<Text>();
            var button = g.GetComponent<Button>();
            Console.WriteLine("  " + g.name + (text != null ? " \"" + text.text + "\"" : "") + (button?.interactable == false ? " locked" : "")
                + (g.GetComponent<BoxCollider>() != null ? " at " + g.transform.position : ""));
        }
        if (GUI.shown != null) Console.WriteLine("  GUI: " + GUI.shown);
    }
}
