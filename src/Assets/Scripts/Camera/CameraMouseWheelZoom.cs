using UnityEngine;

/// <summary>
/// Zooms all child cameras found in Awake together. Scrolling moves a clamped target size, and the
/// shared size eases toward it each frame with unscaled time. Input is ignored while a popup panel
/// or menu is showing.
/// </summary>
public class CameraMouseWheelZoom : MonoBehaviour {
   [SerializeField]
   private FloatRange _cameraSizeRange = new FloatRange(1, 8);
   [SerializeField]
   private float _zoomSpeed = 1;
   [SerializeField]
   private float _lerpSpeed = 3f;

   private Camera[] _cameras;

   private float _targetSize;
   private float _size;

   public float ProportionZoomed {
      get { return 1 - (_cameraSizeRange.GetProportion(_size)); }
   }

   public float CurrentSize {
      get {
         return _size;
      }
   }

   public float MaxSize {
      get {
         return _cameraSizeRange.Max;
      }
   }

   public float MinSize {
      get {
         return _cameraSizeRange.Min;
      }
   }

   private void Awake() {
      _cameras = GetComponentsInChildren<Camera>();
      // Needs at least one child camera, and the first one's size seeds both the current and the
      // target size.
      _size = _cameras[0].orthographicSize;
      _targetSize = _size;
   }

   private void Update() {
      if (UIManager.Instance.IsShowingPopupPanel || MenuManager.Instance.IsMenuShowing) {
         return;
      }

      if (Mouse.ScrollwheelDelta != 0) {
         // A positive delta shrinks the size: target 5, delta 1 and speed 1 give 4, which is then
         // clamped into the range.
         _targetSize = _cameraSizeRange.Clamp(_targetSize - Mouse.ScrollwheelDelta * _zoomSpeed);
      }

      // Zoom the camera towards target size
      _size = Mathf.Lerp(_size, _targetSize, Time.unscaledDeltaTime * _lerpSpeed);

      for (int i = 0; i < _cameras.Length; i++) {
         // Every camera gets the same size, so layered cameras stay aligned.
         _cameras[i].orthographicSize = _size;
      }
   }
}
