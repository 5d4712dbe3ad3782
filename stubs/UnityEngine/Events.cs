// Stands in for Unity's UnityEvent and UnityAction: listeners added in code, called in the
// order added. Leaves out listeners set in the inspector (persistent calls); like Unity's
// runtime listeners, they are not copied by Instantiate.
// Like the rest of the Unity stand-in, it leaves out drawing, physics and sound.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		[NonSerialized] List<UnityAction> listeners;

		public void AddListener(UnityAction call)
		{
			(listeners ?? (listeners = new List<UnityAction>())).Add(call);
		}

		public void Invoke()
		{
			if (listeners != null)
				foreach (UnityAction call in listeners.ToArray())
					call();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0>
	{
		[NonSerialized] List<UnityAction<T0>> listeners;

		public void AddListener(UnityAction<T0> call)
		{
			(listeners ?? (listeners = new List<UnityAction<T0>>())).Add(call);
		}

		public void Invoke(T0 arg0)
		{
			if (listeners != null)
				foreach (UnityAction<T0> call in listeners.ToArray())
					call(arg0);
		}
	}
}
