/*
 * Shows a slider's value as text, set on Start and refreshed on every value change.
 */
using UnityEngine;
using UnityEngine.UI;

public class carInfoSliderVlueChange : MonoBehaviour {
    public Text infoText;
    public Slider tSlider;
    private void Start()
    {
        infoText.text = tSlider.value.ToString();
        tSlider.onValueChanged.AddListener(
          (float a) => { 
              ChangeVlue();
          });
    }
    public void ChangeVlue()
    {
        infoText.text = tSlider.value.ToString();
    }
}
