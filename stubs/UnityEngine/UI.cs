// Stand-in for the Unity engine's UI (UnityEngine.UI) and events (UnityEngine.Events), with only the members
// that MathDunk's scripts and its host example use. Not Unity: nothing is drawn, the host prints them.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public int GetPersistentEventCount() => listeners.Count;
        public string GetPersistentMethodName(int index) => listeners[index].Method.Name;

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray()) listener();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Sprite overrideSprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
