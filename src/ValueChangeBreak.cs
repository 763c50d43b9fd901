/*
 * Brake counterpart of ValueChange: the scrollbar drives the image fill and breakR, release tweens
 * them to 0 over 0.2 seconds, and c_int and c_out set the RCC controller's pressing flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ValueChangeBreak : MonoBehaviour {
    public Image changeImage;
    public AudioSource handbrakeSound;
    public RCC_UIController RCC_t;
    public void ChangeValue()
    {
        changeImage.fillAmount = transform.GetComponent<Scrollbar>().value;
        Game_Manager.Instance.Player_CarData.breakR = changeImage.fillAmount;
    }
   public void HandUp()
    {
        float pedal = changeImage.fillAmount;
            DOTween.To(() => pedal, x => pedal = x, 0, 0.2f)
          .OnUpdate(() =>
          {
              changeImage.fillAmount = transform.GetComponent<Scrollbar>().value = Game_Manager.Instance.Player_CarData.breakR = pedal;
          });

        // The handbrake sound plays on release only when carIndex is not 0 and speed is below 1.
        if (GameTempDate.carIndex != 0 && Game_Manager.Instance.Player_CarData.curspeed < 1)
            handbrakeSound.Play();
    }
    public void c_int()
    {
        RCC_t.pressing = true;
    }
    public void c_out()
    {
        RCC_t.pressing = false;
    }
}
