// Stand-in for Unity's UI (UnityEngine.UI, Canvas): components that hold their values and draw nothing.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public int sortingOrder;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
        public void SetNativeSize()
        {
            if (texture != null && transform is RectTransform rt) rt.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite, pressedSprite, disabledSprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
        public Image image => GetComponent<Image>();
    }

    /// <summary> Clicks come from the host's "click Type.Method", which calls the handler as the button's wiring does. </summary>
    public class Button : Selectable
    {
        /// <summary> The inspector's On Click: the host presses a handler only through a shown, interactable button wired to it. </summary>
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary> A persistent call: the method named on the target script, with its argument if it takes one. </summary>
        [System.Serializable]
        public class ButtonClickedEvent
        {
            public MonoBehaviour target;
            public string method;
            public string argument;
        }
    }

    public class InputField : Selectable
    {
        string m_text = "";
        public Text textComponent;
        /// <summary> The field's text; it shows in textComponent, as Unity's input field does. </summary>
        public string text { get { return m_text; } set { m_text = value ?? ""; if (textComponent != null) textComponent.text = m_text; } }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public float horizontalNormalizedPosition;
        /// <summary> The inspector's On Value Changed; called at the end of a frame in which the position changed. </summary>
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        float m_prevPosition;

        void LateUpdate()
        {
            if (horizontalNormalizedPosition == m_prevPosition) return;
            m_prevPosition = horizontalNormalizedPosition;
            if (onValueChanged.target != null) Engine.CallMessage(onValueChanged.target, onValueChanged.method, new Vector2(horizontalNormalizedPosition, 0));
        }

        /// <summary> A persistent call: the method named on the target script, taking the position. </summary>
        [System.Serializable]
        public class ScrollRectEvent
        {
            public MonoBehaviour target;
            public string method;
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(720, 1280);
    }
}
