// Plays the example as a player would: a fresh launch of the host process per call, commands on its
// standard input, and what it printed back.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

public static class Play
{
    // A fresh saved-data file for one player.
    public static string NewSave() =>
        Path.Combine(Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "saves")).FullName, Guid.NewGuid().ToString("N") + ".txt");

    // A player who agreed and created a company (the sign-in panel is open, not yet claimed).
    public static string NewPlayer(string company = "顺风客运", string more = "")
    {
        string save = NewSave();
        Run(save, "click Agree;wait 2;type cmpNameInput " + company + ";type playerNameInput 老王;click CreateCMP;click enterGame;" + more);
        return save;
    }

    // From the main menu into the map's first level, in normal mode (with SEED 1 it is a star level).
    public const string Map = "click type1;wait 1;click load_1;click nomalLeve;wait 2;";

    public static string Run(string save, string commands, params (string key, string value)[] env)
    {
        var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
        };
        psi.Environment["PREFS_FILE"] = save;
        psi.Environment["SEED"] = "1";
        psi.Environment.Remove("CONFIG_HOST");
        foreach (var (k, v) in env) psi.Environment[k] = v;
        using var p = Process.Start(psi);
        var err = p.StandardError.ReadToEndAsync();
        p.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
        p.StandardInput.Close();
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output + err.Result;
    }
}
