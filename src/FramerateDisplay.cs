/*
 * Shows the average frame rate on the attached GUIText every updateInterval seconds. It colours
 * the text red below 10, yellow below 30, and green otherwise.
 */
using UnityEngine;

public class FramerateDisplay : MonoBehaviour
{
	public float updateInterval = 0.5f;
	
	private float accum;
	private int frames;
	private float fps;

	void  Start()
	{
		if (!guiText)
		{
			Debug.Log("FramerateDisplay needs a GUIText component!");
			enabled = false;
			return;
		}
		InvokeRepeating ("UpdateDisplay", 0.1f, updateInterval);
	}
	
	void  Update()
	{
		// Sums per-frame rates scaled by timeScale. UpdateDisplay divides the sum by the frame
		// count and then resets both.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
	}
	
	void UpdateDisplay(){
		fps = accum / frames;
		guiText.text = string.Format("{0:F2} FPS", fps);
		
		if(fps < 10){
			guiText.material.color = Color.red;
		}else if(fps < 30){
			guiText.material.color = Color.yellow;
		}else{
			guiText.material.color = Color.green;
		}
		
		accum = 0.0f;
		frames = 0;
	}
}
