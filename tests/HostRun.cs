using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the host (example/) in its own process, as the README starts it, with a
/// data folder of its own that lives as long as this object.
/// </summary>
public sealed class HostRun : IDisposable
{
	public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "wordsearch-test-" + Guid.NewGuid().ToString("N"));
	public readonly Dictionary<string, string> Environment = new Dictionary<string, string>();

	public HostRun()
	{
		Directory.CreateDirectory(DataFolder);
	}

	/// <summary>
	/// Starts the game, plays the commands and quits; returns all it printed.
	/// </summary>
	public string Play(params string[] commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"));
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.UseShellExecute = false;
		start.Environment["WORDSEARCH_DATA"] = DataFolder;
		foreach (KeyValuePair<string, string> pair in Environment)
			start.Environment[pair.Key] = pair.Value;
		using (Process process = Process.Start(start))
		{
			foreach (string command in commands)
				process.StandardInput.WriteLine(command);
			process.StandardInput.Close();
			System.Threading.Tasks.Task<string> reading = process.StandardOutput.ReadToEndAsync();
			if (!process.WaitForExit(120000))
			{
				process.Kill();
				Assert.Fail("the game did not quit within two minutes");
			}
			string output = reading.Result;
			Assert.DoesNotContain("[error]", output);
			return output;
		}
	}

	/// <summary>
	/// The player's stored PlayerPrefs (ints, floats and strings).
	/// </summary>
	public JsonNode Prefs
	{
		get { return JsonNode.Parse(File.ReadAllText(Path.Combine(DataFolder, "PlayerPrefs.json"))); }
	}

	/// <summary>
	/// Writes stored PlayerPrefs before a start; values are ints, floats or strings by their type.
	/// </summary>
	public void SetPrefs(params (string key, object value)[] values)
	{
		JsonObject store = new JsonObject { ["ints"] = new JsonObject(), ["floats"] = new JsonObject(), ["strings"] = new JsonObject() };
		foreach ((string key, object value) in values)
			store[value is int ? "ints" : value is float ? "floats" : "strings"][key] = JsonValue.Create(value);
		File.WriteAllText(Path.Combine(DataFolder, "PlayerPrefs.json"), store.ToJsonString());
	}

	/// <summary>
	/// What the last show printed, up to the next command.
	/// </summary>
	public static string LastShow(string output)
	{
		string shown = output.Substring(output.LastIndexOf("> show", StringComparison.Ordinal));
		int next = shown.IndexOf("\n> ", 1, StringComparison.Ordinal);
		return next < 0 ? shown : shown.Substring(0, next);
	}

	/// <summary>
	/// The drag that finds each keyword of a shown board (found or not), in keyword order, read
	/// forwards along any of the 8 directions.
	/// </summary>
	public static string[] Solve(string show)
	{
		string[] lines = show.Split('\n').Select(line => line.TrimEnd('\r')).ToArray();
		int boardAt = Array.IndexOf(lines, "board:");
		char[][] rows = lines.Skip(boardAt + 2).Take(8).Select(line => line.Substring(5).Replace(" ", "").ToUpper().ToCharArray()).ToArray();
		List<string> drags = new List<string>();
		foreach (string line in lines.SkipWhile(line => !line.StartsWith("keywords")).Skip(1).TakeWhile(line => line.StartsWith("  ")))
		{
			string word = line.Substring(line.IndexOf(']') + 2);
			drags.Add(Find(rows, word));
		}
		return drags.ToArray();
	}

	private static string Find(char[][] rows, string word)
	{
		for (int row = 0; row < 8; row++)
			for (int column = 0; column < 8; column++)
				for (int dx = -1; dx <= 1; dx++)
					for (int dy = -1; dy <= 1; dy++)
					{
						int endColumn = column + dx * (word.Length - 1), endRow = row + dy * (word.Length - 1);
						if ((dx != 0 || dy != 0) && endColumn >= 0 && endColumn < 8 && endRow >= 0 && endRow < 8 &&
							Enumerable.Range(0, word.Length).All(i => rows[row + dy * i][column + dx * i] == word[i]))
							return string.Format("drag {0} {1} {2} {3}", column, row, endColumn, endRow);
					}
		throw new InvalidOperationException(word + " is not on the board");
	}

	public void Dispose()
	{
		Directory.Delete(DataFolder, true);
	}
}
