using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]

public class ScaleSpriteToCameraRect : MonoBehaviour {
   [SerializeField]
   private float _zoomModifier = 2f;

   private Camera _camera;
   private SpriteRenderer _spriteRenderer;

   private void Awake() {
      _camera = GetComponentInParent<Camera>();
      _spriteRenderer = GetComponent<SpriteRenderer>();
   }

   private void LateUpdate() {
      // Change the size of the plane to match size and aspect ratio of camera zoom
      float height = _camera.orthographicSize * 2;
      float width = height / Screen.height * Screen.width;
      // Dividing by the sprite's own size makes it cover the view. A 2-unit-wide sprite and a 17.8
      // view width give a scale of 8.9.
      transform.localScale = new Vector3(width / _spriteRenderer.sprite.bounds.size.x, height / _spriteRenderer.sprite.bounds.size.y);
   }
}
