/*
 * Implements a touch-driven horizontal carousel: items sit in a strip with a copy of the last item
 * before the first and a copy of the first after the last, so the strip can wrap around without a
 * visible jump. Subclasses supply the item count, item drawing, and tap and snap behavior. Start
 * must run before DrawGUI and Update because it builds the strip; Update then follows one finger,
 * drags the strip, and on release either reports a tap or eases the strip to the nearest item,
 * firing the snap callback when the easing ends.
 */
using UnityEngine;

[System.Serializable]
public class SwipeList {
	
	public Rect				displayRect = new Rect(0, 0, 0, 0);
	public Rect				hitRect = new Rect(0, 0, 0, 0);
	private		Rect			listRect = new Rect(0, 0, 0, 0);
	public int				itemWidth		= 100, itemHeight = 50;
	private		float			itemWidthHalf;
	public float			snapDuration = 1.0f;
	
	public int				fingerId = -1;
	
	/// <summary>
	/// Snap progress runs from 0 to 1; any value of 1 or more means no snap is in progress, so the
	/// starting 1.10 means idle.
	/// </summary>
	private	float			listT = 1.10f;
	private	float			listRectLastX, listRectTargetX;
	
	protected int			targetSelectedIdx = -1;
	protected int			selectedIdx;
	
	private OnChangeSelectedCallback onPreSnapCallback, onSnapCallback;
	
	/// <summary>
	/// A release that moved the strip this many pixels or fewer counts as a tap rather than a
	/// swipe.
	/// </summary>
	private static int		swipeTreshold = 4;
	
	public void SetPreSnapCallback(OnChangeSelectedCallback newPreSnapCallback) {
		onPreSnapCallback = newPreSnapCallback;
	}
	
	public void SetSnapCallback(OnChangeSelectedCallback newSnapCallback) {
		onSnapCallback = newSnapCallback;
	}
	
	public int GetSelected() {
		return selectedIdx;
	}
	
	protected virtual int GetListCount() {
		return 0;
	}
	
	public void OnListChanged() {
		listRect.width = itemWidth * (GetListCount() + 2);
	}
	
	public void SetSelected(int idx) {
		if(idx < 0 || idx > GetListCount() - 1) {
			Debug.LogError("SwipeList.SetSelected() idx out of range: " + idx + ", list count: " + GetListCount());
			return;
		}
		
		if(targetSelectedIdx != idx) {
			listT					= 0;
			// Item idx lives in slot idx + 1 because slot 0 holds the copy of the last item; e.g.
			// idx 2 with width 100 targets x = -300.
			listRectTargetX			= -((idx + 1) * itemWidth);
			targetSelectedIdx		= idx;
		}
	}

	public void SetFastSelected(int idx) {
		if(idx < 0 || idx > GetListCount() - 1) {
			Debug.LogError("SwipeList.SetSelected() idx out of range: " + idx + ", list count: " + GetListCount());
			return;
		}
		
		// The jump has no animation, and the snap callback fires only when the strip is not
		// already at that position.
		if(listRect.x != -((idx + 1) * itemWidth)) {
			listRect.x = -((idx + 1) * itemWidth);
			selectedIdx = idx;
			targetSelectedIdx = idx;
			if(onSnapCallback != null)
				onSnapCallback(selectedIdx);
		}
	}
	
	public virtual void Start() {
		itemWidthHalf = itemWidth * 0.5f;
		listRect = new Rect(-itemWidth, 0, itemWidth * (GetListCount() + 2), displayRect.height); 
	}
	
	public void DrawGUI () {
		if(GetListCount() > 0) {
			GUI.BeginGroup (displayRect);		
				GUI.BeginGroup (listRect);
					DrawListItem(	new Rect(0, 
							0, 
							itemWidth, 
							itemHeight),
								GetListCount() - 1);
					for(int i = 0; i < GetListCount(); i ++) {
						DrawListItem(	new Rect((i + 1) * itemWidth, 
								0, 
								itemWidth, 
								itemHeight),
									i);
					}
					DrawListItem(	new Rect((GetListCount() + 1) * itemWidth, 
							0, 
							itemWidth, 
							itemHeight),
								0);
				GUI.EndGroup ();
			GUI.EndGroup();
		}
	}
	
	protected virtual void DrawListItem (Rect r, int idx) {
	}
	
	public virtual void Update () {
		//check for input
		int numberOfTouches = Input.touchCount;
		if(numberOfTouches > 0) {
			for(int i = 0; i < numberOfTouches; i++) {
				Touch touch = Input.GetTouch(i);
				// Touch positions count y from the bottom of the screen while GUI rects count from
				// the top, so y is flipped before the hit test.
				float adjTouchY = Screen.height - touch.position.y;
				bool inHitArea = hitRect.Contains (new Vector2 (touch.position.x, adjTouchY));
				
				if(touch.phase == TouchPhase.Began && inHitArea) {
					fingerId		= touch.fingerId;
					listRectLastX	= listRect.x;
					break;
				}
				else if(touch.fingerId == fingerId) {
					if(touch.phase == TouchPhase.Moved) {
						listT		= 1.0f;
						listRect.x	+= touch.deltaPosition.x;
						break;
					}
					else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						fingerId = -1;
						
						float difference = Mathf.Abs(listRect.x - listRectLastX);
						if(difference <= swipeTreshold) {
							OnClicked();
						}
						else
							SnapList();

						break;
					}
				}
			}
		}
		
		//check for cycling
		float cycleWidth = GetListCount() * itemWidth;
		// Dragging past either copy shifts the strip by one whole cycle, which shows the same
		// image; e.g. 3 items of width 100 at x = 10 move to -290, where slot 3 (the last item)
		// sits at the same spot as its copy in slot 0.
		if(listRect.x > 0)
			listRect.x -= cycleWidth;
		else if(listRect.x < (GetListCount() + 1) * -(itemWidth))
			listRect.x += cycleWidth;

		//animate snap
		if(listT < 1) {
			// Scaling by timeScale stops snap progress while the game is paused.
			listT			+= Time.deltaTime * (Time.timeScale / snapDuration);
			if(listT >= 1) {
				selectedIdx	= targetSelectedIdx;
				if(onSnapCallback != null)
					onSnapCallback(selectedIdx);
				OnSnap();
				listT = 1;
			}
			
			// Each frame lerps from the current x rather than a fixed start, so the strip closes
			// in on the target, and rounding keeps it on whole pixels.
			listRect.x	= Mathf.Round (Mathf.Lerp (listRect.x, listRectTargetX, Fade.Ease(listT, Fade.EaseType.In)));
		}
	}
	
	protected virtual void OnSnap () {
	}
	
	private void SnapList () {
		for (int i = 0; i < GetListCount() + 2; i++) {
			// The first slot whose halfway point lies right of x is the nearest one; e.g. width
			// 100 and x = -260 fails for slots 0 to 2 and picks slot 3, which maps to item 2.
			if(listRect.x > -(i * itemWidth + itemWidthHalf)) {
				listT = 0;
				listRectTargetX = -(i * itemWidth);
			
				int idxSelected = 0;
				if(i > GetListCount()) {
					idxSelected = 0;
				}
				else if(i > 0)
					idxSelected = i - 1;
				else 
					idxSelected = GetListCount() - 1;
				
				if(idxSelected < 0)
					idxSelected = 0;

				targetSelectedIdx = idxSelected;
				
				if(onPreSnapCallback != null)
					onPreSnapCallback(idxSelected);
				
				break;
			}
		}
	}
		
	protected virtual void OnClicked () {
	}
}
