// Stand-in for the engine's UI package (Image, Button) and UnityEvent: a tap ending inside the topmost live button calls its listeners.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite { get; set; }

		/// <summary>Host-side: the image's screen rectangle, origin top left (set by the scene builder).</summary>
		public Rect rect;
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent { }

		Image imageValue;

		/// <summary>The Image on the same object unless one was set.</summary>
		public Image image { get => imageValue ?? gameObject?.GetComponent<Image>(); set => imageValue = value; }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		// Called by the frame loop after Update: a tap (touch ended this frame) reaches only the topmost
		// (last made) active button whose image is enabled and holds the point.
		internal static void DispatchTap()
		{
			Vector2? p = GUI.TouchPoint(TouchPhase.Ended);
			if (p == null) return;
			Button top = EngineHost.components.OfType<Button>().LastOrDefault(b => b.enabled && b.gameObject.activeInHierarchy
				&& b.image != null && b.image.enabled && b.image.rect.Contains(p.Value));
			top?.onClick.Invoke();
		}
	}
}
