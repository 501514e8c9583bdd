// Stand-in for the Realistic Car Controller asset: only the members the scripts call.
using System.Collections;
using UnityEngine;

/// <summary>
/// The asset's settings, shared by every car as the asset's one settings file is.
/// </summary>
public class RCC_Settings
{
	public static readonly RCC_Settings Instance = new RCC_Settings ();

	public bool useAccelerometerForSteering;
	public bool useSteeringWheelForSteering;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
	public RCC_Settings RCCSettingsInstance { get { return RCC_Settings.Instance; } }

	public bool canControl = true;
	public bool engineRunning;
	public float speed;
	public float gasInput;
	public float brakeInput;
	// 1 driving forward, -1 in reverse.
	public int direction = 1;
	public Transform COM;

	public IEnumerator StartEngineDelayed ()
	{
		engineRunning = false;
		yield return new WaitForSeconds (1f);
		engineRunning = true;
	}
}

public class RCC_Camera : MonoBehaviour
{
	public enum CameraMode { TPS, FPS, WHEEL, FIXED, CINEMATIC, TOP, ORBIT }

	public delegate void changeCameraEventHandler (int cameraMode);
	public static event changeCameraEventHandler changeCameraEventPublisher;

	public Transform playerCar;
	public GameObject orbitCamera;
	public CameraMode cameraMode;
	public int cameraSwitchCount;

	/// <summary>
	/// Takes up playerCar: the camera moves to it.
	/// </summary>
	public void GetPlayerCar ()
	{
		if (playerCar != null)
			transform.position = playerCar.position;
	}

	/// <summary>
	/// Selects the next mode, back to the first after ORBIT; orbitCamera shows only in ORBIT.
	/// </summary>
	public void ChangeCamera ()
	{
		cameraSwitchCount++;
		if (cameraSwitchCount > (int)CameraMode.ORBIT)
			cameraSwitchCount = 0;
		cameraMode = (CameraMode)cameraSwitchCount;

		if (orbitCamera != null)
			orbitCamera.SetActive (cameraMode == CameraMode.ORBIT);

		if (changeCameraEventPublisher != null)
			changeCameraEventPublisher ((int)cameraMode);
	}
}

public class RCC_MobileButtons : MonoBehaviour
{
	public RCC_CarControllerV3[] carControllers;
}
