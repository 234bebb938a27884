/*
 * Drives the player's Rigidbody2D from touch, mouse, controller or virtual joystick input. OnStart
 * precomputes a hover force that cancels gravity and the size of the move force. ReadControls
 * turns input into moveDirection and returns whether the player is steering. MovePlayer then
 * applies a force chosen by PlayerLogic's state.
 */
using UnityEngine;

public class SimpleChoppaControls : ControlScheme {

	private PlayerLogic playerLogic;

	private Vector2 hoverForce;
	private Vector2 moveForce;
	private Vector2 idleForce;

	public int baseEnginePower;

	private Vector2 moveDirection; 
	private float moveForceMagnitude;

	//Tutorial Mode Vars
	private bool tutorialMode = false;
	private TutorialScene tutorial;

	//Controler Vars
	private float h;
	private float v;

	private float actionZone = 0.1f;

	public float enginerPowerRatio = 1.0f;

	private bool virtualJoystickEnabled = false;

	private VirtualJoystick virtualJoystick;

	public bool isActionActive;

	public override void OnStart ()
	{
		virtualJoystick = FindObjectOfType<VirtualJoystick> ();
		tutorial = FindObjectOfType<TutorialScene> ();
		if (tutorial) {
			tutorialMode = true;		
		}
		playerLogic = GetComponent<PlayerLogic> ();
		playerLogic.RigidBody.gravityScale = 1f;


		float totalMass = 0.0f;
		foreach (Rigidbody2D rb in playerLogic.GetComponentsInChildren<Rigidbody2D>()) {
			totalMass += rb.mass;
		}

		// Total mass times negated gravity: with mass 2 and gravity (0,-9.81) this is (0,19.62),
		// which exactly balances the weight.
		hoverForce = totalMass * -Physics2D.gravity;
		var enginePower = (baseEnginePower + GlobalPlayerState.Instance.SelectedChoppa.Power) * totalMass * enginerPowerRatio;
		// Three quarters of the weight plus engine power. With mass 2, gravity 9.81, base power 3,
		// selected power 1 and ratio 1, this is 14.715 + 8 = 22.715.
		moveForceMagnitude = totalMass * Physics2D.gravity.magnitude * 0.75f + enginePower;
	}

	public override bool ReadControls ()
	{
		// In tutorial mode, input the tutorial rejects is ignored, except in the editor.
		if(tutorialMode && !tutorial.IsCorrectInput() && !Application.isEditor){ 
			return false;        
		}

		if (virtualJoystick != null && virtualJoystick.isEnabled) {
			moveDirection = virtualJoystick.direction;
			return true;
		}


		bool playerIsInControl = false;
		Vector2 mousePosition = Vector2.zero;
		Vector2 pos = playerLogic.transform.position;

		if (Input.GetMouseButton (0) || Input.touchCount > 0) {
			Vector2 position;
			if(Input.GetMouseButton (0)){
				position = Input.mousePosition;             
			}else{
				position = Input.touches[0].position;
			}
			mousePosition = Camera.main.ScreenToWorldPoint (position);
            Vector2 normPos = Camera.main.ScreenToViewportPoint(position);
            // Distance is measured in viewport units, so an actionZone of 0.1 is a tenth of the
            // screen around the player; a press there toggles isActionActive instead of steering.
            float distance = Vector2.Distance(Camera.main.WorldToViewportPoint(pos), normPos);
            if(distance < actionZone){
                
                if(Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began){
                    isActionActive = !isActionActive;
                }
                return false;
            }
            // With the right mouse button or two touches, steering snaps straight up or down
            // depending on which half of the screen was touched.
            if (Input.GetMouseButton(1) || Input.touchCount == 2) {
                if (normPos.y > 0.5f) {
					mousePosition = pos + Vector2.up;
				} else {
					mousePosition = pos + Vector2.down;
				}
			}

			Debug.DrawLine(transform.position, mousePosition);
			moveDirection = (mousePosition - pos).normalized;
			
			playerIsInControl = true;
		} else if (PlatformUtil.IsControllerPlatform()) {
			h = Input.GetAxis("Horizontal");
			v = Input.GetAxis("Vertical");
			// Controller axes become the direction without normalizing, and playerIsInControl
			// stays false, so this branch returns false.
			mousePosition += new Vector2(h, v);

			moveDirection = mousePosition;
			Debug.DrawRay(pos, moveDirection);
		}

		if (playerIsInControl) {
			Debug.DrawRay (pos, moveDirection);
		}

		return playerIsInControl;
	}

	public override void MovePlayer(){

		if (playerLogic == null) {
			return;
		}

		Vector2 force;
		// The stalling state applies no force at all, so gravity acts unopposed.
		if (playerLogic.state == PlayerLogic.PlayerState.MOVING) {
			force = hoverForce + (moveDirection * moveForceMagnitude);
		}else if (playerLogic.state == PlayerLogic.PlayerState.STALLING) {
			force = new Vector2 (0, 0);         
		} else {
			force = hoverForce;
		}

		playerLogic.RigidBody.AddForce (force);
		Debug.DrawRay (playerLogic.RigidBody.position, force / playerLogic.RigidBody.mass / Physics2D.gravity.magnitude, Color.green);
	}

}
