using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the player's part. It loads the main menu and runs frames, one command a line
/// from stdin: click PATH, key NAME, touch X Y, move X Y, release, wait SECONDS, show PATH, quit.
/// Progress is saved in the folder given as the first argument (default: save); a second argument
/// names the platform the player runs as (default LinuxPlayer; e.g. Android).
/// </summary>
public static class Program
{
    static Vector2 finger;
    static bool touching;

    public static void Main(string[] args)
    {
        Host.PersistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
        // The player's working folder, where a desktop player writes its screenshots.
        Directory.SetCurrentDirectory(Host.PersistentDataPath);
        if (args.Length > 1) Host.Platform = Enum.Parse<RuntimePlatform>(args[1], true);
        Host.Echo = false;
        Scenes.Register();
        Host.LoadScene("MainMenu");
        Host.Step();
        PrintLog();
        string line;
        while (!Host.Quitting && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Run(line);
            PrintLog();
        }
        Application.Quit();
        PrintLog();
    }

    /// <summary>The log since the last command, a line repeated in a row shown once with its count.</summary>
    static void PrintLog()
    {
        for (int i = 0; i < Host.Logs.Count;)
        {
            int n = 1;
            while (i + n < Host.Logs.Count && Host.Logs[i + n] == Host.Logs[i]) n++;
            Console.WriteLine(Host.Logs[i] + (n > 1 ? " (x" + n + ")" : ""));
            i += n;
        }
        Host.Logs.Clear();
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click": Click(rest); break;
            case "key":
                if (Enum.TryParse(rest, true, out KeyCode key)) Host.Press(key);
                else Console.WriteLine("no key " + rest);
                break;
            case "touch": Touch(rest, true); break;
            case "move": Touch(rest, false); break;
            case "release":
                touching = false;
                Host.Touch(0, null);
                Host.Step();
                break;
            case "wait": Host.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
            case "show": PrintLog(); Show(rest); break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine("commands: click PATH, key NAME, touch X Y, move X Y, release, wait SECONDS, show PATH, quit"); break;
        }
    }

    static void Click(string path)
    {
        GameObject target = GameObject.Find(path);
        Button button = target != null ? target.GetComponent<Button>() : null;
        if (button == null) Console.WriteLine("no active button at " + path);
        else if (!Host.Click(button)) Console.WriteLine(path + " is not interactable");
        Host.Step();
    }

    /// <summary>One finger; while the first-person touchpad shows, a drag also works its axes for that frame.</summary>
    static void Touch(string xy, bool begin)
    {
        float[] p = xy.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        var at = new Vector2(p[0], p[1]);
        if (!begin && touching && GameObject.Find("Canvas/FPSPanel/TouchPad") != null)
        {
            Host.SetAxis("TouchPad1", at.x - finger.x);
            Host.SetAxis("TouchPad2", at.y - finger.y);
        }
        touching = true;
        finger = at;
        Host.Touch(0, at);
        Host.Step();
        Host.SetAxis("TouchPad1", 0);
        Host.SetAxis("TouchPad2", 0);
    }

    static void Show(string path)
    {
        GameObject go = Kit.Path(path);
        if (go == null) Console.WriteLine("nothing at " + path);
        else Print(go.transform, "");
    }

    static void Print(Transform t, string indent)
    {
        GameObject go = t.gameObject;
        string line = indent + go.name + (go.activeSelf ? "" : " (off)");
        Text text = go.GetComponent<Text>();
        if (text != null && text.text.Length > 0) line += " \"" + text.text + "\"";
        Image image = go.GetComponent<Image>();
        if (image != null && image.color != Color.white) line += " " + image.color;
        if (image != null && image.type == Image.Type.Filled) line += " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
        if (go.GetComponent<Camera>() != null) line += " at " + t.position + " turned " + t.eulerAngles;
        Button button = go.GetComponent<Button>();
        if (button != null && !button.interactable) line += " (locked)";
        Console.WriteLine(line);
        if (!go.activeSelf) return;
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), indent + "  ");
    }
}
