// Stands in for Unity's UI controls: Selectable, Button, InputField and ScrollRect. They keep
// their state; the host ends an edit by invoking onEndEdit. Leaves out drawing, navigation,
// pointer handling and UI raycasting.
// Like the rest of the Unity stand-in, it leaves out drawing, physics and sound.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
	}

	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		public string text { get; set; } = "";
		/// <summary>0: no limit.</summary>
		public int characterLimit { get; set; }
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
	}

	public class ScrollRect : MonoBehaviour
	{
	}
}
