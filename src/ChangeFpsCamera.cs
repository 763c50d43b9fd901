/*
 * Drag-rotates the Ros transform from pointer events and turns it back to zero on release with a
 * 0.5-second DOTween rotation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class ChangeFpsCamera : MonoBehaviour
{
    public Transform Ros;
    Vector3 spos = new Vector3(0,1,0);
    Vector3 angel = new Vector3(0,1,0);
    public void MouseDown()
    {
        spos = Input.mousePosition;
    }
    public void MouseDrag()
    {
        // 0.2 degrees per pixel moved since the last drag event.
        angel.y = (Input.mousePosition.x - spos.x) * 0.2f + Ros.transform.localEulerAngles.y     ;
        angel.x = (Input.mousePosition.y - spos.y) * 0.2f + Ros.transform.localEulerAngles.x;
        // Euler angles read back in 0 to 360, so above 300 means tilted negative; pitch stays in
        // -10 to 15 (340, i.e. -20, becomes -10) and yaw in 0 to 30.
        if (angel.x > 300)
        {
            if ((angel.x-360) < -10)
            {
                angel.x =-10;
            }
        }
        else if (angel.x>15)
        {
            angel.x = 15;
        }
        if (angel.y<0)
        {
            angel.y = 0;
        }
        else if (angel.y > 30)
        {
            angel.y = 30;
        }
        Ros.transform.localEulerAngles = angel;
        spos = Input.mousePosition;
    }
    public void MouseUp()
    {
        Ros.transform.DOLocalRotate(Vector3.zero,.5f);
    }
}
