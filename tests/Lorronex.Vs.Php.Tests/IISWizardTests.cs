using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EnvDTE;
using Lorronex.Vs.Php.Wizards;
using Microsoft.Win32;
using VsHost;
using Xunit;

namespace Lorronex.Vs.Php.Tests
{
  // The IIS dialog on a copy of the IIS stand-in, with the IDE stand-in as the application.
  public class IISWizardTests
  {
    static string Setup()
    {
      TestEnv.SeedInstallDir();
      Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\InetStp").SetValue("MajorVersion", 7);
      return IIS7ManagerTests.CopyIIS();
    }

    static Ui Step(Ui ui, Action<IISProjectConfigurationWizard> act, string button)
    {
      return ui.Then<IISProjectConfigurationWizard>(form => { act(form); Ui.Click(form, button); });
    }

    // Basic mode: introduction, summary (Next applies the settings), finish.
    static Ui Basic(Ui ui)
    {
      Step(ui, form => { }, "nextButton");
      Step(ui, form => { }, "nextButton");
      return Step(ui, form => { }, "finishButton");
    }

    static int Elevated(params string[] args)
    {
      MethodInfo main = Assembly.LoadFrom(Path.Combine(TestEnv.BinDir, "vsphp-elevated.exe")).GetType("Lorronex.Vs.Php.Wizards.Elevated").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
      return (int)main.Invoke(null, new object[] { args });
    }

    [Fact]
    public void ElevatedProgramOutputAndExitCodes()
    {
      string windows = Setup();
      string project = TestEnv.NewDir();
      string output = Path.Combine(TestEnv.NewDir(), "out.txt");
      string[] args = { "Lorronex.Vs.Php.Wizards.IISProjectConfigurationWizard", "Blog", project, project, "PHP 5.3", output };
      using (Ui ui = new Ui())
      {
        ui.ThenAnswer(DialogResult.Yes);
        Basic(ui);
        Assert.Equal(0, Elevated(args));
        Assert.Equal(new[] { TestEnv.Repo + "/Lorronex.Vs.Php.Wizards/PHP 5.3\\php.ini", "http://127.0.0.1:8080/Blog", "1", "Blog" }, File.ReadAllLines(output));
        Assert.True(File.Exists(Path.Combine(windows, "system32/iisreset.log")));
        Assert.Contains("PHP 5.2\\php-cgi.exe", File.ReadAllText(Path.Combine(windows, "system32/inetsrv/config/applicationHost.config")));

        Step(ui, form => { }, "cancelButton");
        Assert.Equal(1, Elevated(args));
      }
      Setup();
      using (Ui ui = new Ui().ThenAnswer(DialogResult.No))
        Assert.Equal(2, Elevated(args));
    }

    [Fact]
    public void IISProjectWizard()
    {
      string windows = Setup();
      string folder = Path.Combine(TestEnv.NewDir(), "Shop");
      HostDte dte = new HostDte();
      using (Ui ui = Basic(new Ui()))
        Assert.Equal(wizardResult.wizardResultSuccess, Host.Run("SimpleProjectWizard", dte, Host.NewProjectContext(folder, "Shop"), new object[] { "PHP 5.3", "ProjectType_IIS", "WebSite", "index.php" }));
      PhpProject project = new PhpProject(Path.Combine(folder, "Shop.phpproj"), null);
      Assert.Equal("empty_iis_project", project.Settings["Template"]);
      Assert.Equal("PHP_DEBUG_SCRIPT", project.Settings["DebugMode"]);
      Assert.Equal("http://127.0.0.1:8080/Shop", project.Settings["IISRootUrl"]);
      Assert.Contains("web.config", project.Files);
      Assert.Contains("FastCgiModule", File.ReadAllText(Path.Combine(folder, "web.config")));
      Assert.Contains("physicalPath=\"" + folder + "\"", File.ReadAllText(Path.Combine(windows, "system32/inetsrv/config/applicationHost.config")));

      Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\InetStp");
      using (Ui ui = new Ui().ThenAnswer(DialogResult.OK))
      {
        Assert.Equal(wizardResult.wizardResultFailure, Host.Run("SimpleProjectWizard", new HostDte(), Host.NewProjectContext(Path.Combine(TestEnv.NewDir(), "Other"), "Other"), new object[] { "PHP 5.3", "ProjectType_IIS", "WebSite", "index.php" }));
        Assert.Equal("IIS 7 or later is not installed, or no web sites are available.", ui.Messages[0]);
      }
    }

