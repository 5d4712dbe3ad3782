// Stands in for Unity's JNI bridge (AndroidJavaClass, AndroidJavaObject). There is no Java VM: a
// small device stand-in answers the calls the game makes, and the Android id is stable, made from
// this machine's name and user. Leaves out drawing, physics and sound like the rest of the Unity
// stand-in.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly string className;

		internal AndroidJavaObject(string _className) { className = _className; }

		public T Call<T>(string methodName, params object[] args)
		{
			if (className == "com.unity3d.player.UnityPlayerActivity" && methodName == "getContentResolver")
				return (T)(object)new AndroidJavaObject("android.content.ContentResolver");
			throw new NotSupportedException("device stand-in: no method " + className + "." + methodName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			throw new NotSupportedException("device stand-in: no field " + className + "." + fieldName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className == "android.provider.Settings$Secure" && methodName == "getString"
				&& args.Length == 2 && args[0] is AndroidJavaObject r && r.className == "android.content.ContentResolver" && (string)args[1] == "android_id")
				return (T)(object)AndroidId();
			throw new NotSupportedException("device stand-in: no method " + className + "." + methodName);
		}

		/// <summary>64 bits in hex, as Android gives it, the same on every call and run on one machine.</summary>
		static string AndroidId()
		{
			byte[] h = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
			return Convert.ToHexString(h, 0, 8).ToLowerInvariant();
		}
	}
}
