/*
 * Turns the local player's control values into forces and rotation on the ship, and syncs its pose
 * over the network. Setters store raw axes. Update eases the throttle, maps throttle and strafe
 * through DistributionCurve lookups, applies boost from the capacitor and sets a target engine
 * pitch, and FixedUpdate applies these to the rigidbody. Init must be called first, since it sets
 * the singleton and seeds the network targets.
 */
using UnityEngine;
using NUnit.Framework;
using WelteVia;

/// <summary>
/// Piecewise-linear lookup over evenly spaced samples spanning start to stop, 0 to 1 by default.
/// </summary>
[TestFixture(new float[] { 0.0f, 1.0f })]
public class DistributionCurve 
{
	private float[] values;
	private float start;
	private float stop = 1.0f;
	private float scale = 1.0f;
	public DistributionCurve (float[] values)
	{
		this.values = values;
		this.scale = 1.0f / (values.Length - 1);
	}
	public DistributionCurve (float[] values, float start, float stop)
	{
		this.values = values;
		this.start = start;
		this.stop = stop;
		this.scale = 1.0f / (values.Length - 1);
	}
	public float GetPoint (float point)
	{
		// Out-of-range points are clamped, so anything past either end returns the first or last
		// value.
		point = Mathf.Clamp(point, start, stop);
		//rescale the point to a 0-1 range from whatever it's scaled to (adjusted for the bounds)
		point = (point - start) / (stop - start);
		// With values {0, 2, 4}, point 0.75 falls in segment 1 with lerp (0.75 - 0.5) / 0.5 = 0.5
		// and returns 2 + 0.5 * 2 = 3. Point 1 hits the last index and returns 4 without reading
		// past the array.
		int intPoint = (int)(point * (values.Length - 1));
		if (intPoint == values.Length - 1) return values[intPoint];
		float lerp = (point - intPoint * scale) / scale;
		return values[intPoint] + lerp * (values[intPoint + 1] - values[intPoint]);
	}
	
	[Test]
	public static void Test ()
	{
		DistributionCurve curve = new DistributionCurve(new float[]{0.0f, 1.0f});
		
		Assert.AreEqual(curve.GetPoint(0.0f), 0.0f);
		Assert.AreEqual(curve.GetPoint(0.5f), 0.5f);
		Assert.AreEqual(curve.GetPoint(1.0f), 1.0f);
	}
}

public class ShipMovementController : MonoBehaviour 
{
	public static ShipMovementController instance;

	private float thrust;
	private float horizontalThrust;
	private float verticleThrust;
	private float roll;
	private float pitch;
	private float yaw;

	public DistributionCurve impulseDistributionCurve;
	public DistributionCurve thrustDistributionCurve;

	public float inputThrottle = 0.0f;
	/// <summary>
	/// inputThrottle is the value requested through SetThrottle; throttle eases toward it in Update
	/// and drives thrust.
	/// </summary>
	public float throttle = 0.0f;

	public float hoizontalAxis;
	public float verticalAxis;
	public float rollAxis;
	public bool slideHActive;
	public bool slideVActive;
	public bool reverseActive;
	public bool forwardActive;
	public bool thrustActive;

	ItemHullModel hull;
	ItemEngineModel engine;

	float wantedEnginePitch = 0.5f;

	public Vector3 positionTo = Vector3.zero;
	public Quaternion rotationTo = new Quaternion(0,0,0,0);

	bool lightOn = true;

	Vector3 angularVelocity = Vector3.zero;

	public void Init ()
	{
		instance = this;
		positionTo = transform.position;
		rotationTo = transform.rotation;
	}

