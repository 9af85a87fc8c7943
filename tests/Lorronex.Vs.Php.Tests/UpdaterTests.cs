using System;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using Lorronex.Vs.Php.Updater;
using Microsoft.Win32;
using Xunit;

namespace Lorronex.Vs.Php.Tests
{
  // Uses the stand-in update server that .ci/run starts on 127.0.0.1:8765 (stubs/update).
  public class UpdaterTests
  {
    const string Feed = "http://127.0.0.1:8765/feed.xml";

    static RegistryKey Seed(string url, string version, string check, string lastCheck)
    {
      Registry.LocalMachine.DeleteSubKeyTree(Lorronex.Vs.Php.Updater.Updater.RegPath, false);
      RegistryKey k = Registry.LocalMachine.CreateSubKey(Lorronex.Vs.Php.Updater.Updater.RegPath);
      if (url != null) k.SetValue("CheckUrl", url);
      k.SetValue("Version", version);
      k.SetValue("CheckNewVersion", check);
      k.SetValue("LastTimeCheck", lastCheck);
      k.Flush();
      return k;
    }

    static string Text(string name)
    {
      return new ResourceManager("Lorronex.Vs.Php.Updater.Properties.Resources", typeof(UpdateManager).Assembly).GetString(name);
    }

    [Fact]
    public void DownloadProductInfoReadsServedFeed()
    {
      Seed(Feed, "2.4.0", "1", "2000-01-01");
      UpdateInfo info = new UpdateManager().DownloadProductInfo(null);
      Assert.Equal("PHP Tools", info.ProductName);
      Assert.Equal("2.5.0", info.Version);
      Assert.Equal(new DateTime(2026, 11, 20), info.Released);
      Assert.Equal("http://127.0.0.1:8765/php-tools-setup.msi", info.DownloadUrl);
    }

    [Fact]
    public void CheckIfVersionNewBothWays()
    {
      Seed(Feed, "2.4.0", "1", "2000-01-01");
      UpdateInfo info = new UpdateInfo();
      info.Version = "2.5.0";
      Assert.True(new UpdateManager().CheckIfVersionNew(info));
      Seed(Feed, "2.5.0", "1", "2000-01-01");
      Assert.False(new UpdateManager().CheckIfVersionNew(info));
      Seed(Feed, "2.9.0", "1", "2000-01-01");
      info.Version = "2.10.0";
      Assert.True(new UpdateManager().CheckIfVersionNew(info));
    }

    [Fact]
    public void DownloadDialogSavesTheFileFromTheFormsThread()
    {
      string file = Path.Combine(TestEnv.NewDir(), "setup.msi");
      Control.CheckForIllegalCrossThreadCalls = true;
      try
      {
        using (Ui ui = new Ui())
        using (DownloadDialog dd = new DownloadDialog("http://127.0.0.1:8765/php-tools-setup.msi", file))
        {
          Assert.Equal(DialogResult.OK, dd.ShowDialog());
        }
      }
      finally
      {
        Control.CheckForIllegalCrossThreadCalls = false;
      }
      Assert.Equal(File.ReadAllBytes(Path.Combine(TestEnv.Repo, "stubs/update/php-tools-setup.msi")), File.ReadAllBytes(file));
    }

    [Fact]
    public void HasCheckLast24HrsBothWays()
    {
      Seed(Feed, "2.4.0", "1", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
      Assert.True(new UpdateManager().HasCheckLast24Hrs());
      Seed(Feed, "2.4.0", "1", DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd"));
      Assert.False(new UpdateManager().HasCheckLast24Hrs());
    }

    [Fact]
    public void ErrorMessages()
    {
      Registry.LocalMachine.DeleteSubKeyTree(Lorronex.Vs.Php.Updater.Updater.RegPath, false);
      Exception e = Assert.Throws<Exception>(() => new UpdateManager().DownloadProductInfo(null));
      Assert.Equal(Text("URL_NOT_IN_CONFIG"), e.Message);

      Seed("http://127.0.0.1:8765/download.html", "2.4.0", "1", "2000-01-01");
      e = Assert.Throws<Exception>(() => new UpdateManager().DownloadProductInfo(null));
      Assert.Equal(Text("FAIL_TO_CHECK_FOR_UPDATE"), e.Message);
    }

    [Fact]
    public void ScheduledRunWithPreferenceOffShowsNothing()
    {
      Seed(Feed, "2.4.0", "0", "2000-01-01");
      Assert.Equal(0, TestEnv.RunMono("Lorronex.Vs.Php.Updater.exe"));
    }
  }
}
