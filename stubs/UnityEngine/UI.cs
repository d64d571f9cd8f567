// Stand-in for the Unity engine: UI Text and Button, UnityEvent, and the EventSystems/SceneManagement namespaces.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => listeners.Add(call);

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text { get; set; } = "";
	}

	/// <summary>
	/// Unity's Button raises onClick when clicked; this one never raises it by itself.
	/// </summary>
	public class Button : Component
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Component { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
