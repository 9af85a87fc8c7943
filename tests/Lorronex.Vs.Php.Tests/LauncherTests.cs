using System.IO;
using Microsoft.Win32;
using Xunit;

namespace Lorronex.Vs.Php.Tests
{
  public class LauncherTests
  {
    const string Exe = "Lorronex.Vs.Php.BrowserLauncher.exe";

    static string[] Launch(string browserCommand, bool fromRegistry, string dir)
    {
      if (fromRegistry)
      {
        using (RegistryKey k = Registry.ClassesRoot.CreateSubKey(@"http\shell\open\command"))
        {
          k.SetValue(null, browserCommand);
          k.Flush();
        }
        TestEnv.RunMono(Exe, "http://127.0.0.1/index.php");
      }
      else
      {
        TestEnv.RunMono(Exe, "http://127.0.0.1/index.php", browserCommand);
      }
      return File.ReadAllLines(Path.Combine(dir, "args.txt"));
    }

    [Fact]
    public void QuotedPathWithSpaceAndPlaceholder()
    {
      string dir = Path.Combine(TestEnv.NewDir(), "My Browser");
      Directory.CreateDirectory(dir);
      string script = TestEnv.BrowserScript(dir);
      string[] args = Launch("\"" + script + "\" -new %1", false, dir);
      Assert.Equal(new[] { "-new", "http://127.0.0.1/index.php" }, args);
    }

    [Fact]
    public void PlainCommandGetsAddressAppended()
    {
      string dir = TestEnv.NewDir();
      string script = TestEnv.BrowserScript(dir);
      string[] args = Launch(script + " --private", false, dir);
      Assert.Equal(new[] { "--private", "http://127.0.0.1/index.php" }, args);
    }

    [Fact]
    public void OneArgumentUsesRegistryHttpHandler()
    {
      string dir = TestEnv.NewDir();
      string script = TestEnv.BrowserScript(dir);
      string[] args = Launch("\"" + script + "\" \"%1\"", true, dir);
      Assert.Equal(new[] { "http://127.0.0.1/index.php" }, args);
    }

    [Fact]
    public void BrowserWithoutExtensionEndsWithoutErrorBox()
    {
      string dir = TestEnv.NewDir();
      string browser = Path.Combine(dir, "browser");
      File.Move(TestEnv.BrowserScript(dir), browser);
      Assert.Equal(new[] { "http://127.0.0.1/index.php" }, Launch(browser, false, dir));
    }
  }
}
