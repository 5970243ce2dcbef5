// Stand-in for the Unity engine: UnityEngine.LayerMask, with Unity's built-in layer table.
namespace UnityEngine
{
	public struct LayerMask
	{
		private static readonly string[] LayerNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		private int _mask;

		/// <summary>
		/// Only the built-in layers are known here. Unity also finds project-defined layers.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			return System.Array.IndexOf(LayerNames, layerName);
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask._mask = intVal;
			return mask;
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask._mask;
		}
	}
}
