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
        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();
        /// <summary>Prints the fade of the renderer's alpha, from where it stands, and ends it at once.</summary>
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            float from = canvasRenderer.GetAlpha(), to = useAlpha ? targetColor.a : from;
            Console.WriteLine($"UI: {name} fades from alpha {from} to {to} in {duration} s");
            canvasRenderer.SetAlpha(to);
        }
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
