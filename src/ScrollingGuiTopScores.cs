/*
 * Draws a ranked list of top score entries inside the scrolling area, one row per entry with its
 * rank, name and value, with one row optionally highlighted in red. SetNewList swaps in the
 * entries and their category, sizes the scrolled content to the row count and starts scrolling;
 * until it is called nothing is drawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollingGuiTopScores : ScrollingGui {
	
	private List<TopScoreEntry> list;
	private TopScoreCategory categoryDisplayed;
	private int highlightedEntryIdx = -1;
	
	public void SetNewList(List<TopScoreEntry> newList, TopScoreCategory newCategory) {
		list 				= newList;
		categoryDisplayed	= newCategory;
		
		scrolledRect.width = drawCoords.width;
		
		if(g == null)
			g = GlobalMenuAssetsLoader.GetGlobalMenuAssets();
		
		// Each row takes text height plus padding, so e.g. 10 entries with height 30 and padding
		// 10 give 400, less 7; g is loaded here when it is still null because this can be called
		// before it has been set.
		scrolledRect.height = list.Count * (g.topScoreTextHeight + g.topScoreTextHeightPadding) - 7;
		StartScrolling();
	}
	
	public void SetHighlightedEntryIdx(int newIdx) {
		highlightedEntryIdx = newIdx;
	}
	
	protected override void DrawContents () {
		if(list == null)
			return;
		
		if(list.Count == 0) {
			Debug.Log("ScrollingGuiTopScores.DrawContents() Empty list");
			return;
		}
		
		for(int i = 0; i < list.Count; i++) {
			TopScoreEntry entry = list[i];
			
			GUIStyle numberStyle, nameStyle, valueStyle;
			// Only the row at the highlighted index gets the red styles; the default -1 highlights
			// no row.
			if(i == highlightedEntryIdx) {
				numberStyle		= GUI.skin.GetStyle("Label-Big-Right-Red");
				nameStyle		= GUI.skin.GetStyle("Label-Big-Left-Red");
				valueStyle		= GUI.skin.GetStyle("Text-22-Right-Red");
			}
			else {
				numberStyle		= GUI.skin.GetStyle("Label-Big-Right");
				nameStyle		= GUI.skin.GetStyle("Label-Big-Left-Middle");
				valueStyle		= GUI.skin.GetStyle("Text-22-Right");
			}
			
			//number
			GUI.Label(new Rect(4, i * (g.topScoreTextHeight + g.topScoreTextHeightPadding) - 2, g.topScoreNumberWidth, g.topScoreTextHeight), (i + 1) + ".", 
				numberStyle);
			
			//name
			GUI.Label(new Rect(g.topScoreNumberWidth + 8, i * (g.topScoreTextHeight + g.topScoreTextHeightPadding) - 2, g.topScoreNameWidth, g.topScoreTextHeight), 
				entry.name, 
				nameStyle);
			
			//value	
			string valSetToDisplay = string.Empty;
			// Scores get thousands separators (12345 shows as "12,345"); every other category is
			// shown as a time.
			if(categoryDisplayed == TopScoreCategory.ByScore)
				valSetToDisplay = entry.val.ToString("#,##0");
			else
				valSetToDisplay = entry.GetAsTime();
			
			// The value label is not shifted up by 2 like the number and name labels, so it sits 2
			// pixels lower than them.
			GUI.Label(new Rect(g.topScoreValueX, i * (g.topScoreTextHeight + g.topScoreTextHeightPadding), g.topScoreValueWidth, g.topScoreTextHeight), 
				valSetToDisplay, 
				valueStyle);
		}
	}
}
