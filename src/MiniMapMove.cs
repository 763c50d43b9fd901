/*
 * Pans the minimap camera by mouse drag. The camera starts at height 200, and each drag frame
 * moves it by twice the pointer's pixel change, with screen y mapped to world z.
 */
using UnityEngine;

public class MiniMapMove : MonoBehaviour
{
    Vector3 offsetPos = new Vector3(0, 0, 0);
    Vector3 startPos;
    void Start()
    {

        Game_Manager.Instance.Player_CarData.MiniMapCamera.gameObject.transform.position = new Vector3(0, 200, 0);
    }

   public void OnMouseDown() {
        startPos = Input.mousePosition;

    }
    public void OnMouseDrag() {
        offsetPos = Input.mousePosition - startPos;
        offsetPos.z = offsetPos.y;
        offsetPos.y = 0;
       
        Game_Manager.Instance.Player_CarData.MiniMapCamera.gameObject.transform.position += offsetPos*2;
        // Resetting the start point makes each delta relative to the previous drag frame, not to
        // the press point.
        startPos = Input.mousePosition;
    }
    public void OnMouseUp() {
        startPos = Input.mousePosition;
    }
}
