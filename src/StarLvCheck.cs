/*
 * Shows the first child only while the star-ticket count is at least 1, checked each time the
 * object is enabled.
 */
using UnityEngine;

public class StarLvCheck : MonoBehaviour
{
    private void OnEnable()
    {
        if (GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.STARTICKET] < 1)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }
}
