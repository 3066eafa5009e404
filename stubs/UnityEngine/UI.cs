// Stand-in for Unity's UI (UnityEngine.UI): graphics that keep their values, Button and Slider with their events,
// layout groups, ScrollRect and Outline. Adding any of them gives the object a RectTransform.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color m_Color = Color.white;
        public bool raycastTarget = true;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        float m_fill_amount = 1f;
        public float fillAmount { get { return m_fill_amount; } set { m_fill_amount = Mathf.Clamp01(value); } }
    }

    public class Text : MaskableGraphic
    {
        public string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Selectable : UIBehaviour
    {
        public bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        /// <summary>
        /// Unlike Unity, this stub does not consult any CanvasGroup, so only this flag and IsActive
        /// decide.
        /// </summary>
        public bool IsInteractable() { return m_Interactable && IsActive(); }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button fires onClick here, while Unity's Button reacts only to the left
            // button.
            if (!IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable, IPointerDownHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        public float minValue;
        public float maxValue = 1f;
        float m_value;
        SliderEvent m_on_value_changed = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_on_value_changed; } set { m_on_value_changed = value; } }
        public float normalizedValue { get { return Mathf.InverseLerp(minValue, maxValue, m_value); } set { this.value = Mathf.Lerp(minValue, maxValue, value); } }
        public float value
        {
            get { return m_value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_value) return;
                m_value = v;
                m_on_value_changed.Invoke(v);
            }
        }

        /// <summary>A press on the slider moves its handle under the pointer.</summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (!IsInteractable()) return;
            // Unlike Unity, this ignores the slider's direction, its fill and handle rects and the
            // camera, mapping only screen x across the unrotated rect.
            RectTransform rt = (RectTransform)transform;
            float width = rt.sizeDelta.x * rt.lossyScale.x;
            normalizedValue = (eventData.position.x - (rt.position.x - width * rt.pivot.x)) / width;
        }
    }

    public class ScrollRect : UIBehaviour { }

    /// <summary>
    /// Layout groups here never arrange their children, unlike Unity's.
    /// </summary>
    public abstract class LayoutGroup : UIBehaviour { }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float m_Spacing;
        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public abstract class BaseMeshEffect : UIBehaviour { }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
    }

    public class Outline : Shadow { }
}
