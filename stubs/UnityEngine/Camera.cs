// Stand-in for the Unity engine: UnityEngine.Camera. Nothing is drawn; an orthographic projection onto the
// Screen.width x Screen.height screen converts between world and screen points.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		[SerializeField] private float _orthographicSize = 5f;
		[SerializeField] private int _cullingMask = -1;
		[SerializeField] private CameraClearFlags _clearFlags;
		private RenderTexture _targetTexture;
		private Shader _replacementShader;

		// Unity: the first enabled camera tagged "MainCamera"; the stand-in has no tags, so: the first enabled camera.
		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera.isActiveAndEnabled)
					{
						return camera;
					}
				}
				return null;
			}
		}

		public float orthographicSize { get { return _orthographicSize; } set { _orthographicSize = value; } }
		public int cullingMask { get { return _cullingMask; } set { _cullingMask = value; } }
		public CameraClearFlags clearFlags { get { return _clearFlags; } set { _clearFlags = value; } }
		public RenderTexture targetTexture { get { return _targetTexture; } set { _targetTexture = value; } }

		private Vector2 ViewSize
		{
			get { return new Vector2(2f * _orthographicSize * Screen.width / Screen.height, 2f * _orthographicSize); }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 offset = position - transform.position;
			Vector2 view = ViewSize;
			return new Vector3((offset.x / view.x + 0.5f) * Screen.width, (offset.y / view.y + 0.5f) * Screen.height, offset.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector2 view = ViewSize;
			Vector3 eye = transform.position;
			return new Vector3(eye.x + (position.x / Screen.width - 0.5f) * view.x, eye.y + (position.y / Screen.height - 0.5f) * view.y, eye.z + position.z);
		}

		public void Render()
		{
		}

		public void RenderWithShader(Shader shader, string replacementTag)
		{
		}

		public void SetReplacementShader(Shader shader, string replacementTag)
		{
			_replacementShader = shader;
		}

		public void ResetReplacementShader()
		{
			_replacementShader = null;
		}
	}
}
