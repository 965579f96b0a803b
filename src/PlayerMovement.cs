using UnityEngine;

public class PlayerMovement : MonoBehaviour {
	
	public float speed = 6.0f;				// The speed when walking
	public float jumpForce = 8.0f;			// The force of the jump
	public float gravity = 20.0f;			// The gravity for the character
	
	private bool isSpeedModified = false;
	private float speedModifier = 1;
	private CharacterController controller;	//The CharacterController component
	private Player player;
	private PlayerAnimation anim;
	private Joystick moveJoystick;
	
	private Vector3 velocity = Vector3.zero;
	
	/// <summary>
	/// Default arena box of ±25 on x and z until SetLimits replaces it.
	/// </summary>
	private float leftLimit = -25;
	private float rightLimit = 25;
	private float upLimit = 25;
	private float downLimit = -25;
	
	public float pushPower = 2.0F;
	private Transform myTransform;
	
	void Start () {
		controller = GM.GetComponent<CharacterController>(this);
   		player = GM.GetComponent<Player>(this);
		anim = GM.GetComponent<PlayerAnimation>(this);
		moveJoystick = GameObject.Find("MovementJoystick").GetComponent<Joystick>();
		myTransform = transform;
		
		SetSpeedModifier(1);
		anim.PlayIdleAnimation();
	}
	
	/// <summary>
	/// Limits are world x (left, right) and world z (up, down); they only block input pushing
	/// outward, so the player can always walk back in.
	/// </summary>
	public void SetLimits(float left, float right, float up, float down) {
		leftLimit = left;
		rightLimit = right;
		upLimit = up;
		downLimit = down;
	}
	
	public void SetIsSpeedModified(bool newVal) {
		isSpeedModified=newVal;
		// when going back to normal, make sure the animation speed looks normal
		if(!isSpeedModified) {
			// Divisor 6 matches the default walking speed, so speed 6 plays move clips at normal
			// rate.
			anim.SetMoveAnimationSpeed(speed/6f);
		}
	}
	
	public void SetSpeedModifier(float newVal) {
		speedModifier = newVal;
		// changing speed modifier, change the animation speed to suit
		anim.SetMoveAnimationSpeed(speed*speedModifier/6f);
	}

	// Update is called once per frame
	void FixedUpdate () {
		
		if(PauseControl.isPaused) {
			return;
		}
		
		if(player.IsDead() || Mode.playerWins) {
			return;
		}
		
		// Input is only read while grounded; in the air the previous horizontal velocity is kept
		// while gravity keeps accumulating.
		if (controller.isGrounded) {
			// We are grounded, so recalculate 
			// move direction directly from joystick
			float inputX = 0;
			float inputZ = 0;
			// use joystick
			inputX = moveJoystick.position.x;
			inputZ = moveJoystick.position.y;
			
			// stop moving
			Vector3 position = transform.position;
			// Zeroes only the axis pushing past a limit, so sliding along the edge still works.
			if((inputX < 0 && position.x <= leftLimit) || (inputX > 0 && position.x >= rightLimit)) {
				inputX = 0;
			}
			if((inputZ < 0 && position.z <= downLimit) || (inputZ > 0 && position.z >= upLimit)) {
				inputZ = 0;
			}
			
			velocity = new Vector3(inputX, 0, inputZ);
			// Normalizing gives the same speed for a half-tilted joystick as a full one and keeps
			// diagonals from being faster.
			velocity.Normalize();
			
			if(isSpeedModified) {
				velocity *= speed*speedModifier;
			}
			else {
				velocity *= speed;	// Multiply it by speed
			}
		}
				
		velocity.y -= gravity * Time.deltaTime;		// Applying gravity to the controller
		controller.Move(velocity * Time.deltaTime);	// Making the character move
		
		// play appropriate player animation
		if(velocity.x != 0 || velocity.z != 0) {
			// Converted to local space so animation weights follow facing rather than world axes.
			Vector3 localDirection = transform.InverseTransformDirection(velocity);
			localDirection.Normalize();
			anim.PlayMoveAnimation(localDirection);
		}
		else {
			anim.PlayIdleAnimation();
		}
		
	}
	 
	void OnControllerColliderHit(ControllerColliderHit hit) {
        Rigidbody body = hit.collider.attachedRigidbody;

        // no rigidbody
        if (body == null || body.isKinematic) { return; }

        // Calculate push direction from move direction
		Vector3 pushDir = velocity;
		// Uses the last velocity including its downward gravity part, so the push has a vertical
		// component.
		pushDir.Normalize();		

        // Apply the push
        body.AddForce(pushDir * pushPower, ForceMode.Impulse);
    }
}