	private bool IsControllable()
	{
		if (uLink.NetworkView.Get(this).isMine && ShipStatusController.instance.hitPoints > 0 && MenuStateController.instance.currentMenuState == MenuStateController.MenuState.None  && !NetworkChatManager.instance.chatActive)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	void Update () 
	{
		if (IsControllable())
		{
			// Hull and engine are fetched from ShipStatusController on the first controllable
			// frame.
			if(engine == null && hull == null)
			{
				hull = ShipStatusController.instance.hull;
				engine = ShipStatusController.instance.engine;
			}

			//Strafe
			if (hoizontalAxis == 0) {slideHActive = false;}
			else {slideHActive = true;}

			//Up/Down
			if (verticalAxis == 0) {slideVActive = false;}
			else {slideVActive = true;}

			//Lerp the throttle to the wanted value
			throttle = Mathf.Lerp(throttle, inputThrottle, 2.0f * Time.deltaTime);
		
			//Forwards or backwards
			if (throttle > 0) {forwardActive = true;}
			else {forwardActive = false;}
			if (throttle < 0) {reverseActive = true;}
			else {reverseActive = false;}

			//Takes the acceleration values from the distribution curve.
			thrust = thrustDistributionCurve.GetPoint(throttle);

			// The curve is read with the axis magnitude and the sign reapplied, so an axis of -0.5
			// gives -GetPoint(0.5).
			horizontalThrust = Mathf.Sign(hoizontalAxis) * impulseDistributionCurve.GetPoint(Mathf.Abs(hoizontalAxis));
			
			verticleThrust = Mathf.Sign(verticalAxis) * impulseDistributionCurve.GetPoint(Mathf.Abs(verticalAxis));
			
			//Boost
			if (thrustActive && ShipStatusController.instance.capacitorCapacity > engine.boostPowerConsumption * Time.deltaTime) 
			{
				// Boost multiplies all three thrusts by the engine's boost factor and drains
				// boostPowerConsumption per second from the capacitor, floored at zero. Without
				// enough charge for this frame, thrust stays unboosted.
				thrust *= engine.boost;
				horizontalThrust *= engine.boost;
				verticleThrust *= engine.boost;
				//Boosting Takes Power
				if (ShipStatusController.instance.capacitorCapacity > engine.boostPowerConsumption * Time.deltaTime)
				{
					ShipStatusController.instance.capacitorCapacity -= engine.boostPowerConsumption * Time.deltaTime;
					if (ShipStatusController.instance.capacitorCapacity < 0)
					{
						ShipStatusController.instance.capacitorCapacity = 0;
					}
				}
			}
			EnginePitch();
		}

		// Also runs for ships that aren't controllable, so a remote ship's engine sound follows
		// the pitch received from the network.
		if (audio)
		{
			audio.volume = MenuStateController.masterVolume * MenuStateController.effectVolume;
			audio.pitch = Mathf.Lerp(audio.pitch, wantedEnginePitch, 1f * Time.deltaTime);
		}
	}
	
	void FixedUpdate () 
	{
		if (IsControllable())
		{
			//Movement
			rigidbody.AddForce(transform.forward * Time.deltaTime * thrust);
			rigidbody.AddForce(transform.right * Time.deltaTime * horizontalThrust);
			rigidbody.AddForce(transform.up * Time.deltaTime * verticleThrust);
			
			//Rotation
			transform.Rotate((MenuStateController.invertPitch ? Time.deltaTime * pitch : Time.deltaTime * -pitch), Time.deltaTime * yaw, Time.deltaTime * -roll);
			// Steering is applied straight to the transform, with pitch sign set by the invert
			// option and roll negated.
			angularVelocity = rigidbody.angularVelocity;
		}
		
	}

	void EnginePitch()
	{
		float speed = rigidbody.velocity.magnitude;
		// Target pitch grows linearly with speed: 0.0125 when still, 1.0 at 7.9 units per second.
		wantedEnginePitch = (speed + 0.1f) / 8f;
	}

	void uLink_OnSerializeNetworkView(uLink.BitStream stream, uLink.NetworkMessageInfo info)
	{
		Vector3 pos = Vector3.zero;
		Quaternion rot = new Quaternion(0, 0, 0, 0);
		float engPitch = 0f;

		// Writer and reader must serialize position, rotation and engine pitch in this same order,
		// or the fields misalign.
		if(stream.isWriting)
		{
			pos = rigidbody.position;
			stream.Serialize(ref pos);
			
			rot = rigidbody.rotation;
			stream.Serialize(ref rot);

			engPitch = wantedEnginePitch;
			stream.Serialize(ref engPitch);
		}
		else
		{
			stream.Serialize(ref pos);
			positionTo = pos;

			stream.Serialize(ref rot);
			rotationTo = rot;

			stream.Serialize(ref engPitch);
			wantedEnginePitch = engPitch;
		}
	}
	
	[RPC]
	private void LightSwitch (bool isOn)
	{
		if (isOn)
		{
			gameObject.transform.FindChild("Light").gameObject.SetActive(false);
		}
		else
		{
			gameObject.transform.FindChild("Light").gameObject.SetActive(true);
		}
	}

	public void SetHorizontalAxis(float value)
	{
		hoizontalAxis = value;
	}

	public void SetVerticalAxis(float value)
	{
		verticalAxis = value;
	}

	public void SetRoll(float value)
	{
		// The turning setters scale by hull speeds, so hull must already have been fetched in
		// Update.
		roll = value * hull.rollSpeed;
	}
	
	public void SetPitch(float value)
	{
		pitch = value * hull.pitchSpeed;
	}

	public void SetYaw(float value)
	{
		yaw = value * hull.yawSpeed;
	}

	public void SetBoost(bool value)
	{
		thrustActive = value;
	}

	public void SetThrottle(float value)
	{
		inputThrottle = value;
	}

	/// <summary>
	/// Clears both throttle values too, so the ship doesn't resume thrust by easing back toward an
	/// old request.
	/// </summary>
	public void ResetAll ()
	{
		slideHActive = false;
		slideVActive = false;
		forwardActive = false;
		reverseActive = false;
		
		roll = 0f;
		pitch = 0f;
		yaw = 0f;
		
		thrust = 0f;
		horizontalThrust = 0f;
		verticleThrust = 0f;
		
		throttle = 0f;
		inputThrottle = 0f;
	}
}
