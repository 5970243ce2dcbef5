/*
 * Pans the camera by moving a target position from arrow keys, button dragging and, in a
 * fullscreen build, screen-edge scrolling. Each LateUpdate then eases the transform toward that
 * target. Input is skipped while a popup panel or menu is showing, and keyboard and edge speeds
 * shrink as the camera zooms in.
 */
using UnityEngine;

public class CameraMousePan : MonoBehaviour {
  [SerializeField]
  private float _keyboardPanSpeed,
   _edgeScrollSpeed,
   _edgeScrollMargin;
   private Vector3 _lastMousePosition;
   private Vector3 _targetPosition;

   [SerializeField]
   private Mouse.Button _panButton = Mouse.Button.Middle;

   [SerializeField]
   private float _lerpSpeed = 3f;

   private void Start() {
      _targetPosition = transform.position;
   }

   public void AddTranslation(Vector3 translation) {
      transform.position += translation;
      // Both positions move together, so the easing does not pull the camera back.
      _targetPosition += translation;
   }

   private void Update() {
      if (UIManager.Instance.IsShowingPopupPanel || MenuManager.Instance.IsMenuShowing) {
         return;
      }

      // The factor is 1 when not zoomed and 0.5 when fully zoomed: ProportionZoomed 0.5 gives
      // 0.75.
      float camSpeedModifier = Mathf.Lerp(1f, 0.5f, GameCamera.Instance.ProportionZoomed);

      Vector2 translate = Vector2.zero;
      if (Keyboard.GetKey(KeyCode.LeftArrow)) {
         translate.x -= _keyboardPanSpeed * camSpeedModifier * Time.unscaledDeltaTime;
      }
      if (Keyboard.GetKey(KeyCode.RightArrow)) {
         translate.x += _keyboardPanSpeed * camSpeedModifier * Time.unscaledDeltaTime;
      }
      if (Keyboard.GetKey(KeyCode.UpArrow)) {
         translate.y += _keyboardPanSpeed * camSpeedModifier * Time.unscaledDeltaTime;
      }
      if (Keyboard.GetKey(KeyCode.DownArrow)) {
         translate.y -= _keyboardPanSpeed * camSpeedModifier * Time.unscaledDeltaTime;
      }

      if (Mouse.GetButton(_panButton)) {
         float dist = (_lastMousePosition - Mouse.WorldPosition).sqrMagnitude;
         // Moves the target by how far the cursor's world point shifted since the last frame, so
         // the grabbed point follows the cursor.
         _targetPosition += _lastMousePosition - Mouse.WorldPosition;
         // The extra ease step runs only for small jumps, where the squared distance is under 10
         // (about 3.16 world units).
         if (dist < 10f) {
            transform.position = Vector3.Lerp(transform.position, _targetPosition, Time.unscaledDeltaTime * _lerpSpeed);
         }
      } else if (!Runtime.IsEditor && Screen.fullScreen) {
         // Scroll the camera at the edges of the screen
         float mouseX = Mouse.Position.x;
         float mouseY = Mouse.Position.y;
         // The bounds checks ignore cursor positions outside the window, so a margin of 20 scrolls
         // left only for x from 0 to 19.9.
         if (mouseX < _edgeScrollMargin && mouseX >= 0) {
            translate += Vector2.left * _edgeScrollSpeed * Time.unscaledDeltaTime * camSpeedModifier;
         }
         if (mouseX >= Screen.width - _edgeScrollMargin && mouseX <= Screen.width) {
            translate += Vector2.right * _edgeScrollSpeed * Time.unscaledDeltaTime * camSpeedModifier;
         }
         if (mouseY < _edgeScrollMargin && mouseY >= 0) {
            translate += Vector2.down * _edgeScrollSpeed * Time.unscaledDeltaTime * camSpeedModifier;
         }
         if (mouseY > Screen.height - _edgeScrollMargin && mouseY <= Screen.height) {
            translate += Vector2.up * _edgeScrollSpeed * Time.unscaledDeltaTime * camSpeedModifier;
         }
      }

      _targetPosition += translate.ToVector3();
      // Refreshed on each frame that passes the menu check, whether or not a drag is active.
      _lastMousePosition = Mouse.WorldPosition;
   }

   private void LateUpdate() {
      // Uses unscaled time, so panning still eases when Time.timeScale is zero.
      transform.position = Vector3.Lerp(transform.position, _targetPosition, Time.unscaledDeltaTime * _lerpSpeed);
   }

   public void SetTargetPosition(Vector2 cameraPos) {
      // Keeps the target's z, and the transform catches up over the following LateUpdates.
      _targetPosition = new Vector3(cameraPos.x, cameraPos.y, _targetPosition.z);
   }
}
