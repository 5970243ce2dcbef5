using UnityEngine;

public class EffectsCamera : MonoBehaviour
{
	[SerializeField]
	private Material _blitMaterial;

	private Camera _camera;

	public Camera Camera { get { return _camera; } }

	private void Awake()
	{
		_camera = GetComponent<Camera>();
		_camera.cullingMask = 0;
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(GameCamera.Instance.RenderCamera.FrameTexture, destination, _blitMaterial);
	}
}
