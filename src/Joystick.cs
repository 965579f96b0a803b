using UnityEngine;

/// <summary>
/// On-screen stick worked by one touch. extentsRect is the touch area in screen pixels, y from the
/// bottom like Touch.position. position is -1..1 on each axis: the touch's offset from the centre
/// of the stick's GUITexture (of extentsRect when there is none), 0 when released.
/// </summary>
public class Joystick : MonoBehaviour {
	public Rect extentsRect;
	
	public Vector2 position = Vector2.zero;
	public int joystickFingerId = -1;
	
	public bool CanLatch(Vector2 touchPos){
		return joystickFingerId == -1 && extentsRect.Contains(touchPos);
	}
	
	void Update(){
		bool held = false;
		
		for(int i = 0; i < Input.touchCount; i++){
			Touch t = Input.GetTouch(i);
			
			if(t.phase == TouchPhase.Began && CanLatch(t.position)){
				joystickFingerId = t.fingerId;
			}
			
			if(t.fingerId == joystickFingerId && t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled){
				held = true;
				Rect r = gameObject.guiTexture != null ? gameObject.guiTexture.pixelInset : extentsRect;
				position = new Vector2(Mathf.Clamp((t.position.x - r.x) / r.width * 2 - 1, -1, 1),
					Mathf.Clamp((t.position.y - r.y) / r.height * 2 - 1, -1, 1));
			}
		}
		
		// Ended, Canceled, or the finger is gone (e.g. the stick was hidden while held).
		if(!held){
			joystickFingerId = -1;
			position = Vector2.zero;
		}
	}
}
