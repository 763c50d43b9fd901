/*
 * Orbits the view by rotating Ros as the pointer drags, at 0.36 degrees per pixel, with each step
 * eased by DOTween over 0.36 seconds. Pitch stays between 5 and 30 degrees, or 90 when this object
 * has a child. That child then follows the pointer as a thumb and snaps back on release.
 */
using UnityEngine;
using DG.Tweening;

public class ShowChangeCamera : MonoBehaviour
{
    public Transform Ros;
    private Transform cs;
    int xzRosx = 30;
    Vector3 spos= new Vector3(0,1,0);
    Vector3 angel = new Vector3(0, 1, 0);

    private void Start()
    {
        if (transform.childCount > 0) {
            cs = transform.GetChild(0);
            xzRosx = 90;
        }
    }
  
    public void MouseDown() {
        spos = Input.mousePosition;
        if (cs != null) {
            cs.transform.position = Input.mousePosition;
        }
    }
    public void MouseDrag() {
        // The change is added to the current local angles. For example, a 50-pixel drag to the
        // right turns the view 18 degrees.
        angel.y = (Input.mousePosition.x - spos.x) * 0.36f + Ros.transform.localEulerAngles.y;
        angel.x = (Input.mousePosition.y - spos.y) * 0.36f + Ros.transform.localEulerAngles.x;
        if (angel.x < 5f)
        {
            angel.x = 5f;
        }
        else if (angel.x > xzRosx)
        {
            angel.x = xzRosx;
        }
        spos = Input.mousePosition;
        // The thumb follows the pointer only while it is within 100 pixels of this object's
        // position.
        if (cs != null && Vector3.Distance(Input.mousePosition, transform.position) < 100) {
            cs.transform.position = Input.mousePosition;
        }
        Ros.transform.DOLocalRotate(angel, 0.36f);
      
    }
    public void MouseUp() {
        if (cs != null)
        {
            cs.transform.localPosition = Vector3.zero;
        }
    }
}
