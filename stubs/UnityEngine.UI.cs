// Stand-in for the Unity UI packages: UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.UI, the UI
// extensions' ReorderableList and TextMeshPro (TMPro). Nothing is drawn; Button.Click is the host's click.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic { }
    public class Text : Graphic { public string text = ""; }
    public class RawImage : Graphic { public Texture texture; }

    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public Image image => GetComponent<Image>();

        /// <summary>Host: a click reaches the object's pointer handlers, then onClick, only for an
        /// active, enabled button.</summary>
        public bool Click()
        {
            if (!isActiveAndEnabled) return false;
            foreach (var handler in gameObject.components.OfType<IPointerDownHandler>())
                handler.OnPointerDown(new PointerEventData());
            onClick.Invoke();
            return true;
        }
    }
}

namespace UnityEngine.UI.Extensions
{
    /// <summary>A drag by the user moves a row of Content (SetParent and SetSiblingIndex).</summary>
    public class ReorderableList : MonoBehaviour
    {
        public Transform Content;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic { public string text = ""; }
    public class TMP_FontAsset : UnityEngine.Object { }
}
