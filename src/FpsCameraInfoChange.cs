/*
 * Holds slider references and toggles setPanel's visibility each time openOrCloseView is called.
 */
using UnityEngine;
using UnityEngine.UI;
public class FpsCameraInfoChange : MonoBehaviour
{
    public Slider[] infoSlider;
    public GameObject setPanel;
    void Start()
    {
        
    }
    public void openOrCloseView()
    {
        if (setPanel.activeSelf)
        {
            setPanel.SetActive(false);
        }
        else
        {
            setPanel.SetActive(true);
        }
    }
}
