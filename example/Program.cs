// The console host: it does Unity's part for the scripts in src/. It builds the scenes, runs the
// frame loop and takes typed commands, one a line, until quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Install();
        // The menu's builder runs here, but its scripts only start, and its controls are only
        // drawn, once frames run.
        Engine.LoadLevel(Context.LEVEL_MENU);
        Run(1);
        string line;
        // The loop stops at a typed quit, or at end of input, where ReadLine gives null and the ?.
        // keeps it null, or once a script has called Application.Quit.
        while (!Engine.HasQuit && (line = Console.ReadLine()?.Trim()) != null && line != "quit")
        {
            if (line.Length > 0)
            {
                Command(line);
            }
        }
    }

    private static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // This is the line after its first word with inner spaces kept, so click can name a
        // control whose text has spaces; words[0] exists because Main passes only non-empty
        // trimmed lines.
        string rest = line.Substring(words[0].Length).Trim();
        try
        {
            switch (words[0])
            {
                case "click":
                    if (!Engine.Click(rest))
                    {
                        Console.WriteLine("no control " + rest);
                        // A click that matches no drawn control runs no frame.
                        return;
                    }
                    break;
                case "touch":
                    Engine.SetTouch(int.Parse(words[1]), Number(words[2]), Number(words[3]));
                    break;
                case "release":
                    Engine.Release(int.Parse(words[1]));
                    break;
                case "axis":
                    Engine.SetAxis(words[1], Number(words[2]));
                    break;
                case "frames":
                    // frames n runs n + 1 frames itself, so the return skips the closing Run(1).
                    Run(int.Parse(words[1]));
                    return;
                case "load":
                    Engine.LoadLevel(int.Parse(words[1]));
                    break;
                default:
                    Console.WriteLine("commands: click <text>, touch <finger> <x> <y>, release <finger>, axis <name> <value>, frames <n>, load <n>, quit");
                    return;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("bad command " + line);
            return;
        }
        // Two frames run here. The first draws with the queued click or the new input, and a level
        // that frame asks for is loaded at its end. The second frame then starts and draws the new
        // scene before the print.
        Run(1);
    }

    /// <summary>
    /// Invariant culture, so 0.5 parses the same on any locale.
    /// </summary>
    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>Runs the frames and one more, then prints the screen as that last frame drew it.</summary>
    private static void Run(int frames)
    {
        for (int i = 0; i <= frames; i++)
        {
            Engine.RunFrame();
        }
        Console.WriteLine("level " + Engine.Level);
        foreach (Engine.Control c in Engine.Controls)
        {
            Console.WriteLine(c.Kind == "toggle" ? $"toggle {(c.On ? "on" : "off")} {c.Text}" : $"{c.Kind} {c.Text.Replace("\n", " | ")}");
        }
        foreach (GameObject o in Engine.Roots)
        {
            Transform t = o.transform;
            // facing is the world direction of the object's local z axis.
            Console.WriteLine($"object {o.name} at {Text(t.position)} facing {Text(t.TransformDirection(new Vector3(0, 0, 1)))} scale {Text(t.localScale)}");
        }
        Engine.Opened.ForEach(url => Console.WriteLine("open " + url));
        // Each opened URL is printed once.
        Engine.Opened.Clear();
        if (Engine.HasQuit)
        {
            Console.WriteLine("quit");
        }
    }

    private static string Text(Vector3 v) =>
        string.Join(" ", new[] { v.x, v.y, v.z }.Select(f => (Math.Round(f, 2) + 0.0).ToString("0.00", CultureInfo.InvariantCulture)));
}
