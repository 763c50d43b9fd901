/*
 * Drops the quality level to 1 and disables itself once a smoothed frame rate has read below 30
 * fps in more than 10 OnGUI calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
    int exceedTime;
    float deltaTime;
    private void OnEnable()
    {
        exceedTime = 0;
    }
    void Update()
    {
        // Each frame moves the average a tenth of the way toward the new frame time.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }
    void OnGUI()
    {
        float fps = (1.0f / deltaTime);
        if (fps < 30)
        {
            exceedTime++;
            if (exceedTime > 10)
            {
                GameTempDate.Qualityvalue = 1;
                QualitySettings.SetQualityLevel(GameTempDate.Qualityvalue);
                this.enabled = false;
            }

        }
    }
}
