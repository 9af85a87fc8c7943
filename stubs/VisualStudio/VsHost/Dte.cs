// IDE stand-in: the EnvDTE objects the PHP tools' wizards touch, doing their work on disk. A solution
// holds projects loaded from .phpproj files (PhpProject); files opened in the editor are recorded in
// Opened and printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using EnvDTE;

namespace VsHost
{
  public partial class HostDte : _DTE
  {
    public readonly HostSolution HostSolution;
    public readonly List<string> Opened = new List<string>();
    private readonly HostItemOperations itemOperations;

    public HostDte()
    {
      HostSolution = new HostSolution(this);
      itemOperations = new HostItemOperations(this);
    }

    public Solution Solution { get { return HostSolution; } }
    public ItemOperations ItemOperations { get { return itemOperations; } }

    internal void Open(string file)
    {
      Opened.Add(file);
      Console.WriteLine("Opened: " + file);
    }
  }

  public partial class HostSolution : Solution
  {
    private readonly HostDte dte;
    private readonly HostProjects projects = new HostProjects();
    private string fileName = "";

    public HostSolution(HostDte dte)
    {
      this.dte = dte;
    }

    public List<HostProject> List { get { return projects.List; } }
    public string FullName { get { return fileName; } }
    public int Count { get { return projects.Count; } }
    public Projects Projects { get { return projects; } }
    public IEnumerator GetEnumerator() { return projects.GetEnumerator(); }

    public void Create(string Destination, string Name)
    {
      Close(false);
      fileName = Path.Combine(Destination, Name + ".sln");
    }

    public void SaveAs(string FileName)
    {
      fileName = FileName;
      using (StreamWriter writer = new StreamWriter(FileName))
      {
        writer.WriteLine("Microsoft Visual Studio Solution File, Format Version 10.00");
        foreach (HostProject project in projects.List)
        {
          writer.WriteLine("Project(\"{{A0786B88-2ADB-4C21-ABE8-AA2D79766269}}\") = \"{0}\", \"{1}\"", project.Name, project.FullName);
          writer.WriteLine("EndProject");
        }
      }
    }

    public Project AddFromTemplate(string FileName, string Destination, string ProjectName, bool Exclusive)
    {
      if (Exclusive)
      {
        Close(false);
      }
      Directory.CreateDirectory(Destination);
      string projectFile = Path.Combine(Destination, ProjectName);
      File.Copy(FileName, projectFile, false);
      return AddFromFile(projectFile, false);
    }

    public Project AddFromFile(string FileName, bool Exclusive)
    {
      if (Exclusive)
      {
        Close(false);
      }
      HostProject project = new HostProject(dte, Path.GetFullPath(FileName));
      projects.List.Add(project);
      return project;
    }

    public void Close(bool SaveFirst)
    {
      if (SaveFirst && fileName.Length > 0)
      {
        SaveAs(fileName);
      }
      projects.List.Clear();
      fileName = "";
    }

    public void Remove(Project proj)
    {
      projects.List.Remove((HostProject)proj);
    }
  }

  public partial class HostProjects : Projects
  {
    public readonly List<HostProject> List = new List<HostProject>();

    public int Count { get { return List.Count; } }
    public IEnumerator GetEnumerator() { return List.ToArray().GetEnumerator(); }
  }

  public partial class HostProject : Project
  {
    private readonly string fullName;
    private readonly PhpProject phpProject;
    private readonly HostProjectItems items;

    public HostProject(HostDte dte, string fullName)
    {
      this.fullName = fullName;
      this.Name = Path.GetFileNameWithoutExtension(fullName);
      this.items = new HostProjectItems(dte, this);
      this.phpProject = new PhpProject(fullName, items);
    }

    public string Name { get; set; }
    public string FullName { get { return fullName; } }
    public object Object { get { return phpProject; } }
    public ProjectItems ProjectItems { get { return items; } }
    public PhpProject PhpProject { get { return phpProject; } }
  }

  public partial class HostProjectItems : ProjectItems
  {
    private readonly HostDte dte;
    private readonly HostProject project;
    private readonly List<HostProjectItem> list = new List<HostProjectItem>();

    public HostProjectItems(HostDte dte, HostProject project)
    {
      this.dte = dte;
      this.project = project;
    }

    public int Count { get { return list.Count; } }
    public IEnumerator GetEnumerator() { return list.GetEnumerator(); }

    /// <summary>Adds a file that is already on disk to the project.</summary>
    public ProjectItem AddFromFile(string FileName)
    {
      if (!File.Exists(FileName))
      {
        throw new FileNotFoundException("Cannot add a file that does not exist: " + FileName, FileName);
      }
      project.PhpProject.AddFile(FileName);
      HostProjectItem item = new HostProjectItem(dte, FileName);
      list.Add(item);
      return item;
    }
  }

  public partial class HostProjectItem : ProjectItem
  {
    private readonly HostDte dte;
    private readonly string fileName;

    public HostProjectItem(HostDte dte, string fileName)
    {
      this.dte = dte;
      this.fileName = fileName;
      this.Name = Path.GetFileName(fileName);
    }

    public string Name { get; set; }

    public Window Open(string ViewKind)
    {
      dte.Open(fileName);
      return null;
    }
  }

  public partial class HostItemOperations : ItemOperations
  {
    private readonly HostDte dte;

    public HostItemOperations(HostDte dte)
    {
      this.dte = dte;
    }

    public Window OpenFile(string FileName, string ViewKind)
    {
      dte.Open(FileName);
      return null;
    }
  }
}
