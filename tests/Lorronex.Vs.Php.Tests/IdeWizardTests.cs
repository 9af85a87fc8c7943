using System.IO;
using System.Linq;
using System.Windows.Forms;
using EnvDTE;
using VsHost;
using Xunit;

namespace Lorronex.Vs.Php.Tests
{
  // The wizards run through their Execute with the IDE stand-in (stubs/VisualStudio/VsHost) as the application.
  public class IdeWizardTests
  {
    static string Templates = Path.Combine(TestEnv.Repo, "Lorronex.Vs.Php.Wizards/ProjectTemplates");

    static HostProject NewProject(HostDte dte, string folder)
    {
      Directory.CreateDirectory(folder);
      string file = Path.Combine(folder, "Site.phpproj");
      File.Copy(Path.Combine(Templates, "empty_php5_3_project.phpproj"), file);
      return (HostProject)dte.Solution.AddFromFile(file, true);
    }

    [Fact]
    public void NewClassWizardWritesAddsAndOpens()
    {
      TestEnv.SeedInstallDir();
      HostDte dte = new HostDte();
      string folder = TestEnv.NewDir() + "/";
      HostProject project = NewProject(dte, folder);

      wizardResult result = Host.Run("NewClassWizard", dte, Host.AddItemContext(project, folder, "Ns.Bar.php"), new object[] { "Lorronex.Vs.Php.Wizards.NewPearPhpClass" });
      Assert.Equal(wizardResult.wizardResultSuccess, result);
      string content = File.ReadAllText(folder + "Ns.Bar.php");
      Assert.Contains("class Bar extends PEAR", content);
      Assert.Contains("require_once(\"PEAR.php\");", content);
      Assert.Contains("Ns.Bar.php", project.PhpProject.Files);
      Assert.Equal(new[] { folder + "Ns.Bar.php" }, dte.Opened);

      Assert.Equal(wizardResult.wizardResultSuccess, Host.Run("NewClassWizard", dte, Host.AddItemContext(project, folder, "Foo"), new object[] { "Lorronex.Vs.Php.Wizards.NewPhpClass" }));
      Assert.Equal("", File.ReadAllText(folder + "Foo.php"));

      using (Ui ui = new Ui().ThenAnswer(DialogResult.OK))
      {
        result = Host.Run("NewClassWizard", dte, Host.AddItemContext(project, folder, "Foo"), new object[] { "Lorronex.Vs.Php.Wizards.NewPhpClass" });
        Assert.Equal(wizardResult.wizardResultFailure, result);
        Assert.Contains("already exists", ui.Messages[0]);
      }
    }

    [Fact]
    public void SilverlightWizardWritesPage()
    {
      TestEnv.SeedInstallDir();
      HostDte dte = new HostDte();
      string folder = TestEnv.NewDir();
      HostProject project = NewProject(dte, folder);
      object[] context = Host.AddItemContext(project, folder, "Page");

      Assert.Equal(wizardResult.wizardResultSuccess, Host.Run("SilverlightWizard", dte, context, new object[] { "", Path.Combine(Templates, "Silverlight"), folder, "App.xap" }));
      Assert.True(File.Exists(Path.Combine(folder, "silverlight.js")));
      Assert.True(Directory.Exists(Path.Combine(folder, "ClientBin")));
      string page = File.ReadAllText(Path.Combine(folder, "silverlight.php"));
      Assert.Contains("<title>Site</title>", page);
      Assert.Contains("ClientBin/App.xap", page);

      using (Ui ui = new Ui().ThenAnswer(DialogResult.OK))
      {
        Assert.Equal(wizardResult.wizardResultFailure, Host.Run("SilverlightWizard", dte, context, new object[] { "", Path.Combine(Templates, "Missing"), folder, "App.xap" }));
        Assert.Single(ui.Messages);
      }
    }

    [Fact]
    public void SimpleProjectWizardCreatesFromPlatformTemplate()
    {
      TestEnv.SeedInstallDir();
      foreach (string platform in new[] { "PHP 4", "PHP 5.2", "PHP 5.3" })
      {
        HostDte dte = new HostDte();
        string folder = Path.Combine(TestEnv.NewDir(), "Site");
        Directory.CreateDirectory(Path.Combine(folder, "www"));
        Assert.Equal(wizardResult.wizardResultSuccess, Host.Run("SimpleProjectWizard", dte, Host.NewProjectContext(folder, "Site"), new object[] { platform, "ProjectType_Cli", "WebSite", "index.php", "www" }));

        PhpProject saved = new PhpProject(Path.Combine(folder, "Site.phpproj"), null);
        Assert.Equal("empty_php" + platform.Substring(4).Replace('.', '_') + "_project", saved.Settings["Template"]);
        Assert.Equal(platform, saved.Settings["PhpPlatform"]);
        Assert.Equal("ProjectType_Cli", saved.Settings["ProjectType"]);
        Assert.Equal("index.php", saved.Settings["StartPage"]);
        Assert.Equal(folder + "\\www", saved.Settings["RootFolder"]);
        Assert.Contains("index.php", saved.Files);
        Assert.True(File.Exists(Path.Combine(folder, "index.php")));
        Assert.Single(dte.Opened);
      }
    }

    [Fact]
    public void SimpleProjectWizardUnknownPlatformAndExistingProject()
    {
      TestEnv.SeedInstallDir();
      HostDte dte = new HostDte();
      string folder = Path.Combine(TestEnv.NewDir(), "Site");
      // Added to the user's open solution, which the failure leaves open.
      string mine = Path.Combine(TestEnv.NewDir(), "Mine.phpproj");
      File.WriteAllText(mine, "<Project />");
      dte.Solution.AddFromFile(mine, false);
      object[] context = Host.NewProjectContext(folder, "Site");
      context[4] = false;
      using (Ui ui = new Ui().ThenAnswer(DialogResult.OK))
      {
        Assert.Equal(wizardResult.wizardResultFailure, Host.Run("SimpleProjectWizard", dte, context, new object[] { "PHP 6", "ProjectType_Local", "WebSite", "index.php" }));
        Assert.Contains("PHP 6", ui.Messages[0]);
      }
      Assert.False(File.Exists(Path.Combine(folder, "Site.phpproj")));
      Assert.Equal("Mine", dte.HostSolution.List.Single().Name);

      Directory.CreateDirectory(folder);
      File.WriteAllText(Path.Combine(folder, "Site.phpproj"), "<Project><PropertyGroup><Mine>1</Mine></PropertyGroup></Project>");
      Assert.Equal(wizardResult.wizardResultSuccess, Host.Run("SimpleProjectWizard", dte, Host.NewProjectContext(folder, "Site"), new object[] { "PHP 5.3", "ProjectType_Local", "WebSite", "index.php" }));
      Assert.Equal("1", dte.HostSolution.List[0].PhpProject.Settings["Mine"]);
      Assert.False(File.Exists(Path.Combine(folder, "index.php")));
    }
  }
}
