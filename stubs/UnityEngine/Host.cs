// Stand-in for the Unity engine (not Unity's code): the player's side of it. The host program
// registers scene builders, holds keys, sets the ad result and runs frames; the frame loop calls the
// scripts' message methods as Unity does (Awake, Start once, FixedUpdate, Update, OnGUI).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static bool building;
        public static readonly HashSet<string> keysHeld = new HashSet<string>();
        public static readonly HashSet<string> keysReleased = new HashSet<string>();
        public static ShowResult adResult = ShowResult.Finished;
        public static bool quit;
        public static Action<string> log = Console.WriteLine;
        public static readonly List<string> guiLabels = new List<string>();

        public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

        public static void RegisterScene(string sceneName, Action builder) { scenes[sceneName] = builder; }

        // A prefab: a blank object kept out of the scene, for Instantiate to copy.
        public static GameObject Prefab(string prefabName, string prefabTag)
        {
            return new GameObject(prefabName, false) { tag = prefabTag };
        }

        // Starts anew: no objects, no held keys, PlayerPrefs read again from its file.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) go.DestroyTree();
            keysHeld.Clear();
            keysReleased.Clear();
            adResult = ShowResult.Finished;
            quit = false;
            PlayerPrefs.Reload();
        }

        internal static void BuildScene(string sceneName)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.dontDestroyOnLoad).ToList())
                go.DestroyTree();
            building = true;
            try { scenes[sceneName](); }
            finally { building = false; }
            foreach (GameObject go in objects.ToList()) AwakeAll(go);
        }

        internal static void AwakeAll(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Awake(c);
            foreach (Transform child in go.transform.children.ToList()) AwakeAll(child.gameObject);
        }

        internal static void Awake(Component c)
        {
            if (c.awoken || !(c is MonoBehaviour)) return;
            c.awoken = true;
            Call(c, "Awake");
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return objects.ToList().Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>().ToList());
        }

        // One frame: Start for behaviours new to it, then FixedUpdate, the physics step, Update and OnGUI.
        public static void Frame()
        {
            List<MonoBehaviour> fresh;
            while ((fresh = Running().Where(m => m.enabled && !m.started && !m.IsDestroyed).ToList()).Count > 0)
            {
                foreach (MonoBehaviour m in fresh)
                {
                    if (m.started || m.IsDestroyed) continue;
                    Awake(m);
                    m.started = true;
                    Call(m, "Start");
                }
            }
            Each("FixedUpdate");
            foreach (Rigidbody2D body in objects.ToList().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Rigidbody2D>()))
                body.transform.position = body.transform.position + (Vector3)body.velocity * Time.deltaTime;
            Each("Update");
            guiLabels.Clear();
            Each("OnGUI");
            keysReleased.Clear();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour m in Running().ToList())
                if (m.enabled && m.started && !m.IsDestroyed && m.gameObject.activeInHierarchy) Call(m, message);
        }

        // Sends a message to the object's active behaviours, as a contact or trigger would.
        public static void Send(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
                if (m.enabled) Call(m, message, argument);
        }

        static void Call(Component c, string message, params object[] args)
        {
            MethodInfo method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetParameters().Length != args.Length) return;
            try { method.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }
    }
}
