// Stand-in for the Unity engine: the animator's parameters, the renderer's order and the UI's values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1f;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
    }
}
