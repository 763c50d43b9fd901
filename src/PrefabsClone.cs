/*
 * Holds the selectable car models and shows one of them at CarShowPoint. CarInit shows the car at
 * GameTempDate.carIndex, and ChangeCar hides every car before showing the new one. Both update the
 * camera view through MainUICtr.UpdateCameraFview, and Start keeps the object across scene loads.
 */
using UnityEngine;
using DG.Tweening;

public class PrefabsClone : MonoBehaviour
{
    public static PrefabsClone Instance;
    public Transform CarShowPoint;
    public Transform playerCar;
    public Transform PlayUI;
    public Transform[] Cars;
    private void Start()
    {
        DontDestroyOnLoad(this);
        Instance = this;
    }
    public void DestroySelf() {
        Destroy(gameObject);
    }
    public void CarInit() {
        Debug.Log(GameTempDate.carIndex + "===carIndex===" + Cars.Length + "=== Cars.Length===");
        // Unlike ChangeCar, this does not hide the other cars.
        playerCar = Cars[GameTempDate.carIndex];
        playerCar.transform.position = CarShowPoint.transform.position;
        playerCar.gameObject.SetActive(true);
        MainUICtr.Instance.UpdateCameraFview(GameTempDate.carIndex);
    }
    public void ChangeCar(int _carIndex) {
        // Choosing the current car does nothing, so its position and the camera are left as they
        // are.
        if(GameTempDate.carIndex == _carIndex)
        {
            return;
        }
        for (int i = 0; i < Cars.Length; i++)
        {
            Cars[i].gameObject.SetActive(false);
        }
        // The index is stored before the lookup, so other scripts reading GameTempDate.carIndex
        // see the new car.
        GameTempDate.carIndex = _carIndex;
        playerCar = Cars[GameTempDate.carIndex];
        playerCar.transform.position = CarShowPoint.transform.position;
        playerCar.gameObject.SetActive(true);
        MainUICtr.Instance.UpdateCameraFview(_carIndex);
    }
}
