// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems)
// and TextMeshPro's text component, as the game's scripts use them. Nothing is drawn; a click is
// Button.onClick.Invoke(), as the event system makes it.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
        public Sprite selectedSprite;
        public Sprite disabledSprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Image : UIBehaviour
    {
        public Sprite sprite;
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        /// <summary>
        /// value is a plain field, so nothing clamps it to minValue and maxValue or raises a change
        /// event, unlike Unity's Slider, whose value setter does both.
        /// </summary>
        public float value;
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public RectOffset padding = new RectOffset();
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : UIBehaviour
    {
        public string text = "";
        public float fontSize = 36f;
        public Color color = new Color(1, 1, 1);
    }
}
