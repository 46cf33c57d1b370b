// Stand-in for the Unity engine's UI and event types (UnityEngine.UI, UnityEngine.Events):
// plain components that keep what the scripts set; the host reads them to show the screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

	public abstract class UnityEventBase
	{
		/// <summary>The listeners set in the Inspector (the host adds them with AddPersistentListener).</summary>
		protected readonly List<KeyValuePair<System.Delegate, UnityEventCallState>> persistent = new List<KeyValuePair<System.Delegate, UnityEventCallState>>();
		protected readonly List<System.Delegate> runtime = new List<System.Delegate>();

		public int GetPersistentEventCount() { return persistent.Count; }
		public void SetPersistentListenerState(int index, UnityEventCallState state) { persistent[index] = new KeyValuePair<System.Delegate, UnityEventCallState>(persistent[index].Key, state); }
		public void RemoveAllListeners() { runtime.Clear(); }

		/// <summary>What Instantiate keeps of an event: the Inspector's listeners, not the runtime ones.</summary>
		internal UnityEventBase CopyPersistent()
		{
			UnityEventBase copy = (UnityEventBase)System.Activator.CreateInstance(GetType());
			copy.persistent.AddRange(persistent);
			return copy;
		}

		protected IEnumerable<System.Delegate> Calls()
		{
			return persistent.Where(p => p.Value != UnityEventCallState.Off).Select(p => p.Key).Concat(runtime).ToList();
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { runtime.Add(call); }
		public void AddPersistentListener(UnityAction call) { persistent.Add(new KeyValuePair<System.Delegate, UnityEventCallState>(call, UnityEventCallState.RuntimeOnly)); }
		public void Invoke() { foreach (UnityAction call in Calls()) call(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in Calls()) call(arg0); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Text : Behaviour
	{
		public string text = "";
		public TextAnchor alignment;
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public bool interactable = true;
		/// <summary>
		/// The stub looks the Image up on the same object; Unity's Button.image gives its
		/// targetGraphic, which may sit on another object.
		/// </summary>
		public Image image { get { return GetComponent<Image>(); } }
	}

	public class Slider : Behaviour
	{
		float sliderValue;
		/// <summary>
		/// The stub always clamps to 0..1, since it has no minValue or maxValue, which Unity's
		/// Slider uses as its range.
		/// </summary>
		public float value { get { return sliderValue; } set { sliderValue = System.Math.Clamp(value, 0f, 1f); } }
	}

	public class Scrollbar : Behaviour
	{
		public float value;
	}

	public class ScrollRect : Behaviour
	{
		public class ScrollRectEvent : UnityEvent<Vector2> { }
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		public Scrollbar horizontalScrollbar;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
	}

	public class HorizontalLayoutGroup : Behaviour
	{
		public float spacing;
		public RectOffset padding = new RectOffset();
	}
}
