// Stands in for Unity's Debug: messages go to the console (Log to standard output, errors to
// standard error). Leaves out the editor console, stack traces, drawing and breaks.
// Like the rest of the Unity stand-in, it leaves out drawing, physics and sound.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(Text(message));
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + Text(message));
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}
}
