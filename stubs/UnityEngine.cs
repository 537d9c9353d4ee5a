// Stand-in for the Unity engine (UnityEngine), which can't be had here: only the members that the
// game's scripts call, and a frame loop (EngineLoop) for whatever plays the engine's part.
// No rendering, physics or scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public virtual string name { get; set; }

        public static T[] FindObjectsOfType<T> () {
            return GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().ToArray ();
        }

        // Calls one of the engine's messages (Awake, OnEnable, Start, ...) when the class has it.
        internal void Send (string message) {
            MethodInfo method = GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try {
                method?.Invoke (this, null);
            } catch (TargetInvocationException e) {
                Debug.Log (GetType ().Name + "." + message + ": " + e.InnerException.GetType ().Name + ": " + e.InnerException.Message);
            }
        }
    }

    public class ScriptableObject : Object {
        internal static readonly List<ScriptableObject> loaded = new List<ScriptableObject> ();

        public static T CreateInstance<T> () where T : ScriptableObject, new () {
            T asset = new T ();
            loaded.Add (asset);
            // Only OnEnable is sent here, unlike Unity, whose CreateInstance also runs the asset's
            // Awake first.
            asset.Send ("OnEnable");
            return asset;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T> () {
            return gameObject.GetComponent<T> ();
        }
    }

    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform> ();
        Transform parentTransform;

        public Transform parent {
            get { return parentTransform; }
            // Re-parenting here only moves the Transform; Unity also runs OnEnable or OnDisable
            // when the move changes whether the object is active in the hierarchy.
            set {
                parentTransform?.children.Remove (this);
                parentTransform = value;
                parentTransform?.children.Add (this);
            }
        }
    }

    public class MonoBehaviour : Component {
        internal bool awoken, started;
        internal readonly List<IEnumerator> coroutines = new List<IEnumerator> ();

        internal void Enable () {
            if (!awoken) {
                awoken = true;
                Send ("Awake");
            }
            Send ("OnEnable");
        }

        internal void Disable () {
            coroutines.Clear ();
            Send ("OnDisable");
        }

        public Coroutine StartCoroutine (IEnumerator routine) {
            coroutines.Add (routine);
            Resume (routine);
            return new Coroutine { routine = routine };
        }

        public void StopAllCoroutines () {
            coroutines.Clear ();
        }

        // A routine that yields a Coroutine waits until that one ends.
        internal void Resume (IEnumerator routine) {
            // Any other yielded value, WaitForSeconds and WaitForEndOfFrame included, resumes on
            // the next RunFrame. Unity instead waits the given time or for the frame's end.
            if (routine.Current is Coroutine inner && coroutines.Contains (inner.routine)) return;
            try {
                if (!routine.MoveNext ()) coroutines.Remove (routine);
            } catch (Exception e) {
                coroutines.Remove (routine);
                Debug.Log (GetType ().Name + " coroutine: " + e.GetType ().Name + ": " + e.Message);
            }
        }
    }

    public class Coroutine {
        internal IEnumerator routine;
    }

    public class GameObject : Object {
        internal static readonly List<GameObject> all = new List<GameObject> ();
        internal readonly List<Component> components = new List<Component> ();

        public string tag;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject (string name) {
            this.name = name;
            transform = AddComponent<Transform> ();
            all.Add (this);
        }

        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive (bool value) {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy) Activate (value);
        }

        // Runs OnEnable (and the first Awake) or OnDisable on this object and its active children.
        void Activate (bool active) {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToList ()) {
                if (active) behaviour.Enable (); else behaviour.Disable ();
            }
            foreach (Transform child in transform.children.ToList ()) {
                if (child.gameObject.activeSelf) child.gameObject.Activate (active);
            }
        }

        public T AddComponent<T> () where T : Component, new () {
            T component = new T { gameObject = this };
            components.Add (component);
            if (component is MonoBehaviour behaviour && activeInHierarchy) behaviour.Enable ();
            return component;
        }

        public T GetComponent<T> () {
            return components.OfType<T> ().FirstOrDefault ();
        }

        public T[] GetComponents<T> () {
            return components.OfType<T> ().ToArray ();
        }

        public static GameObject Find (string name) {
            // Matches the whole name only, unlike Unity, which also reads a name containing
            // slashes as a path through parents.
            return all.FirstOrDefault (g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject FindGameObjectWithTag (string tag) {
            // A tag that no object carries gives null here even when it is undefined, unlike
            // Unity, which throws for an undefined tag.
            return all.FirstOrDefault (g => g.activeInHierarchy && g.tag == tag);
        }
    }

    // The engine's part: one call to RunFrame is one frame; UnloadScene ends every object and asset.
    public static class EngineLoop {
        public static void RunFrame () {
            List<MonoBehaviour> behaviours = Object.FindObjectsOfType<MonoBehaviour> ().ToList ();
            List<(MonoBehaviour, IEnumerator)> waiting = behaviours.SelectMany (b => b.coroutines.Select (c => (b, c))).ToList ();
            foreach (MonoBehaviour behaviour in behaviours.Where (b => !b.started)) {
                behaviour.started = true;
                behaviour.Send ("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours) behaviour.Send ("Update");
            foreach ((MonoBehaviour behaviour, IEnumerator routine) in waiting) {
                if (behaviour.coroutines.Contains (routine)) behaviour.Resume (routine);
            }
        }

        public static void UnloadScene () {
            foreach (GameObject root in GameObject.all.Where (g => g.transform.parent == null).ToList ()) root.SetActive (false);
            GameObject.all.Clear ();
            foreach (ScriptableObject asset in ScriptableObject.loaded) asset.Send ("OnDisable");
            ScriptableObject.loaded.Clear ();
        }
    }

    public class Animator : Component {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool> ();

        // A trigger stays set until a state consumes it; there are no states here.
        public void SetTrigger (string name) { parameters[name] = true; }
        public void SetBool (string name, bool value) { parameters[name] = value; }
        public bool GetBool (string name) { return parameters.TryGetValue (name, out bool value) && value; }
    }

    public class AudioSource : Component {
        public bool mute;
    }

    public class Sprite : Object { }
    public class Texture : Object { }

    public readonly record struct Color (float r, float g, float b, float a) {
        public static Color white { get { return new Color (1, 1, 1, 1); } }
        public static Color green { get { return new Color (0, 1, 0, 1); } }
    }

    // Saved values, kept in memory for the run.
    public static class PlayerPrefs {
        static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

        public static string GetString (string key, string defaultValue) { return values.TryGetValue (key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString (string key, string value) { values[key] = value; }
        public static int GetInt (string key, int defaultValue) { return values.TryGetValue (key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt (string key, int value) { values[key] = value; }
        public static void DeleteAll () { values.Clear (); }
    }

    public static class Random {
        static readonly System.Random random = new System.Random ();

        // As in the engine, the int max is excluded and equal bounds give min.
        public static int Range (int min, int max) { return max > min ? random.Next (min, max) : min; }
    }

    // There is no art here: a load gives a blank placeholder named after its path.
    public static class Resources {
        public static T Load<T> (string path) where T : Object, new () { return new T { name = path }; }
    }

    public static class Debug {
        public static void Log (object message) { Console.WriteLine (message); }
    }

    public static class Time {
        public static float timeScale = 1f;
    }

    public class WaitForSeconds {
        public WaitForSeconds (float seconds) { }
    }

    public class WaitForEndOfFrame { }

    public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute (float min, float max) { } }
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
    public class ExecuteInEditModeAttribute : Attribute { }
    public class HideInInspectorAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name;
    }

    public static class SceneManager {
        static Scene activeScene;

        public static void LoadScene (string name) {
            // Only the name changes and is logged, and every object stays, unlike Unity, which
            // replaces the current scene's objects with the loaded scene's.
            activeScene.name = name;
            Debug.Log ("Scene loaded: " + name);
        }

        public static Scene GetActiveScene () { return activeScene; }
    }
}

// OnGetProduct.cs names these namespaces and uses nothing in them.
namespace UnityEngine.Purchasing { }
namespace DG.Tweening { }
