using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lorronex.Vs.Php.Tests
{
  // Paths and child processes shared by the tests; .ci/run points MONO_REGISTRY_PATH and HOME at a
  // folder of the run's own before the runner starts.
  static class TestEnv
  {
    public static string BinDir = AppDomain.CurrentDomain.BaseDirectory;
    public static string Repo = Path.GetFullPath(Path.Combine(BinDir, "../../../../.."));

    // Points the product's InstallDir at the wizards' folder, which holds ProjectTemplates.
    public static void SeedInstallDir()
    {
      using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Lorronex.Software\VS.Php\V2.4\2008"))
        k.SetValue("InstallDir", Path.Combine(Repo, "005_LorronexVsPhpWizards") + "/");
    }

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

  /// <summary>
  /// Answers the windows a call opens, in order: a WinForms timer on the test's thread ticks inside
  /// their modal loops and hands the newest open form to the next step until that step returns true.
  /// </summary>
  class Ui : IDisposable
  {
    private readonly Timer timer = new Timer();
    private readonly Queue<Func<Form, bool>> steps;
    public readonly List<string> Messages = new List<string>();

    public Ui()
    {
      this.steps = new Queue<Func<Form, bool>>();
      timer.Interval = 100;
      timer.Tick += delegate
      {
        Form[] forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray();
        if (forms.Length > 0 && this.steps.Count > 0 && this.steps.Peek()(forms[forms.Length - 1]))
          this.steps.Dequeue();
      };
      timer.Start();
    }

    public int Pending { get { return steps.Count; } }

    public Ui Then(Func<Form, bool> step)
    {
      steps.Enqueue(step);
      return this;
    }

    public Ui ThenAnswer(DialogResult answer)
    {
      return Then(Answer(answer));
    }

    /// <summary>A message box: its text is recorded and it closes with the given answer.</summary>
    public Func<Form, bool> Answer(DialogResult answer)
    {
      return form =>
      {
        if (form.GetType().Name != "MessageBoxForm")
          return false;
        Messages.Add((string)form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form));
        form.DialogResult = answer;
        return true;
      };
    }

    public void Dispose()
    {
      timer.Dispose();
    }
  }
}
