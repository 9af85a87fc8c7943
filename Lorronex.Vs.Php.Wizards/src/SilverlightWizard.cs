/*
 * Adds Silverlight hosting files to a new project as a COM-visible Visual Studio wizard. Execute
 * reads the template folder, project folder and XAP name from the custom parameters. It then
 * creates a ClientBin folder if none exists, copies silverlight.js, and writes silverlight.php
 * with the project name and XAP name filled in. Any exception along the way is shown in a message
 * box and reported as failure.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Lorronex.Vs.Php.Utils;
using EnvDTE;
using System.Diagnostics;
using System.Resources;


namespace Lorronex.Vs.Php.Wizards
{
    [ComVisible(true)]
    [Guid("B8BF7CBE-4F15-469b-86F6-6B338BCA3FBE")]
    public class SilverlightWizard : IDTWizard
    {
        public void Execute(System.Object Application,
            IntPtr hwndOwner,
            ref object[] ContextParams,
            ref object[] CustomParams,
            ref EnvDTE.wizardResult retval)
        {
            Trace.WriteLine("Executing SilverlightWizard wizard");
            try
            {
                // Index 0 of CustomParams is not read. Indices 1 to 3 must hold strings, or the
                // cast throws and the catch reports failure.
                string dteTemplatePath = (string)CustomParams.GetValue(1);
                string dteProjectDir = (string)CustomParams.GetValue(2);
                string dteXAPName = (string)CustomParams.GetValue(3);
                // Paths are built by plain concatenation with a backslash, so the template and
                // project paths are expected without a trailing separator.
                FileInfo wzSilverlightPhp = new FileInfo(dteTemplatePath + @"\silverlight.php");
                FileInfo wzSilverlightJs = new FileInfo(dteTemplatePath + @"\silverlight.js");
                DirectoryInfo newFolderInfo = new DirectoryInfo(dteProjectDir + @"\ClientBin");


                // Create new folder in project directory
                if (!newFolderInfo.Exists)
                {
                    Trace.WriteLine("SilverlightWizard create folder: " + newFolderInfo.FullName);
                    newFolderInfo.Create();
                }

                Trace.WriteLine("SilverlightWizard copying silverlight.js");

                // Copy silverlight.js
                wzSilverlightJs.CopyTo(dteProjectDir + @"\silverlight.js",true);

                // Modify silverlight.php
                StreamReader srSilverlightInfile = wzSilverlightPhp.OpenText();
                string strSilverlightPhpStr = srSilverlightInfile.ReadToEnd();
                srSilverlightInfile.Close();
                // ContextParams index 1 is taken as the project name and replaces every $Project$
                // marker.
                strSilverlightPhpStr = strSilverlightPhpStr.Replace("$Project$", (string)ContextParams.GetValue(1));
                strSilverlightPhpStr = strSilverlightPhpStr.Replace("$SilverlightXAP$", dteXAPName);


                Trace.WriteLine("SilverlightWizard copying silverlight.php");

                // Write silverlight.php to project directory
                FileInfo newPathInfo = new FileInfo(dteProjectDir + @"\silverlight.php");
                // Create truncates any existing silverlight.php, so the new text fully replaces
                // it.
                FileStream outFile = newPathInfo.Create();
                // GetBytes writes no byte order mark, so the file holds only the UTF-8 encoded
                // text.
                byte[] fileContents = UTF8Encoding.UTF8.GetBytes(strSilverlightPhpStr);
                outFile.Write(fileContents, 0, fileContents.Length);
                outFile.Close();

                Trace.WriteLine("SilverlightWizard completed. All files have been copied.");

                retval = wizardResult.wizardResultSuccess;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, PackageHelper.GetProductName(),
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Setting failure here, rather than rethrowing, is how the caller learns the
                // wizard did not finish.
                retval = wizardResult.wizardResultFailure;
            }
        }

    }
}
