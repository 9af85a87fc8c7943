using System;
using System.Drawing;
using System.Windows.Forms;
using Lorronex.Vs.Php.Wizards;
using Microsoft.Win32;
using VsHost;
using Xunit;

namespace Lorronex.Vs.Php.Tests
{
  // The trial dialog with the IDE stand-in's trial service, whose first-use date the tests seed.
  public class TrialTests
  {
    static TrialWizardDlg Show(int daysUsed)
    {
      Registry.CurrentUser.CreateSubKey(@"Software\VsHost\Trial").SetValue("FirstUse", DateTime.Today.AddDays(-daysUsed).ToString("yyyy-MM-dd"));
      TrialWizardDlg dialog = new TrialWizardDlg(new VsPhpArm());
      dialog.Show();
      return dialog;
    }

    static string Shown(TrialWizardDlg dialog)
    {
      return Ui.Find<Control>(dialog, "containerPanel").Controls[0].GetType().FullName;
    }

    [Fact]
    public void HomePageFollowsDaysLeft()
    {
      using (TrialWizardDlg dialog = Show(10))
      {
        Assert.Equal("Lorronex.Vs.Php.Wizards.Trial.TrialActive", Shown(dialog));
        Assert.Equal("20", Ui.Find<Control>(dialog, "daysLeft").Text);
      }
      using (TrialWizardDlg dialog = Show(40))
      {
        Assert.Equal("Lorronex.Vs.Php.Wizards.Trial.TrialExpired", Shown(dialog));
        Assert.Equal("0", Ui.Find<Control>(dialog, "daysLeft").Text);
        Assert.Equal(Color.Maroon, Ui.Find<Control>(dialog, "daysLeftBlock").BackColor);
      }
    }

    [Fact]
    public void NavigationByPageName()
    {
      using (TrialWizardDlg dialog = Show(1))
      {
        dialog.ShowActivatePage();
        Assert.Equal("Lorronex.Vs.Php.Wizards.Trial.ActivatePage", Shown(dialog));
        dialog.Navigate("Lorronex.Vs.Php.Wizards.Trial.NoSuchPage");
        Assert.Equal("Lorronex.Vs.Php.Wizards.Trial.ActivatePage", Shown(dialog));
        Assert.Equal("Lorronex.Vs.Php.Wizards.Trial.TrialActive", dialog.HomePage);
        dialog.Navigate(dialog.HomePage);
        Assert.Equal("Lorronex.Vs.Php.Wizards.Trial.TrialActive", Shown(dialog));
      }
    }

    [Fact]
    public void ActivationIsRefused()
    {
      using (TrialWizardDlg dialog = Show(1))
      {
        dialog.ShowActivatePage();
        Ui.Find<Control>(dialog, "customerName").Text = "Jane";
        Ui.Find<Control>(dialog, "serialNumber").Text = "1234-5678";
        Ui.Find<Button>(dialog, "activateBtn").PerformClick();
        Assert.Equal("Lorronex.Vs.Php.Wizards.Trial.ActivatePage", Shown(dialog));
        Assert.True(Ui.Find<Control>(dialog, "errorMessage").Visible);
        Assert.True(Ui.Find<Control>(dialog, "linkRequestLicense").Visible);
        Assert.False(Ui.Find<Control>(dialog, "infoMessage").Visible);
        Assert.DoesNotContain("{0}", Ui.Find<Control>(dialog, "errorMessage").Text);
      }
    }
  }
}
