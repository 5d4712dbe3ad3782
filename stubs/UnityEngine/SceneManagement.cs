// Stands in for Unity's scene loading: a scene is a builder the host registered by name
// (Host.RegisterScene). LoadSceneAsync queues it; it reaches progress 0.9 in the next frame and
// is built and completed in the frame after. Single mode first destroys every scene object not
// marked DontDestroyOnLoad. Leaves out scene files, build settings, drawing, physics and sound.
using System;

namespace UnityEngine
{
	public class AsyncOperation
	{
		internal readonly string m_scene;
		internal readonly SceneManagement.LoadSceneMode m_mode;
		Action<AsyncOperation> m_completed;

		internal AsyncOperation(string scene, SceneManagement.LoadSceneMode mode)
		{
			m_scene = scene;
			m_mode = mode;
		}

		public float progress { get; internal set; }

		bool m_done;

		/// <summary>Raised once the scene is built; a handler added after that is called at once, as in Unity.</summary>
		public event Action<AsyncOperation> completed
		{
			add
			{
				if (m_done)
					value(this);
				else
					m_completed += value;
			}
			remove { m_completed -= value; }
		}

		internal void Complete()
		{
			m_done = true;
			progress = 1f;
			try
			{
				m_completed?.Invoke(this);
			}
			catch (Exception e)
			{
				Engine.Report(e);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public static class SceneManager
	{
		/// <summary>Null (and an error logged) when no scene of that name was registered.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			return Engine.LoadAsync(sceneName, mode);
		}
	}
}
