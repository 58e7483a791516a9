// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): images,
// texts, buttons, the scroll view and the drag handlers. Nothing is drawn.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
        /// <summary>Sets the target colour at once.</summary>
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => color = targetColor;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Animator animator => GetComponent<Animator>();
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent
        {
            event Action clicked;
            public void AddListener(Action call) => clicked += call;
            public void Invoke() => clicked?.Invoke();
        }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
