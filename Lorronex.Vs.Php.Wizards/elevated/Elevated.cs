using System;
using System.IO;
using System.Windows.Forms;

namespace Lorronex.Vs.Php.Wizards
{
  /// <summary>
  /// The elevated start of the IIS configuration dialog: arguments are the dialog's class name, the
  /// project name, project path, physical path, "PHP version" and the output file. On OK the file gets
  /// PhpIni, RootUrl, SiteID and VirtualDirectoryName, one a line; exit code 1 is cancelled, 2 failed.
  /// </summary>
  public class Elevated
  {
    [STAThread]
    static int Main(string[] args)
    {
      try
      {
        Type type = Type.GetType(args[0] + ", Lorronex.Vs.Php.Wizards", true);
        IISProjectConfigurationWizard wizard = (IISProjectConfigurationWizard)Activator.CreateInstance(type, args[1], args[2], args[3], args[4]);
        if (!wizard.CheckIIS())
        {
          return 2;
        }
        if (wizard.ShowDialog() != DialogResult.OK)
        {
          return 1;
        }
        File.WriteAllLines(args[5], new string[] { wizard.PhpIni, wizard.RootUrl, wizard.SiteID.ToString(), wizard.VirtualDirectoryName });
        return 0;
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, Lorronex.Vs.Php.Utils.PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        return 2;
      }
    }
  }
}
