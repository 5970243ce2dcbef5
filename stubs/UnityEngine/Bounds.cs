// Stand-in for the Unity engine: UnityEngine.Bounds (only the size the game reads).
namespace UnityEngine
{
	public struct Bounds
	{
		private Vector3 _size;

		internal Bounds(Vector3 size)
		{
			_size = size;
		}

		public Vector3 size { get { return _size; } }
	}
}
