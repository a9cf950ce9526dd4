// Stand-in for the Unity engine's player (not Unity itself): activates a scene, sends the lifecycle
// messages, runs frames and coroutines, clones objects for Instantiate, and lets a person play the
// scene by typed commands, printing the screen as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static float lastFrame;

        /// <summary>
        /// Activates the scene, runs its first frame, then plays it by the commands read from input.
        /// </summary>
        public static void Run(GameObject scene, TextReader input)
        {
            Start(scene);
            Console.WriteLine("commands: click NAME, type NAME TEXT, hover NAME, leave NAME, wait SECONDS, show, quit");
            for (string line; (line = input.ReadLine()) != null && line.Trim() != "quit";)
                Command(line);
            Quit();
        }

        public static void Start(GameObject scene)
        {
            lastFrame = Time.realtimeSinceStartup;
            scene.SetActive(true);
            Frame();
        }

        /// <summary>
        /// OnDestroy everywhere, as when the program quits.
        /// </summary>
        public static void Quit()
        {
            destroyQueue.AddRange(GameObject.all.Where(g => g.transform.parent == null));
            EndFrame();
            coroutines.Clear();
        }

        public static void Command(string line)
        {
            string[] words = line.Trim().Split(' ', 3);
            string name = words.Length > 1 ? words[1] : "";
            GameObject target = Shown().FirstOrDefault(g => g.name == name);
            try
            {
                switch (words[0])
                {
                    case "show":
                        Show();
                        break;
                    case "wait":
                        float end = Time.realtimeSinceStartup + float.Parse(name, CultureInfo.InvariantCulture);
                        while (Time.realtimeSinceStartup < end)
                        {
                            Thread.Sleep(10);
                            Frame();
                        }
                        break;
                    case "click":
                    case "type":
                    case "hover":
                    case "leave":
                        // A click invokes onClick directly, so it fires even when the button is
                        // not interactable, unlike a pointer click in Unity.
                        if (target == null)
                            Console.WriteLine(name + " is not shown");
                        else if (words[0] == "click")
                            target.GetComponent<Button>()?.onClick.Invoke();
                        else if (words[0] == "type")
                            Enter(target.GetComponent<InputField>(), words.Length > 2 ? words[2] : "");
                        else
                            Point(target, words[0] == "hover" ? EventTriggerType.PointerEnter : EventTriggerType.PointerExit);
                        break;
                    default:
                        Console.WriteLine("commands: click NAME, type NAME TEXT, hover NAME, leave NAME, wait SECONDS, show, quit");
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
            Frame();
        }

        static void Enter(InputField field, string text)
        {
            if (field == null || !field.interactable)
            {
                Console.WriteLine("that field takes no text now");
                return;
            }
            field.text = text;
            if (field.textComponent)
                field.textComponent.text = text;
            field.onEndEdit.Invoke(text);
        }

        static void Point(GameObject target, EventTriggerType type)
        {
            Input.mousePosition = target.transform.position;
            foreach (EventTrigger trigger in target.components.OfType<EventTrigger>())
                foreach (EventTrigger.Entry entry in trigger.triggers.Where(e => e.eventID == type))
                    entry.callback.Invoke();
        }

        /// <summary>
        /// Prints each shown object that shows something: texts, sprites, fills and alphas below 1, buttons.
        /// </summary>
        static void Show()
        {
            foreach (GameObject g in Shown())
            {
                var parts = new List<string>();
                foreach (Component c in g.components)
                {
                    if (c is Text text)
                        parts.Add("\"" + text.text?.Replace("\n", " ") + "\"");
                    if (c is InputField field)
                        parts.Add("[" + field.text + "]");
                    if (c is Image image)
                    {
                        if (image.sprite)
                            parts.Add(image.sprite.name);
                        if (image.fillAmount < 1)
                            parts.Add("fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
                        if (image.color.a < 1)
                            parts.Add("alpha " + image.color.a.ToString("0.##", CultureInfo.InvariantCulture));
                    }
                    if (c is Button)
                        parts.Add("(button)");
                }
                if (parts.Count > 0)
                    Console.WriteLine(g.name + ": " + string.Join(" ", parts));
            }
        }

        internal static IEnumerable<GameObject> Shown() => GameObject.all.Where(g => g.transform.parent == null).ToArray().SelectMany(g => g.Tree(false));

        /// <summary>
        /// Starts what is due, updates every shown and enabled behaviour, resumes coroutines, then
        /// destroys what was destroyed during the frame.
        /// </summary>
        public static void Frame()
        {
            float now = Time.realtimeSinceStartup;
            Time.unscaledDeltaTime = now - lastFrame;
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            lastFrame = now;
            Coroutine[] running = coroutines.ToArray();
            MonoBehaviour[] behaviours = GameObject.all.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour b in behaviours)
                if (b.enabledState && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // Only Start and Update are sent each frame. LateUpdate, FixedUpdate and
            // OnApplicationQuit are never sent, unlike in Unity.
            foreach (MonoBehaviour b in behaviours)
                if (b.enabledState && b.started)
                    Send(b, "Update");
            foreach (Coroutine c in running)
                if (coroutines.Contains(c) && Time.time >= c.resumeAt)
                    c.Step();
            EndFrame();
        }

        static void EndFrame()
        {
            GameObject[] dying = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (GameObject g in dying.SelectMany(d => d.Tree(true)).Distinct().ToArray())
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>())
                {
                    if (b.enabledState)
                    {
                        b.enabledState = false;
                        Send(b, "OnDisable");
                    }
                    if (b.awoken)
                        Send(b, "OnDestroy");
                }
                g.components.ForEach(c => c.destroyed = true);
                g.destroyed = true;
                GameObject.all.Remove(g);
                coroutines.RemoveAll(c => c.owner.gameObject == g);
            }
            foreach (GameObject g in dying)
                g.transform.parentTransform?.children.Remove(g.transform);
        }

        /// <summary>
        /// Brings the object and everything under it in line with its active state: Awake once it is
        /// first shown, OnEnable and OnDisable as it is shown or hidden. Hiding stops its coroutines.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (go.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                bool on = go.activeInHierarchy && b.isEnabled;
                if (on == b.enabledState)
                    continue;
                b.enabledState = on;
                Send(b, on ? "OnEnable" : "OnDisable");
                if (!go.activeInHierarchy)
                    coroutines.RemoveAll(c => c.owner == b);
            }
            foreach (Transform child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        /// <summary>
        /// Calls the message by name, whatever its access; an exception is printed and the game goes on.
        /// </summary>
        static void Send(MonoBehaviour b, string message)
        {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(b.GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>
        /// Clones the whole tree of the original: references inside the tree point at the clones, and
        /// the clone's lifecycle runs once it is parented, if it is shown.
        /// </summary>
        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component component)
                    CopyFields(component, pair.Value, map);
                if (pair.Key is Behaviour behaviour)
                    ((Behaviour)pair.Value).isEnabled = behaviour.isEnabled;
            }
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                Transform childCopy = CloneTree(child.gameObject, map).transform;
                childCopy.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }

        /// <summary>
        /// Components get their public (inspector) fields copied, plain serializable objects all of theirs.
        /// </summary>
        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            // Only the public fields of components are copied, so a private field marked
            // SerializeField keeps the value the constructor gives it in the clone. Unity's
            // Instantiate copies such fields.
            for (Type t = source.GetType(); t != typeof(object); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.IsPublic || !(source is Component))
                        field.SetValue(target, CloneValue(field.GetValue(source), map));
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (map.TryGetValue(value, out object mapped))
                return mapped;
            // A delegate whose target is inside the cloned tree is rebound to the clone. Unity's
            // Instantiate copies no listener added at run time with AddListener.
            if (value is Delegate call)
                return call.Target != null && map.TryGetValue(call.Target, out object target) ? Delegate.CreateDelegate(call.GetType(), target, call.Method) : call;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CloneValue(item, map));
                return copy;
            }
            if (value is Object || !value.GetType().IsDefined(typeof(SerializableAttribute), false))
                return value;
            object clone = RuntimeHelpers.GetUninitializedObject(value.GetType());
            map[value] = clone;
            CopyFields(value, clone, map);
            return clone;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;

        /// <summary>
        /// Runs to the next yield: null or a number waits a frame, WaitForSeconds waits scaled time.
        /// </summary>
        internal void Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
                more = false;
            }
            // Any yield other than WaitForSeconds resumes on the next frame. Yielding another
            // coroutine therefore does not wait for it to finish, unlike in Unity.
            if (!more)
                Engine.coroutines.Remove(this);
            else
                resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }
}
