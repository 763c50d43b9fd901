/*
 * Draws the smoothed frame time and frame rate in yellow at the top left of the screen.
 */
using UnityEngine;
using UnityEngine.UI;
public class FPSshow:MonoBehaviour
{
    int exceedTime;
    float deltaTime;
    private void OnEnable()
    {
        exceedTime = 0;
    }
    void Update()
    {
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }
    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();


        Rect rect = new Rect(50, 0, w, h * 2 / 150);
        style.alignment = TextAnchor.UpperLeft;
        // Integer math: at 1080 pixels high, font size is 36 and label height 14.
        style.fontSize = h * 2 / 60;
        style.normal.textColor = Color.yellow;

        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
       // Shows e.g. '16.7 ms (60 fps)' when deltaTime is about 0.0167.
       string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
       
        GUI.Label(rect,//绝对位置和大小
                  text,//要显示的文本
                  style);//呈现风格
    }
}
