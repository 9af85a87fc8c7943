// IDE stand-in: does the IDE's part in running the PHP tools' wizards, and no more. It creates a wizard
// class by name, builds ContextParams as the IDE does for a new-project or an add-item wizard, passes the
// remaining arguments as CustomParams, calls Execute and prints the result and the solution's state.
//   VsHost.exe newproject WIZARD NAME|- FOLDER [CUSTOM...]
//   VsHost.exe additem WIZARD PROJECT_FILE FOLDER ITEM [CUSTOM...]   ("$config" passes the project's
//                                                                     configuration properties)
//   VsHost.exe trial                                                 (the trial dialog, as the package shows it)
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EnvDTE;

namespace VsHost
{
  public static class Host
  {
    const string NewProjectWizard = "{0F90E1D0-4999-11D1-B6D1-00A0C90F2744}";
    const string AddItemWizard = "{0F90E1D1-4999-11D1-B6D1-00A0C90F2744}";

    [STAThread]
    public static int Main(string[] args)
    {
      if (args.Length == 1 && args[0] == "trial")
      {
        DialogResult dialogResult = new Lorronex.Vs.Php.Wizards.TrialWizardDlg(new VsPhpArm()).ShowDialog();
        Console.WriteLine("DialogResult: " + dialogResult);
        return 0;
      }
      if (args.Length < 4 || (args[0] != "newproject" && args[0] != "additem") || (args[0] == "additem" && args.Length < 5))
      {
        Console.Error.WriteLine("usage: VsHost.exe newproject WIZARD NAME|- FOLDER [CUSTOM...] | additem WIZARD PROJECT_FILE FOLDER ITEM [CUSTOM...] | trial");
        return 2;
      }
      HostDte dte = new HostDte();
      object[] context;
      int first;
      if (args[0] == "newproject")
      {
        string name = args[2] == "-" ? null : args[2];
        context = NewProjectContext(args[3], name);
        first = 4;
      }
      else
      {
        HostProject project = (HostProject)dte.Solution.AddFromFile(args[2], true);
        context = AddItemContext(project, args[3], args[4]);
        first = 5;
      }
      List<object> custom = new List<object>();
      for (int i = first; i < args.Length; i++)
      {
        custom.Add(args[i] == "$config" ? dte.HostSolution.List[0].PhpProject.GetCurrentConfig() : args[i]);
      }
      wizardResult result = Run(args[1], dte, context, custom.ToArray());
      Print(dte, result);
      return 0;
    }

    public static object[] NewProjectContext(string folder, string projectName)
    {
      return new object[] { NewProjectWizard, projectName, folder, InstallationDirectory, true, projectName, false };
    }

    public static object[] AddItemContext(HostProject project, string folder, string itemName)
    {
      return new object[] { AddItemWizard, project.Name, project.ProjectItems, folder, itemName, InstallationDirectory, false };
    }

    static string InstallationDirectory
    {
      get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar; }
    }

    /// <summary>Creates the wizard class by name, as the IDE does, and calls Execute.</summary>
    public static wizardResult Run(string wizard, HostDte dte, object[] context, object[] custom)
    {
      string typeName = wizard.IndexOf('.') < 0 ? "Lorronex.Vs.Php.Wizards." + wizard : wizard;
      Type type = Type.GetType(typeName + ", Lorronex.Vs.Php.Wizards", true);
      IDTWizard instance = (IDTWizard)Activator.CreateInstance(type);
      wizardResult result = wizardResult.wizardResultFailure;
      instance.Execute(dte, IntPtr.Zero, ref context, ref custom, ref result);
      return result;
    }

    static void Print(HostDte dte, wizardResult result)
    {
      Console.WriteLine("wizardResult: " + result);
      Console.WriteLine("Solution: " + dte.Solution.FullName);
      foreach (HostProject project in dte.HostSolution.List)
      {
        Console.WriteLine("Project: " + project.FullName);
        foreach (KeyValuePair<string, string> setting in project.PhpProject.Settings)
          Console.WriteLine("  " + setting.Key + " = " + setting.Value);
        foreach (string file in project.PhpProject.Files)
          Console.WriteLine("  File: " + file);
        foreach (string reference in project.PhpProject.References)
          Console.WriteLine("  Reference: " + reference);
      }
    }
  }
}
