using UnityEngine;

/// <summary>
/// Drives a disabled camera by hand each LateUpdate to compose a frame into a screen-sized texture.
/// The first pass draws background, tile and default layers, the second draws roads and lets
/// OnPostRender add overlays, and an optional pass writes stencil layers into a second texture with
/// a replacement shader. A last pass draws tile tops, buildings and actors over the frame. Both
/// textures are temporary: they are remade when the screen size changes and released on destroy.
/// </summary>
public class RenderCamera : MonoBehaviour {
   [SerializeField]
   private Shader _stencilShader;

   private Camera _camera;
   private RenderTexture _frameTexture;
   private RenderTexture _stencilTexture;
   private OverlayRenderer _overlayRenderer;
   private bool _renderOverlaysNext;

   public RenderTexture FrameTexture {
      get { return _frameTexture; }
   }

   public RenderTexture StencilTexture {
      get { return _stencilTexture; }
   }

   private void Awake() {
      _overlayRenderer = GetComponent<OverlayRenderer>();
      _camera = GetComponent<Camera>();
      _frameTexture = RenderTexture.GetTemporary(Screen.width, Screen.height, 24);
      _stencilTexture = RenderTexture.GetTemporary(Screen.width, Screen.height, 24);
      // Disabled so it renders only through the explicit Render calls, and with clear flags
      // Nothing each pass draws over the previous ones.
      _camera.enabled = false;
      _camera.clearFlags = CameraClearFlags.Nothing;
   }

   // Hold off from rendering until late update to allow camera movements to settle
   private void LateUpdate() {
      // Temp texture will be destoyed when window size is changed, so make a new one
      if (_frameTexture.width != Screen.width || _frameTexture.height != Screen.height) {
         RenderTexture.ReleaseTemporary(_frameTexture);
         RenderTexture.ReleaseTemporary(_stencilTexture);
         _frameTexture = RenderTexture.GetTemporary(Screen.width, Screen.height, 24);
         _stencilTexture = RenderTexture.GetTemporary(Screen.width, Screen.height, 24);
      }

      // Render to the backing texture
      ClearTexture(_frameTexture, Color.white, true);
      _camera.targetTexture = _frameTexture;
      _camera.cullingMask = default(LayerMask).With(Layer.Background, Layer.Tile, Layer.Default);
      _camera.Render();
      // Set between the two renders so OnPostRender draws the overlays only after the road pass,
      // on top of the roads and under the later layers.
      _renderOverlaysNext = true;
      _camera.cullingMask = default(LayerMask).With(Layer.Road);
      _camera.Render();

      // Render to the stencil texture
      if (GameCamera.Instance.UsingStencils) {
         ClearTexture(_stencilTexture, Color.black, true);
         _camera.targetTexture = _stencilTexture;
         _camera.cullingMask = default(LayerMask).With(Layer.Stencil);
         _camera.RenderWithShader(_stencilShader, null);
      }

      // Render the overlaying texture to the backing texture
      _camera.targetTexture = _frameTexture;
      _camera.cullingMask = default(LayerMask).With(Layer.TileTop, Layer.Building, Layer.Actor, Layer.Actor);
      _camera.Render();
   }

   private void OnDestroy() {
      RenderTexture.ReleaseTemporary(_frameTexture);
      RenderTexture.ReleaseTemporary(_stencilTexture);
   }

   private void ClearTexture(RenderTexture renderTexture, Color colour, bool clearDepth) {
      // Restores the previous active target so the caller's render state is left unchanged.
      RenderTexture previousActive = RenderTexture.active;
      RenderTexture.active = renderTexture;
      GL.Clear(clearDepth, true, colour);
      RenderTexture.active = previousActive;
   }

   private void OnPostRender() {
      if (_renderOverlaysNext) {
         var prevT = RenderTexture.active;
         RenderTexture.active = _frameTexture;
         _overlayRenderer.Render();
         RenderTexture.active = prevT;
         // Cleared so the overlays are drawn once per frame.
         _renderOverlaysNext = false;
      }
   }
}
