using UnityEngine;

/// <summary>
/// The player's car: drives along its forward axis (backward in R) through its rigidbody's velocity
/// while the game is in play. The brake stops it; released, it slows down, less when bSlip is set.
/// </summary>
public class Car : MonoBehaviour {

	public bool bSlip = false;
	public float acceleration = 10f;
	public float maxSpeed = 15f;
	public float maxReverseSpeed = 6f;
	public float brakeDeceleration = 30f;
	public float deceleration = 5f;
	public float slipDeceleration = 2f;

	bool acc = false;
	bool brake = false;
	bool drive = true;

	Vector3 startPosition;
	Quaternion startRotation;

	public void SetAcc(bool on)
	{
		acc = on;
	}

	public void SetBrake(bool on)
	{
		brake = on;
	}

	public void SetGear(bool isDrive)
	{
		drive = isDrive;
	}

	public float GetSpeed()
	{
		return rigidbody.velocity.magnitude;
	}

	// Back to the pose it had when the stage started, stopped.
	public void Restart()
	{
		transform.position = startPosition;
		transform.rotation = startRotation;
		rigidbody.velocity = Vector3.zero;
	}

	// Receiver of CrashController's "Crash" message.
	void Crash(float intensity)
	{
		Game.instance.Crash(1);
	}

	void Start () {
		startPosition = transform.position;
		startRotation = transform.rotation;
	}

	void FixedUpdate () {
		bool play = Game.instance.IsState(Game.GameState.PLAY);
		float speed = Vector3.Dot(rigidbody.velocity, transform.forward);
		float dt = Time.deltaTime;

		if( play && brake )
			speed = SlowDown(speed, brakeDeceleration * dt);
		else if( play && acc )
			speed = Mathf.Clamp(speed + (drive ? acceleration : -acceleration) * dt, -maxReverseSpeed, maxSpeed);
		else
			speed = SlowDown(speed, (bSlip ? slipDeceleration : deceleration) * dt);

		rigidbody.velocity = transform.forward * speed;
	}

	float SlowDown(float speed, float amount)
	{
		return Mathf.Sign(speed) * Mathf.Max(0f, Mathf.Abs(speed) - amount);
	}
}
