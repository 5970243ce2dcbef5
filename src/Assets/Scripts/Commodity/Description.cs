using UnityEngine;
/// <summary>
/// Houses a human-written description of something for a tooltip or info window or whatever.
/// </summary>
public class Description : MonoBehaviour, INonSavable {
   [SerializeField]
   [TextArea(3, 20)]
   private string _text = "This is a default description. Somebody should change it.";

   public string Text {
      get {
         return _text;
      }
   }

   public void Start() {
      // Placeholders are replaced in Start, so Text read before Start is the raw text. Text passed
      // to SetText is never renamed.
      _text = NameManager.RenamePlaceholders(_text);
   }

   public void SetText(string text) {
      _text = text;
   }

   private void OnValidate() {
      // Editor-only validation, so edits made in the inspector lose their surrounding whitespace.
      _text = _text.Trim();
   }
}
