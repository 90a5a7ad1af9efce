// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events): Text, Image and Button hold their
// values; a Button's onClick runs its listeners when the host presses it. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        /// <summary>Runs the listeners; an exception is logged, as Unity's event system does.</summary>
        public void Invoke()
        {
            foreach (var l in listeners.ToArray())
            {
                try { l(); }
                catch (System.Exception ex) { Engine.LogException(ex); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        Material material_;
        public Color color { get; set; } = Color.white;
        public Material material { get => material_ ??= new Material(); set => material_ = value; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public float lineSpacing { get; set; } = 1f;
        public TextAnchor alignment { get; set; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();

        /// <summary>Host: a press, which Unity's event system sends only to an enabled, interactable button.</summary>
        public bool Press()
        {
            if (!isActiveAndEnabled || !interactable) return false;
            onClick.Invoke();
            return true;
        }
    }
}
