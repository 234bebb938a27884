/*
 * Runs a sawblade that pushes bodies it touches sideways and tells them it hit them. It breaks
 * after more than 2 seconds of nearly continuous contact, or when it gets a sawblade or explosion
 * message. Breaking stops the joint motor, spawns smoke, plays a sound and reports a mission
 * event, and the broken flag makes this happen only once.
 */
using UnityEngine;

public class SawbladeEffectApplier : MonoBehaviour
{

	public AudioSource bladeHitAudioSource;
	public LayerMask sawbladeSoundLayers;
	public AudioSource brokenAudioSource;
	public GameObject smokeParticlePrefab;
	private float hitForce = 250.0f;
	public bool isHitting;
	public float hitTime;
	public float hitTimeCooldown;
	private bool broken;

	private void Update()
	{
		if (bladeHitAudioSource.isPlaying)
		{
			// This needs a CircleCollider2D on the same object, and the hit sound stops as soon as
			// the blade touches none of the sound layers.
			if (!Physics2D.IsTouchingLayers(GetComponent<CircleCollider2D>(), (int)sawbladeSoundLayers))
			{
				bladeHitAudioSource.Pause();
			}
		}

		if (!broken)
		{
			if (isHitting)
			{
				hitTime += Time.deltaTime;
				hitTimeCooldown = 0.0f;
			}
			else
			{
				hitTimeCooldown += Time.deltaTime;

				// Short gaps don't reset the count: 1.5 s of contact, a 0.3 s gap, then 0.6 s more
				// gives a hitTime of 2.1, which breaks the blade.
				if (hitTimeCooldown > 0.5f)
				{
					hitTime = 0.0f;
					hitTimeCooldown = 0.0f;
				}
			}

			if (hitTime > 2.0f)
			{
				DestroySawblade();
			}
		}
	}

	private void OnCollisionEnter2D(Collision2D other)
	{
		if (broken)
		{
			return;
		}

		for (int i = 0; i < other.contacts.Length; i++) {
			if (other.rigidbody != null)
			{
				// Rotating the contact normal by 270° gives the tangent, so each contact point
				// gets a sideways impulse of 250 along the blade's edge.
				Vector3 tangent = Quaternion.Euler(0, 0, 270) * other.contacts[i].normal;
				other.rigidbody.AddForceAtPosition(tangent * hitForce, other.contacts[i].point, ForceMode2D.Impulse);
			}
		}

		if (other != null)
		{
			isHitting = true;
			bladeHitAudioSource.Play();
			Rigidbody2D otherRigidbody = other.gameObject.GetComponent<Rigidbody2D>();

			if (otherRigidbody != null)
			{
				// If the other object carries this component too, this message breaks that blade.
				otherRigidbody.SendMessage("ApplySawbladeEffect", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	private void OnCollisionExit2D(Collision2D other)
	{
		// Any exit clears the flag, even while other colliders may still be touching.
		isHitting = false;
	}

	public void DestroySawblade()
	{
		if (broken)
		{
			return;
		}

		broken = true;

		bladeHitAudioSource.Stop();

		// A motor with zero speed and zero torque stops driving the blade. If there is no hinge, a
		// WheelJoint2D must be present.
		JointMotor2D motor = new JointMotor2D();
		motor.motorSpeed = 0.0f;
		motor.maxMotorTorque = 0.0f;

		var hinge = transform.GetComponent<HingeJoint2D>();

		if (hinge == null)
		{
			var wheel = transform.GetComponent<WheelJoint2D>();
			wheel.motor = motor;
		}
		else
		{
			hinge.motor = motor;
		}

		var go = Instantiate(smokeParticlePrefab, transform.position, transform.rotation);
		go.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
		// The smoke is parented to the blade so it follows the broken blade.
		go.transform.SetParent(transform);

		brokenAudioSource.Play();

		MissionManager.Event(new MissionEvent(MissionEventType.DESTROY_SAWBLADE));
	}

	public void ApplySawbladeEffect()
	{
		DestroySawblade();
	}

	public void ApplyExplosionEffect()
	{
		DestroySawblade();
	}
}
