// Stand-in of the Unity engine's UI for running the game's scripts without Unity: texts, images, buttons,
// input fields and sliders hold their values; the player loop clicks, types and shows them.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public void SetNativeSize() { if (sprite != null) rectTransform.sizeDelta = sprite.size; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }
}
