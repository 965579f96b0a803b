/*
 * Shows local top score lists picked by game mode, sort category and difficulty, chosen with three
 * swipe lists and shown in a scrolling list. The three displayed fields hold the current choice.
 * Every change, from a swipe snap callback or a public setter, goes through OnListDisplayedChange,
 * which fetches the matching list from the LocalTopScores component and hands it to the scroller.
 * Start lays out the swipe lists and the scroller and syncs the fields to the lists' selections.
 * OnAppear reloads the list and restarts scrolling, and Update drives the swipe lists only while
 * the screen is in use.
 */
using UnityEngine;
using System.Collections.Generic;

public class TopScoresScreen : GuiScreen
{
	public bool showModes= true;
	public ImageSwipeList modes;
	public bool showCategories= true;
	public ImageSwipeList categories;
	public bool showDifficulties= true;
	public ImageSwipeList difficulties;
	
	GameMode modeDisplayed= GameMode.Assault;
	TopScoreCategory categoryDisplayed;
	/// <summary>
	/// 1 matches the item Start preselects on the difficulty list; the index doubles as the
	/// difficulty number 0, 1 or 2.
	/// </summary>
	int difficultyDisplayed= 1;
	
	private LocalTopScores localTopScores;
	private List<TopScoreEntry> listDisplayed;
	
	public ScrollingGuiTopScores topScoresScrolling;
	
	public void SetHighlightedEntryIdx(int idx)
	{
		topScoresScrolling.SetHighlightedEntryIdx(idx);
	}
	
	/// <summary>
	/// The public setters move the matching swipe list and reload the entries. Equal values return
	/// early; RestartScrolling reloads the list in any case.
	/// </summary>
	public void SetMode(GameMode newMode)
	{
		if(modeDisplayed == newMode)
			return;
		
		if(showModes)
		{
			if(newMode == GameMode.Assault)
				modes.SetSelected(0);
			else if(newMode == GameMode.Survival)
				modes.SetSelected(1);
		}
		
		modeDisplayed= newMode;
		OnListDisplayedChange();
	}
	
	public void SetCategory(TopScoreCategory newCat)
	{
		if(categoryDisplayed == newCat)
			return;
		
		if(showCategories)
		{
			if(newCat == TopScoreCategory.ByScore)
				categories.SetSelected(0);
			else if(newCat == TopScoreCategory.ByTime)
				categories.SetSelected(1);
		}
		
		categoryDisplayed= newCat;
		OnListDisplayedChange();
	}
	
	public void SetDifficulty(int newDiff)
	{
		if(difficultyDisplayed == newDiff)
			return;
		
		if(showDifficulties)
			difficulties.SetSelected(newDiff);
		
		difficultyDisplayed= newDiff;
		OnListDisplayedChange();
	}
	
	/// <summary>
	/// Reloads the list shown, so it holds entries added since, then scrolls it from the top.
	/// </summary>
	public void RestartScrolling()
	{
		OnListDisplayedChange();
		topScoresScrolling.StartScrolling();
	}
	
	public override void Start()
	{
		base.Start();
		
		modes.Start();
		categories.Start();
		difficulties.Start();
		
		// The three lists sit right-aligned in one row, 5 px apart and 5 px from the right edge;
		// e.g. widths of 100 on an 800 wide screen put categories at 695, difficulties at 590 and
		// modes at 485. These positions are inside the group drawn below the upper area.
		modes.displayRect = new Rect(Screen.width - modes.itemWidth - difficulties.itemWidth - categories.itemWidth - 15, 11, modes.itemWidth, modes.itemHeight);
		modes.SetSnapCallback(OnChangeMode);
		
		difficulties.displayRect = new Rect(Screen.width - difficulties.itemWidth - categories.itemWidth - 10, 11, difficulties.itemWidth, difficulties.itemHeight);
		difficulties.SetSnapCallback(OnChangeDifficulty);
		
		categories.displayRect = new Rect(Screen.width - categories.itemWidth - 5, 11, categories.itemWidth, categories.itemHeight);
		categories.SetSnapCallback(OnChangeCategory);
		
		// Preselects the second difficulty, matching difficultyDisplayed's initial 1; a list with
		// fewer items keeps its own selection.
		if(difficulties.list.Count >= 2)
			difficulties.SetFastSelected(1);
		
		GameObject go= GameObject.Find("TopScores");
		if(go != null)
		{
			localTopScores= go.GetComponent<LocalTopScores>();
			if(localTopScores == null)
				Debug.LogWarning("TopScoresScreen: LocalTopScores component not found in TopScores game object.");
		}
		else
			Debug.LogWarning("TopScoresScreen: TopScores game object not found.");
		
		RefitGUI();
		
		// The snap callbacks are called directly with the current selections; they return early
		// when the value already matches. The list is loaded when the screen is shown.
		int modeIdx= modes.GetSelected();
		OnChangeMode(modeIdx);
		
		int catIdx= categories.GetSelected();
		OnChangeCategory(catIdx);
		
		int diffIdx= difficulties.GetSelected();
		OnChangeDifficulty(diffIdx);
	}
	
