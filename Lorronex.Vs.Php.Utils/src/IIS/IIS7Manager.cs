using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace Lorronex.Vs.Php.Utils.IIS
{
  /// <summary>
  /// Reads and changes IIS 7's configuration (%windir%\system32\inetsrv\config\applicationHost.config):
  /// sites and their applications, FastCGI applications and the PHP handler mapping.
  /// </summary>
  public class IIS7Manager
  {
    const string HandlerName = "PHP_via_FastCGI";

    private string installDir;
    private string configPath;
    private XmlDocument config;

    public IIS7Manager(string installDir)
    {
      this.installDir = installDir;
      this.configPath = Environment.ExpandEnvironmentVariables(@"%windir%\system32\inetsrv\config\applicationHost.config");
      if (!File.Exists(configPath))
      {
        throw new FileNotFoundException("IIS configuration file not found: " + configPath, configPath);
      }
      config = new XmlDocument();
      config.Load(configPath);
    }

    /// <summary>
    /// Site id and name of every site.
    /// </summary>
    public List<KeyValuePair<long, string>> Sites
    {
      get
      {
        List<KeyValuePair<long, string>> sites = new List<KeyValuePair<long, string>>();
        foreach (XmlElement site in config.SelectNodes("/configuration/system.applicationHost/sites/site"))
        {
          sites.Add(new KeyValuePair<long, string>(long.Parse(site.GetAttribute("id")), site.GetAttribute("name")));
        }
        return sites;
      }
    }

    /// <summary>
    /// The FastCGI applications as handler mappings name them: "fullPath|arguments", or fullPath alone.
    /// </summary>
    public List<KeyValuePair<string, string>> FastCGI
    {
      get
      {
        List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
        foreach (XmlElement app in config.SelectNodes("/configuration/system.webServer/fastCgi/application"))
        {
          string processor = ScriptProcessor(app.GetAttribute("fullPath"), app.GetAttribute("arguments"));
          list.Add(new KeyValuePair<string, string>(processor, processor));
        }
        return list;
      }
    }

    public List<KeyValuePair<string, string>> GetVirtualDirectories(long siteId, string rootPath)
    {
      List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
      foreach (XmlElement app in GetSite(siteId).SelectNodes("application"))
      {
        string name = app.GetAttribute("path").TrimStart('/');
        XmlElement vdir = (XmlElement)app.SelectSingleNode("virtualDirectory[@path='/']");
        if (name.Length > 0 && vdir != null && SamePath(vdir.GetAttribute("physicalPath"), rootPath))
        {
          list.Add(new KeyValuePair<string, string>(name, name));
        }
      }
      return list;
    }

    public bool IsVirtualDirAvailable(long siteId, string name)
    {
      return FindApplication(GetSite(siteId), name) == null;
    }

    /// <summary>
    /// http://host:port/name from the site's http binding ("ip:port:host"; the host header wins, "*" is localhost).
    /// </summary>
    public string GetRootUrl(long siteId, string name)
    {
      XmlElement binding = (XmlElement)GetSite(siteId).SelectSingleNode("bindings/binding[@protocol='http']");
      if (binding == null)
      {
        throw new Exception(string.Format("The site {0} has no http binding", siteId));
      }
      string[] parts = binding.GetAttribute("bindingInformation").Split(':');
      string host = parts.Length > 2 && parts[2].Length > 0 ? parts[2] : parts[0];
      if (host == "*" || host.Length == 0)
      {
        host = "localhost";
      }
      return string.Format("http://{0}:{1}/{2}", host, parts[1], name);
    }

    /// <summary>
    /// Adds the FastCGI application with PHPRC set to phprc, when it is not there.
    /// </summary>
    public void ConfigureFastCgi(string fullPath, string arguments, string phprc)
    {
      if (FindFastCgi(ScriptProcessor(fullPath, arguments)) != null)
      {
        return;
      }
      XmlElement app = config.CreateElement("application");
      app.SetAttribute("fullPath", fullPath);
      app.SetAttribute("arguments", arguments);
      XmlElement variable = (XmlElement)app.AppendChild(config.CreateElement("environmentVariables")).AppendChild(config.CreateElement("environmentVariable"));
      variable.SetAttribute("name", "PHPRC");
      variable.SetAttribute("value", phprc);
      GetSection("system.webServer", "fastCgi").AppendChild(app);
      config.Save(configPath);
    }

    public string GetFastCGIPHPRC(string fastCgi)
    {
      XmlElement app = FindFastCgi(fastCgi);
      if (app == null)
      {
        throw new Exception("FastCGI application not found: " + fastCgi);
      }
      XmlElement variable = (XmlElement)app.SelectSingleNode("environmentVariables/environmentVariable[@name='PHPRC']");
      return variable == null ? null : variable.GetAttribute("value");
    }

    /// <summary>
    /// Adds the application /name on rootPath when it is missing, and maps *.php to the FastCGI module with
    /// fastCgiPath (XML form, quotes as &amp;quot;) in rootPath\web.config.
    /// </summary>
    public void ConfigureWeb(long siteId, string name, string rootPath, string fastCgiPath)
    {
      XmlElement site = GetSite(siteId);
      if (FindApplication(site, name) == null)
      {
        XmlElement app = config.CreateElement("application");
        app.SetAttribute("path", "/" + name);
        XmlElement vdir = (XmlElement)app.AppendChild(config.CreateElement("virtualDirectory"));
        vdir.SetAttribute("path", "/");
        vdir.SetAttribute("physicalPath", rootPath);
        site.InsertBefore(app, site.SelectSingleNode("bindings"));
        config.Save(configPath);
      }

      string webConfigPath = Path.Combine(rootPath, "web.config");
      XmlDocument web = new XmlDocument();
      if (File.Exists(webConfigPath))
      {
        web.Load(webConfigPath);
      }
      else
      {
        web.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?><configuration />");
      }
      XmlElement handlers = GetOrCreate(GetOrCreate(web.DocumentElement, "system.webServer"), "handlers");
      SetPhpHandler(handlers, fastCgiPath.Replace("&quot;", "\""));
      // The server-wide mapping of the same name is removed first, as IIS refuses a second one.
      XmlElement remove = (XmlElement)handlers.SelectSingleNode("remove[@name='" + HandlerName + "']");
      if (remove == null)
      {
        remove = web.CreateElement("remove");
        remove.SetAttribute("name", HandlerName);
      }
      handlers.PrependChild(remove);
      web.Save(webConfigPath);
    }

    /// <summary>
    /// Grants IIS's worker group read access to dir through icacls (.NET's ACL API does not run under Mono).
    /// </summary>
    public void ChangeDirectoryPermissions(long siteId, DirectoryInfo dir)
    {
      RunSystemTool("icacls.exe", string.Format("\"{0}\" /grant \"IIS_IUSRS:(OI)(CI)RX\"", dir.FullName));
    }

    /// <summary>
    /// Whether the server-wide handlers map *.php to the FastCGI module.
    /// </summary>
    public bool IsIISConfigured()
    {
      return config.SelectSingleNode("/configuration/system.webServer/handlers/add[@path='*.php' and @modules='FastCgiModule']") != null;
    }

    /// <summary>
    /// Maps *.php server-wide to the product's bundled PHP 5.3.
    /// </summary>
    public void OverrideHandler()
    {
      SetPhpHandler(GetSection("system.webServer", "handlers"), installDir + "PHP 5.3\\php-cgi.exe");
      config.Save(configPath);
    }

    public void RestartIIS()
    {
      RunSystemTool("iisreset.exe", "");
    }

    private static string ScriptProcessor(string fullPath, string arguments)
    {
      return string.IsNullOrEmpty(arguments) ? fullPath : fullPath + "|" + arguments;
    }

    private static bool SamePath(string a, string b)
    {
      a = Environment.ExpandEnvironmentVariables(a).Replace('/', '\\').TrimEnd('\\');
      b = b.Replace('/', '\\').TrimEnd('\\');
      return string.Compare(a, b, true) == 0;
    }

    private XmlElement GetSite(long siteId)
    {
      XmlElement site = (XmlElement)config.SelectSingleNode(string.Format("/configuration/system.applicationHost/sites/site[@id='{0}']", siteId));
      if (site == null)
      {
        throw new Exception(string.Format("IIS site {0} not found", siteId));
      }
      return site;
    }

    private static XmlElement FindApplication(XmlElement site, string name)
    {
      foreach (XmlElement app in site.SelectNodes("application"))
      {
        if (string.Compare(app.GetAttribute("path"), "/" + name, true) == 0)
        {
          return app;
        }
      }
      return null;
    }

    private XmlElement FindFastCgi(string fastCgi)
    {
      foreach (XmlElement app in config.SelectNodes("/configuration/system.webServer/fastCgi/application"))
      {
        if (string.Compare(ScriptProcessor(app.GetAttribute("fullPath"), app.GetAttribute("arguments")), fastCgi.Replace("&quot;", "\""), true) == 0)
        {
          return app;
        }
      }
      return null;
    }

    private XmlElement GetSection(string group, string section)
    {
      return GetOrCreate(GetOrCreate(config.DocumentElement, group), section);
    }

    private static XmlElement GetOrCreate(XmlElement parent, string name)
    {
      XmlElement child = (XmlElement)parent.SelectSingleNode(name);
      if (child == null)
      {
        child = (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
      }
      return child;
    }

    // The PHP mapping goes first so that it wins over the catch-all static file handler.
    private static void SetPhpHandler(XmlElement handlers, string scriptProcessor)
    {
      XmlElement old = (XmlElement)handlers.SelectSingleNode("add[@name='" + HandlerName + "']");
      if (old != null)
      {
        handlers.RemoveChild(old);
      }
      XmlElement add = handlers.OwnerDocument.CreateElement("add");
      add.SetAttribute("name", HandlerName);
      add.SetAttribute("path", "*.php");
      add.SetAttribute("verb", "*");
      add.SetAttribute("modules", "FastCgiModule");
      add.SetAttribute("scriptProcessor", scriptProcessor);
      add.SetAttribute("resourceType", "Either");
      handlers.PrependChild(add);
    }

    private static void RunSystemTool(string tool, string arguments)
    {
      string path = Environment.ExpandEnvironmentVariables(@"%windir%\system32\" + tool);
      ProcessStartInfo info = new ProcessStartInfo(path, arguments);
      info.UseShellExecute = false;
      info.CreateNoWindow = true;
      using (Process p = Process.Start(info))
      {
        p.WaitForExit();
        if (p.ExitCode != 0)
        {
          throw new Exception(string.Format("{0} {1} failed with exit code {2}", tool, arguments, p.ExitCode));
        }
      }
    }
  }
}
