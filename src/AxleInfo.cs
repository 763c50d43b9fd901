using UnityEngine;

/// <summary>
/// Serializable so each axle's wheel pair and flags can be set in the Inspector.
/// </summary>
[System.Serializable]
public class AxleInfo {
    public WheelCollider leftWheel;
    public WheelCollider rightWheel;
    public bool motor; // is this wheel attached to motor?
    public bool steering; // does this wheel apply steer angle?
}
