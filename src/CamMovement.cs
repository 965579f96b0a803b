using UnityEngine;

/// <summary>
/// Moves by the player's XZ movement each frame and stops on an axis once both player and camera
/// are past that limit.
/// </summary>
public class CamMovement : MonoBehaviour {
	private Transform player;
	
	private Transform myTransform;
	/// <summary>
	/// Limits are player positions; the matching camera bounds are initialPosition plus the limit.
	/// </summary>
	private float leftLimit = -16;
	private float rightLimit = 16;
	private float upLimit = 25;
	private float downLimit = -25;
	
	private Vector3 lastPlayerPosition = Vector3.zero;
	private Vector3 initialPosition = Vector3.zero;
	
	public void SetLimits(float left, float right, float up, float down){
		leftLimit = left;
		rightLimit = right;
		upLimit = up;
		downLimit = down;
	}

	void Awake () {
		initialPosition = transform.position;
		myTransform = transform;
	}
	
	public void SetPlayer(Transform newPlayer){
		player = newPlayer;

		Vector3 playerPosition = player.position;
		Vector3 newTransformPosition = transform.position;

		// Snaps the camera to the bound only when the player starts outside it.
		if(playerPosition.x <= leftLimit){
			newTransformPosition.x = initialPosition.x + leftLimit;
		}else if(playerPosition.x >= rightLimit){
			newTransformPosition.x = initialPosition.x + rightLimit;
		}

		if(playerPosition.z <= downLimit){
			newTransformPosition.z = initialPosition.z + downLimit;
		}else if(playerPosition.z >= upLimit){
			newTransformPosition.z = initialPosition.z + upLimit;
		}

		transform.position = newTransformPosition;

		// Recorded here so the first Update adds no jump.
		lastPlayerPosition = player.position;
	}
	
	void Update () {
		if(player == null){
			return;
		}

		Vector3 playerPosition = player.position;

		Vector3 playerDelta = playerPosition - lastPlayerPosition;
		// Height changes of the player are ignored.
		playerDelta.y = 0;

		// Calculate X movement

		// If Player is past left limit and our initial position plus the left limit
		// is past our current position or
		// If player is past right limit and our initial position plus the right limit
		// is past our current position
		if(playerPosition.x <= leftLimit && myTransform.position.x <= initialPosition.x + leftLimit
		 || playerPosition.x >= rightLimit && myTransform.position.x >= initialPosition.x + rightLimit){ // Revert the X movement
			// With leftLimit -16 and a camera starting at x 0, X stops following once the player
			// is at or below -16 and the camera has reached -16.
			playerDelta.x = 0;
		}

		// Calculate Z movement

		// If Player is past down limit and our initial position plus the down limit
		// is past our current position or
		// If player is past up limit and our initial position plus the up limit
		// is past our current position
		if(playerPosition.z <= downLimit && myTransform.position.z <= initialPosition.z + downLimit
		 || playerPosition.z >= upLimit && myTransform.position.z >= initialPosition.z + upLimit){
			playerDelta.z = 0;
		}

		transform.position += playerDelta;
		lastPlayerPosition = player.position;
	}
}
