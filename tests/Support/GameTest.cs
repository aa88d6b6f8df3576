// Test base: a fresh data folder, a reset engine and game state, optionally the stand-in server, and the host started.
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection { }

[Collection("game")]
public abstract class GameTest : IDisposable
{
    /// <summary>Start the stand-in server (in-process, fresh accounts) for each test.</summary>
    protected virtual bool UseServer => false;
    protected readonly string DataPath;

    protected GameTest()
    {
        DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        Environment.SetEnvironmentVariable("GAME_ACCOUNT_ID", null);
        // the game's fixed download addresses (ad configuration, lucky wheel) go to the stand-in CDN
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:47011");
        if (UseServer) StubServer.Start();
        Restart();
    }

    /// <summary>A new start of the game on the same data folder (the host's Start after a reset).</summary>
    protected void Restart()
    {
        Engine.Reset();
        StaticState.Restore();
        Host.Start();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        if (UseServer) StubServer.Stop();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }

    protected string Tap(string target) => Host.Execute("tap " + target);
    protected string Screen() => Host.Execute("screen");
    protected string Key(string key) => Host.Execute("key " + key);
    protected void Wait(float seconds) => Engine.Run(seconds);

    /// <summary>Signs in as account (today's sign-in taken: no sign-in window), waits for the lobby with the server's
    /// diamonds and the CDN's ad files, picks the controls on the first run's chooser (null: leaves it open); the screen.</summary>
    protected static string InLobby(string account = "player1", string controls = "Button_NormalMode")
    {
        Environment.SetEnvironmentVariable("GAME_ACCOUNT_ID", account);
        StubServer.EditAccount(account, a => a.signInDate = StubServer.Today);
        string diamonds = "  diamondText: " + StubServer.GetAccount(account).DiamondNumber + "\n";
        Assert.True(StepUntil(() => UserData.IsLoginSucess && Host.Execute("screen").Contains(diamonds)
            && AdManager.GetInstence().mes != null && AdManager.GetInstence().mes_luck != null), Host.Execute("screen"));
        if (controls != null) Host.Execute("tap ControlModelChooseWindow." + controls);
        Engine.Run(1);
        return Host.Execute("screen");
    }

    /// <summary>Steps frames, with a little real time each for the network threads, until cond holds.</summary>
    protected static bool StepUntil(Func<bool> cond, double seconds = 10)
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        while (!cond())
        {
            if (watch.Elapsed.TotalSeconds > seconds) return false;
            Engine.Step();
            Thread.Sleep(1);
        }
        return true;
    }
}

/// <summary>The static state of the game assembly: a snapshot taken once, restored before each test (a readonly
/// collection, such as GlobalEvent's handlers, refilled with its first content).</summary>
public static class StaticState
{
    static List<(FieldInfo field, object target, object value)> snapshot;

    public static void Restore()
    {
        snapshot ??= Take();
        foreach (var (f, target, value) in snapshot)
            if (f.IsStatic && f.IsInitOnly) Refill(f.GetValue(null), Copy(value));
            else f.SetValue(target, Copy(value));
    }

    static void Refill(object collection, object items)
    {
        collection.GetType().GetMethod("Clear").Invoke(collection, null);
        if (collection is IDictionary d) foreach (DictionaryEntry e in (IDictionary)items) d.Add(e.Key, e.Value);
        else foreach (object item in (IEnumerable)items) collection.GetType().GetMethod("Add").Invoke(collection, new[] { item });
    }

    static List<(FieldInfo, object, object)> Take()
    {
        var list = new List<(FieldInfo, object, object)>();
        var types = new HashSet<Type>();
        foreach (Type t in typeof(LogoShow).Assembly.GetTypes())
        {
            if (t.IsDefined(typeof(CompilerGeneratedAttribute), false) || t.ContainsGenericParameters) continue;
            for (Type b = t; b != null; b = b.BaseType)
                if (b.Assembly == t.Assembly && !b.ContainsGenericParameters) types.Add(b);
        }
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic;
        foreach (Type t in types)
            foreach (FieldInfo f in t.GetFields(all | BindingFlags.Static | BindingFlags.DeclaredOnly))
            {
                if (f.IsLiteral) continue;
                object v = f.GetValue(null);
                if (!f.IsInitOnly || (v is ICollection && IsGenericCollection(v))) list.Add((f, null, Copy(v)));
                else if (v != null && v.GetType().Assembly == t.Assembly && !(v is Delegate) && !v.GetType().IsValueType)
                    // a readonly singleton (e.g. AdManager's): restore its fields instead
                    for (Type vt = v.GetType(); vt != null && vt != typeof(object); vt = vt.BaseType)
                        foreach (FieldInfo inf in vt.GetFields(all | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                            list.Add((inf, v, Copy(inf.GetValue(v))));
            }
        return list;
    }

    static bool IsGenericCollection(object v) => v.GetType().IsGenericType && v.GetType().Namespace == "System.Collections.Generic";

    static object Copy(object v)
    {
        if (v is Array a) return a.Clone();
        if (v is ICollection && IsGenericCollection(v))
        {
            try { return Activator.CreateInstance(v.GetType(), v); } catch (Exception e) when (e is MissingMethodException || e is AmbiguousMatchException) { }
        }
        return v;
    }
}
