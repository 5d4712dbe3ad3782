// Stands in for Unity's Canvas and CanvasGroup: they keep their sorting, camera, alpha and
// raycast flags for the game to read back. Leaves out drawing, layout and UI raycasting.
// Like the rest of the Unity stand-in, it leaves out drawing, physics and sound.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingLayerID { get; set; }

		public string sortingLayerName
		{
			get { return SortingLayers.NameOf(sortingLayerID); }
			set { sortingLayerID = SortingLayers.IdOf(value); }
		}

		/// <summary>The place of the canvas's sorting layer in the layer order.</summary>
		public int cachedSortingLayerValue
		{
			get { return sortingLayerID; }
		}

		public int sortingOrder { get; set; }

		public Camera worldCamera { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool blocksRaycasts { get; set; } = true;
		public bool interactable { get; set; } = true;
	}
}
