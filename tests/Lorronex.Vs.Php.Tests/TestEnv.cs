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
        k.SetValue("InstallDir", Path.Combine(Repo, "Lorronex.Vs.Php.Wizards") + "/");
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
  /// their modal loops; when the newest open form is the one the next step waits for, the step is taken
  /// off the queue and acts on it. Clicks are posted, so a window they open is answered by a later step.
  /// </summary>
  class Ui : IDisposable
  {
    private readonly Timer timer = new Timer();
    private readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> steps = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
    public readonly List<string> Messages = new List<string>();

    public Ui()
    {
      System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
      timer.Interval = 100;
      timer.Tick += delegate
      {
        Form[] forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray();
        // A step that never comes would leave the call waiting: after a minute every window closes.
        if (clock.Elapsed.TotalSeconds > 60)
        {
          foreach (Form form in forms)
            form.Close();
          return;
        }
        if (forms.Length > 0 && steps.Count > 0 && steps.Peek().Key(forms[forms.Length - 1]))
          steps.Dequeue().Value(forms[forms.Length - 1]);
      };
      timer.Start();
    }

    public int Pending { get { return steps.Count; } }

    /// <summary>Acts on the next form of type T.</summary>
    public Ui Then<T>(Action<T> act) where T : Form
    {
      steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T, f => act((T)f)));
      return this;
    }

    /// <summary>The next message box: its text is recorded and it closes with the given answer.</summary>
    public Ui ThenAnswer(DialogResult answer)
    {
      steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f.GetType().Name == "MessageBoxForm", form =>
      {
        Messages.Add((string)form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form));
        form.DialogResult = answer;
      }));
      return this;
    }

    public static T Find<T>(Control parent, string name) where T : Control
    {
      return (T)parent.Controls.Find(name, true)[0];
    }

    public static void Set(Control parent, string box, string text)
    {
      Find<TextBox>(parent, box).Text = text;
    }

    /// <summary>The name of the page a wizard control shows.</summary>
    public static string Page(Control parent, string wizard)
    {
      return Find<Divelements.WizardFramework.Wizard>(parent, wizard).SelectedPage.Name;
    }

    public static void Click(Control parent, string button)
    {
      Button target = Find<Button>(parent, button);
      parent.BeginInvoke(new MethodInvoker(target.PerformClick));
    }

    public void Dispose()
    {
      timer.Dispose();
    }
  }
}
