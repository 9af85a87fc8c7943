/*
 * Creates a PHP project for a Visual Studio new-project wizard. Execute reads the project type
 * from the custom parameters, picks the IIS or the generic implementation, and returns that
 * implementation's CreateProject result. The generic path either opens an existing project file or
 * creates one from a platform template, copies a template folder into the project directory, and
 * then sets the platform, root folder and start page before saving. On failure it removes the
 * created project file and .vsphpignore. The IIS path first checks the OS and the IIS version,
 * runs the generic path, and then applies settings from a configuration dialog.
 */
namespace Lorronex.Vs.Php.Wizards {
    using EnvDTE;
    using Lorronex.Vs.Php.Utils;
    using Lorronex.Vs.Php.Wizards.Properties;
    using Microsoft.Win32;
    using PHPProjectExtLib;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using VSPHPLib;

    /// <summary>
    /// Holds the wizard parameters read once in the constructor and shared by TemplatePath,
    /// CreateProject and the IIS subclass.
    /// </summary>
    internal class GenericProjectWizardImpl {
        protected string platform;
        protected ProjectType projectType;
        protected string copyDir;
        protected string path;
        protected string startPage;
        protected string rootFolder;
        protected bool createNewSolution;
        protected string projectName;
        protected string projectFileName;
        protected string installPath;
        protected PHPProject project;
        protected DTE dte;
        /// <summary>
        /// CustomParams is read as [0] platform, [2] template copy folder, [3] start page and an
        /// optional [4] root folder. ContextParams is read as [1] name, [2] directory and [4]
        /// new-solution flag; index 1 of CustomParams is read by Execute, not here.
        /// </summary>
        public GenericProjectWizardImpl(object Application, object[] ContextParams, object[] CustomParams, ProjectType projectType) {
            Trace.WriteLine("Creating GenericProjectWizardImpl");
            this.platform = ((string) CustomParams[0]);
            this.projectType = projectType;
            this.copyDir = ((string) CustomParams[2]);
            this.startPage = ((string) CustomParams[3]);
            // The "[ignore]" marker becomes null so CreateProject sets no start page.
            if (this.startPage == "[ignore]") {
                this.startPage = null;
            }
            if ((CustomParams.Length > 4)) {
                this.rootFolder = ((string) CustomParams[4]);
            }
            else {
                this.rootFolder = null;
            }
            this.path = ((string) ContextParams[2]);
            this.createNewSolution = ((bool) ContextParams[4]);
            this.dte = ((DTE) Application);
            this.projectName = ((string) ContextParams[1]);
            // The extension is appended only when ".phpproj" occurs nowhere in the name, so "Site"
            // becomes "Site.phpproj". This guarantees the dot that the IIS subclass later searches
            // for.
            if ((this.projectName.IndexOf(".phpproj") == -1)) {
                this.projectName = (this.projectName + ".phpproj");
            }
            this.projectFileName = path + "\\" + projectName;
            Trace.WriteLine(("Project file name is: " + this.projectFileName));
            this.installPath = PackageHelper.GetInstallDir();
        }

