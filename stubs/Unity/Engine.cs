// Stand-in for the Unity player itself (not Unity's API): the host registers the scenes, runs the frames,
// delivers trigger messages and resets everything for a test. Scenes are code that builds their objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invoke
        {
            public MonoBehaviour owner;
            public string method;
            public float next;
            public float rate;
        }

        class Contact
        {
            public Collider other;
            public GameObject trigger;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invoke> invokes = new List<Invoke>();
        static List<Contact> contacts = new List<Contact>();
        static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        static int hold;
        internal static int frame;
        internal static AsyncOperation loading;

        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static int vibrations;

        // The scene being shown, by name.
        public static string sceneName { get; private set; }

        // Registers a scene in build order; build creates what the scene file holds.
        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static int SceneIndex(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0)
                throw new ArgumentException("Scene '" + name + "' is not in the build");
            return index;
        }

        // Runs one frame: trigger stays, Start, Update, coroutines, invokes, then a pending scene switch.
        public static void Step(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (Contact contact in contacts.ToArray())
                if (contact.trigger.activeInHierarchy && contact.other)
                    contact.trigger.SendMessage("OnTriggerStay", contact.other);

            List<MonoBehaviour> behaviours = Running();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && IsRunning(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start", null);
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
                if (behaviour.started && IsRunning(behaviour))
                    Send(behaviour, "Update", null);

            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.done || coroutine.frame == frame)
                    continue;
                coroutine.wait -= Time.deltaTime;
                if (coroutine.wait <= 0)
                    coroutine.MoveNext();
            }
            coroutines.RemoveAll(c => c.done);

            foreach (Invoke invoke in invokes.ToArray())
            {
                if (invoke.owner && Time.time >= invoke.next)
                {
                    invoke.next += invoke.rate;
                    Send(invoke.owner, invoke.method, null);
                }
            }

            if (loading != null && loading.Advance())
            {
                int index = loading.sceneIndex;
                loading = null;
                LoadScene(index);
            }
        }

        // Runs frames of a thirtieth of a second until that many seconds have passed.
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f; t += 1 / 30f)
                Step(1 / 30f);
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component component in go.components)
                        if (component is MonoBehaviour)
                            behaviours.Add((MonoBehaviour)component);
            return behaviours;
        }

        static bool IsRunning(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.awoken && behaviour.gameObject.activeInHierarchy;
        }

        // The car's collider enters a trigger: OnTriggerEnter now, OnTriggerStay each frame until it exits.
        public static void TriggerEnter(Collider other, GameObject trigger)
        {
            contacts.Add(new Contact { other = other, trigger = trigger });
            // Only the trigger's scripts get OnTriggerEnter here, and OnTriggerExit below
            // likewise; Unity also sends these messages to the scripts on the other collider's
            // object.
            trigger.SendMessage("OnTriggerEnter", other);
        }

        public static void TriggerExit(Collider other, GameObject trigger)
        {
            contacts.RemoveAll(c => c.other == other && c.trigger == trigger);
            trigger.SendMessage("OnTriggerExit", other);
        }

        // Switches to the scene: what DontDestroyOnLoad did not keep is destroyed, then the scene is built.
        internal static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.persistent)
                    Destroy(go);
            contacts.Clear();
            sceneName = scenes[index].Key;
            hold++;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                Release();
            }
        }

        static void Release()
        {
            if (--hold > 0)
                return;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null)
                    Activate(go);
        }

        // A new run of the player: every object, scene, setting, service record and script static is gone.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component component in go.components)
                    component.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            contacts.Clear();
            scenes.Clear();
            PlayerPrefs.values.Clear();
            hold = 0;
            frame = 0;
            loading = null;
            sceneName = null;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            platform = RuntimePlatform.Android;
            vibrations = 0;
            Social.Reset();
            Analytics.Analytics.events.Clear();
            Advertisements.Advertisement.Reset();
            Purchasing.UnityPurchasing.Reset();
            // Static fields of the game's scripts become null or zero, not their initial values as
            // a fresh start of Unity would give; readonly and const fields keep their values.
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                if (assembly.GetName().Name == "Assembly-CSharp")
                    foreach (Type type in assembly.GetTypes())
                        for (Type t = type; t != null && t.Assembly == assembly; t = t.BaseType)
                            if (!t.ContainsGenericParameters)
                                foreach (FieldInfo field in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                                    if (!field.IsLiteral && !field.IsInitOnly)
                                        field.SetValue(null, null);
        }

        // Awake (once) and OnEnable for the components of an object that is now active, then its children.
        internal static void Activate(GameObject go)
        {
            if (hold > 0)
                return;
            foreach (Component component in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                    return;
                if (component.destroyed || !(component is MonoBehaviour))
                    continue;
                MonoBehaviour behaviour = (MonoBehaviour)component;
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake", null);
                }
                if (behaviour.enabled && !behaviour.onEnableCalled && go.activeInHierarchy && !behaviour.destroyed)
                {
                    behaviour.onEnableCalled = true;
                    Send(behaviour, "OnEnable", null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (go.activeInHierarchy && child.gameObject.activeSelf)
                    Activate(child.gameObject);
        }

        internal static void Disable(Behaviour behaviour)
        {
            if (!behaviour.onEnableCalled)
                return;
            behaviour.onEnableCalled = false;
            Send(behaviour, "OnDisable", null);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (component is Behaviour)
                    Disable((Behaviour)component);
                coroutines.ForEach(c => c.done |= c.owner == component);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Deactivate(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy && !wasActive)
                Activate(go);
            else if (!go.activeInHierarchy && wasActive)
                Deactivate(go);
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    Destroy(child.gameObject);
                if (go.activeInHierarchy)
                    Deactivate(go);
                foreach (Component c in go.components.ToArray())
                    Destroy(c);
                if (go.transform.parent != null)
                    go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (component != null)
            {
                // A Transform is destroyed like any other component here; Unity refuses to destroy
                // a Transform and logs an error.
                if (component is Behaviour)
                    Disable((Behaviour)component);
                if (component.awoken)
                    Send(component, "OnDestroy", null);
                invokes.RemoveAll(i => i.owner == component);
                coroutines.ForEach(c => c.done |= c.owner == component);
            }
            obj.destroyed = true;
        }

        // Calls a message method by name, public or not, declared on the script's class or a base class.
        internal static void Send(Component target, string name, object value)
        {
            MethodInfo method = Message(target.GetType(), name, value != null);
            if (method == null)
                return;
            try
            {
                // A Start or other message that returns IEnumerator is only called here, so its
                // iterator body never runs; Unity would run such a Start as a coroutine.
                method.Invoke(target, method.GetParameters().Length == 1 ? new object[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                // The script's exception reaches the caller of Step or SendMessage here and stops
                // the frame; Unity logs an exception from a script message and carries on with the
                // other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static MethodInfo Message(Type type, string name, bool withValue)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (messages.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (method.Name == name && method.GetParameters().Length <= 1)
                        found = method;
            messages[key] = found;
            return found;
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is Component ? (original as Component).gameObject : original as GameObject;
            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            hold++;
            try
            {
                GameObject copy = CopyTree(source, copies);
                foreach (KeyValuePair<object, object> pair in copies)
                    if (pair.Key is Component)
                        CopyFields(pair.Key, pair.Value, copies);
                // The copy is always made active here, even of an inactive original; Unity's
                // Instantiate keeps the original's active state.
                copy.SetActive(true);
                if (position.HasValue)
                    copy.transform.position = position.Value;
                if (rotation.HasValue)
                    copy.transform.rotation = rotation.Value;
            }
            finally
            {
                Release();
            }
            return (T)copies[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> copies)
        {
            // The copy keeps the original's name here; Unity adds "(Clone)" to the name of an
            // instantiated object.
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (component == source.transform)
                    continue;
                Component c = (Component)Activator.CreateInstance(component.GetType(), true);
                c.gameObject = copy;
                copy.components.Add(c);
                copies[component] = c;
                if (component is Behaviour)
                    ((Behaviour)c).enabled = ((Behaviour)component).enabled;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, copies).transform.parent = copy.transform;
            return copy;
        }

        // Copies what Unity serializes: public or [SerializeField] fields, deep for arrays, lists and
        // [Serializable] classes; references into the copied hierarchy point at the copies.
        static void CopyFields(object source, object copy, Dictionary<object, object> copies)
        {
            for (Type t = source.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                        continue;
                    object value;
                    if (CopyValue(field.GetValue(source), copies, out value))
                        field.SetValue(copy, value);
                }
            }
        }

        static bool CopyValue(object value, Dictionary<object, object> copies, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType)
                return true;
            object mapped;
            if (value is Object)
            {
                if (copies.TryGetValue(value, out mapped))
                    copy = mapped;
                return true;
            }
            Type type = value.GetType();
            if (value is Array)
            {
                Array source = (Array)value;
                Array array = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    if (CopyValue(source.GetValue(i), copies, out mapped))
                        array.SetValue(mapped, i);
                copy = array;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    if (CopyValue(item, copies, out mapped))
                        list.Add(mapped);
                copy = list;
                return true;
            }
            if (type.IsSerializable && !(value is Delegate))
            {
                copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, copies);
                return true;
            }
            return false;
        }
    }
}
