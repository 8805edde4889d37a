// Stand-in for the Unity engine, not Unity itself: the scene and its frame loop, which in Unity the
// engine runs by itself; here the host calls it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroying = new List<Object>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

        /// <summary>The live objects of the scene.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>Keeps a prefab out of the scene, so that only its clones play.</summary>
        public static GameObject Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            return prefab;
        }

        /// <summary>Empties the scene and starts time again.</summary>
        public static void Clear()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            destroying.Clear();
            routines.Clear();
            Physics2D.Clear();
            Time.frameCount = 0;
        }

        /// <summary>
        /// One frame: physics, Start for new scripts, Update for all, the coroutines that are due,
        /// then the frame's destroys.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            Input.Advance();
            Physics2D.Step();
            List<MonoBehaviour> scripts = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                script.started = true;
                script.Call("Start", null);
            }
            foreach (MonoBehaviour script in scripts.Where(s => s.gameObject.activeSelf))
                script.Call("Update", null);

            var due = routines.Where(r => r.due <= Time.time + 1e-4f).ToList();
            routines.RemoveAll(due.Contains);
            foreach (var (owner, routine, _) in due.Where(r => r.owner != null))
                Resume(owner, routine);

            foreach (Object obj in destroying)
            {
                obj.destroyed = true;
                if (obj is Component component)
                    component.gameObject.components.Remove(component);
            }
            destroying.Clear();
            objects.RemoveAll(o => o.destroyed);
            routines.RemoveAll(r => r.owner == null);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime)));
        }
    }
}
