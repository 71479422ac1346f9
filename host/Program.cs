// The start: loads scene 0 in the stand-in engine, then reads typed lines (README, "Start the game") and
// turns them into frames, taps, holds and contacts.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Host keeps no state of its own: scene, time and mouse state live in the engine's static classes,
/// which Boot and Run both act on.
/// </summary>
public static class Host
{
    public static void Main()
    {
        Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Console.Write(Run(line));
            }
            catch (FormatException)
            {
                // int.Parse and float.Parse throw FormatException on a word that is not a number,
                // as in "step x"; the line is reported and reading goes on.
                Console.WriteLine("unknown line: " + line);
            }
        }
    }

    /// <summary>Loads scene 0, as the engine does at launch.</summary>
    public static void Boot()
    {
        Engine.Scenes = Scenes.Build;
        Engine.MakeScene = Scenes.Make;
        Time.timeScale = 1;
        Input.mouseHeld = false;
        // LoadScene only queues the load; the next frame carries it out, which is why Settle
        // follows.
        SceneManager.LoadScene(0);
        Settle();
    }

    /// <summary>Runs frames until one ends without loading a scene, so that what was loaded has started.</summary>
    static void Settle()
    {
        // Frame is true when it ended by loading, so this runs one more frame, where the new
        // scene's Start runs, and follows any scene that frame loads in turn.
        while (Engine.Frame()) { }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>Carries out one typed line; returns what it prints.</summary>
    public static string Run(string line)
    {
        // An empty or blank line gives no words, so FirstOrDefault is null and the null case
        // prints nothing.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameObject first = w.Length > 1 ? GameObject.Find(w[1]) : null;
        GameObject second = w.Length > 2 ? GameObject.Find(w[2]) : null;
        switch (w.FirstOrDefault())
        {
            case "load" when w.Length == 2 && Scenes.Build.Contains(w[1]):
                SceneManager.LoadScene(w[1]);
                break;
            // tap OBJ METHOD N calls METHOD on OBJ's scripts, passing N as an int, or null when N
            // is left out.
            case "tap" when first != null && w.Length > 2:
                first.SendMessage(w[2], w.Length > 3 ? int.Parse(w[3]) : null);
                break;
            // Like step, hold returns without settling, so a scene loaded in its last frame has
            // not yet run Start.
            case "hold" when w.Length == 2:
                Input.mouseHeld = true;
                Frames(int.Parse(w[1]));
                Input.mouseHeld = false;
                return "";
            case "step" when w.Length == 2:
                Frames(int.Parse(w[1]));
                return "";
            case "hit" when first != null && second != null:
                float normalX = w.Length > 3 ? float.Parse(w[3], CultureInfo.InvariantCulture) : -1;
                ContactPoint2D contact = new ContactPoint2D { normal = new Vector2(normalX, 0) };
                first.SendMessage("OnCollisionEnter2D", new Collision2D { transform = second.transform, contacts = new[] { contact } });
                break;
            // The when clause covers both words; a Collider2D added to the second object here
            // stays on it.
            case "enter" or "exit" when first != null && second != null:
                Collider2D collider = second.GetComponent<Collider2D>() ?? second.AddComponent<Collider2D>();
                first.SendMessage(w[0] == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D", collider);
                break;
            case "show":
                return Show();
            case null:
                return "";
            default:
                // A known word also lands here when its when clause fails, such as a tap on a name
                // Find cannot see.
                return "unknown line or object: " + line + "\n";
        }
        Settle();
        return "";
    }

    static string Show()
    {
        StringBuilder s = new StringBuilder(SceneManager.GetActiveScene().name + "\n");
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            s.Append("  " + o.name + " " + o.transform.position);
            Text text = o.GetComponent<Text>();
            if (text != null && text.enabled) s.Append(" text \"" + text.text + "\"");
            Slider slider = o.GetComponent<Slider>();
            if (slider != null) s.Append(" slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            Button button = o.GetComponent<Button>();
            if (button != null) s.Append(" interactable " + button.interactable);
            Sprite sprite = o.GetComponent<Image>()?.sprite;
            if (sprite != null) s.Append(" sprite " + sprite.name);
            s.Append('\n');
        }
        return s.ToString();
    }
}
