using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;

/// <summary>
/// Runs the player as a user does: typed commands on standard input and a PlayerPrefs file of its
/// own, fresh or prepared; keeps what it printed and what it saved.
/// </summary>
public sealed class PlayerRun
{
    public readonly string Output;
    public readonly string PrefsFile;

    PlayerRun(string output, string prefsFile)
    {
        Output = output;
        PrefsFile = prefsFile;
    }

    /// <summary>
    /// prefs is the JSON of a prepared PlayerPrefs file, or null for a new game.
    /// </summary>
    public static PlayerRun Start(string commands, string prefs = null, string prefsFile = null)
    {
        prefsFile ??= Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        if (prefs != null)
        {
            File.WriteAllText(prefsFile, prefs);
        }
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = Path.GetTempPath()
        };
        info.Environment["PLAYERPREFS"] = prefsFile;
        using Process process = Process.Start(info);
        process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return new PlayerRun(output, prefsFile);
    }

    public JsonElement Pref(string key)
    {
        return JsonDocument.Parse(File.ReadAllText(PrefsFile)).RootElement.GetProperty(key);
    }

    /// <summary>
    /// The output from the n-th echo of that command on (0 is the first).
    /// </summary>
    public string After(string command, int n = 0)
    {
        int at = -1;
        for (int i = 0; i <= n; i++)
        {
            at = Output.IndexOf("> " + command + "\n", at + 1, StringComparison.Ordinal);
        }
        return Output.Substring(at);
    }

    /// <summary>
    /// What the n-th "show" printed.
    /// </summary>
    public string Shown(int n = 0)
    {
        string rest = After("show", n).Substring(7);
        int end = rest.IndexOf("\n> ", StringComparison.Ordinal);
        return end < 0 ? rest : rest.Substring(0, end + 1);
    }

    public static int Count(string text, string pattern)
    {
        return Regex.Matches(text, Regex.Escape(pattern)).Count;
    }
}
