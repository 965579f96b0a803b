using System.Diagnostics;

namespace Game.Tests;

// Runs the host program on a script, as a user would, and gives back what it printed.
static class HostRun {
	public static string NewDataDir() {
		return Directory.CreateTempSubdirectory("game-test-").FullName;
	}

	public static string Run(string script, string dataDir = null, string scene = null) {
		dataDir ??= NewDataDir();
		string file = Path.Combine(dataDir, "script.txt");
		File.WriteAllText(file, script);
		ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "host.dll"));
		start.ArgumentList.Add(file);
		if(scene != null)
			start.ArgumentList.Add(scene);
		start.Environment["PERSISTENT_DATA_PATH"] = dataDir;
		using Process p = Process.Start(start);
		Task<string> err = p.StandardError.ReadToEndAsync();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return output + err.Result;
	}

	// The screens printed by "shot", in order.
	public static string[] Shots(string output) {
		return output.Split("-- screen at frame ").Skip(1).ToArray();
	}

	// The values printed by each "get PATH member" (or "find TEXT") line that starts so, in order.
	public static List<string> Values(string output, string line) {
		return output.Split('\n').Where(l => l.StartsWith(line + " = ")).Select(l => l.Substring(line.Length + 3).Trim()).ToList();
	}

	public static string Pref(string dataDir, string key) {
		string file = Path.Combine(dataDir, "PlayerPrefs.txt");
		if(!File.Exists(file))
			return null;
		string line = File.ReadAllLines(file).FirstOrDefault(l => l.StartsWith(key + "\t"));
		return line?.Substring(key.Length + 1);
	}
}
