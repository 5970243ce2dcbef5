using System.Collections;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Singleton root for the game's cameras. Awake gathers the render and effects cameras, pan, zoom,
/// blur and desaturation components and switches both effects off. Start centres the view on the
/// player's capital if there is one, and each frame the view is blurred while a menu or popup panel
/// is open. Blur changes run as short coroutine fades, and stencil use is read from whether the
/// desaturation filter is enabled.
/// </summary>
public class GameCamera : SingletonBehaviour<GameCamera> {
   private RenderCamera _renderCamera;
   private EffectsCamera _effectsCamera;
   private DesaturationFilter _desaturationFilter;
   private CameraMouseWheelZoom _zoom;
   private BlurOptimized _blur;
   private CameraMousePan _cameraPan;
   private bool _blurEnabled;

   public bool UsingStencils {
      get {
         return _desaturationFilter.enabled;
      }
   }

   public EffectsCamera EffectsCamera {
      get { return _effectsCamera; }
   }

   public RenderCamera RenderCamera {
      get { return _renderCamera; }
   }

   public CameraMouseWheelZoom Zoom {
      get { return _zoom; }
   }

   public float ProportionZoomed {
      get { return _zoom.ProportionZoomed; }
   }

   public override void Awake() {
      base.Awake();
      _renderCamera = GetComponentInChildren<RenderCamera>();
      _effectsCamera = GetComponentInChildren<EffectsCamera>();
      _cameraPan = GetComponent<CameraMousePan>();
      _zoom = GetComponent<CameraMouseWheelZoom>();
      _blur = GetComponentInChildren<BlurOptimized>();
      _desaturationFilter = GetComponentInChildren<DesaturationFilter>();
      // Both effects start off, and blur is only switched back on by a fade.
      _blur.enabled = false;
      _desaturationFilter.enabled = false;
   }

   private void Start() {
      if (Player.Instance.HasCapital) {
         // Keeps the camera's own z, so only x and y move to the capital.
         transform.position = Player.Instance.Capital.transform.position.WithZ(transform.position.z);
      }
   }

   private void Update() {
      if (MenuManager.Instance.IsMenuShowing || UIManager.Instance.IsShowingPopupPanel) {
         // Called every frame, but SetBlurEnabled acts only when the state changes.
         SetBlurEnabled(true);
      } else {
         SetBlurEnabled(false);
      }
   }

   public Vector3 WorldToScreenPoint(Vector3 worldPoint) {
      // Screen projection goes through the effects camera.
      return _effectsCamera.Camera.WorldToScreenPoint(worldPoint);
   }

   public void GoTo(Vector2 worldPosition) {
      _cameraPan.SetTargetPosition(worldPosition);
   }

   public void SetDesaturationFilterEnabled(bool enabled) {
   }

   private void SetBlurEnabled(bool enableBlur) {
      if (_blurEnabled && !enableBlur) {
         _blurEnabled = false;
         // Cancels any fade still running so the two fades never fight over blurSize, and stops
         // every other coroutine on this component too.
         StopAllCoroutines();
         StartCoroutine(FadeOutBlur());
      }
      if (!_blurEnabled && enableBlur) {
         _blurEnabled = true;
         StopAllCoroutines();
         StartCoroutine(FadeInBlur());
      }
   }

   private IEnumerator FadeInBlur() {
      Duration duration = new Duration(0.1f, true);
      _blur.enabled = true;
      while (!duration.HasElapsed) {
         // Ramps blurSize from 0 to 4 over 0.1 seconds, then pins it to 4 in case the last frame
         // fell short.
         _blur.blurSize = Mathf.Lerp(0f, 4f, duration.ProportionElapsed);
         yield return null;
      }
      _blur.blurSize = 4f;
   }

   private IEnumerator FadeOutBlur() {
      Duration duration = new Duration(0.1f, true);
      _blur.enabled = true;
      while (!duration.HasElapsed) {
         _blur.blurSize = Mathf.Lerp(4f, 0f, duration.ProportionElapsed);
         yield return null;
      }
      _blur.blurSize = 0f;
      // The component is disabled only after the ramp has reached zero.
      _blur.enabled = false;
   }
}
