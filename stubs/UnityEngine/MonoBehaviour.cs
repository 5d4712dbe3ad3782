// Stands in for Unity's MonoBehaviour and coroutines. Messages (Awake, OnEnable, Start, Update,
// LateUpdate, OnGUI, OnApplicationFocus, OnApplicationPause, OnDisable, OnDestroy) are found by
// reflection and sent by the frame loop (Engine, driven by Host.Step). A coroutine runs to its
// first yield at once; null waits a frame, WaitForSeconds scaled time; a yielded IEnumerator runs
// to its end first and a yielded Coroutine is waited for; coroutines stop when their GameObject is
// deactivated or destroyed. Leaves out drawing, physics and sound.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		/// <summary>OnEnable has been sent and OnDisable not since: active and enabled.</summary>
		internal bool m_onEnabled;
		internal bool m_started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Check();
			if (m_go == null || !m_go.IsActive())
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		/// <summary>The frame it last yielded in: it resumes in a later frame.</summary>
		internal int m_frame;
		/// <summary>Scaled time at which a WaitForSeconds ends.</summary>
		internal float m_until;
		internal Coroutine m_waitFor;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}
}
