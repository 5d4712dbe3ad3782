// Stands in for Unity's Camera: an orthographic camera over the whole screen, looking down +z,
// that turns screen pixels into world points. Leaves out drawing, perspective, physics and sound.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		/// <summary>Half the height of the view in world units.</summary>
		public float orthographicSize { get; set; } = 5f;

		/// <summary>The first active and enabled camera whose GameObject is tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.m_tag == "MainCamera" && go.IsActive())
						foreach (Component c in go.m_components)
							if (c is Camera cam && cam.m_enabled)
								return cam;
				return null;
			}
		}

		/// <summary>Screen pixels (y up from the bottom) to world; z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = orthographicSize / (Screen.height / 2f);
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
		}
	}
}
