// Stand-in for the Realistic Car Controller asset: the car, its camera, scene manager, settings and UI parts that the scripts use.
using System.Collections;
using UnityEngine;

public class RCC {

	public static int controllerType;
	public static RCC_Settings.MobileController mobileController;

	public static void SetController(int controllerIndex) {
		controllerType = controllerIndex;
	}

	public static void SetMobileController(RCC_Settings.MobileController controller) {
		mobileController = controller;
	}

}

public class RCC_Settings {

	public enum MobileController { TouchScreen, Gyro, SteeringWheel, Joystick }

}

// Drives the body along its heading in km/h from the pedal values the game keeps in Player_CarData.
public class RCC_CarControllerV3 : MonoBehaviour {

	public static RCC_CarControllerV3 carInstance;

	public float speed;
	public bool engineRunning;
	public float fuelTank = 62f, fuelTankCapacity = 62f, fuelConsumptionRate = .1f;
	public bool semiAutomaticGear, NGear;
	public int direction = 1;
	public bool repaired = true, repairNow;
	public float steerHelperLinearVelStrength = .1f, steerHelperAngularVelStrength = .1f, steeringSensitivityFactor = 1f;
	public WheelCollider FrontLeftWheelCollider, FrontRightWheelCollider, RearLeftWheelCollider, RearRightWheelCollider;

	const float maxspeed = 120f, maxReverseSpeed = 30f, acceleration = 15f, brakeForce = 40f, rollingResistance = 2f;
	float motionSign = 1f;

	void OnEnable() {
		carInstance = this;
	}

	public void SetEngine(bool state) {
		engineRunning = state;
	}

	// Gear -1 is reverse; any other gear drives forward.
	public IEnumerator ChangeGear(int gear) {
		yield return new WaitForSeconds(.25f);
		direction = gear == -1 ? -1 : 1;
	}

	public void Repair() {
		repaired = true;
		repairNow = false;
	}

	void Update() {
		Game_Manager.PlayerCarData data = Game_Manager.Instance.Player_CarData;
		Rigidbody rigid = GetComponent<Rigidbody>();
		float dt = Time.deltaTime, v = speed * motionSign;
		bool drive = engineRunning && fuelTank > 0 && !NGear;

		if (drive && data.activeCControl && direction == 1 && data.breakR == 0) {
			v += Mathf.Clamp(data.CControlspeed - v, -acceleration * dt, acceleration * dt);
		} else {
			if (drive)
				v += direction * data.gasR * acceleration * dt;
			float slow = (data.breakR * brakeForce + rollingResistance) * dt;
			v = Mathf.Abs(v) <= slow ? 0 : v - (v > 0 ? slow : -slow);
		}
		if (rigid.isKinematic)
			v = 0;
		v = Mathf.Clamp(v, -maxReverseSpeed, maxspeed);

		if (v != 0)
			motionSign = v > 0 ? 1f : -1f;
		speed = Mathf.Abs(v);
		// The car is moved by setting the body's velocity and also by shifting the transform
		// itself, with no wheel forces, so wheel colliders and grip play no part in this stub.
		rigid.velocity = transform.forward * (v / 3.6f);
		transform.position += rigid.velocity * dt;
		data.curspeed = speed;

		if (engineRunning)
			fuelTank = Mathf.Max(0, fuelTank - fuelConsumptionRate * dt);
	}

}

public class RCC_Camera : MonoBehaviour {

	public static RCC_Camera Instance;
	public bool cameraTs;

	void Awake() {
		Instance = this;
	}

	public void ChangeCamerats(bool state) {
		cameraTs = state;
	}

}

public class RCC_SceneManager : MonoBehaviour {

	public static RCC_SceneManager Instance;

	public RCC_CarControllerV3 activePlayerVehicle => RCC_CarControllerV3.carInstance;

	void Awake() {
		Instance = this;
	}

}

public class RCC_UIController : MonoBehaviour {

	/// <summary>
	/// Nothing in this stub sets pressing, so it stays false unless a script sets it; the asset's
	/// class sets it on its own from pointer down and up events.
	/// </summary>
	public bool pressing;

}

public class RCC_DashboardObjects : MonoBehaviour {
}
