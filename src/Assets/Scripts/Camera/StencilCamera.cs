using UnityEngine;

/// <summary>
/// Switches its camera between normal rendering and a stencil mode. In stencil mode only the
/// stencil layer is drawn, with a replacement shader, into a temporary screen-sized texture, and
/// switching back restores the original culling mask.
/// </summary>
public class StencilCamera : MonoBehaviour {
   [SerializeField]
   private Shader _replacementShader;

   private RenderTexture _renderTexture;
   private Camera _camera;
   /// <summary>
   /// Divides the texture size: 1 keeps full resolution, and 2 would halve each dimension, rounded
   /// up.
   /// </summary>
   private const float DOWNSCALE = 1f;
   private LayerMask _cullingMask;

   public RenderTexture RenderTexture {
      get { return _renderTexture; }
   }

   private void Awake() {
      _camera = GetComponent<Camera>();
      // The mask captured at Awake is what SetStencilEnabled(false) restores.
      _cullingMask = _camera.cullingMask;
      _renderTexture = RenderTexture.GetTemporary(Mathf.CeilToInt(Screen.width / DOWNSCALE),
                                                  Mathf.CeilToInt(Screen.height / DOWNSCALE),
                                                  16);
   }

   private void OnDestroy() {
      RenderTexture.ReleaseTemporary(_renderTexture);
      // Normal mode is restored on destroy only while Game.Exists is true.
      if (Game.Exists) {
         SetStencilEnabled(false);
      }
   }

   public void SetStencilEnabled(bool stencilEnabled) {
      if (stencilEnabled) { 
         _camera.SetReplacementShader(_replacementShader, null);
         _camera.targetTexture = _renderTexture;
         _camera.cullingMask = default(LayerMask).With(Layer.Stencil);
      } else {
         _camera.ResetReplacementShader();
         _camera.targetTexture = null;
         _camera.cullingMask = _cullingMask;
      }
   }

   private void OnPreRender() {

   }
}
