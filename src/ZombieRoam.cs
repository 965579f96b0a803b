/*
 * Moves a zombie steadily forward along its facing through a character controller, while now and
 * then turning it toward a random point inside the roam area. FixedUpdate applies the forward
 * motion and gravity, Update picks new targets and turns smoothly toward them, and collisions push
 * non-kinematic rigidbodies along the current move direction. Start plays one of three looping
 * move animations from a random point in the clip.
 */
using UnityEngine;

public class ZombieRoam : MonoBehaviour
{
	private CharacterController controller;
	private float yForce;
	private static float gravity = 98;
	public Animation anim;
	
	public float speed = 1.0f;
	public float turnSpeed = 5;
	public float pushPower = 2.0f;
	public int destinationChangeFrequency = 500;
	public MeshRenderer roamArea;
	
	private Vector3	moveDirection;
	private Quaternion targetRotQuat = Quaternion.identity;
	private Vector3	targetRot = Vector3.right;
	private Vector3 newDestination = Vector3.zero;
	
	void Start () {
		controller = GM.GetComponent<CharacterController>(this);

		if(anim == null)
			anim = animation;
		
		anim.wrapMode = WrapMode.Loop;
		
		// The int overload of Range excludes its upper bound, so this yields 0, 1 or 2.
		int moveClipIdx = UnityEngine.Random.Range(0, 3);
		if(moveClipIdx == 0) {
			anim.CrossFade("Move1");
			anim["Move1"].normalizedTime = UnityEngine.Random.Range(0.0f, 1.0f);
		}
		else if(moveClipIdx == 1) {
			anim.CrossFade("Move2");
			anim["Move2"].normalizedTime = UnityEngine.Random.Range(0.0f, 1.0f);
		}
		else {
			anim.CrossFade("Move3");
			anim["Move3"].normalizedTime = UnityEngine.Random.Range(0.0f, 1.0f);
		}
	}
	
	//move
	void FixedUpdate() {
		moveDirection = new Vector3(0f, 0, speed);
		moveDirection = transform.TransformDirection(moveDirection);
		
		//controller
		if (controller.isGrounded)
		{
			// Falling speed builds up only while airborne and resets as soon as the controller
			// touches the ground.
			yForce = 0;
		}
		else
		{
			yForce -= gravity * Time.deltaTime;
		}
		
		moveDirection.y = yForce;
		
		controller.Move(moveDirection * Time.deltaTime);
	}
	
	//check for destination change and rotate
	void Update () {
		// The roll is an int from 0 to destinationChangeFrequency - 1, so with the default 500
		// about 11 frames in 500 pick a new target.
		if(UnityEngine.Random.Range(0, destinationChangeFrequency) <= 10) {
			float xPos = Random.Range(roamArea.bounds.min.x, roamArea.bounds.max.x);
			float zPos = Random.Range(roamArea.bounds.min.z, roamArea.bounds.max.z);
			newDestination = new Vector3(xPos, 0, zPos);
			
			targetRot = newDestination - transform.position;
			// Flattening the direction makes the zombie turn only around the vertical axis, so it
			// stays upright.
			targetRot.y = 0;
			targetRot.Normalize();
			targetRotQuat = Quaternion.LookRotation(targetRot);
		}

		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotQuat, Time.deltaTime * turnSpeed);
	}
	
	//controller
	void OnControllerColliderHit (ControllerColliderHit hit) {
      	Rigidbody body = hit.collider.attachedRigidbody;
     	
		// no rigidbody
      	if (body == null || body.isKinematic)
			return;
      
		body.AddForce(moveDirection * pushPower, ForceMode.Impulse);
	}
}
