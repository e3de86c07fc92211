using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the example host and reaches the game's own members.</summary>
static class Host
{
    /// <summary>A new scene and a new save folder, then the game object and its first frame.</summary>
    public static gameSystem Start(string saveDir = null)
    {
        Engine.Reset();
        saveDir ??= Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveDir);
        gameSystem game = new GameObject("gameSystem").AddComponent<gameSystem>();
        Program.Frame(game);
        Program.sounds.Clear();
        return game;
    }

    /// <summary>One input line, as the example reads it.</summary>
    public static gameSystem Play(this gameSystem game, params string[] lines)
    {
        foreach (string line in lines) Program.Play(game, line);
        return game;
    }

    public static gameSystem.GameLib App(this gameSystem game) { return game.gameLibWork; }

    /// <summary>The texts the last frame drew.</summary>
    public static string[] Texts(this gameSystem game)
    {
        return game.draw_out.Where(r => r.kind == "text").Select(r => r.str).ToArray();
    }

    public static bool Drew(this gameSystem game, string text) { return game.Texts().Any(t => t.Contains(text)); }

    public static object Call(this object o, string method, params object[] args)
    {
        MethodInfo m = o.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .First(x => x.Name == method && x.GetParameters().Length == args.Length);
        try { return m.Invoke(o, args); }
        catch (TargetInvocationException e) { throw e.InnerException; }
    }

    public static T Get<T>(this object o, string field)
    {
        return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
    }

    public static void Set(this object o, string field, object value)
    {
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
    }
}
