/*
 * A swipe list of plain textures, with every item sized like the first one, where a tap can
 * advance to the next image and wraps around at the end.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ImageSwipeList : SwipeList {
	
	public List<Texture2D>			list = new List<Texture2D>();
	public bool						clickToGoToNext = true;
	
	protected override int GetListCount() {
		return list.Count;
	}
	
	public override void Start () {
		if(list.Count > 0) {
			// This has to happen before base.Start, which builds the item strip from itemWidth.
			itemWidth	= list[0].width;
			itemHeight	= list[0].height;
		}
		
		base.Start();
	}
	
	protected override void DrawListItem (Rect r, int idx) {
		GUI.DrawTexture(r, list[idx]);
	}
	
	protected override void OnClicked () {
		if(clickToGoToNext == false)
			return;
		
		GoToNextItem();
	}
	
	public void GoToNextItem() {
		// With no target yet (-1) the list is still showing item 0, so next is item 1; going past
		// the last index wraps to 0.
		int nextIdx = targetSelectedIdx == -1 ? 1: targetSelectedIdx + 1;
		if(nextIdx > list.Count - 1)
			nextIdx = 0;
		SetSelected(nextIdx);
	}
	
	public void GoToPreviousItem() {
		int prevIdx = targetSelectedIdx - 1;
		if(prevIdx < 0)
			prevIdx = list.Count - 1;
		SetSelected(prevIdx);
	}
}
