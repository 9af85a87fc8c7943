/*
 * Creates a PHP project file over a folder that already holds code, optionally with a new
 * solution. Execute reads the project and solution names from the context, then shows
 * NewProjectInExistingFolderWizard to collect the path, project type, PHP platform and ignore
 * paths. It picks an empty template by type and platform, creates the solution if needed, writes
 * the ignore file and adds the project from the template. Finally it sets the project type,
 * includes all files in the folder and saves. A failure after the dialog undoes the solution and
 * the files made so far.
 */
using System;
using Microsoft.VisualStudio.Shell.Interop;
using System.Runtime.InteropServices;
using EnvDTE;
using Constants = EnvDTE.Constants;
using System.Security.Permissions;
using System.Security;
using System.Windows.Forms;
using Lorronex.Vs.Php.Utils;
using Lorronex.Vs.Php.Wizards.Properties;
using System.IO;
using Lorronex.Vs.Php.ConfigurationManager;
using PHPProjectExtLib;

namespace Lorronex.Vs.Php.Wizards
{
  [ComVisible(true)]
  [Guid("CD556B90-F4A0-491d-87CD-859D8240FFA6")]
  public class NewProjectInExistingFolder:
    LocalizableWizard,
    EnvDTE.IDTWizard
  {
    public NewProjectInExistingFolder()
      : base()
    {
    }

    #region IDTWizard Members

    public void Execute(object Application, IntPtr hwndOwner, ref object[] ContextParams, ref object[] CustomParams, ref EnvDTE.wizardResult retval)
    {
      bool createSolution;
      string solutionName;
      string projectNormalizedName;

      // A null project name means none was given in the context, so a new solution is always made
      // and both names come from the dialog. Otherwise ContextParams[4] decides whether a solution
      // is created and ContextParams[5] names it, falling back to the project name when it is
      // empty.
      if (ContextParams[1] != null)
      {
        createSolution = (bool)ContextParams[4];

        projectNormalizedName = (string)ContextParams[1];
        if ((ContextParams[5] != null) && (ContextParams[5].ToString() != ""))
        {
          solutionName = ContextParams[5].ToString();
        }
        else
        {
          solutionName = ContextParams[1].ToString();
        }
      }
      else
      {
        createSolution = true;
        solutionName = null;
        projectNormalizedName = null;
      }

      // Execute given wizard
      NewProjectInExistingFolderWizard wizard = new NewProjectInExistingFolderWizard(projectNormalizedName);

      if (wizard.ShowDialog() == DialogResult.OK)
      {
        // solutionName is null only on the no-name path above, where the dialog's project name is
        // used for both the project and the solution.
        if (solutionName == null) 
        {
          projectNormalizedName = solutionName = wizard.ProjectName;
        }
        EnvDTE.DTE dte = (EnvDTE.DTE)Application;

        // Add extention to the project name and check if it exist
        {
          // For example, MySite becomes MySite.phpproj, while a name already ending in .phpproj is
          // kept as it is.
          if (!projectNormalizedName.EndsWith(".phpproj"))
          {
            projectNormalizedName += ".phpproj";
          }

          string destination = wizard.Path + "\\" + projectNormalizedName;

          try
          {
            FileInfo info = new FileInfo(destination);
            // An existing project file is never overwritten; a solution the wizard starts is closed
            // unsaved so no half-made solution stays open, while the user's open one stays.
            if (info.Exists)
            {
              MessageBox.Show(Resources.PROJECT_OF_SAME_NAME_ALREADY_EXISTS, PackageHelper.GetProductName(),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
              if (createSolution)
                dte.Solution.Close(false);
              retval = EnvDTE.wizardResult.wizardResultFailure;
              return;
            }
            // The install directory is joined to ProjectTemplates\ without a separator, so its
            // value must end with one.
            string source = PackageHelper.GetInstallDir();
            if ((source == null) || (source.Length == 0))
            {
              throw new Exception(Resources.WIZARD_MISSING_KEY);
            }

            string projectFile = "";
            {
              // CLI projects use one template whatever the platform. Web projects choose by
              // platform label, and any label other than PHP 4 or PHP 5.2 gets the PHP 5.3
              // template.
              if (wizard.ProjectType == "ProjectType_Cli")
              {
                projectFile = source + "ProjectTemplates\\empty_cli_project.phpproj";
              }
              else
              {
                if (wizard.Platform == "PHP 4")
                {
                  projectFile = source + "ProjectTemplates\\empty_php4_project.phpproj";
                }
                else if (wizard.Platform == "PHP 5.2")
                {
                  projectFile = source + "ProjectTemplates\\empty_php5_2_project.phpproj";
                }
                else if (wizard.Platform == "PHP 5.3")
                {
                  projectFile = source + "ProjectTemplates\\empty_php5_3_project.phpproj";
                }
                else // default project for php version
                {
                  projectFile = source + "ProjectTemplates\\empty_php5_3_project.phpproj";
                }
              }
            }

            Solution soln = dte.Solution;
            if (createSolution)
            {
              string solutionDir = wizard.Path;

              soln.Create(solutionDir, solutionName);
            }

            // Create ignore file for manual project migration
            {
              string ignorePaths = wizard.IgnorePaths;
              // The ignore file is written only when there are paths, replacing any existing one;
              // a failure here is shown but does not stop project creation.
              if (ignorePaths.Length > 0)
              {
                try
                {
                  FileInfo file = new FileInfo(wizard.Path + "\\.vsphpignore");
                  if (file.Exists)
                  {
                    file.Delete();
                  }

                  StreamWriter sw = file.CreateText();
                  sw.Write(ignorePaths);
                  sw.Close();
                }
                catch (Exception e)
                {
                  MessageBox.Show(e.Message, PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
              }
            }

            // The template is copied into the chosen folder under the normalized name, with
            // createSolution passed as the exclusive flag.
            Project project = soln.AddFromTemplate(projectFile, wizard.Path, projectNormalizedName, createSolution);

            if (createSolution)
            {
              // Save the new solution
              string solutionFilePath = String.Format(@"{0}\{1}.sln", wizard.Path, solutionName);
              soln.SaveAs(solutionFilePath);
            }

            // Set project type after project creation
            PHPProjectExtLib.PHPProject phpProject = (PHPProjectExtLib.PHPProject)project.Object;
            // Enum.Parse needs wizard.ProjectType to be a member name of ProjectType, such as
            // ProjectType_Cli; an unknown name throws and goes to the catch.
            phpProject.SetProjectType((PHPProjectExtLib.ProjectType)Enum.Parse(typeof(PHPProjectExtLib.ProjectType), wizard.ProjectType));
            phpProject.Refresh();

            // Add files to project
            phpProject.IncludeAllFiles(1);
            phpProject.ShowAllFiles(1);
            phpProject.ShowAllFiles(0);
            FileInfo defaultFile = new FileInfo(wizard.Path + "\\index.php");
            // When index.php is in the folder root, it becomes the start page and is opened in the
            // editor.
            if (defaultFile.Exists)
            {
              phpProject.SetStartPage("index.php");
              dte.ItemOperations.OpenFile(defaultFile.FullName, Constants.vsViewKindPrimary);
            }
            phpProject.Save();

            retval = EnvDTE.wizardResult.wizardResultSuccess;
          }
          catch (Exception e)
          {
            // Any failure closes a solution the wizard started unsaved and deletes the project and
            // the ignore file it wrote, so a retry does not stop at the "already exists" check.
            if (createSolution)
              dte.Solution.Close(false);

            // The check before the try returns when this file exists, so any file found here was
            // made by this run.
            FileInfo info = new FileInfo(destination);
            if (info.Exists)
            {
              info.Delete();
            }
            info = new FileInfo(wizard.Path + "\\.vsphpignore");
            if (info.Exists && wizard.IgnorePaths.Length > 0)
            {
              info.Delete();
            }

            string error = String.Format(Resources.FAILT_TO_CREATE_PROJECT, e.Message);
            MessageBox.Show(error, PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            retval = EnvDTE.wizardResult.wizardResultFailure;
          }
        }
      }
      else
      {
        retval = EnvDTE.wizardResult.wizardResultCancel;
      }
    }
    #endregion
  }
}
