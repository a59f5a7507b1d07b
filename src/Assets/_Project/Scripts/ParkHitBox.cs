/*
 * Reports through isTriggerd whether a car-tagged collider is inside this trigger, clearing it on
 * exit and when the component is disabled.
 */
using UnityEngine;
using WelbeVel;

public class ParkHitBox : MonoBehaviour {
	
	public bool isTriggerd { get; set; }
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Car")
		{
			isTriggerd = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Car")
		{
			isTriggerd = false;
		}
	}
	
	void OnDisable()
	{
		isTriggerd = false;
	}
}
