using UnityEngine;

/// <summary>
/// HUD button on a GUITexture. A touch that begins and ends over it sends message to target (this
/// object when target is unset). With no message it only blocks aiming (AimCoords).
/// </summary>
public class GuiButton : MonoBehaviour {
	public GameObject target;
	public string message;
	
	private int fingerId = -1;
	
	/// <summary>
	/// pos is in screen pixels from the bottom left, like Touch.position and pixelInset.
	/// </summary>
	public bool HitTest(Vector2 pos){
		GUITexture gui = gameObject.guiTexture;
		return gui != null && gui.pixelInset.Contains(pos);
	}
	
	void Update(){
		for(int i = 0; i < Input.touchCount; i++){
			Touch t = Input.GetTouch(i);
			
			if(t.phase == TouchPhase.Began && HitTest(t.position)){
				fingerId = t.fingerId;
			}else if(t.fingerId == fingerId && (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)){
				fingerId = -1;
				if(t.phase == TouchPhase.Ended && HitTest(t.position) && !string.IsNullOrEmpty(message)){
					(target != null ? target : gameObject).SendMessage(message);
				}
			}
		}
	}
}