	void RefitGUI()
	{
		int upperAreaUsage= MainMenuGui.GetUpperAreaUsage(0, forceUseUpperArea);
		
		// Hit rects match the display rects but are shifted down by the upper area, since touches
		// are tested in screen coordinates while drawing happens inside the shifted group.
		modes.hitRect = new Rect(Screen.width - modes.itemWidth - difficulties.itemWidth - categories.itemWidth - 15, 11 + upperAreaUsage, modes.itemWidth, modes.itemHeight);
		
		difficulties.hitRect = new Rect(Screen.width - difficulties.itemWidth - categories.itemWidth - 10, 11 + upperAreaUsage, difficulties.itemWidth, difficulties.itemHeight);
		categories.hitRect = new Rect(Screen.width - categories.itemWidth - 5, 11 + upperAreaUsage, categories.itemWidth, categories.itemHeight);
		
		int yInit= g.titleTopScores.height + g.topScoresY;
		// E.g. a title 60 high, topScoresY 20, a screen 640 high and an upper area of 40 give
		// yInit 80 and a scroller 486 high, ending 34 px above the group's bottom.
		topScoresScrolling.drawCoords = new Rect(0f, yInit, Screen.width, Screen.height-yInit-upperAreaUsage-34);
		topScoresScrolling.hitRect = topScoresScrolling.drawCoords;
		topScoresScrolling.hitRect.y += upperAreaUsage;
	}
	
	public override void OnAppear()
	{
		RestartScrolling();
	}
	
	public override void DrawGUI ()
	{
		base.DrawGUI ();
		
		int upperAreaUsage= MainMenuGui.GetUpperAreaUsage(0, forceUseUpperArea);
		
		GUI.BeginGroup(new Rect(0f, upperAreaUsage, Screen.width, Screen.height));
		{
			GUI.DrawTexture(new Rect(0, 0, g.titleTopScores.width, g.titleTopScores.height), g.titleTopScores);
			
			if(showModes)
				modes.DrawGUI();
			if(showCategories)
				categories.DrawGUI();
			if(showDifficulties)
				difficulties.DrawGUI();
			
			if(listDisplayed.Count == 0)
			{
				// E.g. Survival, difficulty 2 and ByTime read "No entries yet for Survival Mode,
				// Hard Difficulty, arranged by Time."
				string noEntryMessage= "No entries yet for "+modeDisplayed.ToString()+" Mode, ";
				if(difficultyDisplayed == 0)
					noEntryMessage= noEntryMessage+"Easy ";
				else if(difficultyDisplayed == 1)
					noEntryMessage= noEntryMessage+"Normal ";
				else if(difficultyDisplayed == 2)
					noEntryMessage= noEntryMessage+"Hard ";
				
				noEntryMessage= noEntryMessage+"Difficulty, ";
				noEntryMessage= noEntryMessage+"arranged ";
				if(categoryDisplayed == TopScoreCategory.ByScore)
					noEntryMessage= noEntryMessage+"by Score.";
				else if(categoryDisplayed == TopScoreCategory.ByTime)
					noEntryMessage= noEntryMessage+"by Time.";
				GUI.Label(new Rect(10, 113, Screen.width-20, 100), noEntryMessage, GUI.skin.GetStyle("Label-Big-Center"));
			}
			else
			{
				//List
				topScoresScrolling.DrawGUI();
			}
		}
		GUI.EndGroup();
		
		if(showModes || showCategories || showDifficulties)
			GUI.Label(new Rect(8, Screen.height-31-g.topScoresDescYPadding, g.topScoresDescWidth, 31), "Tap or swipe the buttons above to change top score categories.", GUI.skin.GetStyle("Text-Normal-Left"));
		
		int backWidth= GUI.skin.GetStyle("Button-Back").normal.background.width;
		int backHeight= GUI.skin.GetStyle("Button-Back").normal.background.height;
		if(GUI.Button(new Rect(Screen.width-backWidth, Screen.height-backHeight, backWidth, backHeight), string.Empty, GUI.skin.GetStyle("Button-Back")))
		{
			SoundControl.GetSingleton().PlayDefaultButton();
			// isUsed is cleared first so Update stops driving the swipe lists once the screen is
			// left; onBackCallback, if set, replaces the usual GoBack.
			isUsed= false;
			if(onBackCallback != null)
				onBackCallback();
			else
				GoBack();
		}
	}
	
	void Update()
	{
		if(!isUsed)
			return;
		
		if(showModes)
			modes.Update();
		if(showCategories)
			categories.Update();
		if(showDifficulties)
			difficulties.Update();
	}
	
	void OnChangeMode(int idx)
	{
		GameMode newMode= GameMode.Assault;
		// Indices other than 0 and 1 fall back to Assault.
		if(idx == 0)
			newMode= GameMode.Assault;
		else if(idx == 1)
			newMode= GameMode.Survival;
		
		if(newMode == modeDisplayed)
			return;
		
		modeDisplayed= newMode;
		OnListDisplayedChange();
	}
	
	void OnChangeCategory(int idx)
	{
		TopScoreCategory newCat= TopScoreCategory.ByScore;
		if(idx == 0)
			newCat= TopScoreCategory.ByScore;
		else if(idx == 1)
			newCat= TopScoreCategory.ByTime;
		
		if(categoryDisplayed == newCat)
			return;
		
		categoryDisplayed= newCat;
		OnListDisplayedChange();
	}
	
	void OnChangeDifficulty(int idx)
	{
		// The index is stored unchanged as the difficulty number; DrawGUI reads 0, 1 and 2 as
		// Easy, Normal and Hard.
		if(difficultyDisplayed == idx)
			return;
		
		difficultyDisplayed= idx;
		OnListDisplayedChange();
	}
	
	void OnListDisplayedChange()
	{
		// Reloads on every call, so entries added since the last load appear; the scroller also
		// receives the category.
		listDisplayed= localTopScores.GetTopScoreList(modeDisplayed, categoryDisplayed, difficultyDisplayed);
		topScoresScrolling.SetNewList(listDisplayed, categoryDisplayed);
	}
}
