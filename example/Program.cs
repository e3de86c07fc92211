// The host's part (Unity's, which is not rebuilt): makes the game object, steps frames at the
// game's frame rate, turns each input line into one frame's keys and taps, and prints what the
// frame drew and which sounds it requested.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    static readonly Dictionary<string, KeyCode> aliases = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
    {
        { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow },
        { "right", KeyCode.RightArrow }, { "select", KeyCode.Return }, { "enter", KeyCode.Return },
        { "back", KeyCode.Escape }, { "esc", KeyCode.Escape },
    };

    public static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "effect")
        {
            EffectDemo.Run();
            return;
        }
        var go = new GameObject("gameSystem");
        gameSystem game = go.AddComponent<gameSystem>();
        Frame(game);
        Print(game);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Play(game, line.Trim());
            Print(game);
        }
    }

    /// <summary>Feeds one input line: a key or "pad A" (pressed for a frame, released in the next),
    /// "hold KEY N" (held N frames), "tap X Y", "drag X1 Y1 X2 Y2" (pressed at one point, moved to
    /// the other for a frame, released there), "wait N" (N idle frames) or nothing (one idle frame).</summary>
    public static void Play(gameSystem game, string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            Frame(game);
        else if (w[0] == "wait")
            for (int i = int.Parse(w[1]); i > 0; i--) Frame(game);
        else if (w[0] == "tap")
            Touch(game, new[] { int.Parse(w[1]), int.Parse(w[2]) }, new[] { int.Parse(w[1]), int.Parse(w[2]) });
        else if (w[0] == "drag")
            Touch(game, new[] { int.Parse(w[1]), int.Parse(w[2]) }, new[] { int.Parse(w[3]), int.Parse(w[4]) });
        else if (w[0] == "pad")
        {
            Input.SetButton(w[1], true);
            Frame(game);
            Input.SetButton(w[1], false);
            Frame(game);
        }
        else
        {
            KeyCode key = aliases.TryGetValue(w[0 + (w[0] == "hold" ? 1 : 0)], out KeyCode k) ? k
                : Enum.Parse<KeyCode>(w[w[0] == "hold" ? 1 : 0], true);
            Input.SetKey(key, true);
            for (int i = w[0] == "hold" ? int.Parse(w[2]) : 1; i > 0; i--) Frame(game);
            Input.SetKey(key, false);
            Frame(game);
        }
    }

    /// <summary>Presses at one screen point (top-left origin) and releases at another; a drag
    /// moves the held pointer there for a frame first.</summary>
    static void Touch(gameSystem game, int[] from, int[] to)
    {
        Input.SetMouse(new Vector3(from[0], 640 - from[1], 0), true);
        Frame(game);
        if (from[0] != to[0] || from[1] != to[1])
        {
            Input.SetMouse(new Vector3(to[0], 640 - to[1], 0), true);
            Frame(game);
        }
        Input.SetMouse(new Vector3(to[0], 640 - to[1], 0), false);
        Frame(game);
    }

    /// <summary>Sound requests of the frames since the last printout.</summary>
    public static readonly List<string> sounds = new List<string>();

    /// <summary>Steps one frame and keeps its sound requests for the line's printout.</summary>
    public static void Frame(gameSystem game)
    {
        Engine.Step(1f / GSYS.fps);
        sounds.AddRange(game.snd_out);
    }

    static void Print(gameSystem game)
    {
        foreach (var r in game.draw_out) Console.WriteLine(r);
        foreach (string s in sounds) Console.WriteLine("sound " + s);
        sounds.Clear();
    }
}
