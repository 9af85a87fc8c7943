using System.IO;
using System.Linq;
using System.Windows.Forms;
using EnvDTE;
using Lorronex.Vs.Php.Wizards;
using VsHost;
using Xunit;

namespace Lorronex.Vs.Php.Tests
{
  // NewProjectInExistingFolder through Execute with the IDE stand-in; the tests fill in its dialog.
  public class ExistingFolderTests
  {
    static string Folder()
    {
      string folder = TestEnv.NewDir();
      Directory.CreateDirectory(Path.Combine(folder, "lib"));
      Directory.CreateDirectory(Path.Combine(folder, "cache"));
      File.WriteAllText(Path.Combine(folder, "index.php"), "<?php echo 1;");
      File.WriteAllText(Path.Combine(folder, "lib/a.php"), "a");
      File.WriteAllText(Path.Combine(folder, "cache/c.php"), "c");
      return folder;
    }



    // Steps on the dialog: each sets what it names, then clicks.
    static Ui Step(Ui ui, System.Action<NewProjectInExistingFolderWizard> act, string button)
    {
      return ui.Then<NewProjectInExistingFolderWizard>(form => { act(form); Ui.Click(form, button); });
    }

    [Fact]
    public void FilledInDialogCreatesProject()
    {
      TestEnv.SeedInstallDir();
      string folder = Folder();
      HostDte dte = new HostDte();
      bool nameShown = false;
      string pageAfterErrors = null;
      int folderCount = 0;
      bool allChecked = false;
      using (Ui ui = new Ui())
      {
        Step(ui, form => { }, "nextButton");
        Step(ui, form => { nameShown = Ui.Find<TextBox>(form, "projectNameTextBox").Visible; Ui.Set(form, "locationTextBox", folder + "/missing"); }, "nextButton");
        ui.ThenAnswer(DialogResult.OK);
        Step(ui, form => { Ui.Set(form, "locationTextBox", folder); Ui.Set(form, "projectNameTextBox", "a/b"); }, "nextButton");
        ui.ThenAnswer(DialogResult.OK);
        Step(ui, form => { pageAfterErrors = Ui.Page(form, "wizardControl"); Ui.Set(form, "projectNameTextBox", "Demo"); }, "nextButton");
        Step(ui, form => { }, "nextButton");
        Step(ui, form =>
        {
          ListView folders = Ui.Find<ListView>(form, "ignoreDirListView");
          folderCount = folders.Items.Count;
          allChecked = folders.Items[0].Checked && folders.Items[1].Checked;
          folders.Items[0].Checked = false;
        }, "nextButton");
        Step(ui, form => { }, "finishButton");
        Assert.Equal(wizardResult.wizardResultSuccess, Host.Run("NewProjectInExistingFolder", dte, Host.NewProjectContext(folder, null), new object[0]));
        Assert.Equal(0, ui.Pending);
        Assert.Equal(new[] { "The folder does not exist.", "The project name is not valid." }, ui.Messages);
      }
      Assert.True(nameShown);
      Assert.Equal("locationPage", pageAfterErrors);
      Assert.Equal(2, folderCount);
      Assert.True(allChecked);
      Assert.True(File.Exists(Path.Combine(folder, "Demo.sln")));
      Assert.Equal("cache", File.ReadAllText(Path.Combine(folder, ".vsphpignore")).Trim());
      PhpProject project = new PhpProject(Path.Combine(folder, "Demo.phpproj"), null);
      Assert.Equal("empty_php5_2_project", project.Settings["Template"]);
      Assert.Equal("ProjectType_Local", project.Settings["ProjectType"]);
      Assert.Equal("index.php", project.Settings["StartPage"]);
      Assert.Equal(new[] { "index.php", "lib/a.php" }, project.Files);
      Assert.Equal(new[] { Path.Combine(folder, "index.php") }, dte.Opened);
    }

    [Fact]
    public void CommandLineTypeForcesItsTemplate()
    {
      TestEnv.SeedInstallDir();
      string folder = Folder();
      bool nameShown = true;
      string platform = null;
      using (Ui ui = new Ui())
      {
        Step(ui, form => { }, "nextButton");
        Step(ui, form => { nameShown = Ui.Find<TextBox>(form, "projectNameTextBox").Visible; Ui.Set(form, "locationTextBox", folder); }, "nextButton");
        Step(ui, form => { Ui.Find<ComboBox>(form, "projectType").SelectedIndex = 1; platform = Ui.Find<ComboBox>(form, "platformList").Text; }, "nextButton");
        Step(ui, form => { }, "nextButton");
        Step(ui, form => { }, "finishButton");
        Assert.Equal(wizardResult.wizardResultSuccess, Host.Run("NewProjectInExistingFolder", new HostDte(), Host.NewProjectContext(folder, "Tool"), new object[0]));
      }
      Assert.False(nameShown);
      Assert.Equal("PHP 5.3", platform);
      PhpProject project = new PhpProject(Path.Combine(folder, "Tool.phpproj"), null);
      Assert.Equal("empty_cli_project", project.Settings["Template"]);
      Assert.Equal("ProjectType_Cli", project.Settings["ProjectType"]);
    }

    [Fact]
    public void ExistingProjectAndCancel()
    {
      TestEnv.SeedInstallDir();
      string folder = Folder();
      File.WriteAllText(Path.Combine(folder, "Demo.phpproj"), "<Project />");
      // Added to the user's open solution, which a failure leaves open.
      HostDte dte = new HostDte();
      dte.Solution.AddFromFile(Path.Combine(folder, "Demo.phpproj"), false);
      object[] context = Host.NewProjectContext(folder, "Demo");
      context[4] = false;
      using (Ui ui = new Ui())
      {
        // The folder filled in, Finish, then the error box.
        System.Action fail = () =>
        {
          Step(ui, form => { }, "nextButton");
          Step(ui, form => Ui.Set(form, "locationTextBox", folder), "nextButton");
          Step(ui, form => { }, "nextButton");
          Step(ui, form => { }, "nextButton");
          Step(ui, form => { }, "finishButton");
          ui.ThenAnswer(DialogResult.OK);
          Assert.Equal(wizardResult.wizardResultFailure, Host.Run("NewProjectInExistingFolder", dte, context, new object[0]));
        };
        fail();
        Assert.Equal(new[] { "A project of the same name already exists in this folder." }, ui.Messages);
        Assert.False(File.Exists(Path.Combine(folder, "Demo.sln")));
        Assert.False(File.Exists(Path.Combine(folder, ".vsphpignore")));

        Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Lorronex.Software\VS.Php\V2.4\2008", true).SetValue("InstallDir", "");
        context[1] = context[5] = "Other";
        fail();
        Assert.Contains("installation folder is not registered", ui.Messages[1]);
        Assert.Equal("Demo", dte.HostSolution.List.Single().Name);
        TestEnv.SeedInstallDir();

        Step(ui, form => { }, "cancelButton");
        Assert.Equal(wizardResult.wizardResultCancel, Host.Run("NewProjectInExistingFolder", new HostDte(), Host.NewProjectContext(folder, "Demo"), new object[0]));
      }
    }
  }
}
