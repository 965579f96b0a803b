using UnityEngine;

/// <summary>
/// Holds the aim point and fire state for three control schemes: 0 Fixed Aim Point, 1 Manual Aim
/// and 2 Tap to Face.
/// </summary>
public class AimCoords : MonoBehaviour {

	private int targetX;
	private int targetYabs;
	private float touchX;
	private float touchY;
	
	public float fireLapseDuration = 0.1f;
	
	public float x;
	public float y;
	/// <summary>
	/// yabs counts from the bottom of the screen like touch input, while y counts from the top for
	/// GUI drawing.
	/// </summary>
	private float yabs;

	public bool fire;
	public bool touchFire;
	public bool releasedTouchFire;
	public bool fireLapse;
	private float fireLapseTime;
	
	private int controlScheme = -1;
	
	// Player reference
	private Joystick moveJoystick;
	private Joystick shootJoystick;
	private Player p;
	private GuiButton[] buttons;
	
	public void Init(Player newP){
		UpdateControlScheme();

		// Joysticks
		moveJoystick = GM.GetComponent<Joystick>(GameObject.Find("MovementJoystick"));
		shootJoystick = GM.GetComponent<Joystick>(GameObject.Find("ShootJoystick"));
		
		// Player
		if(newP != null){
			p = newP;
		}else{
			p = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		}
		
		// Buttons
		buttons = FindObjectsOfType(typeof(GuiButton)) as GuiButton[];
		
		// Integer division starts the aim at the screen centre, for example 512, 384 on a 1024x768
		// screen.
		x = Screen.width / 2;
		y = Screen.height / 2;
		
		return;
	}
	
	public void UpdateControlScheme(){
		controlScheme = PlayerPrefs.GetInt("ControlScheme", (int)ControlScheme.Tappable);
	}
	
	public Vector3 GetForScreenPointToRay(){
		return new Vector3(x, yabs, 0);
	}
	
	public Vector3 GetTouchForScreenPointToRay(){
		return new Vector3(touchX, touchY, 0);
	}

	void Update () {
		// Reset every frame so these flags are true only in the frame the touch is seen.
		touchFire = false;
		releasedTouchFire = false;
		
		// Update does nothing until Init has found the joysticks.
		if(moveJoystick == null){
			return;
		}
		
		// Loop through every touch on the screen
		//and find one that's fit for a touch fire position
		for(int i = 0; i < Input.touchCount; i++){
			Touch t = Input.GetTouch(i);
			
			if(t.fingerId == moveJoystick.joystickFingerId){ // This touch is from the movement joystick
				continue;
			}
			
			if(t.fingerId == p.GetWeaponFingerId()){
				continue;
			}
			
			if(t.fingerId == p.GetGrenadeFingerId()){
				continue;
			}
			
			// See if the touch is trying to latch onto the movement joystick
			if(moveJoystick.CanLatch(t.position) == true){
				continue;
			}
			
			// Only consider this touch for aiming if and only
			//if the control scheme isn't Fixed Aim Point
			//Because the Fixed Aim Point has its own shooting
			//target position calculations
			if(controlScheme != (int)ControlScheme.Tappable && shootJoystick.CanLatch(t.position) == true){
				continue;
			}
			
			// Check if the touch is coming from a gui button
			// Such as the grenade or weapon inventory buttons
			bool onButton = false;
			foreach(GuiButton gui in buttons){
				if(gui != null && gui.HitTest(t.position) == true){
					onButton = true;
					break;
				}
			}
			if(onButton == true){
				continue;
			}
			
			// This touch is good enough for a touch fire!
			touchX = (int)t.position.x;
			touchY = (int)t.position.y;
			
			if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled){
				releasedTouchFire = true;
			}else{
				touchFire = true;
				
				// fireLapse stays true for fireLapseDuration seconds after the last held touch.
				fireLapse = true;
				fireLapseTime = Time.time + fireLapseDuration;
			}
			
			// Only the first touch that passes every check is used.
			break; // We found one, no need to find more
		}
		
		// Check for firing conditions here
		if(controlScheme == (int)ControlScheme.Tappable){ // Fixed aim point
			x = touchX;
			yabs = touchY;
			// Flip to top-down GUI coordinates.
			y = Screen.height - touchY;
			fire = touchFire;
		}else{
			fire = (shootJoystick.joystickFingerId != -1);
			if(fire){
				if(controlScheme == (int)ControlScheme.RelativeJoystick){ // Tap to Face
					// Gotta do this to perfectly match the joystick position of the player on the screen
					Vector3 screenPoint = Camera.main.WorldToScreenPoint(p.transform.position);
					Vector3 pos = new Vector3(shootJoystick.position.x, shootJoystick.position.y, 0);
					// Normalizing keeps the distance fixed however far the stick is pushed, so the
					// aim sits 150 pixels from the player's screen position.
					pos.Normalize();
					pos *= 150;
					x = screenPoint.x + pos.x;
					yabs = screenPoint.y + pos.y;
					y = Screen.height - yabs;
				}else if(controlScheme == (int)ControlScheme.AbsoluteJoystick){ // Manual Aim
					int midX = Screen.width / 2;
					int midY = Screen.height / 2;
					// Maps the stick across the whole screen; a stick x of 0.5 on an 800-wide
					// screen gives 400 + 200 = 600.
					targetX = Mathf.RoundToInt(midX + midX * shootJoystick.position.x);
					targetYabs = Mathf.RoundToInt(midY + midY * shootJoystick.position.y);
				}
			}
		}
		
		// Manual Aim haxx for supporting a single finger touch or virtually using the mouse
		// Such as PC Web Player (Desktop)
		if(Input.touchCount > 0 && controlScheme == (int)ControlScheme.AbsoluteJoystick){
			// Eases toward the target instead of jumping; at 60 FPS each frame closes about a
			// sixth of the gap.
			x = Mathf.Lerp(x, targetX, Time.deltaTime * 10);
			yabs = Mathf.Lerp(yabs, targetYabs, Time.deltaTime * 10);
			y = Screen.height - yabs;
		}
		
		// Check for fire lapse.
		if(Time.time >= fireLapseTime){
			fireLapse = false;
		}
		
		return;
	}
}
