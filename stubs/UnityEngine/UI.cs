// Stands in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): controls hold their state and
// call their listeners; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call) { listeners.Add (call); }
		public void RemoveListener (UnityAction call) { listeners.Remove (call); }

		public void Invoke ()
		{
			foreach (UnityAction call in listeners.ToArray ())
				try { call (); } catch (Exception e) { Console.Error.WriteLine ("Exception in a listener: " + e); }
		}
	}

	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>> ();

		public void AddListener (UnityAction<T0> call) { listeners.Add (call); }
		public void RemoveListener (UnityAction<T0> call) { listeners.Remove (call); }

		public void Invoke (T0 arg0)
		{
			foreach (UnityAction<T0> call in listeners.ToArray ())
				try { call (arg0); } catch (Exception e) { Console.Error.WriteLine ("Exception in a listener: " + e); }
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		[NonSerialized] Material ownMaterial;

		/// <summary>
		/// In Unity, a Graphic with no material set returns a shared default material from this
		/// getter. This stub instead creates a new Material for each graphic the first time the
		/// getter is read, so values set on one graphic's material never appear on another's.
		/// </summary>
		public Material material {
			get { return ownMaterial ?? (ownMaterial = new Material ()); }
			set { ownMaterial = value; }
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1f;

		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01 (value); } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		public float minValue = 0f, maxValue = 1f;
		public SliderEvent onValueChanged = new SliderEvent ();
		float current;

		// A new value, kept within min and max, goes to the listeners.
		public float value {
			get { return current; }
			set {
				float v = Mathf.Clamp (value, minValue, maxValue);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke (v);
			}
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent ();
		bool on = true;

		public bool isOn {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				onValueChanged.Invoke (value);
			}
		}
	}
}
