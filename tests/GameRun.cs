using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// One run of the built example as a player makes it: its own process in a fresh working folder,
/// commands on standard input (';' between them), then what it printed and the saved preferences.
/// </summary>
public class GameRun
{
	public readonly string Output;
	public readonly string Prefs;
	readonly string[] shows;

	public GameRun(string commands, string prefs = "")
	{
		string folder = Directory.CreateTempSubdirectory("game").FullName;
		File.WriteAllText(Path.Combine(folder, "playerprefs.txt"), prefs.Replace(';', '\n'));
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Example.dll"))
		{
			WorkingDirectory = folder,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		};
		using(Process process = Process.Start(start))
		{
			process.StandardInput.Write(commands.Replace(';', '\n'));
			process.StandardInput.Close();
			Output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
		}
		Prefs = File.ReadAllText(Path.Combine(folder, "playerprefs.txt"));
		Directory.Delete(folder, true);
		shows = ("\n" + Output).Split("\nscene ").Skip(1).ToArray();
		Assert.DoesNotContain("Exception", Output);
	}

	/// <summary>What the n-th show printed, from its scene's name on.</summary>
	public string Show(int n)
	{
		return shows[n];
	}

	/// <summary>The line of that object, or of its first spawned copy, in the n-th show; null if none.</summary>
	public string Line(int n, string name)
	{
		return shows[n].Split('\n').FirstOrDefault(l => l.StartsWith(name + " (") || l.StartsWith(name + "(Clone) ("));
	}

	public int Count(int n, string prefix)
	{
		return shows[n].Split('\n').Count(l => l.StartsWith(prefix));
	}

	public string Text(int n, string name)
	{
		return Regex.Match(Line(n, name) ?? "", "text \"(.*?)\"").Groups[1].Value;
	}

	public int Score(int n)
	{
		return int.Parse(Text(n, "Score"));
	}

	public float X(int n, string name)
	{
		return Number(n, name, 1);
	}

	public float Y(int n, string name)
	{
		return Number(n, name, 2);
	}

	float Number(int n, string name, int group)
	{
		Match position = Regex.Match(Line(n, name), @"\((-?[\d.]+), (-?[\d.]+)\)");
		return float.Parse(position.Groups[group].Value, CultureInfo.InvariantCulture);
	}
}
