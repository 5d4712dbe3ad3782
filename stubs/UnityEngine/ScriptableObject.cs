// Stands in for Unity's ScriptableObject: a data asset outside any scene. CreateInstance sends
// Awake and OnEnable, as in Unity. Leaves out asset files, drawing, physics and sound.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			var so = (T)Activator.CreateInstance(typeof(T), true);
			Engine.Send(so, "Awake");
			Engine.Send(so, "OnEnable");
			return so;
		}
	}
}