        /// <summary>
        /// Maps the exact platform strings to template files; any other value throws, which
        /// CreateProject's catch turns into a failure message.
        /// </summary>
        public virtual string TemplatePath {
            get {
                if ((platform == "PHP 4")) {
                    return this.installPath + "ProjectTemplates\\empty_php4_project.phpproj";
                }
                if ((platform == "PHP 5.2")) {
                    return this.installPath + "ProjectTemplates\\empty_php5_2_project.phpproj";
                }
                if ((platform == "PHP 5.3")) {
                    return this.installPath + "ProjectTemplates\\empty_php5_3_project.phpproj";
                }
                throw new Exception("Invalid Php platform: " + platform);
            }
        }
        public virtual wizardResult CreateProject() {
            Trace.WriteLine("GenericProjectWizardImpl::CreateProject");
            FileInfo fi;
            Project dteProject;

            try {
                // The current solution is saved and closed first, so the new project goes into a
                // fresh solution.
                if (this.createNewSolution) {
                    dte.Solution.Close(true);
                }
                fi = new FileInfo(projectFileName);
                // If the project file already exists, it is added as is and no template, copy or
                // property step runs.
                if (fi.Exists) {
                    Trace.WriteLine("Check if project file exists, open that one.");
                    dte.Solution.AddFromFile(
                        projectFileName,
                        false);
                    return wizardResult.wizardResultSuccess;
                }
                // Every later use of path sees the expanded value, but projectFileName was built
                // from the unexpanded one.
                path = Environment.ExpandEnvironmentVariables(path);
                Trace.WriteLine("GenericProjectWizardImpl::CreateProject adding project from template");
                dteProject = dte.Solution.AddFromTemplate(
                    TemplatePath,
                    path,
                    projectName,
                    false);
                project = ((PHPProject) dteProject.Object);
                Trace.WriteLine("GenericProjectWizardImpl::CreateProject setting project type");
                project.SetProjectType(projectType);
                Trace.WriteLine("GenericProjectWizardImpl::CreateProject copying template directory");
                // CopyDirectory takes the destination first. A false result is treated as a user
                // cancel and raises an exception, which leads into the rollback below.
                if (!CopyDirectory(
                    path,
                    installPath + "ProjectTemplates\\" + copyDir)) {
                    throw new Exception(Resources.COPY_CANCELED);
                }
                // These project calls run only after the template folder's files are already in
                // path.
                project.SetPhpPlatform(platform);
                project.Refresh();
                project.IncludeAllFiles(1);
                project.ShowAllFiles(1);
                project.ShowAllFiles(0);
                if (rootFolder != null) {
                    project.SetRootFolder(path + "\\" + rootFolder);
                }
                if (((startPage != null) 
                            && (startPage.Length > 0))) {
                    project.SetStartPage(startPage);
                    // The start page is set even when its file is missing; it is opened in the
                    // editor only if it exists under path.
                    FileInfo startPageFile = new FileInfo(string.Format("{0}\\{1}", path, startPage));
                    if (startPageFile.Exists) {
                        dte.ItemOperations.OpenFile(startPageFile.FullName, EnvDTE.Constants.vsViewKindPrimary);
                    }
                }
                project.Save();
                return wizardResult.wizardResultSuccess;
            }
            catch (Exception ex) {
                // The rollback discards the new solution without saving, deletes the project file
                // and .vsphpignore if present, and reports the exception message.
                if (this.createNewSolution) {
                    dte.Solution.Close(false);
                }
                FileInfo fiProject = new FileInfo(projectFileName);
                if (fiProject.Exists) {
                    fiProject.Delete();
                }
                FileInfo ignoreFile = new FileInfo(path + "\\.vsphpignore");
                if (ignoreFile.Exists) {
                    ignoreFile.Delete();
                }
                string msg = String.Format(Resources.FAILT_TO_CREATE_PROJECT, ex.Message);
                MessageBox.Show(
                    msg,
                    PackageHelper.GetProductName(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                return wizardResult.wizardResultFailure;
            }
        }
        /// <summary>
        /// Appending \* copies the contents of source into destination rather than the source
        /// folder itself. The result is whatever the shell operation's Execute returns.
        /// </summary>
        protected bool CopyDirectory(string destination, string source) {
            Trace.WriteLine(String.Format("GenericProjectWizardImpl - Copying {0} into {1}",
                source,
                destination));
            InteropSHFileOperation fileOp = new InteropSHFileOperation();
            fileOp.pFrom = source + "\\*";
            fileOp.pTo = destination;
            fileOp.lpszProgressTitle = PackageHelper.GetProductName();
            fileOp.wFunc = InteropSHFileOperation.FO_Func.FO_COPY;
            bool ret =fileOp.Execute();
            Trace.WriteLine(String.Format("GenericProjectWizardImpl - Copying {0} into {1}",
                source,
                destination));
            return ret;
        }        
    }

    /// <summary>
    /// Used for the IIS project type, yet it passes ProjectType_Local to the base and always uses
    /// the IIS template.
    /// </summary>
    internal class IISProjectWizardImpl : GenericProjectWizardImpl {
        
        public IISProjectWizardImpl(object Application, object[] ContextParams, object[] CustomParams) : 
                base(Application, ContextParams, CustomParams, ProjectType.ProjectType_Local) {
        }
        public override string TemplatePath {
            get {
                return string.Format("{0}empty_iis_project.phpproj",
                    this.installPath + "ProjectTemplates\\");
            }
        }
        public override wizardResult CreateProject() {
            try {
                // Only OS major version 6 is accepted, and it also requires IIS 7 or later; any
                // other version throws before any project is created.
                if (Environment.OSVersion.Version.Major == 6) {
                    if (!IsIIS7Installed()) {
                        throw new Exception(Resources.NO_SITES_AVAILABLE);
                    }
                }
                else {
                    throw new Exception(Resources.INVALID_VERSION_OF_OS);
                }
                wizardResult res = base.CreateProject();
                if (res == wizardResult.wizardResultSuccess) {
                    // The site name is the project name up to its last dot, so "Site.phpproj"
                    // gives "Site".
                    int index = projectName.LastIndexOf('.');
                    string siteName = projectName.Substring(0, index);
                    IISProjectConfigurationWizard iisWizard = new IISProjectConfigurationWizard(
                        siteName, path, path, "PHP 5.3");
                    // The dialog always receives "PHP 5.3" and uses path as both of its directory
                    // arguments.
                    DialogResult dlgRes = iisWizard.ShowDialog();
                    if (dlgRes == DialogResult.OK) {
                        IPhpProjCfgProps cfgProps = (IPhpProjCfgProps) project.GetCurrentConfig();
                        ProjectItems pi = (ProjectItems) project.GetProjectItems();
                        pi.AddFromFile(string.Format("{0}\\web.config", path));
                        // The php.ini directory is stored only when the file is outside path,
                        // compared case-insensitively. With path C:\Site, C:\Site\php.ini is
                        // skipped, while C:\PHP\php.ini sets C:\PHP. The length test comes first
                        // so Substring is never called with a length beyond PhpIni.
                        if (path.Length > iisWizard.PhpIni.Length || 
                                string.Compare(path, iisWizard.PhpIni.Substring(0, path.Length), true) != 0) {
                            FileInfo fi = new FileInfo(iisWizard.PhpIni);
                            if (fi.Exists) {
                                cfgProps.PhpIniFilePath = fi.DirectoryName;
                            }
                        }
                        cfgProps.DebugMode = DebugMode.PHP_DEBUG_SCRIPT;
                        cfgProps.IISRootUrl = iisWizard.RootUrl;
                        project.Save();
                        res = wizardResult.wizardResultSuccess;
                    }
                    else {
                        // Cancelling the dialog returns Cancel even though the base call has
                        // already created and saved the project.
                        res = wizardResult.wizardResultCancel;
                    }
                }
                return res;
            }
            catch (Exception ex) {
                MessageBox.Show(
                    ex.Message,
                    PackageHelper.GetProductName(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                return wizardResult.wizardResultFailure;
            }

        }

        /// <summary>
        /// Reads MajorVersion under HKLM\SOFTWARE\Microsoft\InetStp. A missing key yields null, and
        /// the resulting exception, like a non-integer value, is caught and reported as not
        /// installed.
        /// </summary>
        private bool IsIIS7Installed() {
            try {
                using (RegistryKey iisKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetStp", false)) {
                    int majorVer=(int)iisKey.GetValue("MajorVersion");
                    if (majorVer < 7) {
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception) {
                return false;
            }
        }
    }

    /// <summary>
    /// A COM-visible IDTWizard entry point that Visual Studio calls to run this wizard.
    /// </summary>
    [GuidAttribute("F633A50E-98D5-4398-8377-488B2772035E"), ComVisibleAttribute(true)]
    public class SimpleProjectWizard : IDTWizard {
        public void Execute(Object Application, IntPtr hwndOwner, ref Object[] ContextParams,
                ref Object[] CustomParams, ref wizardResult retval) {
            Trace.WriteLine("Executing SimpleProjectWizard wizard");
            // CustomParams[1] must be an exact ProjectType member name; otherwise Enum.Parse
            // throws, and nothing here catches it.
            ProjectType pt = ((ProjectType)Enum.Parse(typeof(ProjectType), ((string) CustomParams[1])));
            GenericProjectWizardImpl impl;
            if (pt == ProjectType.ProjectType_IIS) {
                impl = new IISProjectWizardImpl(Application, ContextParams, CustomParams);
            }
            else {
                impl = new GenericProjectWizardImpl(Application, ContextParams, CustomParams, pt);
            }
            // retval carries the chosen implementation's Success, Failure or Cancel result back to
            // the caller.
            retval = impl.CreateProject();
        }
    }
}
