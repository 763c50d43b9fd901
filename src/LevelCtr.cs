/*
 * Parents a cloned play UI and the shared player car under this level, then gives its Directional
 * Light child a fixed angle if one is found.
 */
using UnityEngine;

public class LevelCtr : MonoBehaviour
{
    Transform dlight;
    void Start()
    {
        Transform ui = Instantiate(PrefabsClone.Instance.PlayUI);
        ui.parent = transform;
        PrefabsClone.Instance.playerCar.parent = transform;
        dlight = transform.Find("Directional Light");

        if (dlight!=null)
        {
            dlight.transform.localEulerAngles = new Vector3(61, -194, 22);
        }
    }
}
