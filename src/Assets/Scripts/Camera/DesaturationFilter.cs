/*
 * Image effect that copies each rendered frame through the assigned material.
 */
using UnityEngine;

public class DesaturationFilter : MonoBehaviour {
   [SerializeField]
   private Material _blitMaterial;

   private void OnRenderImage(RenderTexture source, RenderTexture destination) { 
      Graphics.Blit(source, destination, _blitMaterial);
   }
}
