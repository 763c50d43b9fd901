/*
 * Links a gas-pedal scrollbar to an image fill and gasR; on release, HandUp tweens all three back
 * to 0 over 0.2 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ValueChange : MonoBehaviour {
    public Image changeImage;
    public void ChangeValue()
    {
        changeImage.fillAmount = transform.GetComponent<Scrollbar>().value;
        Game_Manager.Instance.Player_CarData.gasR = changeImage.fillAmount;
    }
    public void HandUp()
    {
      float  pedal = changeImage.fillAmount;
        DOTween.To(() => pedal, x => pedal = x, 0, 0.2f)
          .OnUpdate(() =>
          {
              // Each tween step writes one value to the fill, the scrollbar and gasR.
              changeImage.fillAmount = transform.GetComponent<Scrollbar>().value = Game_Manager.Instance.Player_CarData.gasR = pedal;
          });

    }
}
