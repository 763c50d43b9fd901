/*
 * Editor context-menu tool that moves every child except the first into a new sibling object named
 * pppppp.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditCtr : MonoBehaviour
{
    void Start()
    {
        
    }
   
    [ContextMenu("复制一份")]
    void chanegPX()
    {
        GameObject holder = new GameObject();
        holder.transform.parent = this.gameObject.transform.parent;
        holder.name = "pppppp";
        // childCount is re-read each pass, so i always points at the current last child.
        for (int i =this.gameObject.transform.childCount - 1; i > 0; i= this.gameObject.transform.childCount - 1)
        {

            this.gameObject.transform.GetChild(i).parent = holder.transform;
        }
    }
}
