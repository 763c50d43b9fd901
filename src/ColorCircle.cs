/*
 * A draggable UI handle kept inside a width by height area that reports its anchored position to
 * getPos subscribers on each drag and on setShowColor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ColorCircle : MonoBehaviour, IDragHandler
{
    public delegate void RetureTextuePosition(Vector2 pos);

    public event RetureTextuePosition getPos;
    public int width = 256;
    public int height=256;
    RectTransform rt;
    void OnEnable()
    {
        // rt is cached here, so OnDrag and setShowColor need the object to have been enabled
        // first.
        rt = this.GetComponent<RectTransform>();
    }
    
    public void OnDrag(PointerEventData eventData)
    {
        Vector3 globalMousePos;
        // The handle jumps to the pointer's point on its rect plane; the clamps then keep
        // anchoredPosition within 0 to width-1 and 0 to height-1, e.g. 0 to 255 for 256.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;  
        }
        if (rt.anchoredPosition.x <= 0)
        {
            rt.anchoredPosition = new Vector2(0,rt.anchoredPosition.y);
        }
        if (rt.anchoredPosition.y <= 0)
        {
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, 0);
        }
        if (rt.anchoredPosition.x >= (width-1))
        {
            rt.anchoredPosition = new Vector2(width-1, rt.anchoredPosition.y);
        }
        if (rt.anchoredPosition.y >= (height-1))
        {
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, height-1);
        }
        getPos(rt.anchoredPosition);
    }
    public void setShowColor()
    {
        getPos(rt.anchoredPosition);
    }
}
