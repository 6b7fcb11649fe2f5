// Stand-ins for Unity UI: Graphic, Text, Image, Selectable, Button, GridLayoutGroup, UnityEvent and
// the drag handlers with their PointerEventData. Only the members the game calls. Texts keep what
// is shown; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    /// <summary>Where a finger pressed and where it is now, in screen pixels.</summary>
    public class PointerEventData
    {
        public Vector2 pressPosition { get; set; }
        public Vector2 position { get; set; }
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private List<UnityAction> _persistent = new List<UnityAction>();
        private readonly List<UnityAction> _runtime = new List<UnityAction>();

        /// <summary>The host's stand-in for a listener wired in the inspector: RemoveAllListeners keeps it.</summary>
        public void AddPersistentListener(UnityAction call) { _persistent.Add(call); }
        public void AddListener(UnityAction call) { _runtime.Add(call); }
        public void RemoveListener(UnityAction call) { _runtime.Remove(call); }
        public void RemoveAllListeners() { _runtime.Clear(); }

        public void Invoke()
        {
            var calls = new List<UnityAction>(_persistent);
            calls.AddRange(_runtime);
            foreach (UnityAction call in calls)
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Host.Report(e);
                }
            }
        }

        internal UnityEvent CloneWith(Dictionary<Object, Object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            copy._persistent = (List<UnityAction>)Object.CloneValue(_persistent, map);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        private Color _color = Color.white;
        private Material _material;

        public virtual Color color { get { return _color; } set { _color = value; } }
        public virtual Material material { get { return _material; } set { _material = value; } }
    }

    public class MaskableGraphic : Graphic { }

    public class TextGenerator
    {
        internal Text _text;

        public int fontSizeUsedForBestFit
        {
            // Gives the Text's set fontSize whether or not best fit is on, unlike Unity, where
            // this is the size best fit chose when the text was last generated.
            get { return _text.fontSize; }
        }
    }

    public class Text : MaskableGraphic
    {
        private string _text = string.Empty;
        public int fontSize = 14;
        public bool resizeTextForBestFit;

        public virtual string text { get { return _text; } set { _text = value ?? string.Empty; } }

        public TextGenerator cachedTextGenerator
        {
            // Builds a new generator on each read, unlike Unity, which keeps one cached generator
            // per Text.
            get { return new TextGenerator { _text = this }; }
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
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

    public class LayoutGroup : UIBehaviour { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize;
        public Vector2 spacing;
    }
}
