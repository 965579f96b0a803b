using UnityEngine;

/// <summary>
/// Full-screen splash. It fades in a random image and tip, loads levelToLoad before or after fading
/// out depending on splashType, then sends the finished callback.
/// </summary>
public class LoadingScreen : MonoBehaviour
{		
	public string levelToLoad = string.Empty; // name of the scene to load when the splash screen is done showing
	public float fadeSpeed = 0.3f;
	public float waitTime = 0.5f; // amount of time to wait while fully faded in
	public bool waitForInput = false; // wait for track input before fading out
	public int guiDepth;
	
	public bool resolutionDependent = false;
	
	public bool startAutomatically = true; // set to false and use StartSplash() to start later
	public bool showAds = false;
	public bool hideAds = true;
	
	public GameObject onFinishedCallbackObject;
	public string onFinishedCallbackFunctionName;

	public SplashType splashType = SplashType.LoadNextLevelThenFadeOut;
	private FadeStatus status = FadeStatus.FadeIn;
	/// <summary>
	/// alpha moves past 1 or below 0 by one frame's step, and Update uses that overshoot to detect
	/// the end of each fade.
	/// </summary>
	private float alpha = 0;
	private float timeFadingInFinished;
	
	// to fade out, or not
	private Camera oldCam;
	private GameObject oldCamGO;
	public bool dontDeleteCam = true;
	
	public LogoPositioning logoPositioning = LogoPositioning.Centered;
	
	private Rect splashLogoPos = new Rect();	
	
	private bool loadingNextLevel = false;
	private bool nextLevelLoaded = false;
	
	public string[] imagePrefabNames;
		
	void Start()
	{			
		if(startAutomatically == true)
		{
			status = FadeStatus.FadeIn;
			ChooseImageAndMessage();
		}
		else
		{
			// don't even come up!
			status = FadeStatus.Paused;
		}

		// get a handle on the camera used by this scene
		oldCam = Camera.main;
		// A main camera must exist when this starts.
		oldCamGO = Camera.main.gameObject;
		
		// only make this object stick around if straight-up fading to a new scene
		if(splashType == SplashType.LoadNextLevelThenFadeOut)
		{
			// makes this object survive scene transitions
			DontDestroyOnLoad(this);
			if(this.dontDeleteCam == true)
			{
				DontDestroyOnLoad(Camera.main);
			}	
		}		
		
		string retortMessage = "You should tie a rope to your " + iPhoneSettings.model + " so it doesn't go flying across the room when you get startled."; 
		
		// easter egg message
		if(messages.Length >= 5)
			messages[4] = retortMessage;
	}
		
	public bool HasStarted()
	{
		return status != FadeStatus.Paused;
	}
		
	public bool IsFinished()
	{
		return status == FadeStatus.Finished;
	}
		
	private void ChooseImageAndMessage()
	{
		// imagePrefabNames must not be empty. The int Random.Range excludes the upper bound, so
		// every index is reachable.
		string imagePrefab = imagePrefabNames[Random.Range(0, imagePrefabNames.Length)];
		
		string resPath = (this.resolutionDependent == true ? Game.GetResolutionUsed() + "/" : string.Empty);
		
		usedImage = Instantiate(Resources.Load("LoadingScreenImages/" + resPath + imagePrefab, typeof(LoadingScreenImage))) as LoadingScreenImage;				
		System.GC.Collect();
				
		// position the loading image based on the settings
		if(logoPositioning == LogoPositioning.Centered)
		{
			// For example, a 480x320 screen with a 256x128 image gives x 112 and y 96.
			splashLogoPos.x = Screen.width * 0.5f - usedImage.image.width * 0.5f;
			splashLogoPos.y = Screen.height * 0.5f - usedImage.image.height * 0.5f;		
			splashLogoPos.width = usedImage.image.width;
			splashLogoPos.height = usedImage.image.height;				
		}
		else if(logoPositioning == LogoPositioning.Stretched)
		{
			splashLogoPos.x = 0;
			splashLogoPos.y = 0;
			splashLogoPos.width = Screen.width;
			splashLogoPos.height = Screen.height;				
		}			
			
		if(messages.Length > 0)
		{
			// With no messages, messageIdx stays -1, which OnGUI checks before drawing a tip.
			messageIdx = Random.Range(0, messages.Length);
		}
	}
		
	public void StartSplash()
	{
		status = FadeStatus.FadeIn;
		ChooseImageAndMessage();
	}
		
	public void StartSplash(string newLevelToLoad)
	{
		levelToLoad = newLevelToLoad;
		StartSplash();
	}
	
	public string[] messages;
	private int messageIdx = -1;
	private LoadingScreenImage usedImage;
	
