// Stands in for Unity's JsonUtility: FromJson hands on to System.Text.Json and fills public
// fields. Leaves out Unity's own serializer rules beyond that (no ToJson, no overwrite).
// Like the rest of the Unity stand-in, it leaves out drawing, physics and sound.
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}
}
