namespace Game.Tests;

public class TopScoreTests {
	static string Seed(string dir, string file, params (string name, int val)[] rows) {
		File.WriteAllText(Path.Combine(dir, file), string.Concat(rows.Select(r => r.name + "\n" + r.val + "\n")));
		return dir;
	}

	[Fact]
	public void BrowseListsFromMainMenu() {
		string dir = Seed(HostRun.NewDataDir(), "TopScoreAssaultScoreNormal.txt",
			Enumerable.Range(1, 10).Select(i => ("P" + i, 13345 - i * 1000)).ToArray());
		Seed(dir, "TopScoreAssaultTimeNormal.txt", ("Zed", 125), ("Amy", 200));
		string[] shots = HostRun.Shots(HostRun.Run(@"frames 150
click Button-TopScores
frames 5
shot
frames 90
shot
drag 200 200 200 150
shot
tap 435 25
frames 40
shot
tap 350 25
frames 40
shot
drag 265 25 200 25
frames 40
shot
click Button-Back
frames 5
shot", dir));
		// Ten rows of "n. name value", scores as #,##0; too long to fit, so it scrolls by itself
		// (after a 2 s pause) and by drag.
		Assert.Contains("Label \"1.\" [Label-Big-Right] (4,44 ", shots[0]);
		Assert.Contains("\"P1\"", shots[0]);
		Assert.Contains("\"12,345\"", shots[0]);
		Assert.Contains("Label \"10.\"", shots[0]);
		Assert.DoesNotContain("Label \"1.\" [Label-Big-Right] (4,44 ", shots[1]);
		Assert.Contains("Label \"1.\" [Label-Big-Right] (4,-", shots[2]);
		// Category tap: by time, mm:ss.
		Assert.Contains("\"Zed\"", shots[3]);
		Assert.Contains("\"02:05\"", shots[3]);
		Assert.Contains("\"03:20\"", shots[3]);
		// Difficulty tap after the preselected Normal goes on to Hard.
		Assert.Contains("No entries yet for Assault Mode, Hard Difficulty, arranged by Time.", shots[4]);
		// A swipe of most of an item on the mode list snaps to the next one.
		Assert.Contains("No entries yet for Survival Mode, Hard Difficulty, arranged by Time.", shots[5]);
		Assert.Contains("[Button-Play]", shots[6]);
		Assert.Equal(12, Directory.GetFiles(dir, "TopScore*.txt").Length);
	}

	// Starts a round from the main menu (on the first map for survival) and lets the zombies kill the
	// player, then empties the name field.
	static string Round(string mode, string difficulty) {
		return @"frames 150
click Button-Play
frames 30
click Mode-" + mode + @"
frames 10
click Button-Ok
frames 30
" + (difficulty == null ? "" : "click Diff-Normal\nframes 10\nclick " + difficulty + "\nframes 5\nclick Button-Ok\nframes 10\n") + @"click Button-Start
frames 1800
shot
" + string.Concat(Enumerable.Repeat("key backspace\n", 10));
	}

	[Fact]
	public void SubmitScoreAfterRoundAndSeeRankNextRunToo() {
		string dir = Seed(HostRun.NewDataDir(), "TopScoreAssaultScoreNormal.txt", ("A", 9000), ("B", 8000), ("C", 7000), ("D", 6000), ("E", 5000));
		Seed(dir, "TopScoreSurvivalScoreEasy.txt", Enumerable.Range(1, 10).Select(i => ("Top" + i, 100000 - i * 1000)).ToArray());
		Seed(dir, "TopScoreSurvivalTimeEasy.txt", Enumerable.Range(1, 10).Select(i => ("T" + i, i < 10 ? 11000 - i * 1000 : 1)).ToArray());
		// An assault lost on Normal: the score only, and the rank view (mode, category and
		// difficulty all equal to the screen's initial ones) shows the reloaded list.
		string[] shots = HostRun.Shots(HostRun.Run(Round("Assault", null) + @"type Kim
click Button-SubmitScore
shot
click YOU GOT TO RANK
frames 3
shot", dir));
		Assert.Contains("Title-Lose", shots[0]);
		Assert.Contains("YOU GOT TO RANK 6 IN THE TOP SCORES! TAP HERE TO SEE", shots[1]);
		Assert.Contains("Label \"6.\" [Label-Big-Right-Red]", shots[2]);
		Assert.Contains("Label \"Kim\" [Label-Big-Left-Red]", shots[2]);
		Assert.Contains("Label \"E\"", shots[2]);
		Assert.Equal("Kim", HostRun.Pref(dir, "ScoreName"));
		string[] file = File.ReadAllLines(Path.Combine(dir, "TopScoreAssaultScoreNormal.txt"));
		Assert.Equal(new[] { "E", "5000", "Kim" }, file[8..11]);
		Assert.Equal("", File.ReadAllText(Path.Combine(dir, "TopScoreAssaultTimeNormal.txt")));

		// Next run: the entry is listed; the kept name comes back; a survival round on Easy with the
		// name emptied: the score, below a full list's tenth, is not added; the time goes in as
		// Anonymous, pushing out the eleventh.
		shots = HostRun.Shots(HostRun.Run(@"frames 150
click Button-TopScores
frames 5
shot
click Button-Back
frames 5
" + Round("Survival", "Diff-Easy") + @"click Button-SubmitScore
shot", dir));
		Assert.Contains("Label \"Kim\" [Label-Big-Left-Middle]", shots[0]);
		Assert.Contains("TextField \"Kim\"", shots[1]);
		Assert.Contains("SCORE SUBMITTED!", shots[2]);
		Assert.DoesNotContain("Anonymous", File.ReadAllText(Path.Combine(dir, "TopScoreSurvivalScoreEasy.txt")));
		file = File.ReadAllLines(Path.Combine(dir, "TopScoreSurvivalTimeEasy.txt"));
		Assert.Equal(20, file.Length);
		Assert.Equal(new[] { "T9", "2000", "Anonymous" }, file[16..19]);
	}
}
