/*
 * Loads and draws one texture at a time from a named list, cycling forwards or backwards through
 * it. ButtonTextures maps a button state to its texture, and it returns null for any other state.
 */
using UnityEngine;

[System.Serializable]
public class ButtonTextures
{
	public Texture normal;
	public Texture hover;
	public Texture armed;
	
	// indexer (for readability)
	public Texture this[ButtonState state] 
	{
    	get
		{
    		switch(state)
			{
				case ButtonState.normal: return normal;
				case ButtonState.hover: return hover;
				case ButtonState.armed: return armed;
				default: return null;
			}
		}
   }
}

[System.Serializable]
public class ImageList
{
	public bool resolutionDependent;
	
	public string prefix = string.Empty;
	public string[] images;

	public Rect displayRect = new Rect(0, 0, 0, 0);
	
	private int imageIdx;
	private Texture2D image;
		
	private void SetImage()
	{
		string resPath = (this.resolutionDependent == true ? Game.GetResolutionUsed() + "/" : string.Empty);
		
		// The path is prefix + optional "resolution/" + the image name. Unloading unused assets
		// and collecting afterwards lets the previously shown texture be freed.
		image = Resources.Load(this.prefix + resPath + images[imageIdx], typeof(Texture2D)) as Texture2D;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();		
	}
		
	/// <summary>
	/// Call this before DrawGUI; until it runs, image is null.
	/// </summary>
	public void Start()
	{
		imageIdx = 0;
		SetImage();		
	}
			
	public void DrawGUI()
	{
		GUI.DrawTexture(displayRect, image);
	}
		
	public void Refresh()
	{
		SetImage();
	}
		
	public void Clear()
	{
		image = null;
	}
		
	public void GoToNextItem()
	{
		// Moving forward wraps around: with 3 images, index 2 goes back to 0.
		if(imageIdx + 1 < images.Length)
		{
			imageIdx++;
		}
		else
		{
			imageIdx = 0;
		}
		SetImage();
	}
		
	public void GoToPreviousItem()
	{
		if(imageIdx - 1 >= 0)
		{
			imageIdx--;
		}
		else
		{
			// Moving back from index 0 wraps to the last index, 2 for a 3-image list.
			imageIdx = images.Length - 1;
		}
		SetImage();
	}
}
