using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]

public class BackgroundLayer : MonoBehaviour {
  [SerializeField]
  private float _zoomModifier = 2f,
                _paralaxModifier = 1000f;
  [SerializeField]
  private Vector2 _startingUVOffset = new Vector2(0, 0); //X-axis moves the crop from left-to-right. Y-axis moves the crop from bottom-to-top.

   private Camera _camera;
   private MeshRenderer _renderer;
   private CameraMouseWheelZoom _zoom;

   public float ZoomModifier {
      get { return _zoomModifier; }
      set { _zoomModifier = value; }
   }

   public float ParallaxModifier {
      get { return _paralaxModifier; }
      set { _paralaxModifier = value; }
   }

   private void Awake() {
      _camera = GetComponentInParent<Camera>();
      _zoom = GetComponentInParent<CameraMouseWheelZoom>();
      _renderer = GetComponent<MeshRenderer>();
      _uvOffset = _startingUVOffset;
   }

   private void LateUpdate() {
      // Offset the background layer by the amount the camera is zoomed
      float offset = 0f;
      if (_zoom != null) {
         // Extra height grows with ProportionZoomed, up to the full _zoomModifier.
         offset = _zoom.ProportionZoomed * _zoomModifier;
      }

      // Change the size of the plane to match size and aspect ratio of camera zoom
      float height = _camera.orthographicSize * 2 + offset;
      // Keeps the screen's aspect ratio. A height of 10 on a 1920x1080 screen gives a width of
      // about 17.8.
      float width = height / Screen.height * Screen.width;
      transform.localScale = new Vector3(width, height);

      // Change the scrolling clouds over time
      _uvOffset += new Vector2(1, 0) * (Time.deltaTime * _cloudMoveSpeed);

      // Update the shader UV position based upon camera position
      _renderer.material.mainTextureOffset = _uvOffset + new Vector2(_camera.transform.position.x / _paralaxModifier, _camera.transform.position.y / _paralaxModifier);
   }

   private Vector2 _uvOffset;

   [SerializeField]
   private float _cloudMoveSpeed;
}
