// Stand-in for the Realistic Car Controller asset (not the vendor's): a plain car that drives by its inputs, an AI that caps its speed, and the settings asset.
using System;
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
	internal float maxspeed = 220f;      // km/h
	internal float acceleration = 20f;   // km/h per second
	internal float steerSpeed = 40f;     // degrees per second at full lock
	internal float gasInput;             // 0..1
	internal float brakeInput;           // 0..1
	public float steerInput;           // -1..1
	public float speed;                // km/h

	void FixedUpdate()
	{
		float dt = Time.fixedDeltaTime;
		float target = Mathf.Clamp(gasInput, 0f, 1f) * maxspeed;
		float rate = acceleration * (1f + 2f * Mathf.Clamp(brakeInput, 0f, 1f)) * dt;
		speed = speed < target ? Math.Min(speed + rate, target) : Math.Max(speed - rate, target);
		if (speed > 0f) transform.Rotate(0f, steerInput * steerSpeed * dt, 0f);
		transform.position += transform.forward * (speed / 3.6f * dt);
	}
}

// Drives the car on the same object forward, holding it at or under maximumSpeed.
public class RCC_AICarController : MonoBehaviour
{
	public float maximumSpeed = 100f;  // km/h

	void FixedUpdate()
	{
		var car = GetComponent<RCC_CarControllerV3>();
		if (!car) return;
		car.gasInput = car.speed < maximumSpeed ? 1f : 0f;
		car.brakeInput = car.speed > maximumSpeed ? 1f : 0f;
	}
}

public class RCC_Settings : ScriptableObject
{
	static RCC_Settings instance;
	public static RCC_Settings Instance
	{
		get
		{
			if (instance == null) instance = ScriptableObject.CreateInstance<RCC_Settings>();
			return instance;
		}
	}

	public float UIButtonSensitivity = 3f;
	public float UIButtonGravity = 5f;
}