    [Fact]
    public void VirtualDirectoryChecks()
    {
      Setup();
      string taken = TestEnv.NewDir();
      new Lorronex.Vs.Php.Utils.IIS.IIS7Manager("/opt/").ConfigureWeb(1, "taken", taken, "php-cgi");
      string project = TestEnv.NewDir();
      string page = null, stripped = null;
      IISProjectConfigurationWizard wizard = new IISProjectConfigurationWizard("Blog", project, project, "PHP 5.3");
      using (Ui ui = new Ui())
      {
        Step(ui, form => Ui.Find<CheckBox>(form, "advancedConfiguration").Checked = true, "nextButton");
        Step(ui, form => { }, "nextButton");
        Step(ui, form => Ui.Find<TextBox>(form, "vdirName").Text = "", "nextButton");
        ui.ThenAnswer(DialogResult.OK);
        Step(ui, form => Ui.Find<TextBox>(form, "vdirName").Text = "/blog", "nextButton");
        ui.ThenAnswer(DialogResult.OK);
        Step(ui, form => { stripped = Ui.Find<TextBox>(form, "vdirName").Text; Ui.Find<TextBox>(form, "vdirName").Text = "taken"; }, "nextButton");
        ui.ThenAnswer(DialogResult.OK);
        Step(ui, form => page = Ui.Page(form, "wizard"), "cancelButton");
        Assert.Equal(DialogResult.Cancel, wizard.ShowDialog());
        Assert.Equal(3, ui.Messages.Count);
        Assert.Contains("enter the name", ui.Messages[0]);
        Assert.Contains("can not start with /", ui.Messages[1]);
        Assert.Contains("taken is already in use", ui.Messages[2]);
      }
      Assert.Equal("blog", stripped);
      Assert.Equal("virtualDirectoryPage", page);
    }

    [Fact]
    public void SiteWithoutDirectoriesCreatesOne()
    {
      string windows = Setup();
      string project = TestEnv.NewDir();
      string root = Directory.CreateDirectory(Path.Combine(project, "www")).FullName;
      new Lorronex.Vs.Php.Utils.IIS.IIS7Manager("/opt/").ConfigureWeb(1, "Blog", root, "php-cgi");
      bool create = false, editable = false, reuseShown = false;
      string summary = null;
      IISProjectConfigurationWizard wizard = new IISProjectConfigurationWizard("Blog", project, root, "PHP 5.3");
      using (Ui ui = new Ui())
      {
        Step(ui, form => Ui.Find<CheckBox>(form, "advancedConfiguration").Checked = true, "nextButton");
        Step(ui, form => Ui.Find<ListBox>(form, "virtualHostList").SelectedValue = 2L, "nextButton");
        Step(ui, form => { create = Ui.Find<RadioButton>(form, "createVdirCheck").Checked; editable = Ui.Find<TextBox>(form, "vdirName").Enabled; }, "backButton");
        Step(ui, form => Ui.Find<ListBox>(form, "virtualHostList").SelectedValue = 1L, "nextButton");
        Step(ui, form => reuseShown = Ui.Find<RadioButton>(form, "useExistingVdir").Visible && Ui.Find<ListBox>(form, "virtualDirList").Visible, "backButton");
        Step(ui, form => Ui.Find<ListBox>(form, "virtualHostList").SelectedValue = 2L, "nextButton");
        Step(ui, form => { }, "nextButton");
        Step(ui, form => Ui.Find<RadioButton>(form, "newFastCGI").Checked = true, "nextButton");
        Step(ui, form => summary = Ui.Find<LinkLabel>(form, "virtualDirectoryLink").Text, "nextButton");
        Step(ui, form => { }, "finishButton");
        Assert.Equal(DialogResult.OK, wizard.ShowDialog());
      }
      Assert.True(create && editable && reuseShown);
      Assert.Equal("Blog", summary);
      Assert.Equal("http://intranet.local:8081/Blog", wizard.RootUrl);
      Assert.False(new Lorronex.Vs.Php.Utils.IIS.IIS7Manager("/opt/").IsVirtualDirAvailable(2, "Blog"));
      // A new handler reads the project's php.ini, from the folder its PHPRC names.
      Assert.Equal(project + "\\php.ini", wizard.PhpIni);
      Assert.Contains("<environmentVariable name=\"PHPRC\" value=\"" + project + "\" />", File.ReadAllText(Path.Combine(windows, "system32/inetsrv/config/applicationHost.config")));
    }
  }
}
