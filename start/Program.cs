// The example start: does the engine's part. It registers and loads scene "赛车", runs frames of
// 1/60 s and takes the player's taps as typed commands, one a line, until the input ends or the
// game quits. PlayerPrefs are loaded from and saved to PlayerPrefs.txt in the working directory.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Every command that advances time runs frames of this length, so "wait 1" runs Math.Round(1 /
    /// Frame) = 60 frames.
    /// </summary>
    const float Frame = 1f / 60f;
    const string PrefsFile = "PlayerPrefs.txt";

    public static void Main()
    {
        PlayerPrefs.Load(PrefsFile);
        Boot();
        Console.WriteLine("commands: click NAME, tap, key Escape, wait SECONDS, show");
        string line;
        // Prefs are saved after this loop both when the input ends and when the game calls
        // Application.Quit.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
        PlayerPrefs.Save(PrefsFile);
    }

    public static void Boot()
    {
        Engine.scenes["赛车"] = Scene.Build;
        Engine.Load("赛车");
        // One frame right after loading runs every active script's Start and first Update before
        // the first command is read.
        Engine.Frame(Frame);
    }

    public static void Command(string line)
    {
        // At most two parts: the verb and everything after it. A name with spaces therefore stays
        // whole in arg.
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        string arg = words.Length > 1 ? words[1] : "";
        if (verb == "click")
        {
            // A name matches only an active tk2dUIItem inside the screen box. With several
            // matches, the earliest created object wins.
            GameObject item = Engine.objects.FirstOrDefault(o => o.name == arg && o.GetComponent<tk2dUIItem>() != null && o.activeInHierarchy && OnScreen(o));
            if (item == null) { Console.WriteLine("cannot click " + arg + ": it is not on screen"); return; }
            item.GetComponent<tk2dUIItem>().SimulateClick();
            Engine.Frame(Frame);
        }
        else if (verb == "tap")
        {
            // The button counts as held for exactly one frame, so Input.GetMouseButton is true
            // during one round of Updates.
            Engine.mouseHeld = true;
            Engine.Frame(Frame);
            Engine.mouseHeld = false;
        }
        else if (verb == "key" && Enum.IsDefined(typeof(KeyCode), arg))
        {
            // IsDefined above keeps Parse from throwing. KeyCode has only Escape here.
            Engine.keysHeld.Add((KeyCode)Enum.Parse(typeof(KeyCode), arg));
            Engine.Frame(Frame);
            Engine.keysHeld.Clear();
        }
        else if (verb == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // "wait 0.5" runs 30 frames. It stops early if a frame quits, and a zero or negative
            // time runs none.
            for (int i = (int)Math.Round(seconds / Frame); i > 0 && !Engine.quit; i--) Engine.Frame(Frame);
        }
        else if (verb == "show")
        {
            foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy && OnScreen(o)))
            {
                tk2dBaseSprite sprite = o.GetComponent<tk2dBaseSprite>();
                tk2dTextMesh text = o.GetComponent<tk2dTextMesh>();
                if (sprite != null || text != null)
                {
                    // A sprite prints its sprite name. Otherwise the text mesh's text is printed
                    // in quotes.
                    Console.WriteLine(o.name + " " + o.transform.position + " " + (sprite != null ? sprite.CurrentSpriteName : "\"" + text.text + "\""));
                }
            }
        }
        else
        {
            Console.WriteLine("unknown command: " + line);
        }
    }

    static bool OnScreen(GameObject o)
    {
        Vector3 p = o.transform.position;
        return Math.Abs(p.x) <= 5 && Math.Abs(p.y) <= 10;
    }
}
