/*
 * Opens and closes a door by counting the colliders inside its trigger that are named carBody or
 * sit on layer 8 or 30; aniState keeps each animation from replaying while the state holds.
 */
using UnityEngine;

public class EtcDoorSet : MonoBehaviour
{
    int DoorTnum;
    int aniState;
    string o_name ="";

    private void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.name== "carBody"|| other.gameObject.layer == 30 || other.gameObject.layer == 8)
        {
            DoorTnum++;
            // Only entries update o_name, so it holds the name of the last qualifying collider to
            // enter.
            o_name = other.gameObject.name;
            changeDoor();
        }
       
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "carBody" || other.gameObject.layer == 30 || other.gameObject.layer == 8)
        {
            DoorTnum--;
            changeDoor();
        }
         
    }
    void changeDoor()
    {
        if (DoorTnum > 0)
        {
            if (aniState != 1)
            {
                aniState = 1;
                this.transform.GetComponent<Animator>().Play("Dooropen");
                // Hint 11 shows once, when a carBody entry opens the door while
                // Game_Manager.gaoshu is true, and the flag is then cleared.
                if (o_name== "carBody"&&Game_Manager.Instance.gaoshu)
                {
                    Game_Manager.Instance.ShowPop_UpHint(11);
                    Game_Manager.Instance.gaoshu = false;
                }
            }

        }
        else
        {
            if (aniState != 2)
            {
                aniState = 2;
                this.transform.GetComponent<Animator>().Play("DoorIdelclose");
            }

            return;

        }
    }
 
   
}
