/*
 * Creates a new PHP class file in a project. NewClassWizard loads the INewClassWizard type named
 * in CustomParams[0] and lets it choose the file and class names. It then writes that type's
 * FileContent to a new file, adds the file to the project and opens it.
 */
using System;
using EnvDTE;
using Constants = EnvDTE.Constants;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell.Interop;
using System.Windows.Forms;
using Lorronex.Vs.Php.Utils;
using System.IO;

namespace Lorronex.Vs.Php.Wizards
{
  public class NewPhpClass : INewClassWizard
  {
    protected string fileName;
    protected string className;

    public NewPhpClass()
    {
    }

    /// <summary>
    /// Returns empty text here; NewClassWizard writes whatever this returns, so derived classes
    /// supply the file body by overriding it.
    /// </summary>
    virtual public string FileContent
    {
      get { return ""; }
    }

    public string FileName
    {
      get { return fileName; }
    }

    public DialogResult RunWizard(string folder, string suggestedName)
    {
      // Simple case: no Namespace or Package defined
      // Namespace only or Package only. Split them.
      int firstDot = suggestedName.IndexOf('.');
      int lastDot = suggestedName.LastIndexOf('.');
      // folder is joined directly, so it must end with a separator. Examples: Foo gives class Foo
      // and Foo.php; Foo.php gives class Foo and keeps the name; app.Foo.php gives class Foo;
      // a.b.c.php gives b.c, the text between the first and last dot.
      if (firstDot == -1)
      {
        className = suggestedName;
        fileName = String.Format("{0}{1}.php", folder, suggestedName);
      }
      else if (firstDot == lastDot)
      {
        className = suggestedName.Substring(0, firstDot);
        fileName = String.Format("{0}{1}", folder, suggestedName);
      }
      else
      {
        className = suggestedName.Substring(firstDot + 1, lastDot - firstDot - 1);
        fileName = String.Format("{0}{1}", folder, suggestedName);
      }
      return DialogResult.OK;
    }
  }

  [Guid("D08B794C-CB99-45d7-9DA3-66C0C0B01C63")]
  [ComVisible(true)]
  public class NewClassWizard : IDTWizard
  {
    public NewClassWizard()
    {
    }

    #region IDTWizard Members

    public void Execute(object Application, IntPtr hwndOwner, ref object[] ContextParams,
                    ref object[] CustomParams, ref wizardResult retval)
    {
      ProjectItems items = (ProjectItems)ContextParams[2];
      string folder = (string)ContextParams[3];
      string className = (string)CustomParams[0];
      INewClassWizard instance = null;
      {
        // Type.GetType is told to throw on an unknown name, and this lookup sits outside the try,
        // so that error leaves Execute without a message box. CreateInstance needs a public
        // parameterless constructor.
        Type type = Type.GetType(className, true);
        instance = (INewClassWizard)type.Assembly.CreateInstance(className);
      }

      if (instance.RunWizard(folder, (string)ContextParams[4]) == DialogResult.OK)
      {
        try
        {
          FileInfo file = new FileInfo(instance.FileName);
          // An existing file is never overwritten; the exception becomes a message and a failure
          // result in the catch below.
          if (file.Exists)
          {
            throw new Exception("File " + file.FullName + " already exists");
          }

          StreamWriter sw = file.CreateText();
          sw.Write(instance.FileContent);
          sw.Close();

          ProjectItem item = items.AddFromFile(file.FullName);

          // Force creation of an authoring view editor so that it
          // may relinquish changes in projection
          item.Open(Constants.vsViewKindPrimary);

          retval = wizardResult.wizardResultSuccess;
        }
        catch (Exception e)
        {
          MessageBox.Show(e.Message, PackageHelper.GetProductName(),
              MessageBoxButtons.OK, MessageBoxIcon.Error);
          retval = wizardResult.wizardResultFailure;
        }
      }
      else
      {
        retval = wizardResult.wizardResultCancel;
      }
    }
    #endregion
  }
}
