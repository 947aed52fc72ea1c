/*
 * The host's updater that NugetUpdater.Update writes out as Updater.exe and starts with: the id of
 * the process to wait for (0: none), the unpacked package folder, the destination folder, and the
 * program to restart (empty: none). It copies the unpacked files into the destination.
 */
using System;
using System.Diagnostics;
using System.IO;

static class Updater
{
    static void Main(string[] args)
    {
        var processId = int.Parse(args[0]);
        if (processId != 0)
            Process.GetProcessById(processId).WaitForExit();
        var source = Path.GetFullPath(args[1]);
        foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            var target = Path.Combine(args[2], file.Substring(source.Length).TrimStart('/'));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target, true);
        }
        if (args.Length > 3 && args[3] != "")
            Process.Start("mono", "\"" + args[3] + "\"");
    }
}
