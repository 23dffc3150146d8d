using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ShowSliderValue for UnityEngine.UI.Text when slider value changed
/// </summary>
[RequireComponent(typeof(Text))]
public class ShowSliderValue : MonoBehaviour {
  public void UpdateLabel (float value) {
    Text textLabel = GetComponent<Text>();
    if (textLabel != null) {
      // Expects a slider range of 0 to 1; 0.456 shows as "46%".
      textLabel.text = Mathf.RoundToInt(value * 100) + "%";
    }
  }
} 
