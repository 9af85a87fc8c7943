using System;
using System.IO;
using System.Windows.Forms;
using EnvDTE;
using Lorronex.Vs.Php.RemoteServices;
using Lorronex.Vs.Php.Wizards;
using VsHost;
using Xunit;

namespace Lorronex.Vs.Php.Tests
{
  // ProjectFromRemoteServer through Execute with the IDE stand-in, over the local FTP server and PHP's
  // web server on the FTP root (.ci/run starts both).
  public class RemoteWizardTests
  {
    const string Http = "http://127.0.0.1:8766";

    // A remote site folder holding index.php, lib and tmp; its path from the FTP root.
    static string Site()
    {
      string name = "/rw-" + Guid.NewGuid().ToString("N").Substring(0, 8);
      string site = RemoteServerTests.FtpRoot + name;
      Directory.CreateDirectory(site + "/site/lib");
      Directory.CreateDirectory(site + "/site/tmp");
      File.WriteAllText(site + "/site/index.php", "<?php echo 'site';");
      System.Diagnostics.Process.Start("chown", "-R vsphp \"" + site + "\"").WaitForExit();
      return name;
    }

    static Ui Step(Ui ui, Action<NewProjectFromRemoteServerWizard> act)
    {
      return ui.Then<NewProjectFromRemoteServerWizard>(form => { act(form); Ui.Click(form, "nextButton"); });
    }


    static Ui Server(Ui ui, string server, string password)
    {
      return Step(ui, form =>
      {
        Ui.Set(form, "serverName", server);
        Ui.Find<ComboBox>(form, "serverType").SelectedIndex = 0;
        Ui.Set(form, "userName", "vsphp");
        Ui.Set(form, "password", password);
      });
    }

    static wizardResult Run(HostDte dte, string mode, string folder)
    {
      return Host.Run("ProjectFromRemoteServer", dte, Host.NewProjectContext(folder, "Web"), new object[] { mode });
    }

    [Fact]
    public void RemoteModeCreatesRemoteProject()
    {
      TestEnv.SeedInstallDir();
      string site = Site() + "/site";
      string modules = null, folders = null;
      HostDte dte = new HostDte();
      using (Ui ui = new Ui())
      {
        Step(ui, form => { });
        Server(ui, "127.0.0.1:2121", "vsphp-secret");
        Step(ui, form => { Ui.Set(form, "remotePath", site); Ui.Set(form, "rootUrl", Http + site); });
        Step(ui, form =>
        {
          ListView list = Ui.Find<ListView>(form, "phpModulesListView");
          foreach (ListViewItem item in list.Items)
            item.Checked = item.Text == "core" || item.Text == "date";
          modules = list.Items.Count + " " + list.Items[0].Text;
        });
        Step(ui, form =>
        {
          ListView list = Ui.Find<ListView>(form, "ignoreList");
          folders = list.Items[0].Text + "," + list.Items[1].Text;
          list.Items[1].Checked = false;
        });
        ui.Then<NewProjectFromRemoteServerWizard>(form => Ui.Click(form, "finishButton"));
        ui.ThenAnswer(DialogResult.Yes);
        Assert.Equal(wizardResult.wizardResultSuccess, Run(dte, "Remote", TestEnv.NewDir()));
        Assert.Equal(new[] { "The server has no PHP debugger module, so the project can not be debugged on it. Would you like to create the project anyway?" }, ui.Messages);
      }
      Assert.StartsWith("calendar", modules.Split(' ')[1]);
      Assert.Equal("lib,tmp", folders);
      Assert.False(File.Exists(RemoteServerTests.FtpRoot + site + "/__vsphp_info.php"));
      PhpProject project = dte.HostSolution.List[0].PhpProject;
      Assert.Equal("empty_remote_php5_3_project", project.Settings["Template"]);
      Assert.Equal("FTP", project.Settings["RemoteProtocol"]);
      Assert.Equal("127.0.0.1", project.Settings["RemoteServer"]);
      Assert.Equal("2121", project.Settings["RemotePort"]);
      Assert.Equal(site, project.Settings["RemoteDirectory"]);
      Assert.Equal(Http + site, project.Settings["RemoteRootUrl"]);
      Assert.Equal(new[] { "core", "date" }, project.References);
      Assert.Equal("tmp", File.ReadAllText(Path.Combine(project.Folder, ".vsphpignore")).Trim());
    }

