using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a freshly launched app: an empty engine, every static field of the game and the
// stand-ins back to its value at launch, and its own persistent data folder.
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Restart();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }

    // A saved painting of the character: its letter counts as done.
    protected void Painted(string character)
    {
        var folder = Path.Combine(dataPath, "SavedTextures", character, "body_en");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "painting.txt"), "255 0 0 255 1\n");
    }

    // Quits and launches the app again: what is saved under dataPath stays.
    protected static void Restart()
    {
        EngineHost.Reset();
        foreach (var (field, value) in launchState.Value)
        {
            if (!field.IsInitOnly) field.SetValue(null, Copy(value));
            else if (field.GetValue(null) is Array array) Array.Copy((Array)value, array, array.Length);
            else if (field.GetValue(null) is IList list) { list.Clear(); foreach (var v in (IList)value) list.Add(v); }
            else if (field.GetValue(null) is IDictionary map) { map.Clear(); foreach (DictionaryEntry e in (IDictionary)value) map[e.Key] = e.Value; }
        }
    }

    static readonly Lazy<List<(FieldInfo, object)>> launchState = new Lazy<List<(FieldInfo, object)>>(() =>
    {
        var types = new HashSet<Type>();
        foreach (var asm in new[] { typeof(GameController).Assembly, typeof(EngineHost).Assembly })
            foreach (var t in asm.GetTypes().Where(t => !t.ContainsGenericParameters))
                for (var b = t; b != null && b.Assembly == asm || b != null && b.IsConstructedGenericType; b = b.BaseType)
                    if (!b.ContainsGenericParameters) types.Add(b);
        var state = new List<(FieldInfo, object)>();
        foreach (var t in types)
        {
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral) state.Add((f, Copy(f.GetValue(null))));
        }
        return state;
    });

    static object Copy(object value) => value switch
    {
        Array a => a.Clone(),
        IList or IDictionary when value.GetType().GetConstructor(new[] { value.GetType() }) is ConstructorInfo c => c.Invoke(new[] { value }),
        IList list when value.GetType().GetConstructor(Type.EmptyTypes) is ConstructorInfo c => Fill((IList)c.Invoke(null), list),
        _ => value,
    };

    static IList Fill(IList to, IList from) { foreach (var v in from) to.Add(v); return to; }
}
