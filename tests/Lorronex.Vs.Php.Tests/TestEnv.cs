using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lorronex.Vs.Php.Tests
{
  // Paths and child processes shared by the tests; .ci/run points MONO_REGISTRY_PATH and HOME at a
  // folder of the run's own before the runner starts.
  static class TestEnv
  {
    public static string BinDir = AppDomain.CurrentDomain.BaseDirectory;

    public static string NewDir()
    {
      string dir = Path.Combine(Path.GetTempPath(), "vsphp-test-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      return dir;
    }

    // Runs a built program under mono as its users start it, with MONO_IOMAP=all.
    public static int RunMono(string exe, params string[] args)
    {
      ProcessStartInfo psi = new ProcessStartInfo("mono");
      psi.Arguments = "\"" + Path.Combine(BinDir, exe) + "\"";
      foreach (string a in args)
        psi.Arguments += " \"" + a.Replace("\"", "\\\"") + "\"";
      psi.UseShellExecute = false;
      psi.EnvironmentVariables["MONO_IOMAP"] = "all";
      using (Process p = Process.Start(psi))
      {
        if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException(exe); }
        return p.ExitCode;
      }
    }

    // A browser stand-in: a script that writes its arguments, one a line, to args.txt beside it.
    public static string BrowserScript(string dir)
    {
      string script = Path.Combine(dir, "browser.sh");
      File.WriteAllText(script, "#!/bin/sh\nfor a in \"$@\"; do echo \"$a\"; done > \"$(dirname \"$0\")/args.txt\"\n");
      Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
      return script;
    }
  }
}
