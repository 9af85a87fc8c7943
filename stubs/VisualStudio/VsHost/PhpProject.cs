// IDE stand-in: the IDE package's PHP project behind a .phpproj file. Its settings and configuration
// properties are kept as the file's properties, its files and references as its items; Save writes them
// all back into the project file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using PHPProjectExtLib;
using VSPHPLib;

namespace VsHost
{
  public class PhpProject : PHPProject
  {
    const string MsBuild = "http://schemas.microsoft.com/developer/msbuild/2003";
    public readonly string FileName;
    public readonly SortedDictionary<string, string> Settings = new SortedDictionary<string, string>();
    public readonly List<string> Files = new List<string>();
    public readonly List<string> References = new List<string>();
    private readonly object projectItems;

    public PhpProject(string fileName, object projectItems)
    {
      this.FileName = fileName;
      this.projectItems = projectItems;
      XmlDocument doc = new XmlDocument();
      doc.Load(fileName);
      foreach (XmlElement group in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
      {
        foreach (XmlElement e in group.ChildNodes.OfType<XmlElement>())
        {
          if (group.LocalName == "PropertyGroup")
            Settings[e.LocalName] = e.InnerText;
          else if (e.LocalName == "Reference")
            References.Add(e.GetAttribute("Include"));
          else
            Files.Add(e.GetAttribute("Include"));
        }
      }
    }

    public string Folder { get { return Path.GetDirectoryName(FileName); } }

    internal void AddFile(string path)
    {
      string relative = Path.GetFullPath(path).Substring(Folder.Length + 1);
      if (!Files.Contains(relative))
        Files.Add(relative);
    }

    public void SetProjectType(ProjectType type) { Settings["ProjectType"] = type.ToString(); }
    public void SetPhpPlatform(string platform) { Settings["PhpPlatform"] = platform; }
    public void SetRootFolder(string folder) { Settings["RootFolder"] = folder; }
    public void SetStartPage(string page) { Settings["StartPage"] = page; }
    public void Refresh() { }
    // Only changes what the IDE's solution explorer shows.
    public void ShowAllFiles(int show) { }
    public object GetCurrentConfig() { return new PhpConfig(Settings); }
    public object GetProjectItems() { return projectItems; }

    /// <summary>With 1, every file under the project folder joins the project, except the folders .vsphpignore names.</summary>
    public void IncludeAllFiles(int include)
    {
      if (include == 0)
        return;
      List<string> ignored = new List<string>();
      string ignoreFile = Path.Combine(Folder, ".vsphpignore");
      if (File.Exists(ignoreFile))
      {
        foreach (string line in File.ReadAllLines(ignoreFile))
          if (line.Trim().Length > 0)
            ignored.Add(line.Trim().Replace('\\', '/').Trim('/'));
      }
      foreach (string file in Directory.GetFiles(Folder, "*", SearchOption.AllDirectories))
      {
        string relative = file.Substring(Folder.Length + 1).Replace('\\', '/');
        bool skip = file == FileName || relative.StartsWith(".") || relative.EndsWith(".sln");
        foreach (string folder in ignored)
          skip |= relative.StartsWith(folder + "/");
        if (!skip)
          AddFile(file);
      }
      Files.Sort();
    }

    public void SetRemoteLocation(VSPhpRemoteProtocol protocol, string server, int port, string username, string password, string directory, string options, string rootUrl)
    {
      Settings["RemoteProtocol"] = protocol.ToString();
      Settings["RemoteServer"] = server;
      Settings["RemotePort"] = port.ToString();
      Settings["RemoteUser"] = username;
      Settings["RemoteDirectory"] = directory;
      Settings["RemoteOptions"] = options;
      Settings["RemoteRootUrl"] = rootUrl;
    }

    public void AddReference(string module, int last)
    {
      if (!References.Contains(module))
        References.Add(module);
    }

    public void Save()
    {
      XmlDocument doc = new XmlDocument();
      XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("Project", MsBuild));
      XmlElement properties = (XmlElement)root.AppendChild(doc.CreateElement("PropertyGroup", MsBuild));
      foreach (KeyValuePair<string, string> setting in Settings)
        properties.AppendChild(doc.CreateElement(setting.Key, MsBuild)).InnerText = setting.Value ?? "";
      XmlElement items = (XmlElement)root.AppendChild(doc.CreateElement("ItemGroup", MsBuild));
      foreach (string file in Files)
        ((XmlElement)items.AppendChild(doc.CreateElement("Compile", MsBuild))).SetAttribute("Include", file);
      foreach (string reference in References)
        ((XmlElement)items.AppendChild(doc.CreateElement("Reference", MsBuild))).SetAttribute("Include", reference);
      doc.Save(FileName);
    }
  }

  /// <summary>The active configuration's properties, kept with the project's settings.</summary>
  public class PhpConfig : IPhpProjCfgProps
  {
    private readonly SortedDictionary<string, string> settings;

    public PhpConfig(SortedDictionary<string, string> settings)
    {
      this.settings = settings;
    }

    private string Get(string name)
    {
      string value;
      return settings.TryGetValue(name, out value) ? value : null;
    }

    public string RootDirectory { get { return Get("RootDirectory"); } set { settings["RootDirectory"] = value; } }
    public string PhpVersion { get { return Get("PhpVersion"); } set { settings["PhpVersion"] = value; } }
    public string PhpIniFilePath { get { return Get("PhpIniFilePath"); } set { settings["PhpIniFilePath"] = value; } }
    public string IISRootUrl { get { return Get("IISRootUrl"); } set { settings["IISRootUrl"] = value; } }
    public int IISSiteID { get { return int.Parse(Get("IISSiteID") ?? "0"); } set { settings["IISSiteID"] = value.ToString(); } }
    public string IISVirtualDirectory { get { return Get("IISVirtualDirectory"); } set { settings["IISVirtualDirectory"] = value; } }
    public DebugMode DebugMode { get { return (DebugMode)Enum.Parse(typeof(DebugMode), Get("DebugMode") ?? "PHP_DEBUG_NONE"); } set { settings["DebugMode"] = value.ToString(); } }
  }
}
