/*
 * Opens a store page link when this object receives OnClick.
 */
using UnityEngine;

public class GetFullGameButton : MonoBehaviour {

	
	
	private void OnClick() {
		Application.OpenURL("http://itunes.apple.com/app/x/id417468331?mt=8");
	}
}
