// Stand-in only, part of the Unity engine stand-in: steps a frame the way the engine does. Awake
// and OnEnable for components new since the last frame, then Start, FixedUpdate, Update,
// coroutines and OnGUI once. Message methods are private in the scripts, so they are called by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> fresh = new List<Component>();
        static readonly List<Component> live = new List<Component>();
        static readonly List<(IEnumerator routine, double resumeAt)> routines = new List<(IEnumerator, double)>();

        /// <summary>Drops the scene, its coroutines, the input and the game time.</summary>
        public static void Clear()
        {
            Call(live, "OnDisable");
            objects.Clear();
            fresh.Clear();
            live.Clear();
            routines.Clear();
            GUI.drawn.Clear();
            Input.keysDown.Clear();
            Input.keysHeld.Clear();
            Input.axes.Clear();
            Input.acceleration = Vector3.zero;
            Input.touching = Input.touchBegan = false;
            Time.time = 0;
            Time.timeScale = 1f;
            Application.loadedLevel = -1;
            Application.quit = false;
        }

        public static void Step()
        {
            List<Component> woken = fresh.Where(c => c.gameObject.activeInHierarchy).ToList();
            fresh.RemoveAll(woken.Contains);
            Call(woken, "Awake");
            Call(woken, "OnEnable");
            Call(woken, "Start");
            live.AddRange(woken);
            Call(live, "FixedUpdate");
            Call(live, "Update");
            foreach (var r in routines.ToArray())
            {
                if (r.resumeAt > Time.time + 1e-4) continue;
                routines.Remove(r);
                Resume(r.routine);
            }
            GUI.drawn.Clear();
            GUI.taken = false;
            Call(live, "OnGUI");
            Time.time += Time.deltaTime;
            Input.keysDown.Clear();
            Input.touchBegan = false;
        }

        /// <summary>Runs to the first yield at once; WaitForSeconds counts game time, anything else resumes next frame.</summary>
        internal static void StartCoroutine(IEnumerator routine) => Resume(routine);

        static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time + Time.deltaTime));
        }

        static void Call(List<Component> components, string message)
        {
            foreach (Component c in components.ToArray())
            {
                if (!c.gameObject.activeInHierarchy || (c is Behaviour b && !b.enabled)) continue;
                MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m != null) Invoke(c, m, null);
            }
        }

        /// <summary>As in the engine, a script's exception is logged and the frame goes on.</summary>
        internal static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }
    }
}
