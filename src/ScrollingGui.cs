/*
 * Scrolls a content rectangle inside a fixed view rectangle, either wrapping it round in one
 * direction or bouncing it between its ends, and lets a touch drag it by hand. Start or
 * StartScrolling place the content and set a velocity. Update moves it each frame and, on reaching
 * an end, either restarts or flips direction. DrawGUI draws it through two nested GUI groups, so
 * subclasses draw their content in DrawContents relative to the scrolled rectangle. Pauses at the
 * ends go through Invoke, so the method names passed there as strings must match the real ones.
 */
using UnityEngine;

public class ScrollingGui : MonoBehaviour
{
	protected GlobalMenuAssets g;
	
	public Rect drawCoords;
	public Rect hitRect;
	
	public enum ScrollType
	{
		OneDirection,
		PingPong
	}
	public ScrollType scrollType;
	
	public enum Direction
	{
		Up,
		Down
	}
	public Direction direction;
	/// <summary>
	/// Direction in use now; it starts as direction and each PingPong flip swaps it.
	/// </summary>
	private Direction usedDirection; 
	
	public float speed= 5f;
	public float onEndPause;
	public int bottomPadding;
	
	public bool startAutomatically= true;
	protected Rect scrolledRect= new Rect();
	bool scrollNow;
	float velocity= 5f;
	public bool allowUserInput= true;
	/// <summary>
	/// Finger being dragged, or -1 when none; auto-scrolling waits while a finger is held.
	/// </summary>
	int fingerId= -1;
	
	void InitContentPosition()
	{
		// Up and one-direction Down set a start position, Down's just above the view; ping-pong
		// Down keeps whatever y the content already has.
		if(usedDirection == Direction.Up)
		{
			if(scrollType == ScrollType.PingPong)
				scrolledRect.y= 0;
			else
				scrolledRect.y= drawCoords.height;
		}
		else if(scrollType == ScrollType.OneDirection)
			scrolledRect.y= -scrolledRect.height;
	}
	
	void OnInitScrolling()
	{
		InitContentPosition();
		
		if(onEndPause > 0f)
		{
			velocity= 0f;
			scrollNow= false;
			
			// velocity and scrollNow are cleared first so the content holds still for the whole
			// pause.
			Invoke("InitVelocity", onEndPause);
		}
		else
			InitVelocity();
	}
	
	void InitVelocity()
	{
		scrollNow= true;
		
		if(usedDirection == Direction.Up)	//to the top
			velocity= -speed;
		else	//to the bottom
			velocity= speed;
	}
	
	protected virtual void Start()
	{
		g= GlobalMenuAssetsLoader.GetGlobalMenuAssets();
		
		usedDirection= direction;
		
		scrolledRect.width= drawCoords.width;
		scrollNow= false;
		
		if(startAutomatically)
			OnInitScrolling();
		else
			InitContentPosition();
	}
	
	public void StartScrolling()
	{
		scrollNow= false;
		usedDirection= direction;
		OnInitScrolling();
	}
	
	void Update()
	{
		// Content that fits the view, including a height still at zero, neither scrolls nor takes
		// touch input.
		if(this.scrolledRect.height <= this.drawCoords.height)
			return;
		
		if(allowUserInput)
		{
			int touchCount= Input.touchCount;
			if(touchCount > 0)
			{
				for(int i= 0; i < touchCount; i++)
				{
					Touch touch= Input.GetTouch(i);
					// Touch y counts up from the screen bottom while GUI y counts down, so it is
					// flipped to match hitRect before the test.
					float touchPosYInv= Screen.height-touch.position.y;
					bool hitTest= hitRect.Contains(new Vector2(touch.position.x, touchPosYInv));
					
					if(touch.phase == TouchPhase.Began && hitTest)
					{
						fingerId= touch.fingerId;
						break;
					}
					else if(touch.fingerId == fingerId)
					{
						if(touch.phase == TouchPhase.Moved)		//finger moved
						{
							// Subtracting deltaPosition.y makes the content follow the finger in
							// top-down GUI coordinates.
							this.scrolledRect.y -= touch.deltaPosition.y;
							break;
						}
						else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)	//finger lifted
						{
							fingerId= -1;
							break;
						}
					}
				}
			}
		}
		
		if(scrollNow && fingerId == -1)
		{
			scrolledRect.y += velocity*Time.deltaTime;
			if(usedDirection == Direction.Up)		// from down to up
			{
				if(scrollType == ScrollType.PingPong)
				{
					// E.g. view 300, content 500, padding 20: the flip comes once y drops below
					// -220, leaving the content's bottom 20 above the view's bottom.
					if(scrolledRect.y+scrolledRect.height+bottomPadding < drawCoords.height)
						FlipDirection();
				}
				else
				{
					// Wraps once the content is wholly above the view; OnInitScrolling puts it
					// back just below.
					if(scrolledRect.y < -scrolledRect.height)
						OnInitScrolling();
				}
			}
			else								// from up to down
			{
				if(scrollType == ScrollType.PingPong)
				{
					// Downward ping-pong flips once the content's top reaches the view's top.
					if(scrolledRect.y >= 0)
						FlipDirection();
				}
				else
				{
					if(scrolledRect.y >= drawCoords.height)
						OnInitScrolling();
				}
			}
		}
	}
	
	void FlipDirection()
	{
		if(onEndPause > 0f)
		{
			velocity= 0f;
			scrollNow= false;
			
			Invoke("_FlipDirection", onEndPause);
		}
		else
			_FlipDirection();
	}
	
	void _FlipDirection()
	{
		if(usedDirection == Direction.Up)	//from top to bottom
			usedDirection= Direction.Down;
		else								//from bottom to top
			usedDirection= Direction.Up;
		
		InitVelocity();
	}
	
	public void DrawGUI()
	{
		GUI.BeginGroup(drawCoords);
		{
			GUI.BeginGroup(scrolledRect);
			{
				DrawContents();
			}
			GUI.EndGroup();
		}
		GUI.EndGroup();
	}
	
	protected virtual void DrawContents()
	{
	}
}
