// IDE stand-in: the members of EnvDTE's objects that the PHP tools' wizards do not call; each throws.
using System;

namespace VsHost
{
  public partial class HostDte
  {
    string EnvDTE.DTE.Name { get { throw new NotImplementedException(); } }
    string EnvDTE.DTE.FileName { get { throw new NotImplementedException(); } }
    string EnvDTE.DTE.Version { get { throw new NotImplementedException(); } }
    object EnvDTE.DTE.CommandBars { get { throw new NotImplementedException(); } }
    EnvDTE.Windows EnvDTE.DTE.Windows { get { throw new NotImplementedException(); } }
    EnvDTE.Events EnvDTE.DTE.Events { get { throw new NotImplementedException(); } }
    EnvDTE.AddIns EnvDTE.DTE.AddIns { get { throw new NotImplementedException(); } }
    EnvDTE.Window EnvDTE.DTE.MainWindow { get { throw new NotImplementedException(); } }
    EnvDTE.Window EnvDTE.DTE.ActiveWindow { get { throw new NotImplementedException(); } }
    EnvDTE.vsDisplay EnvDTE.DTE.DisplayMode { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    EnvDTE.Commands EnvDTE.DTE.Commands { get { throw new NotImplementedException(); } }
    EnvDTE.Properties EnvDTE.DTE.get_Properties(string Category, string Page) { throw new NotImplementedException(); }
    EnvDTE.SelectedItems EnvDTE.DTE.SelectedItems { get { throw new NotImplementedException(); } }
    string EnvDTE.DTE.CommandLineArguments { get { throw new NotImplementedException(); } }
    bool EnvDTE.DTE.get_IsOpenFile(string ViewKind, string FileName) { throw new NotImplementedException(); }
    EnvDTE.DTE EnvDTE.DTE.DTE { get { throw new NotImplementedException(); } }
    int EnvDTE.DTE.LocaleID { get { throw new NotImplementedException(); } }
    EnvDTE.WindowConfigurations EnvDTE.DTE.WindowConfigurations { get { throw new NotImplementedException(); } }
    EnvDTE.Documents EnvDTE.DTE.Documents { get { throw new NotImplementedException(); } }
    EnvDTE.Document EnvDTE.DTE.ActiveDocument { get { throw new NotImplementedException(); } }
    EnvDTE.Globals EnvDTE.DTE.Globals { get { throw new NotImplementedException(); } }
    EnvDTE.StatusBar EnvDTE.DTE.StatusBar { get { throw new NotImplementedException(); } }
    string EnvDTE.DTE.FullName { get { throw new NotImplementedException(); } }
    bool EnvDTE.DTE.UserControl { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    EnvDTE.ObjectExtenders EnvDTE.DTE.ObjectExtenders { get { throw new NotImplementedException(); } }
    EnvDTE.Find EnvDTE.DTE.Find { get { throw new NotImplementedException(); } }
    EnvDTE.vsIDEMode EnvDTE.DTE.Mode { get { throw new NotImplementedException(); } }
    EnvDTE.UndoContext EnvDTE.DTE.UndoContext { get { throw new NotImplementedException(); } }
    EnvDTE.Macros EnvDTE.DTE.Macros { get { throw new NotImplementedException(); } }
    object EnvDTE.DTE.ActiveSolutionProjects { get { throw new NotImplementedException(); } }
    EnvDTE.DTE EnvDTE.DTE.MacrosIDE { get { throw new NotImplementedException(); } }
    string EnvDTE.DTE.RegistryRoot { get { throw new NotImplementedException(); } }
    EnvDTE.DTE EnvDTE.DTE.Application { get { throw new NotImplementedException(); } }
    EnvDTE.ContextAttributes EnvDTE.DTE.ContextAttributes { get { throw new NotImplementedException(); } }
    EnvDTE.SourceControl EnvDTE.DTE.SourceControl { get { throw new NotImplementedException(); } }
    bool EnvDTE.DTE.SuppressUI { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    EnvDTE.Debugger EnvDTE.DTE.Debugger { get { throw new NotImplementedException(); } }
    string EnvDTE.DTE.Edition { get { throw new NotImplementedException(); } }
    void EnvDTE.DTE.Quit() { throw new NotImplementedException(); }
    object EnvDTE.DTE.GetObject(string Name) { throw new NotImplementedException(); }
    EnvDTE.Window EnvDTE.DTE.OpenFile(string ViewKind, string FileName) { throw new NotImplementedException(); }
    void EnvDTE.DTE.ExecuteCommand(string CommandName, string CommandArgs) { throw new NotImplementedException(); }
    EnvDTE.wizardResult EnvDTE.DTE.LaunchWizard(string VSZFile, ref object[] ContextParams) { throw new NotImplementedException(); }
    string EnvDTE.DTE.SatelliteDllPath(string Path, string Name) { throw new NotImplementedException(); }
  }

  public partial class HostSolution
  {
    EnvDTE.DTE EnvDTE._Solution.DTE { get { throw new NotImplementedException(); } }
    EnvDTE.DTE EnvDTE._Solution.Parent { get { throw new NotImplementedException(); } }
    string EnvDTE._Solution.FileName { get { throw new NotImplementedException(); } }
    EnvDTE.Properties EnvDTE._Solution.Properties { get { throw new NotImplementedException(); } }
    bool EnvDTE._Solution.IsDirty { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    string EnvDTE._Solution.get_TemplatePath(string ProjectType) { throw new NotImplementedException(); }
    bool EnvDTE._Solution.Saved { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    EnvDTE.Globals EnvDTE._Solution.Globals { get { throw new NotImplementedException(); } }
    EnvDTE.AddIns EnvDTE._Solution.AddIns { get { throw new NotImplementedException(); } }
    object EnvDTE._Solution.get_Extender(string ExtenderName) { throw new NotImplementedException(); }
    object EnvDTE._Solution.ExtenderNames { get { throw new NotImplementedException(); } }
    string EnvDTE._Solution.ExtenderCATID { get { throw new NotImplementedException(); } }
    bool EnvDTE._Solution.IsOpen { get { throw new NotImplementedException(); } }
    EnvDTE.SolutionBuild EnvDTE._Solution.SolutionBuild { get { throw new NotImplementedException(); } }
    EnvDTE.Project EnvDTE._Solution.Item(object index) { throw new NotImplementedException(); }
    void EnvDTE._Solution.Open(string FileName) { throw new NotImplementedException(); }
    EnvDTE.ProjectItem EnvDTE._Solution.FindProjectItem(string FileName) { throw new NotImplementedException(); }
    string EnvDTE._Solution.ProjectItemsTemplatePath(string ProjectKind) { throw new NotImplementedException(); }
  }

  public partial class HostProjects
  {
    EnvDTE.DTE EnvDTE.Projects.Parent { get { throw new NotImplementedException(); } }
    EnvDTE.DTE EnvDTE.Projects.DTE { get { throw new NotImplementedException(); } }
    EnvDTE.Properties EnvDTE.Projects.Properties { get { throw new NotImplementedException(); } }
    string EnvDTE.Projects.Kind { get { throw new NotImplementedException(); } }
    EnvDTE.Project EnvDTE.Projects.Item(object index) { throw new NotImplementedException(); }
  }

  public partial class HostProject
  {
    string EnvDTE.Project.FileName { get { throw new NotImplementedException(); } }
    bool EnvDTE.Project.IsDirty { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    EnvDTE.Projects EnvDTE.Project.Collection { get { throw new NotImplementedException(); } }
    EnvDTE.DTE EnvDTE.Project.DTE { get { throw new NotImplementedException(); } }
    string EnvDTE.Project.Kind { get { throw new NotImplementedException(); } }
    EnvDTE.Properties EnvDTE.Project.Properties { get { throw new NotImplementedException(); } }
    string EnvDTE.Project.UniqueName { get { throw new NotImplementedException(); } }
    object EnvDTE.Project.get_Extender(string ExtenderName) { throw new NotImplementedException(); }
    object EnvDTE.Project.ExtenderNames { get { throw new NotImplementedException(); } }
    string EnvDTE.Project.ExtenderCATID { get { throw new NotImplementedException(); } }
    bool EnvDTE.Project.Saved { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    EnvDTE.ConfigurationManager EnvDTE.Project.ConfigurationManager { get { throw new NotImplementedException(); } }
    EnvDTE.Globals EnvDTE.Project.Globals { get { throw new NotImplementedException(); } }
    EnvDTE.ProjectItem EnvDTE.Project.ParentProjectItem { get { throw new NotImplementedException(); } }
    EnvDTE.CodeModel EnvDTE.Project.CodeModel { get { throw new NotImplementedException(); } }
    void EnvDTE.Project.SaveAs(string NewFileName) { throw new NotImplementedException(); }
    void EnvDTE.Project.Save(string FileName) { throw new NotImplementedException(); }
    void EnvDTE.Project.Delete() { throw new NotImplementedException(); }
  }

  public partial class HostProjectItems
  {
    object EnvDTE.ProjectItems.Parent { get { throw new NotImplementedException(); } }
    EnvDTE.DTE EnvDTE.ProjectItems.DTE { get { throw new NotImplementedException(); } }
    string EnvDTE.ProjectItems.Kind { get { throw new NotImplementedException(); } }
    EnvDTE.Project EnvDTE.ProjectItems.ContainingProject { get { throw new NotImplementedException(); } }
    EnvDTE.ProjectItem EnvDTE.ProjectItems.Item(object index) { throw new NotImplementedException(); }
    EnvDTE.ProjectItem EnvDTE.ProjectItems.AddFromTemplate(string FileName, string Name) { throw new NotImplementedException(); }
    EnvDTE.ProjectItem EnvDTE.ProjectItems.AddFromDirectory(string Directory) { throw new NotImplementedException(); }
    EnvDTE.ProjectItem EnvDTE.ProjectItems.AddFolder(string Name, string Kind) { throw new NotImplementedException(); }
    EnvDTE.ProjectItem EnvDTE.ProjectItems.AddFromFileCopy(string FilePath) { throw new NotImplementedException(); }
  }

  public partial class HostProjectItem
  {
    bool EnvDTE.ProjectItem.IsDirty { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    string EnvDTE.ProjectItem.get_FileNames(System.Int16 index) { throw new NotImplementedException(); }
    System.Int16 EnvDTE.ProjectItem.FileCount { get { throw new NotImplementedException(); } }
    EnvDTE.ProjectItems EnvDTE.ProjectItem.Collection { get { throw new NotImplementedException(); } }
    EnvDTE.Properties EnvDTE.ProjectItem.Properties { get { throw new NotImplementedException(); } }
    EnvDTE.DTE EnvDTE.ProjectItem.DTE { get { throw new NotImplementedException(); } }
    string EnvDTE.ProjectItem.Kind { get { throw new NotImplementedException(); } }
    EnvDTE.ProjectItems EnvDTE.ProjectItem.ProjectItems { get { throw new NotImplementedException(); } }
    bool EnvDTE.ProjectItem.get_IsOpen(string ViewKind) { throw new NotImplementedException(); }
    object EnvDTE.ProjectItem.Object { get { throw new NotImplementedException(); } }
    object EnvDTE.ProjectItem.get_Extender(string ExtenderName) { throw new NotImplementedException(); }
    object EnvDTE.ProjectItem.ExtenderNames { get { throw new NotImplementedException(); } }
    string EnvDTE.ProjectItem.ExtenderCATID { get { throw new NotImplementedException(); } }
    bool EnvDTE.ProjectItem.Saved { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    EnvDTE.ConfigurationManager EnvDTE.ProjectItem.ConfigurationManager { get { throw new NotImplementedException(); } }
    EnvDTE.FileCodeModel EnvDTE.ProjectItem.FileCodeModel { get { throw new NotImplementedException(); } }
    EnvDTE.Document EnvDTE.ProjectItem.Document { get { throw new NotImplementedException(); } }
    EnvDTE.Project EnvDTE.ProjectItem.SubProject { get { throw new NotImplementedException(); } }
    EnvDTE.Project EnvDTE.ProjectItem.ContainingProject { get { throw new NotImplementedException(); } }
    bool EnvDTE.ProjectItem.SaveAs(string NewFileName) { throw new NotImplementedException(); }
    void EnvDTE.ProjectItem.Remove() { throw new NotImplementedException(); }
    void EnvDTE.ProjectItem.ExpandView() { throw new NotImplementedException(); }
    void EnvDTE.ProjectItem.Save(string FileName) { throw new NotImplementedException(); }
    void EnvDTE.ProjectItem.Delete() { throw new NotImplementedException(); }
  }

  public partial class HostItemOperations
  {
    EnvDTE.DTE EnvDTE.ItemOperations.DTE { get { throw new NotImplementedException(); } }
    EnvDTE.DTE EnvDTE.ItemOperations.Parent { get { throw new NotImplementedException(); } }
    EnvDTE.vsPromptResult EnvDTE.ItemOperations.PromptToSave { get { throw new NotImplementedException(); } }
    EnvDTE.Window EnvDTE.ItemOperations.NewFile(string Item, string Name, string ViewKind) { throw new NotImplementedException(); }
    bool EnvDTE.ItemOperations.IsFileOpen(string FileName, string ViewKind) { throw new NotImplementedException(); }
    EnvDTE.ProjectItem EnvDTE.ItemOperations.AddExistingItem(string FileName) { throw new NotImplementedException(); }
    EnvDTE.ProjectItem EnvDTE.ItemOperations.AddNewItem(string Item, string Name) { throw new NotImplementedException(); }
    EnvDTE.Window EnvDTE.ItemOperations.Navigate(string URL, EnvDTE.vsNavigateOptions Options) { throw new NotImplementedException(); }
  }
}