	private GUIStyle messageStyle;
	public void SetMessageStyle(GUIStyle newStyle)
	{
		messageStyle = newStyle;
	}
	
	void Update()
	{		
		if(alpha > 1)
		{
			// Fade-in is done: clamp alpha to 1 and note the time for waitTime. With
			// LoadNextLevelThenFadeOut, the next scene loads while the splash covers the screen.
			if(showAds == true)
			{				
				Game.ShowAds();
			}
			// Fully faded in
			status = FadeStatus.FadeWaiting;
			timeFadingInFinished = Time.time;
			alpha = 1;
			
			// This means it's time to trigger the next level
			if(splashType == SplashType.LoadNextLevelThenFadeOut)
			{
				// Puts the old camera below every other camera so the kept camera renders over it.
				oldCam.depth = -1000;			
				
				loadingNextLevel = true;
				// An empty levelToLoad skips the load and leaves only the fade.
				if(Application.levelCount >= 1 && levelToLoad != string.Empty)
				{	
					Application.LoadLevel(levelToLoad);	
				}
			}
		}
		else if(alpha < 0)
		{
			// Finished fading out?
			if(status == FadeStatus.FadeOut)
			{
				// Fade Out done!
				status = FadeStatus.Finished;
				Destroy(usedImage);
				
				if(onFinishedCallbackObject)
				{
					// The receiving object must have a method with this name.
					onFinishedCallbackObject.SendMessage(onFinishedCallbackFunctionName);
				}
			}
			
			// Here the scene loads only after the splash has fully faded out.
			if(splashType == SplashType.FadeOutThenLoadNextLevel)
			{				
				if(Application.levelCount >= 1 && levelToLoad != string.Empty)
				{
					Application.LoadLevel(levelToLoad);		
				}
			}
			else
			{				
				// With LoadNextLevelThenFadeOut these were kept across the load, so they are
				// removed once the fade ends.
				Destroy(oldCamGO);
				Destroy(this.gameObject);					
			}
		}
		
		// update lerping
		switch(status)
		{
			case FadeStatus.FadeIn:				
					alpha += fadeSpeed * Time.deltaTime;
				break;
			case FadeStatus.FadeWaiting:
					// Leaves the wait after waitTime seconds, or on any key when waitForInput is
					// set.
					if( (!waitForInput && Time.time >= timeFadingInFinished + waitTime) ||
						( waitForInput && Input.anyKey))
					{
						status = FadeStatus.FadeOut;
						if(hideAds == true)
							Game.HideAds();
					}
				break;
			case FadeStatus.FadeOut:
					alpha += -fadeSpeed * Time.deltaTime;
				break;
		}
	}
	
	private enum FadeStatus
	{
		Paused,
		FadeIn,
		FadeWaiting,
		FadeOut,
		Finished
	}
	
	public enum SplashType
	{
		LoadNextLevelThenFadeOut, // loads the next level and fades out
		FadeOutThenLoadNextLevel // Fades out and then loads the next level
	}
	
	public enum LogoPositioning
	{
		Centered, // logo is centered in the center of the screen
		Stretched // logo is stretched to fit the entire screen
	}
	
	void OnGUI()
	{
		// show the load screen until the level is loaded
		if(HasStarted() == false || 
			status == FadeStatus.Finished)
			return;
		
		GUI.depth = guiDepth;
		
		if(usedImage.image != null)
		{			
			// Change the alpha...
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, Mathf.Clamp01(alpha));
			
			// After the new scene arrives, the optional imageFinishedLoading replaces the loading
			// image.
			if(nextLevelLoaded && usedImage.imageFinishedLoading != null)
			{
				GUI.DrawTexture(splashLogoPos, usedImage.imageFinishedLoading);
			}
			else
			{
				GUI.DrawTexture(splashLogoPos, usedImage.image);
			}
		
			// A tip is drawn only when one was chosen and the image defines a message area of
			// nonzero width.
			if(messageIdx != -1 && usedImage.messageRect.width != 0)			
			{
				if(messageStyle == null)
				{
					messageStyle = GUI.skin.label;
				}
				GUI.Label(usedImage.messageRect, messages[messageIdx], messageStyle);
			}
		}
	}
		
	void OnLevelWasLoaded(int lvlIdx)
	{
		// Only the load this screen started counts. Other scene loads leave nextLevelLoaded
		// unchanged.
		if(loadingNextLevel == true)
		{
			loadingNextLevel = false;
			nextLevelLoaded = true;
			
			if(dontDeleteCam == true)
			{
				// remove the audio listener and the gui layer from the old camera, since our camera will have both
				// and it's now going to survive the level transition
				Destroy(GM.GetComponent<AudioListener>(oldCam));
				Destroy(GM.GetComponent<GUILayer>(oldCam));
			}
		}
	}
}
