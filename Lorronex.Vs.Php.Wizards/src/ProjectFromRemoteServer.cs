/*
 * Runs as a Visual Studio wizard that shows a dialog and then either creates a PHP project bound
 * to a remote server location or imports a downloaded remote project into a local folder. Execute
 * reads the mode from the custom parameters, shows the dialog and hands the DTE object, context
 * parameters and dialog to one of two static helpers. Each helper reopens an existing .phpproj if
 * one is found; otherwise it picks a template by PHP platform version, adds it to the solution,
 * configures it through the PHPProject object and saves it. On any exception the helpers remove
 * the project or close the solution, delete the project file's folder recursively, show the error
 * and report failure.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using EnvDTE;
using Divelements.WizardFramework;
using Lorronex.Vs.Php.Utils;
using Lorronex.Vs.Php.Wizards.Properties;
using Lorronex.Vs.Php.ConfigurationManager;

namespace Lorronex.Vs.Php.Wizards
{
	/// <summary>
	/// Based on a number of options, perform the appropriate actions.
	/// </summary>
	[System.Runtime.InteropServices.Guid("607D8B1D-A86D-4d8f-B156-B036DBB744D2")]
	public class ProjectFromRemoteServer : LocalizableWizard, IDTWizard
	{
		public ProjectFromRemoteServer()
		{
		}

		#region Wizard Used To Create Project
		/// <summary>
		/// Entry point called by the IDE; retval is set to cancel when the dialog is not confirmed,
		/// and otherwise by whichever helper runs.
		/// </summary>
		public void Execute(object Application, IntPtr hwndOwner, ref object[] ContextParams, ref object[] CustomParams, ref wizardResult retval)
		{
			Trace.WriteLine("Executing ProjectFromRemoteServer wizard");
			// CustomParams[0] must name a RemoteProjectWizardMode value, matched
			// case-insensitively; any other string makes Enum.Parse throw before the dialog is
			// shown.
			RemoteProjectWizardMode mode = (RemoteProjectWizardMode)Enum.Parse(typeof(RemoteProjectWizardMode), (string)CustomParams[0], true);
			string strProjectName = (string)ContextParams[3];
			bool createNewSolution = (bool)ContextParams[4];
			Project proj = null;
			NewProjectFromRemoteServerWizard dlg = new NewProjectFromRemoteServerWizard(mode);
			Trace.WriteLine("Ready to show NewProjectFromRemoteServerWizard dialog");
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				Trace.WriteLine("NewProjectFromRemoteServerWizard returned ok");
				// A mode other than Remote or Import falls through with retval left as the caller
				// passed it.
				switch (mode)
				{
					case RemoteProjectWizardMode.Remote:
						CreateRemoteProject(Application, ContextParams, ref retval, createNewSolution, ref proj, dlg);
						break;
					case RemoteProjectWizardMode.Import:
						CreateImportProject(Application, ContextParams, ref retval, createNewSolution, ref proj, dlg);
						break;
				}
			}
			else
			{
				retval = wizardResult.wizardResultCancel;
			}
		}
		#endregion

		/// <summary>
		/// Creates the project file directly in the folder chosen in the dialog (d.Path) and points
		/// it at the remote server settings from that dialog.
		/// </summary>
		private static void CreateRemoteProject(object Application, object[] ContextParams, ref wizardResult retval, bool createNewSolution, ref Project proj, NewProjectFromRemoteServerWizard d)
		{
			Trace.WriteLine("Creating remote project");
			#region Extract pertinent values from the incoming arrays
			DTE dte = (DTE)Application;
			string strProjectName = (string)ContextParams[1];
			// The check looks for ".phpproj" anywhere in the name and is case-sensitive, so "site"
			// becomes "site.phpproj" while "site.phpproj" stays unchanged.
			if (strProjectName.IndexOf(".phpproj") == -1)
				strProjectName += ".phpproj";
			// With d.Path "C:\web" and name "site" this gives "C:\web\site.phpproj", the path
			// later used both for the existence check and for cleanup.
			string projectpath = d.Path + "\\" + strProjectName;
			Trace.WriteLine("Project file name is: " + projectpath);
			#endregion

			#region Create the project
			try
			{
				// Close(true) saves the current solution before closing it, so the new project
				// starts in an empty solution.
				if (createNewSolution)
					dte.Solution.Close(true);

				#region Check if file exists
				Trace.WriteLine("Check if project file exists");
				FileInfo projectFileInfo = new FileInfo(projectpath);
				// An existing project file is reopened as it is; no template is applied and no
				// remote settings or references are changed.
				if (projectFileInfo.Exists)
				{
					Trace.WriteLine("Check if project file exists, open that one.");
					dte.Solution.AddFromFile(projectpath, false);
					retval = wizardResult.wizardResultSuccess;
					return;
				}
				#endregion

                string strInstallDir = PackageHelper.GetInstallDir();
				// Without an install directory no template path can be built, so the solution is
				// closed without saving and failure is returned.
				if (strInstallDir == null || strInstallDir.Length == 0)
				{
					MessageBox.Show(Resources.WIZARD_MISSING_KEY, PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
					dte.Solution.Close(false);
					retval = wizardResult.wizardResultFailure;
					return;
				}

				string[] modules = d.PhpModules;
				Trace.WriteLine("Adding " + modules.Length + " modules to project");

				// We must make sure that we really have the dbg-module installed
				bool hasDbgInstalled = false;
				// The flag is set on the first module named "dbg" or "xdebug", compared
				// case-insensitively; later entries are no longer compared.
				foreach (string modName in modules)
				{
					if (hasDbgInstalled == false)
					{
						if (String.Compare(modName, "dbg", true) == 0
                            || String.Compare(modName, "xdebug", true) == 0)
						{
							Trace.WriteLine("Server has debug module " + modName);
							hasDbgInstalled = true;
						}
					}
				}
				if (hasDbgInstalled == false)
				{
					Trace.WriteLine("Ask user if he wants to continue without a debug module");
					DialogResult res = MessageBox.Show(Resources.SERVER_MISSING_DEBUG_MODULE, PackageHelper.GetProductName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					// Answering No throws, which sends control to the catch block below, so the
					// partly created state is cleaned up and the failure message is shown.
					if (res == DialogResult.No)
					{
						throw new Exception("Missing debug module on server");
					}
				}

				string strTempl;

                // Template choice: major 4 uses the php4 template, 5.0 to 5.2 uses php5_2, and 5.3
                // or later as well as any other major version uses php5_3; for example 5.2 gives
                // php5_2 and 7.0 gives php5_3.
                if (d.Platform.Major == 4)
                {
                    // PHP 4.*
                    strTempl = strInstallDir + "\\ProjectTemplates\\empty_remote_php4_project.phpproj";
                }
                else if (d.Platform.Major == 5)
                {
                    // PHP 5
                    if (d.Platform.Minor <= 2)
                        strTempl = strInstallDir + "\\ProjectTemplates\\empty_remote_php5_2_project.phpproj";
                    else
                        strTempl = strInstallDir + "\\ProjectTemplates\\empty_remote_php5_3_project.phpproj";
                }
                else
                {
                    strTempl = strInstallDir + "\\ProjectTemplates\\empty_remote_php5_3_project.phpproj";
                }

				Trace.WriteLine("Create project based of the following template " + strTempl);
				// Exclusive is false, so the project is added to the open solution instead of
				// replacing it.
				proj = dte.Solution.AddFromTemplate(strTempl, d.Path, strProjectName, false);

				// Load up the PHPProject ext lib
				PHPProjectExtLib.PHPProject webProj = (PHPProjectExtLib.PHPProject)proj.Object;
				string[] ignorePaths = d.IgnorePaths;
				Trace.WriteLine("Ignore paths: " + ignorePaths);
				// The ignore list is written to ".vsphpignore" in the project folder, one path per
				// line, replacing any earlier file; a write failure is only shown and does not
				// stop project creation.
				if (ignorePaths.Length > 0)
				{
					try
					{
						FileInfo ignoreFileInfo = new FileInfo(d.Path + "\\.vsphpignore");
						if (ignoreFileInfo.Exists)
						{
							ignoreFileInfo.Delete();
						}

						StreamWriter writer = ignoreFileInfo.CreateText();
						foreach (string path in ignorePaths)
						{
							writer.WriteLine(path);
						}
						writer.Close();
					}
					catch (Exception e)
					{
						MessageBox.Show(e.Message, PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}

				Trace.WriteLine("Setting project's Php platform: " + d.Platform);

				Trace.WriteLine("Project Protocol " + d.Protocol);
				Trace.WriteLine("Project Server " + d.Server);
				Trace.WriteLine("Project Port " + d.Port);
				Trace.WriteLine("Project Username " + d.Username);
				Trace.WriteLine("Project Directory " + d.Directory);
				Trace.WriteLine("Project Options " + d.Options);
				Trace.WriteLine("Project RootUrl " + d.RootUrl);
				// The password is passed on here but, unlike the other settings, is not traced.
				webProj.SetRemoteLocation(d.Protocol, d.Server, d.Port, d.Username, d.Password, d.Directory, d.Options, d.RootUrl);

				// Add the references..
				for (int i = 0; i < modules.Length; i++)
				{
					string modName = modules[i];
				    // Only the final module's call passes 1 and every earlier one passes 0; for
				    // ["mysql", "dbg", "gd"] that is mysql 0, dbg 0, gd 1.
				    if (i == modules.Length - 1)
				    {
				        webProj.AddReference(modName, 1);
				    }
				    else
				    {
				        webProj.AddReference(modName, 0);
				    }
				}

				// Now lets re-project all the files so that we know what we are working with
				webProj.Refresh();
				// Saving comes after the remote location, references and refresh are set, so all
				// of them are persisted together.
				webProj.Save();
				retval = wizardResult.wizardResultSuccess;
			}
			catch (Exception ex)
			{
				// If the solution holds no projects it is closed without saving; otherwise only
				// the project whose full path matches projectpath is removed and the others stay.
				if (dte.Solution.Projects.Count == 0)
				{
					dte.Solution.Close(false);
				}
				else
				{
					// Delete this specific project, in case the solution contained other projects
					foreach (Project vsproj in dte.Solution.Projects)
					{
						if (vsproj.FullName == projectpath)
						{
							dte.Solution.Remove(vsproj);
						}
					}
				}

				// The folder holding the project file, that is d.Path, is deleted recursively with
				// all its contents.
				FileInfo projectFileInfo = new FileInfo(projectpath);
				if (projectFileInfo.Directory.Exists)
				{
					// Making sure we clean up afterwards to not leave mess.
					projectFileInfo.Directory.Delete(true);
				}

				// Just display the error message resolved by the base exception
				string message = String.Format(Resources.FAILT_TO_CREATE_PROJECT, ex.Message);

				MessageBox.Show(message, PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);

				retval = wizardResult.wizardResultFailure;
			}
			#endregion
		}

		/// <summary>
		/// Unlike the remote variant, the project folder comes from ContextParams[2], and the
		/// remote project is downloaded into it before the template is added.
		/// </summary>
		private static void CreateImportProject(object Application, object[] ContextParams, ref wizardResult retval, bool createNewSolution, ref Project proj, NewProjectFromRemoteServerWizard d)
		{
			Trace.WriteLine("Importing project");
			#region Extract pertinent values from the incoming arrays
			DTE dte = (DTE)Application;
			string strProjectName = (string)ContextParams[1];
			if (strProjectName.IndexOf(".phpproj") == -1)
				strProjectName += ".phpproj";
			// The download target and the template destination are both this folder, so the
			// project file is placed next to the downloaded files.
			string projectpath = (string)ContextParams[2];
			string projfile = projectpath + "\\" + strProjectName;
			Trace.WriteLine("Project file name is: " + projfile);
			#endregion

			#region Create the project
			try
			{
				if (createNewSolution)
					dte.Solution.Close(true);

				#region Check if file exists
				Trace.WriteLine("Check if project file exists");
				FileInfo projectFileInfo = new FileInfo(projfile);
				if (projectFileInfo.Exists)
				{
					Trace.WriteLine("Check if project file exists, open that one.");
					dte.Solution.AddFromFile(projfile, false);
					retval = wizardResult.wizardResultSuccess;
					return;
				}
				#endregion

				string strInstallDir = PackageHelper.GetInstallDir();
				if (strInstallDir == null || strInstallDir.Length == 0)
				{
					MessageBox.Show(Resources.WIZARD_MISSING_KEY, PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
					dte.Solution.Close(false);
					retval = wizardResult.wizardResultFailure;
					return;
				}

                // A false result from the download reports cancel and skips the cleanup done in
                // the catch block.
                if (!d.DownloadProject(projectpath))
                {
                    retval = wizardResult.wizardResultCancel;
                    return;
                }

				Trace.WriteLine("Create project based of the following template " + strInstallDir + "\\PHPProjects\\empty_project.phpproj");

                string strEmptyProj;

                // A CLI project type always uses the CLI template; other types follow the same
                // version rule as the remote variant.
                if (d.ProjectType == "ProjectType_Cli")
                {
                    strEmptyProj    = strInstallDir + "ProjectTemplates\\empty_cli_project.phpproj";
                }
                else 
                {
                    if (d.Platform.Major == 4)
                    {
                        // PHP 4.*
                        strEmptyProj    = strInstallDir + "ProjectTemplates\\empty_php4_project.phpproj";
                    }
                    else if (d.Platform.Major == 5)
                    {
                        // PHP 5
                        if (d.Platform.Minor <= 2)
                            strEmptyProj    = strInstallDir + "ProjectTemplates\\empty_php5_2_project.phpproj";
                        else
                            strEmptyProj    = strInstallDir + "ProjectTemplates\\empty_php5_3_project.phpproj";
                    }
                    else
                    {
                        strEmptyProj    = strInstallDir + "ProjectTemplates\\empty_php5_3_project.phpproj";
                    }
                }
				proj = dte.Solution.AddFromTemplate(strEmptyProj, projectpath, strProjectName, false);

				// Load up the PHPProject ext lib
				PHPProjectExtLib.PHPProject webProj = (PHPProjectExtLib.PHPProject)proj.Object;
				// d.ProjectType must match a ProjectType name exactly, since this Enum.Parse is
				// case-sensitive; a mismatch throws and triggers the cleanup below.
				webProj.SetProjectType((PHPProjectExtLib.ProjectType)Enum.Parse(typeof(PHPProjectExtLib.ProjectType), d.ProjectType));

				// Now lets re-project all the files so that we know what we are working with
                webProj.Refresh();
                // Passing 1 here includes the downloaded files in the project after the refresh
                // has scanned the folder.
                webProj.IncludeAllFiles(1);
                webProj.ShowAllFiles(1);
                webProj.ShowAllFiles(0);

                // When the downloaded content has an index.php at its root, it becomes the start
                // page and is opened in the primary view.
                FileInfo project_index_file = new FileInfo(projectpath + "\\index.php");
                if (project_index_file.Exists)
                {
                    webProj.SetStartPage("index.php");
                    dte.ItemOperations.OpenFile(project_index_file.FullName, EnvDTE.Constants.vsViewKindPrimary);
                }

				// Saving after the start page is set keeps that setting in the project file.
				webProj.Save();

				retval = wizardResult.wizardResultSuccess;
			}
			catch (Exception ex)
			{
				if (dte.Solution.Projects.Count == 0)
				{
					dte.Solution.Close(false);
				}
				else
				{
					// Delete this specific project, in case the solution contained other projects
					foreach (Project vsproj in dte.Solution.Projects)
					{
						if (vsproj.FullName == projfile)
						{
							dte.Solution.Remove(vsproj);
						}
					}
				}

				// Cleanup deletes the whole project folder recursively, including the files just
				// downloaded into it.
				FileInfo projectFileInfo = new FileInfo(projfile);
				if (projectFileInfo.Directory.Exists)
				{
					// Making sure we clean up afterwards to not leave mess.
					projectFileInfo.Directory.Delete(true);
				}

				// Just display the error message resolved by the base exception
				string message = String.Format(Resources.FAILT_TO_CREATE_PROJECT, ex.Message);

				MessageBox.Show(message, PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);

				retval = wizardResult.wizardResultFailure;
			}
			#endregion
		}

	}
}
