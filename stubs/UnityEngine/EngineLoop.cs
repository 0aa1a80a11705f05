// Stand-in for the Unity engine's player loop and scene loader: lifecycle messages (Awake,
// OnEnable, Start, OnDisable, OnDestroy, OnGUI), coroutines, frames, prefab cloning and fresh scenes.
// Not a Unity type: the example and the tests call it where the engine itself would act.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal const string ActiveScene = "Scene";
        internal const string DontDestroyOnLoadScene = "DontDestroyOnLoad";
        private const BindingFlags AllFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static int frameCount;

        internal static void Register(GameObject go) => all.Add(go);

        internal static IEnumerable<GameObject> Live() => all.Where(g => !g.isDestroyed && !g.IsAsset);

        /// <summary>Advances count frames of deltaTime seconds each.</summary>
        public static void Frame(float deltaTime, int count = 1)
        {
            // Each frame here runs only the input update, Start, coroutine steps and OnGUI; Unity
            // also sends Update, LateUpdate and FixedUpdate, and nothing here calls those.
            for (int i = 0; i < count; i++)
            {
                frameCount++;
                Time.deltaTime = deltaTime;
                GUI.drawn.Clear();
                UnityEngine.InputSystem.InputSystem.RunUpdate();
                foreach (MonoBehaviour m in Behaviours().Where(m => m.enabledCalled && !m.started))
                {
                    m.started = true;
                    Call(m, "Start");
                }
                foreach (Coroutine c in coroutines.ToList())
                {
                    if (c.done || c.lastFrame == frameCount) continue;
                    c.wait -= deltaTime;
                    if (c.wait > 1e-4f) continue;
                    Step(c);
                }
                coroutines.RemoveAll(c => c.done);
                foreach (MonoBehaviour m in Behaviours().Where(m => m.enabledCalled))
                {
                    // OnGUI is called once a frame here, while Unity calls it at least twice a
                    // frame, for layout and for repaint, and again for each input event.
                    Call(m, "OnGUI");
                }
            }
        }

        /// <summary>Destroys every object, the kept ones too, and clears the variables and input.</summary>
        public static void NewScene()
        {
            foreach (GameObject go in all.Where(g => g.transform.parent == null).ToList()) DestroyObject(go);
            all.Clear();
            coroutines.Clear();
            AC.GlobalVariables.vars.Clear();
            AC.LocalVariables.localVars.Clear();
            AC.KickStarter.Reset();
            UnityEngine.InputSystem.InputSystem.Reset();
            Social.Reset();
        }

        /// <summary>
        /// Makes an object as the scene loader does: a root starts inactive and a child under its parent,
        /// so that serialized fields can be set before its scripts run.
        /// </summary>
        public static GameObject Create(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, components.Where(t => t == typeof(RectTransform)).ToArray());
            go.SetActiveQuiet(parent != null);
            go.transform.SetParentQuiet(parent);
            foreach (Type type in components.Where(t => t != typeof(RectTransform))) go.AddComponent(type);
            return go;
        }

        /// <summary>Keeps the object as an asset (a prefab): its scripts never run, only its clones'.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            go.isAsset = true;
            go.SetActiveQuiet(true);
            return go;
        }

        /// <summary>Sets a serialized field by name, as the scene loader does from the saved scene.</summary>
        public static void SetField(object target, string fieldName, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(fieldName, AllFields);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, fieldName);
        }

        private static List<MonoBehaviour> Behaviours() =>
            Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        internal static void Step(Coroutine c)
        {
            c.lastFrame = frameCount;
            bool more = c.routine.MoveNext();
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                return;
            }
            // Here any yielded value other than WaitForSeconds resumes on the next frame, so
            // yielding a nested coroutine or enumerator does not wait for it to finish as it does
            // in Unity.
            c.wait = c.routine.Current is WaitForSeconds w ? w.seconds : 0f;
        }

        internal static void Refresh(GameObject go)
        {
            if (go.isDestroyed) return;
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList()) Sync(m);
            foreach (Transform child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        private static void Sync(MonoBehaviour m)
        {
            if (m.isDestroyed) return;
            if (m.gameObject.activeInHierarchy && !m.awoken)
            {
                m.awoken = true;
                Call(m, "Awake");
            }
            bool on = !m.isDestroyed && m.enabled && m.gameObject.activeInHierarchy;
            if (on && !m.enabledCalled)
            {
                m.enabledCalled = true;
                Call(m, "OnEnable");
            }
            else if (!on && m.enabledCalled)
            {
                m.enabledCalled = false;
                if (!m.gameObject.activeInHierarchy) m.StopAllCoroutines();
                Call(m, "OnDisable");
            }
        }

        private static void Call(MonoBehaviour m, string message)
        {
            for (Type t = m.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(message, AllFields, null, Type.EmptyTypes, null);
                if (method == null) continue;
                try
                {
                    method.Invoke(m, null);
                }
                catch (TargetInvocationException e)
                {
                    // The script's exception is rethrown with its own stack trace and ends the
                    // calling frame or activation; Unity logs such an exception and goes on with
                    // the other scripts.
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }

        internal static void DestroyObject(GameObject go)
        {
            if (go.isDestroyed) return;
            foreach (Transform child in go.transform.children.ToList()) DestroyObject(child.gameObject);
            foreach (Component c in go.components.ToList()) DestroyComponent(c);
            go.isDestroyed = true;
            go.transform.SetParentQuiet(null);
            all.Remove(go);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour m)
            {
                if (m.enabledCalled)
                {
                    m.enabledCalled = false;
                    m.StopAllCoroutines();
                    Call(m, "OnDisable");
                }
                if (m.awoken) Call(m, "OnDestroy");
            }
            c.isDestroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component from, Component to)>();
            GameObject clone = CloneObject(source, map, pairs);
            foreach ((Component from, Component to) in pairs)
            {
                CopyFields(from, to, typeof(Component), map);
            }
            return clone;
        }

        private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var clone = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            clone.tag = source.tag;
            map[source] = clone;
            map[source.transform] = clone.transform;
            pairs.Add((source.transform, clone.transform));
            foreach (Component component in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[component] = copy;
                pairs.Add((component, copy));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = CloneObject(child.gameObject, map, pairs);
                childClone.transform.SetParentQuiet(clone.transform);
                childClone.SetActiveQuiet(child.gameObject.activeSelf);
            }
            return clone;
        }

        private static void CopyFields(object from, object to, Type stopAt, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != stopAt && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(AllFields))
                {
                    bool serialized = !field.IsInitOnly && !field.IsNotSerialized
                        && (field.IsPublic || field.IsDefined(typeof(SerializeField)));
                    object value = field.GetValue(from);
                    if (serialized && IsCopied(value))
                    {
                        field.SetValue(to, CopyValue(value, map));
                    }
                }
            }
        }

        /// <summary>
        /// Every value type is copied here, including a struct that has no Serializable attribute;
        /// Unity's serializer leaves a field of such a struct at its default in the clone.
        /// </summary>
        private static bool IsCopied(object value) =>
            value == null || value is Object || value is string || value.GetType().IsValueType || value is IList
            || (value.GetType().IsSerializable && !(value is Delegate));

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case IList list:
                    var listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list) listCopy.Add(CopyValue(item, map));
                    return listCopy;
            }
            if (value.GetType().IsValueType) return value;
            object copy = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, copy, typeof(object), map);
            return copy;
        }
    }
}
