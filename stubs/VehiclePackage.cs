// Stand-in for the vehicle package (Drivetrain, AxisCarController, SoundController, CarCameras): plain stand-ins of its physics, input and camera.
using System;
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
	public float throttle;
}

public class AxisCarController : MonoBehaviour
{
	public bool disableInput;
	public Action<int> GearChanged;
	int gear;

	// The player's gear input.
	public int inputGear
	{
		get { return gear; }
		set
		{
			if (value == gear)
				return;
			gear = value;
			if (GearChanged != null)
				GearChanged(value);
		}
	}
}

public class SoundController : MonoBehaviour
{
	public bool muted;

	public void MuteAudio(bool mute)
	{
		muted = mute;
	}
}

public class CarCameras : MonoBehaviour
{
	public enum Cameras { SmoothFollow, MouseOrbit, FixedTo }

	public Transform target;
	public Cameras mycamera;
	public float distance, height, yawAngle, pitchAngle, rotationDamping, heightDamping;
}
