using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps static state, so test classes run one at a time, each test from a clean start.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Host {

    // A clean start: engine and services dropped, the game's static fields cleared, the scenes
    // registered, and saved progress in the given file (a new one by default).
    public static void Reset(string prefs = null) {
        Engine.Reset();
        foreach (Type type in typeof(God).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters && typeof(MonoBehaviour).IsAssignableFrom(t))) {
            for (Type t = type; t.Assembly == typeof(God).Assembly; t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
                    if (!f.IsInitOnly && !f.IsLiteral && f.FieldType != typeof(object)) {
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    }
                }
            }
        }
        PlayerPrefs.path = prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json");
        Scenes.Register();
    }

    // Boots from the Loading scene to the main menu.
    public static God Boot(string prefs = null) {
        Reset(prefs);
        Engine.Start("Loading");
        RunUntil(() => Engine.scene == "Inicial");
        Engine.Frame();
        return God._god;
    }

    public static void RunUntil(Func<bool> done, float seconds = 20) {
        for (float t = 0; !done(); t += Engine.Step) {
            Assert.True(t < seconds, "timed out in scene " + Engine.scene);
            Engine.Frame();
        }
    }

    public static T Find<T>() where T : UnityEngine.Object {
        return Resources.FindObjectsOfTypeAll<T>().FirstOrDefault();
    }

    public static int Count<T>() {
        return UnityEngine.Object.FindObjectsOfType(typeof(T)).Length;
    }
}