    [Fact]
    public void RemoteModeWithoutDebugModuleAnsweredNo()
    {
      TestEnv.SeedInstallDir();
      string site = Site() + "/new";
      HostDte dte = new HostDte();
      using (Ui ui = new Ui())
      {
        Step(ui, form => { });
        Server(ui, "127.0.0.1:2121", "vsphp-secret");
        Step(ui, form => { Ui.Set(form, "remotePath", site); Ui.Set(form, "rootUrl", Http + site); });
        Step(ui, form => { });
        Step(ui, form => { });
        ui.Then<NewProjectFromRemoteServerWizard>(form => Ui.Click(form, "finishButton"));
        ui.ThenAnswer(DialogResult.No).ThenAnswer(DialogResult.OK);
        Assert.Equal(wizardResult.wizardResultFailure, Run(dte, "Remote", TestEnv.NewDir()));
        Assert.Contains("Missing debug module on server", ui.Messages[1]);
      }
      Assert.True(Directory.Exists(RemoteServerTests.FtpRoot + site));
      Assert.Empty(dte.HostSolution.List);
      Assert.False(Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lorronex.Software_Corp/vsphp_webcache/ftp_127.0.0.1_2121_" + site.Replace('/', '_'))));
    }

    [Fact]
    public void ImportModeDownloadsAndCreatesProject()
    {
      TestEnv.SeedInstallDir();
      string site = Site() + "/site";
      string folder = TestEnv.NewDir();
      HostDte dte = new HostDte();
      using (Ui ui = new Ui())
      {
        Step(ui, form => { });
        Server(ui, "127.0.0.1:2121", "vsphp-secret");
        Step(ui, form => Ui.Set(form, "remotePath", site));
        Step(ui, form => Ui.Find<ComboBox>(form, "platformList").SelectedIndex = 1);
        ui.Then<NewProjectFromRemoteServerWizard>(form => Ui.Click(form, "finishButton"));
        Assert.Equal(wizardResult.wizardResultSuccess, Run(dte, "Import", folder));
      }
      Assert.Equal("<?php echo 'site';", File.ReadAllText(Path.Combine(folder, "index.php")));
      Assert.True(Directory.Exists(Path.Combine(folder, "lib")));
      PhpProject project = new PhpProject(Path.Combine(folder, "Web.phpproj"), null);
      Assert.Equal("empty_php5_2_project", project.Settings["Template"]);
      Assert.Equal("ProjectType_Local", project.Settings["ProjectType"]);
      Assert.Equal("index.php", project.Settings["StartPage"]);
      Assert.Equal(new[] { Path.Combine(folder, "index.php") }, dte.Opened);
    }

    [Fact]
    public void PageChecksKeepTheDialogOnItsPage()
    {
      TestEnv.SeedInstallDir();
      string site = Site();
      string[] pages = new string[5];
      using (Ui ui = new Ui())
      {
        Step(ui, form => { });
        Server(ui, "", "vsphp-secret").ThenAnswer(DialogResult.OK);
        Server(ui, "127.0.0.1:2121", "wrong");
        ui.Then<CredentialsDialog>(dialog =>
        {
          Ui.Set(dialog, "userName", "vsphp");
          Ui.Set(dialog, "password", "vsphp-secret");
          Ui.Click(dialog, "okButton");
        });
        Step(ui, form => { pages[0] = Ui.Page(form, "wizardControl"); Ui.Set(form, "remotePath", "relative/path"); }).ThenAnswer(DialogResult.OK);
        Step(ui, form => { pages[1] = Ui.Page(form, "wizardControl"); Ui.Set(form, "remotePath", site + "/missing/child"); }).ThenAnswer(DialogResult.OK);
        Step(ui, form => { pages[2] = Ui.Page(form, "wizardControl"); Ui.Set(form, "remotePath", site + "/site"); Ui.Set(form, "rootUrl", "not a url"); }).ThenAnswer(DialogResult.OK);
        ui.Then<NewProjectFromRemoteServerWizard>(form => { pages[3] = Ui.Page(form, "wizardControl"); Ui.Click(form, "cancelButton"); });
        Assert.Equal(wizardResult.wizardResultCancel, Run(new HostDte(), "Remote", TestEnv.NewDir()));
        Assert.Equal(4, ui.Messages.Count);
        Assert.Equal("Please enter the server name.", ui.Messages[0]);
        Assert.Equal("The remote path relative/path is not an absolute path.", ui.Messages[1]);
        Assert.Contains(site + "/missing/child", ui.Messages[2]);
        Assert.Contains("URI", ui.Messages[3]);
      }
      Assert.Equal(new[] { "projectLocationPage", "projectLocationPage", "projectLocationPage", "projectLocationPage", null }, pages);
    }

  }
}
