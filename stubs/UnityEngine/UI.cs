// Stand-in for the Unity engine's UI widgets (not Unity): components holding their values, fades run over game time; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		Color fadeFrom, fadeTo;
		float fadeTime, fadeLength = -1;
		bool fadeUnscaled;

		public virtual Color color { get => m_Color; set => m_Color = value; }
		public CanvasRenderer canvasRenderer { get { CanvasRenderer c = GetComponent<CanvasRenderer>(); return c != null ? c : gameObject.AddComponent<CanvasRenderer>(); } }

		void Fade(Color target, float duration, bool ignoreTimeScale)
		{
			if (duration <= 0) { canvasRenderer.SetColor(target); fadeLength = -1; return; }
			fadeFrom = canvasRenderer.GetColor(); fadeTo = target; fadeTime = 0; fadeLength = duration; fadeUnscaled = ignoreTimeScale;
		}
		// Fades the canvas renderer's alpha (not color) over the duration.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			Color c = canvasRenderer.GetColor();
			c.a = alpha;
			Fade(c, duration, ignoreTimeScale);
		}

		internal void Update()
		{
			if (fadeLength < 0) return;
			fadeTime += fadeUnscaled ? Host.FrameTime : Time.deltaTime;
			float t = Mathf.Clamp01(fadeTime / fadeLength);
			canvasRenderer.SetColor(Color.Lerp(fadeFrom, fadeTo, t));
			if (t >= 1) fadeLength = -1;
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		public int fontSize = 14;
		public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		[SerializeField] float m_FillAmount = 1f;
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		[SerializeField] bool m_Interactable = true;
		[NonSerialized] bool pressed;
		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
		public virtual bool IsInteractable() => m_Interactable;
		public virtual void OnPointerDown(PointerEventData eventData) { pressed = IsActive() && IsInteractable(); }
		// A release after a press on the same object is a click, as the event system reports it.
		public virtual void OnPointerUp(PointerEventData eventData)
		{
			bool click = pressed;
			pressed = false;
			if (click) foreach (IPointerClickHandler h in GetComponents<IPointerClickHandler>()) h.OnPointerClick(eventData);
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		[SerializeField] float m_Value;
		/// <summary>
		/// Internal here, with the lower bound fixed at 0, while Unity's Slider has public minValue
		/// and maxValue and a wholeNumbers option that affect the clamp.
		/// </summary>
		internal float maxValue = 1f;
		public SliderEvent onValueChanged = new SliderEvent();
		public float value
		{
			get => m_Value;
			set
			{
				float v = Mathf.Clamp(value, 0, maxValue);
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Dropdown : Selectable
	{
		[Serializable] public class OptionData { public string text; public Sprite image; public OptionData() { } public OptionData(string text) { this.text = text; } }
		[Serializable] public class DropdownEvent : UnityEvent<int> { }
		public List<OptionData> options = new List<OptionData>();
		public DropdownEvent onValueChanged = new DropdownEvent();
		[SerializeField] int m_Value;
		public int value
		{
			get => m_Value;
			set
			{
				int v = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[SerializeField] string m_Text = "";
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public string text
		{
			get => m_Text;
			set
			{
				string v = value ?? "";
				if (v == m_Text) return;
				m_Text = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public abstract class LayoutGroup : UIBehaviour { }

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		/// <summary>
		/// Stored only, since nothing here positions children, while Unity's VerticalLayoutGroup
		/// arranges them with this spacing.
		/// </summary>
		public float spacing;
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
