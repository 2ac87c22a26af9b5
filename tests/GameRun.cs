using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using Newtonsoft.Json.Linq;
using Xunit;

// The engine stand-in and the game's singletons are static: one game runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as a player does: a fresh start on its own PlayerPrefs file, then the commands
/// of standard input; returns what the program printed.
/// </summary>
public sealed class GameRun : IDisposable
{
    public readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "oneline-test-" + Guid.NewGuid().ToString("N") + ".json");

    public string Play(params string[] commands)
    {
        var output = new StringWriter();
        GameHost.Run(new StringReader(string.Join("\n", commands)), output, PrefsPath);
        var text = output.ToString();
        Assert.DoesNotMatch(new Regex("^(ERROR|EXCEPTION)", RegexOptions.Multiline), text);
        return text;
    }

    /// <summary>The saved PlayerPrefs as the file holds them.</summary>
    public JObject Prefs => File.Exists(PrefsPath) ? JObject.Parse(File.ReadAllText(PrefsPath)) : new JObject();

    /// <summary>Writes PlayerPrefs before a start, as an earlier session would have left them.</summary>
    public void Save(JObject prefs)
    {
        File.WriteAllText(PrefsPath, prefs.ToString());
    }

    /// <summary>The lines of the last `show` in the output.</summary>
    public static List<string> LastShow(string output)
    {
        var lines = output.Split('\n').Select(x => x.TrimEnd('\r')).ToList();
        var start = lines.FindLastIndex(x => x == "> show");
        return lines.Skip(start + 1).TakeWhile(x => !x.StartsWith("> ")).ToList();
    }

    /// <summary>The lines of the k-th `show` (from 0) in the output.</summary>
    public static List<string> Show(string output, int k)
    {
        return output.Replace("\r", "").Split("> show\n")[k + 1].Split('\n').TakeWhile(x => !x.StartsWith("> ")).ToList();
    }

    /// <summary>From the play screen of a start back to the menu screen.</summary>
    public static readonly string[] ToMenu = {"wait 8", "click BtnBack", "wait 2", "click BtnBack", "wait 2", "click BtnBack", "wait 2"};

    /// <summary>The screen positions of the vertices in the last `show`, in their order.</summary>
    public static List<string> Vertices(string output)
    {
        return LastShow(output).Select(x => Regex.Match(x, @"^vertex: .* at \((\d+), (\d+)\)"))
            .Where(m => m.Success).Select(m => m.Groups[1].Value + " " + m.Groups[2].Value).ToList();
    }

    public void Dispose()
    {
        File.Delete(PrefsPath);
    }
}
