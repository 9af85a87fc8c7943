/*
 * Runs the IIS setup step of PHP project creation in a separate process, vsphp-elevated.exe from
 * the install directory, and copies what that process reports back into the project's
 * configuration properties. Execute works out the project and physical paths and quotes each value
 * into the command line with EscapeArgument. It then waits for the process and reads its exit
 * code. On success it also reads the four-line temporary file that the process leaves behind. Any
 * exception, including a bad site ID in that file, is shown in a message box and reported as a
 * wizard failure.
 */
using System;
using System.Text;
using EnvDTE;
using System.Diagnostics;
using Process = System.Diagnostics.Process;
using System.IO;
using Lorronex.Vs.Php.Utils;
using System.Runtime.InteropServices;
using Lorronex.Vs.Php.ConfigurationManager;
using VSPHPLib;
using System.Windows.Forms;
using Lorronex.Vs.Php.Wizards.Properties;

namespace Lorronex.Vs.Php.Wizards
{
  [ComVisible(true)]
  [Guid("0E62E5A3-FDC5-40ec-AF08-E928FAA34D86")]
  public class IISProjectConfiguration : LocalizableWizard, EnvDTE.IDTWizard
  {
    public IISProjectConfiguration()
      : base()
    {
    }

    #region IDTWizard Members

    public void Execute(object Application, IntPtr hwndOwner, ref object[] ContextParams,
                    ref object[] CustomParams, ref wizardResult retval)
    {
      try
      {
        IPhpProjCfgProps phpProjCfgProps = (IPhpProjCfgProps)CustomParams[1];

        string elevatedPath = String.Format("{0}vsphp-elevated.exe", PackageHelper.GetInstallDir());
        string projectPath = (string)ContextParams[3];
        // A trailing backslash is removed so that the join below produces a single separator; for
        // example, C:\site\ becomes C:\site.
        if (projectPath[projectPath.Length - 1] == '\\')
        {
          projectPath = projectPath.Substring(0, projectPath.Length - 1);
        }
        string physicalPath = projectPath;
        if ((phpProjCfgProps.RootDirectory != null) && (phpProjCfgProps.RootDirectory != "") && (phpProjCfgProps.RootDirectory != "/"))
        {
          physicalPath = String.Format("{0}\\{1}", projectPath, phpProjCfgProps.RootDirectory);
        }
        // The child process writes its results into this temp file, and each exit-code branch
        // below deletes it unless an exception is thrown first.
        String outputFilename = Path.GetTempFileName();

        String argsFormat = "Lorronex.Vs.Php.Wizards.IISProjectConfigurationWizard \"{0}\" \"{1}\" \"{2}\" \"{3}\" \"{4}\"";

        String args = String.Format(argsFormat, EscapeArgument((string)ContextParams[1]), EscapeArgument(projectPath),
          EscapeArgument(physicalPath), EscapeArgument("PHP " + phpProjCfgProps.PhpVersion), EscapeArgument(outputFilename));
        Process process = new Process();        
        process.StartInfo = new System.Diagnostics.ProcessStartInfo(elevatedPath, args);
        process.StartInfo.UseShellExecute = true;
        //if the current OS is Vista then inform the process that it should execute in an 'elevated' mode
        if (Environment.OSVersion.Version.Major >= 6)
        {
          process.StartInfo.Verb = "runas";
        }

        // Invoke IIS wizard dialog
        process.Start();

        // Wait until the dialog is closed
        process.WaitForExit();

        // Process the temporary file for further operation, then delete it
        if (process.ExitCode == 1)
        {
          // Exit code 1 means the user cancelled and 2 means failure; any other code, including 0,
          // is treated as success and the file is read.
          File.Delete(outputFilename);
          retval = wizardResult.wizardResultCancel;
        }
        else if (process.ExitCode == 2)
        {
          File.Delete(outputFilename);
          retval = wizardResult.wizardResultFailure;
        }
        else
        {
          // The file holds four lines in order: php.ini path, root URL, numeric site ID and
          // virtual directory. Int32.Parse throws on a missing or non-numeric third line, which
          // ends in the catch below.
          FileInfo outputFile = new FileInfo(outputFilename);
          TextReader tr = outputFile.OpenText();
          String phpIni = tr.ReadLine();
          String rootUrl = tr.ReadLine();
          int siteID = Int32.Parse(tr.ReadLine());
          String virtualDirectory = tr.ReadLine();
          tr.Close();
          outputFile.Delete();

          // Add web.config to project
          ProjectItems parent = (ProjectItems)ContextParams[2];
          parent.AddFromFile(String.Format(@"{0}\web.config", physicalPath));

          // Update php.ini file if necessary
          if ((projectPath.Length > phpIni.Length) ||
              (String.Compare(projectPath, phpIni.Substring(0, projectPath.Length), true) != 0))
          {
            // The php.ini location is stored only when the path does not start with the project
            // folder (compared case-insensitively) and the file exists, and only its directory is
            // kept. For example, project C:\site with php.ini C:\site\php.ini leaves the setting
            // unchanged.
            FileInfo phpIniFile = new FileInfo(phpIni);
            if (phpIniFile.Exists)
            {
              phpProjCfgProps.PhpIniFilePath = phpIniFile.DirectoryName;
            }
          }

          // Update IIS settings
          phpProjCfgProps.IISRootUrl = rootUrl;
          phpProjCfgProps.IISSiteID = siteID;
          phpProjCfgProps.IISVirtualDirectory = virtualDirectory;
          retval = wizardResult.wizardResultSuccess;
        }
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        retval = wizardResult.wizardResultFailure;
      }
    }
    #endregion

    // Escapes a value for use inside a double-quoted command line argument
    private static string EscapeArgument(string value)
    {
      if (value == null)
      {
        return "";
      }

      // Backslashes are counted and written out only once the next character is known. Before a
      // quote they are doubled plus one to escape it, so a\"b becomes a\\\"b. Before other
      // characters they are written as they are. Trailing ones are doubled so the closing quote in
      // argsFormat stays unescaped; for example, C:\dir\ becomes C:\dir\\.
      StringBuilder sb = new StringBuilder();
      int backslashes = 0;
      foreach (char ch in value)
      {
        if (ch == '\\')
        {
          backslashes++;
          continue;
        }
        if (ch == '"')
        {
          sb.Append('\\', backslashes * 2 + 1);
          sb.Append('"');
        }
        else
        {
          sb.Append('\\', backslashes);
          sb.Append(ch);
        }
        backslashes = 0;
      }
      sb.Append('\\', backslashes * 2);
      return sb.ToString();
    }
  }
}
