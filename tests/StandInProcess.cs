using System.Diagnostics;
using System.Text.RegularExpressions;

/// <summary>
/// Starts the stand-in device (stubs/OcaDevice) as its own process on a free port of 127.0.0.1, and stops it.
/// </summary>
public sealed class StandInProcess : IDisposable
{
    public static readonly string RepoRoot = FindRepoRoot();
    static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name;

    readonly Process process;
    public int Port { get; }

    public StandInProcess(params string[] args)
    {
        var start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        // For a Debug run this resolves to
        // RepoRoot/stubs/OcaDevice/bin/Debug/net10.0/OcaDevice.dll.
        start.ArgumentList.Add(Built("stubs", "OcaDevice", "OcaDevice.dll"));
        // "--port 0" comes before the caller's arguments.
        foreach (var arg in new[] { "--port", "0" }.Concat(args))
            start.ArgumentList.Add(arg);
        process = Process.Start(start)!;
        string line;
        // Output lines before the ready line are skipped; the constructor returns as soon as the
        // port is found.
        while ((line = process.StandardOutput.ReadLine()) != null)
        {
            var ready = Regex.Match(line, @"listening on 127\.0\.0\.1:(\d+)");
            if (ready.Success)
            {
                Port = int.Parse(ready.Groups[1].Value);
                return;
            }
        }
        // Standard output ended without a ready line.
        throw new InvalidOperationException("The stand-in device did not start.");
    }

    public static string RunToEnd(string dll, string input, TimeSpan limit)
    {
        var start = new ProcessStartInfo("dotnet", dll) { RedirectStandardInput = true, RedirectStandardOutput = true };
        using var process = Process.Start(start)!;
        // Reading starts before any input is written, so a child that fills its output pipe cannot
        // block while this side waits to write.
        var output = process.StandardOutput.ReadToEndAsync();
        process.StandardInput.Write(input);
        // Closing standard input marks the end of the input for the child.
        process.StandardInput.Close();
        if (!process.WaitForExit(limit))
            process.Kill(true);
        // Result waits until standard output closes, which happens on exit or after the kill.
        return output.Result;
    }

    public static string Built(params string[] path) =>
        Path.Combine(new[] { RepoRoot }.Concat(path.Take(path.Length - 1)).Concat(new[] { "bin", Configuration, "net10.0", path[^1] }).ToArray());

    static string FindRepoRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        // Walks up from the base directory until a directory holds AES70.slnx; if none does,
        // Parent becomes null at the root and the next step throws.
        while (!File.Exists(Path.Combine(dir.FullName, "AES70.slnx")))
            dir = dir.Parent!;
        return dir.FullName;
    }

    public void Dispose()
    {
        process.StandardInput.Close();
        if (!process.WaitForExit(5000))
            process.Kill(true);
        process.Dispose();
    }
}
