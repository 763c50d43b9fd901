// Plays the example as a player would: a fresh launch of the host process per call, commands on its
// standard input, and what it printed back.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

public static class Play
{
    // A fresh saved-data file for one player.
    public static string NewSave() => Path.Combine(Path.GetTempPath(), "save-" + Guid.NewGuid().ToString("N") + ".txt");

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
