// Stand-in for the Unity engine (UnityEngine): objects, components and behaviours, with only the members
// that MathDunk's scripts and its host example use. Not Unity; a plain replacement that lets the scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Returns only the name, unlike Unity, whose ToString also appends the type in
        /// parentheses.
        /// </summary>
        public override string ToString() => name;

        // Copies a prefab's tree into the loaded scene; references inside the tree point at the copies.
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only GameObjects can be copied here: any other original fails this cast with
            // InvalidCastException, unlike Unity, which copies a component's whole object and
            // returns the copied component.
            var copies = new Dictionary<object, object>();
            GameObject copy = CopyTree((GameObject)(Object)original, copies);
            copy.name = original.name + "(Clone)";
            foreach (Component component in copies.Values.OfType<Component>())
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value != null && copies.TryGetValue(value, out object mapped)) field.SetValue(component, mapped);
                    }
            Engine.Activate(copy);
            return (T)(Object)copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> copies)
        {
            var copy = new GameObject(source.name) { active = source.active };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.position = source.transform.position;
            foreach (Component component in source.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in source.transform.children.ToList())
                CopyTree(child.gameObject, copies).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.scene?.roots.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (active == value) return;
            if (!value) Engine.Deactivate(this);
            active = value;
            if (value) Engine.Activate(this);
        }

        /// <summary>
        /// A method that no script defines is skipped silently, unlike Unity, which by default logs
        /// an error when SendMessage finds no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                Engine.Send(behaviour, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// A null parent throws NullReferenceException here, unlike Unity, where it moves the
        /// object back to the scene root.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (parent != null) parent.children.Remove(this);
            else Engine.scene?.roots.Remove(gameObject);
            parent = newParent;
            newParent.children.Add(this);
        }

        // 이름으로 바로 아래 자식 찾기 (비활성 포함)
        public Transform Find(string childName) => children.FirstOrDefault(child => child.gameObject.name == childName);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            if (coroutine.Step()) Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public static void print(object message) => Console.WriteLine(message);
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // 다음 yield 까지 실행; 끝나면 false
        internal bool Step()
        {
            try
            {
                if (!routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Engine.LogError(e);
                return false;
            }
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : float.MinValue;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HideInInspector : Attribute
    {
    }
}
