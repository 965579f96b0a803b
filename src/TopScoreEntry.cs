/*
 * Keeps local top-ten tables per mode, difficulty and category (score or time), each stored as a
 * text file of alternating name and value lines. LocalTopScores picks the directory on Awake and
 * loads all twelve files; Add routes by mode, then difficulty, to a TopScoreListCategory, which
 * inserts, sorts, trims to ten, rewrites the file and returns the 1-based rank or -1. Mode holds
 * static flags for the current game's mode and outcome.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// One table row; val is a score, or a time in seconds for time lists.
/// </summary>
public class TopScoreEntry {
	public string name = string.Empty;
	public int val;
	public GameMode mode;
	
	public TopScoreEntry(GameMode newMode, string newName, int newValue) {
		mode = newMode;
		name = newName;
		val = newValue;
	}
	
	/// <summary>
	/// Splits seconds into minutes and seconds; e.g. val 125 gives "02:05". Minutes above 99 print
	/// all their digits.
	/// </summary>
	public string GetAsTime() {
		int min = val / 60;
		int sec = val % 60;
		
		return string.Format("{0:00}", min) + ":" + string.Format("{0:00}", sec);
	}
}

/// <summary>
/// Descending order: the larger val sorts first, so higher values rank better.
/// </summary>
public class DirectlyProportionalCompare : IComparer<TopScoreEntry> {
	
	public int Compare(TopScoreEntry entryA, TopScoreEntry entryB) {
		if(entryA.val < entryB.val)
			return 1;
		if(entryA.val == entryB.val)
			return 0;
		return -1;
	}
}

/// <summary>
/// Ascending order: the smaller val sorts first, used for assault times where quicker is better.
/// </summary>
public class InverselyProportionalCompare : IComparer<TopScoreEntry> {

	public int Compare(TopScoreEntry entryA, TopScoreEntry entryB) {
		if(entryA.val < entryB.val)
			return -1;
		if(entryA.val == entryB.val)
			return 0;
		return 1;
	}
}

/// <summary>
/// Score and time lists for one mode and difficulty, put in best-first order by Add and written to
/// disk in that order.
/// </summary>
public class TopScoreListCategory {
	
	public List<TopScoreEntry> score = new List<TopScoreEntry>();
	public List<TopScoreEntry> time = new List<TopScoreEntry>();
	
	/// <summary>
	/// Reloads both lists from TopScore{mode}Score{difficulty}.txt and
	/// TopScore{mode}Time{difficulty}.txt, reading lines in pairs of name then value.
	/// </summary>
	public void ReadFromDevice(string path, GameMode mode, string difficultyName) {
		 string filePath = string.Empty;

		StreamWriter writer;

		string text = string.Empty;

		// scores
		// looks like iphone devices don't want you to put slash after the dataPath
		score.Clear();
		filePath = path + @"/TopScore" + mode.ToString() + "Score" + difficultyName + ".txt";
		writer = File.AppendText(filePath); // just to create it if it doesn't exist
		writer.Close();
		text = File.ReadAllText(filePath);
		
		// Saved text ends in a newline, so Split leaves a trailing empty piece: "A\n500\nB\n300\n"
		// gives five pieces and the loop stops at index 4 on the empty name.
		string[] entries = text.Split('\n');
		if(entries.Length >= 2) {
			for(int i=0; i<entries.Length; i+=2) {
				string n = entries[i];
				if(n == string.Empty)
					break;
					
				// Expects the line after a name to hold an integer; int.Parse throws otherwise.
				int val = int.Parse(entries[i+1]);
				
				score.Add(new TopScoreEntry(mode, n, val));
			}
		}

		// times
		// looks like iphone devices don't want you to put slash after the dataPath
		time.Clear();
		filePath = path + @"/TopScore" + mode.ToString() + "Time" + difficultyName + ".txt";		
		writer = File.AppendText(filePath); // just to create it if it doesn't exist
		writer.Close();
		text = File.ReadAllText(filePath);

		entries = text.Split('\n');
		if(entries.Length >= 2) {
			for(int i=0; i<entries.Length; i+=2) {
				string n = entries[i];
				if(n == string.Empty)
					break;
				
				int val = int.Parse(entries[i+1]);
				
				time.Add(new TopScoreEntry(mode, n, val));
			}
		}
	}
		
	/// <summary>
	/// Adds a value to the chosen list and rewrites its file; returns the new entry's 1-based rank,
	/// or -1 if it doesn't place or an argument is unknown.
	/// </summary>
	public int Add(string docPath, GameMode mode, TopScoreCategory category, int difficulty, string name, int val) {
		List<TopScoreEntry> curList = null;

		if(category == TopScoreCategory.ByScore)
			curList = score;
		else if(category == TopScoreCategory.ByTime)
			curList = time;
		else {
			Debug.LogError("unknown category");
			return -1;
		}
		
		
		// A full list only admits a value that beats the tenth: higher for scores and survival
		// times, lower for assault times; a tie is rejected.
		if(curList.Count >= 10) {
			if(category == TopScoreCategory.ByScore) {
				if(val <= curList[9].val)
					return -1;
			}
			else if(category == TopScoreCategory.ByTime) {
				if(mode == GameMode.Assault) {
					if(val >= curList[9].val)
						return -1;
				}
				else if(mode == GameMode.Survival) {
					if(val <= curList[9].val)
						return -1;
				}
				else {
					Debug.LogError("unknown game mode");
					return -1;
				}
			}
		}
		
		TopScoreEntry newEntry = new TopScoreEntry(mode, name, val);
		curList.Add(newEntry);
		
		// The order must agree with the admission test above: descending for scores and survival
		// times, ascending for assault times.
		if(category == TopScoreCategory.ByScore || mode == GameMode.Survival)
			curList.Sort(new DirectlyProportionalCompare());
		else 
			curList.Sort(new InverselyProportionalCompare());
		
		// An admitted value strictly beats the old tenth, so with a full list the eleventh entry
		// dropped here is the old tenth, never the new one.
		while(curList.Count > 10)
			curList.RemoveAt(curList.Count - 1); // remove lowest
		
		// Matched by reference, so an older row with the same name and value isn't taken for the
		// new one.
		int rank = -1;
		for(int i=0; i<curList.Count; i++) {
			if(curList[i] == newEntry)
				rank = i + 1;
		}
		
		// Rebuilds the file name ReadFromDevice used; the difficulty words must match those
		// TopScoreList passes there, or saved tables won't be reloaded.
		string path = "/TopScore" + mode.ToString();
		if(category == TopScoreCategory.ByScore)
			path += "Score";
		else if(category == TopScoreCategory.ByTime)
			path += "Time"; 
		else {
			Debug.LogError("unknown category");
			return -1;
		}
		
		
		if(difficulty == 0)
			path += "Easy";
		else if(difficulty == 1)
			path += "Normal";
		else if(difficulty == 2)
			path += "Hard";
		else {
			Debug.LogError("unknown difficulty");
			return -1;
		}
		path += ".txt";
		
		string text = CreateTopScoreListText(curList);
		Debug.Log("going to write");
		// CreateText replaces the whole file with the trimmed list.
		StreamWriter writer = File.CreateText(docPath + path);
		writer.Write(text);
		writer.Close();
		Debug.Log("done writing");
		
		return rank;
	}
	
	/// <summary>
	/// Each entry becomes a name line then a value line, e.g. "A\n500\nB\n300\n", the format
	/// ReadFromDevice parses.
	/// </summary>
	private string CreateTopScoreListText(List<TopScoreEntry> scoreList) {
		string text = string.Empty;
		foreach(TopScoreEntry entry in scoreList) {
			text = text + entry.name + "\n" + entry.val + "\n";
		}
		return text;
	}
	
	/// <summary>
	/// Hands back the list object itself, so a caller's changes affect later ranking and saving;
	/// null for an unknown category.
	/// </summary>
	public List<TopScoreEntry> GetTopScoreList(TopScoreCategory category) {
		if(category == TopScoreCategory.ByScore)
			return this.score;
		else if(category == TopScoreCategory.ByTime)
			return this.time;
		
		return null;
	}
}

/// <summary>
/// One mode's tables by difficulty: 0, 1 and 2 select easy, normal and hard; any other number
/// yields -1 or null.
/// </summary>
public class TopScoreList {
	
	public TopScoreListCategory easy = new TopScoreListCategory();
	public TopScoreListCategory normal = new TopScoreListCategory();
	public TopScoreListCategory hard = new TopScoreListCategory();
	
	
	public void ReadFromDevice(string path, GameMode mode) {
		easy.ReadFromDevice(path, mode, "Easy");
		normal.ReadFromDevice(path, mode, "Normal");
		hard.ReadFromDevice(path, mode, "Hard");
	}
	
	public int Add(string docPath, GameMode mode, TopScoreCategory category, int difficulty, string name, int val) {
		if(difficulty == 0)
			return easy.Add(docPath, mode, category, difficulty, name, val);
		if(difficulty == 1)
			return normal.Add(docPath, mode, category, difficulty, name, val);
		if(difficulty == 2)
			return hard.Add(docPath, mode, category, difficulty, name, val);

		return -1;
	}
	
	public List<TopScoreEntry> GetTopScoreList(TopScoreCategory category, int difficulty) {
		if(difficulty == 0)
			return easy.GetTopScoreList(category);
		if(difficulty == 1)
			return normal.GetTopScoreList(category);
		if(difficulty == 2)
			return hard.GetTopScoreList(category);
		
		return null;
	}
}


/// <summary>
/// Reads from and writes to the persistent data path on devices and the project's data folder in
/// the editor.
/// </summary>
public class LocalTopScores : MonoBehaviour {
	
	private TopScoreList assault = new TopScoreList();
	private TopScoreList survival = new TopScoreList();
	private string docPath = string.Empty;
	
	void Awake() {	
		if(!Application.isEditor) {
			Debug.Log("Persistent data: " + Application.persistentDataPath);			
			this.docPath = Application.persistentDataPath;
		}
		else
			this.docPath = Application.dataPath;
		
		ReadTopScores();
	}

	private void ReadTopScores() {		
		assault.ReadFromDevice(docPath, GameMode.Assault);
		survival.ReadFromDevice(docPath, GameMode.Survival);
	}
	
	
	public List<TopScoreEntry> GetTopScoreList(GameMode mode, TopScoreCategory category, int difficulty) {
		if(mode == GameMode.Assault)
			return assault.GetTopScoreList(category, difficulty);
		if(mode == GameMode.Survival)
			return survival.GetTopScoreList(category, difficulty);
		
		return null;
	}
	
	/// <summary>
	/// Returns the rank from the matching table, or -1 for an unknown mode or difficulty or a value
	/// that doesn't place.
	/// </summary>
	public int Add(GameMode mode, TopScoreCategory category, int difficulty, string submittedName, int val) {
		if(mode == GameMode.Assault)
			return assault.Add(docPath, mode, category, difficulty, submittedName, val);
		if(mode == GameMode.Survival)
			return survival.Add(docPath, mode, category, difficulty, submittedName, val);
			
		return -1;
	}
}

/// <summary>
/// Static game state read across scripts; currentGameMode starts as Survival.
/// </summary>
public class Mode : MonoBehaviour {

	public static GameMode currentGameMode = GameMode.Survival;
	public static bool gameEnded;
	public static bool playerWins;
	
	/// <summary>
	/// Zombie.Update stops zombies on device builds while gameEnded is set; this clears it for a
	/// new game.
	/// </summary>
	public static void OnStartNewGame() {
		playerWins = false;
		gameEnded = false;
	}
	
	/// <summary>
	/// Flags the win and calls OnWin on every Player component found in the scene.
	/// </summary>
	public static void OnPlayerWin() {
		playerWins = true;
		
		gameEnded = true;
		Player[] player = (Player[]) FindObjectsOfType(typeof(Player));
		for(int i=0; i<player.Length; i++) 
			player[i].OnWin();
	}
	
	/// <summary>
	/// Unlike a win, no Player is notified here.
	/// </summary>
	public static void OnPlayerLose() {
		playerWins = false;
		
		gameEnded = true;
	}
}
