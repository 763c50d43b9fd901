/*
 * Edits four car-handling values in GameTempDate.carCtrInfo through sliders and applies them to
 * the RCC car: Start loads the sliders from the array, ChangeCarInfo writes them back and pushes
 * them to the car, and Reset restores the defaults in tcarCtrInfo.
 */
using UnityEngine;
using UnityEngine.UI;
public class CarInfoChange : MonoBehaviour
{
    public Slider[] infoSlider;

    public static CarInfoChange Instance;
    private float[] tcarCtrInfo = new float[] { 0.1f,0.1f,0.1f,15f};
   

    void Start()
    {
        Instance = this;
        for (int i = 0; i < infoSlider.Length; i++)
        {
            infoSlider[i].value = GameTempDate.carCtrInfo[i];
        }
    }
    public void ChangeCarInfo()
    {
        // Slider values are stored only when the first one is above zero; otherwise the stored
        // values are applied unchanged.
        if (infoSlider[0].value>0)
        {
            for (int i = 0; i < infoSlider.Length; i++)
            {
                GameTempDate.carCtrInfo[i]= infoSlider[i].value;
            }
        }
        if (!GameTempDate.ToastViewM)
        {
            // Index 0 and 1 set the steer helpers, 2 the suspension distance of all four wheels, 3
            // the steering sensitivity.
            RCC_CarControllerV3.carInstance.steerHelperLinearVelStrength = GameTempDate.carCtrInfo[0];
            RCC_CarControllerV3.carInstance.steerHelperAngularVelStrength = GameTempDate.carCtrInfo[1];

            RCC_CarControllerV3.carInstance.FrontLeftWheelCollider.GetComponent<WheelCollider>().suspensionDistance = GameTempDate.carCtrInfo[2];
            RCC_CarControllerV3.carInstance.FrontRightWheelCollider.GetComponent<WheelCollider>().suspensionDistance = GameTempDate.carCtrInfo[2];
            RCC_CarControllerV3.carInstance.RearLeftWheelCollider.GetComponent<WheelCollider>().suspensionDistance = GameTempDate.carCtrInfo[2];
            RCC_CarControllerV3.carInstance.RearRightWheelCollider.GetComponent<WheelCollider>().suspensionDistance = GameTempDate.carCtrInfo[2];
            RCC_CarControllerV3.carInstance.steeringSensitivityFactor = GameTempDate.carCtrInfo[3];
            Debug.Log("out");
        }
      
           
    }

    public void Reset()
    {
        
        // Clone gives carCtrInfo its own array, so later slider writes leave the defaults intact;
        // nothing is applied to the car here.
        GameTempDate.carCtrInfo = (float[])tcarCtrInfo.Clone();
        for (int i = 0; i < infoSlider.Length; i++)
        {
            infoSlider[i].value = tcarCtrInfo[i];
        }
    }
}
