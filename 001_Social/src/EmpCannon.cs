/*
 * Cycles between idle and firing on timers, switching child Lightning effects on while firing and
 * sending ApplyEmpEffect to anything staying in its trigger. Disabled ends the cycle for good,
 * because Update only leaves the idle and firing states.
 */
using UnityEngine;

public class EmpCannon : MonoBehaviour {

	public enum EmpCannonState {
		IDLE,
		FIRING,
		DISABLED
	}

	private EmpCannonState state;
	private float stateTime;

	public float idleTime;
	public float fireTime;

	private AudioSource audioSource;

	void Start () {
		audioSource = GetComponent<AudioSource>();
		Idle();
	}

	void Update () {
		stateTime += Time.deltaTime;

		if (state == EmpCannonState.IDLE && stateTime > idleTime) {
			Firing();
		}

		if (state == EmpCannonState.FIRING && stateTime > fireTime) {
			Idle();
		}
	}

	private void Firing() {
		SetState(EmpCannonState.FIRING);

		Lightning[] lightnings = GetComponentsInChildren<Lightning>();
		foreach (Lightning l in lightnings) {
			l.state = Lightning.LightningState.ON;
		}

		audioSource.Play();
	}

	private void Idle() {
		SetState(EmpCannonState.IDLE);
		
		Lightning[] lightnings = GetComponentsInChildren<Lightning>();
		foreach (Lightning l in lightnings) {
			l.state = Lightning.LightningState.OFF;
		}
	}

	public void Disabled() {
		SetState(EmpCannonState.DISABLED);

		Lightning[] lightnings = GetComponentsInChildren<Lightning>();
		foreach (Lightning l in lightnings) {
			l.state = Lightning.LightningState.OFF;
		}

		audioSource.Stop();
	}

	/// <summary>
	/// Every state change restarts the timer that Update compares with idleTime or fireTime.
	/// </summary>
	private void SetState(EmpCannonState state) {
		this.state = state;
		stateTime = 0;
	}

	public void OnTriggerStay2D(Collider2D collision) {
		if (state == EmpCannonState.FIRING) {
			// Sent to the root of the touching object on each physics step it stays inside.
			// Objects without a receiver ignore it.
			collision.transform.root.SendMessage("ApplyEmpEffect", SendMessageOptions.DontRequireReceiver);
		}
	}
}
