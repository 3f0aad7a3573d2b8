// Stand-in for the Unity engine's player, not the engine: it runs frames, coroutines, released keys
// and scene loading, and draws a text screen in place of the renderer.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { Return, Escape, E, O, P, Q, W }

    public static class Engine
    {
        /// <summary>The scene list: index 0 the menu, 1 the round; each builds its scene's objects.</summary>
        public static System.Action[] scenes;
        public static int scene = -1;
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>Names of the clips played since the screen was last drawn.</summary>
        public static readonly List<string> heard = new List<string>();
        public static bool quit;
        internal static int pending = -1;
        static double time;
        static int frames;
        static readonly List<(IEnumerator body, double wake, int frame)> routines = new List<(IEnumerator, double, int)>();

        /// <summary>One frame of the given length in which the given keys are released.</summary>
        public static void Frame(float deltaTime, params KeyCode[] released)
        {
            if (pending >= 0)
            {
                scene = pending;
                pending = -1;
                objects.Clear();
                routines.Clear();
                scenes[scene]();
            }
            Time.deltaTime = deltaTime;
            time += deltaTime;
            frames++;
            Input.released = released;
            var behaviours = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours) Call(behaviour, "Update");
            foreach (var routine in routines.ToList())
            {
                if (routine.frame < frames && routine.wake <= time + 1e-4)
                {
                    routines.Remove(routine);
                    Run(routine.body);
                }
            }
        }

        static void Call(MonoBehaviour behaviour, string name) =>
            behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);

        /// <summary>Runs a routine up to its next yield and keeps it until its wait has passed.</summary>
        internal static void Run(IEnumerator body)
        {
            if (body.MoveNext()) routines.Add((body, time + ((body.Current as WaitForSeconds)?.seconds ?? 0), frames));
        }

        /// <summary>One line: the shown objects of the loaded scene, then the clips heard since the last line.</summary>
        public static string Screen()
        {
            var line = "scene " + scene + ":" + string.Concat(objects.Where(o => o.activeSelf)
                .Select(o => " " + o.name + string.Concat(o.components.Select(c => c.Shown))));
            if (heard.Count > 0) line += " | heard: " + string.Join(" ", heard.Distinct());
            heard.Clear();
            return line;
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Input
    {
        internal static KeyCode[] released = { };
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);
        public static bool GetKeyUp(string name) => GetKeyUp(System.Enum.Parse<KeyCode>(name, true));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();
        public static int Range(int min, int max) => source.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * source.Next(1000001) / 1000000f;
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
    }
}
