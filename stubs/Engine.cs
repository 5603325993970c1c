// Stand-in for the Unity engine's player loop, scene loading, time, log and quit.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The start and the tests run the frames, one call a frame, as the engine would.
    public static class Engine
    {
        internal static HashSet<string> keys = new HashSet<string>();
        internal static readonly List<Routine> routines = new List<Routine>();
        public static bool quit { get; internal set; }

        // All objects gone, then scene 0 of the build order loaded.
        public static void NewGame((string name, Action build)[] buildOrder)
        {
            foreach (GameObject gameObject in GameObject.live.ToArray())
            {
                if (!gameObject.destroyed)
                {
                    Object.Destroy(gameObject);
                }
            }
            routines.Clear();
            quit = false;
            SceneManager.buildOrder = buildOrder;
            SceneManager.LoadScene(0);
            SceneManager.LoadPending();
        }

        // One frame with these keys pressed: a pending scene load, Start, Update, then the coroutines.
        public static void Frame(float deltaTime, params string[] pressed)
        {
            if (quit)
            {
                return;
            }
            Time.deltaTime = deltaTime;
            keys = new HashSet<string>(pressed);
            SceneManager.LoadPending();

            MonoBehaviour[] behaviours = GameObject.live.SelectMany(gameObject => gameObject.components).OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.destroyed)
                {
                    behaviour.Send("Update");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.Resume(deltaTime))
                {
                    routines.Remove(routine);
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static void Quit()
        {
            // Unity's Application.Quit closes the player; this stub only sets the flag that makes
            // every later Frame return at once.
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to standard output, which the tests capture; Unity writes to its own log and
            // console instead.
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name, int buildIndex);

    public static class SceneManager
    {
        internal static (string name, Action build)[] buildOrder;
        private static Scene active;
        private static int pending = -1;

        public static Scene GetActiveScene()
        {
            return active;
        }

        // Done at the start of the next frame.
        public static void LoadScene(int buildIndex)
        {
            pending = buildIndex;
        }

        public static void LoadScene(string name)
        {
            // A name not in the build order gives -1, so no load is pending and nothing is
            // reported, while Unity logs an error.
            pending = Array.FindIndex(buildOrder, scene => scene.name == name);
        }

        // Every object not kept is destroyed, the scene is built, then each new component gets Awake and OnEnable.
        internal static void LoadPending()
        {
            if (pending < 0)
            {
                return;
            }
            foreach (GameObject gameObject in GameObject.live.ToArray())
            {
                if (!gameObject.destroyed && !gameObject.kept && gameObject.transform.parent is null)
                {
                    Object.Destroy(gameObject);
                }
            }
            active = new Scene(buildOrder[pending].name, pending);
            pending = -1;
            int before = GameObject.live.Count;
            buildOrder[active.buildIndex].build();
            foreach (GameObject gameObject in GameObject.live.Skip(before).ToArray())
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (!gameObject.destroyed)
                    {
                        component.Send("Awake");
                    }
                    if (!gameObject.destroyed)
                    {
                        component.Send("OnEnable");
                    }
                }
            }
        }
    }
}
