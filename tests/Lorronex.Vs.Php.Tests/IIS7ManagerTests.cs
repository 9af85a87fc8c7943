using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Lorronex.Vs.Php.Utils.IIS;
using Xunit;

namespace Lorronex.Vs.Php.Tests
{
  // Each test works on its own copy of the IIS stand-in (stubs/iis), with windir pointed at it.
  public class IIS7ManagerTests
  {
    public static string CopyIIS()
    {
      string windows = Path.Combine(TestEnv.NewDir(), "windows");
      string stub = Path.Combine(TestEnv.Repo, "stubs/iis/windows");
      Process.Start("cp", "-r \"" + stub + "\" \"" + windows + "\"").WaitForExit();
      Environment.SetEnvironmentVariable("windir", windows);
      return windows;
    }

    [Fact]
    public void SitesBindingsAndFastCgi()
    {
      CopyIIS();
      IIS7Manager manager = new IIS7Manager("/opt/tools/");
      Assert.Equal(new[] { new KeyValuePair<long, string>(1, "Default Web Site"), new KeyValuePair<long, string>(2, "Intranet") }, manager.Sites);
      Assert.Equal("http://127.0.0.1:8080/app", manager.GetRootUrl(1, "app"));
      Assert.Equal("http://intranet.local:8081/app", manager.GetRootUrl(2, "app"));

      manager.ConfigureFastCgi(@"C:\Tools\PHP 5.3\php-cgi.exe", "-d open_basedir=\"C:\\Web\"", @"C:\Web");
      manager = new IIS7Manager("/opt/tools/");
      string processor = "C:\\Tools\\PHP 5.3\\php-cgi.exe|-d open_basedir=\"C:\\Web\"";
      Assert.Contains(new KeyValuePair<string, string>(processor, processor), manager.FastCGI);
      Assert.Equal(@"C:\Web", manager.GetFastCGIPHPRC(processor));
      Assert.Equal(@"C:\PHP", manager.GetFastCGIPHPRC(@"C:\PHP\php-cgi.exe"));
    }

    [Fact]
    public void ConfigureWebAddsApplicationAndWebConfig()
    {
      CopyIIS();
      string root = TestEnv.NewDir();
      IIS7Manager manager = new IIS7Manager("/opt/tools/");
      Assert.True(manager.IsVirtualDirAvailable(1, "shop"));

      manager.ConfigureWeb(1, "shop", root, "C:\\Tools\\php-cgi.exe|-d open_basedir=&quot;C:\\Web&quot;");
      manager = new IIS7Manager("/opt/tools/");
      Assert.Equal(new[] { new KeyValuePair<string, string>("shop", "shop") }, manager.GetVirtualDirectories(1, root));
      Assert.Empty(manager.GetVirtualDirectories(2, root));
      Assert.False(manager.IsVirtualDirAvailable(1, "Shop"));
      string webConfig = File.ReadAllText(Path.Combine(root, "web.config"));
      Assert.Contains("scriptProcessor=\"C:\\Tools\\php-cgi.exe|-d open_basedir=&quot;C:\\Web&quot;\"", webConfig);
      Assert.Contains("FastCgiModule", webConfig);

      manager.ConfigureWeb(1, "shop", root, "C:\\PHP\\php-cgi.exe");
      XmlDocument web = new XmlDocument();
      web.Load(Path.Combine(root, "web.config"));
      XmlNodeList handlers = web.SelectNodes("/configuration/system.webServer/handlers/*");
      Assert.Equal(2, handlers.Count);
      Assert.Equal("remove", handlers[0].Name);
      Assert.Equal("C:\\PHP\\php-cgi.exe", ((XmlElement)handlers[1]).GetAttribute("scriptProcessor"));
    }

    [Fact]
    public void HandlerOverrideAndRestart()
    {
      string windows = CopyIIS();
      IIS7Manager manager = new IIS7Manager("/opt/tools/");
      Assert.False(manager.IsIISConfigured());
      manager.OverrideHandler();
      Assert.True(new IIS7Manager("/opt/tools/").IsIISConfigured());
      Assert.Contains("scriptProcessor=\"/opt/tools/PHP 5.3\\php-cgi.exe\"", File.ReadAllText(Path.Combine(windows, "system32/inetsrv/config/applicationHost.config")));

      manager.RestartIIS();
      Assert.True(File.Exists(Path.Combine(windows, "system32/iisreset.log")));
      manager.ChangeDirectoryPermissions(1, new DirectoryInfo("/srv/project"));
      Assert.Contains("/srv/project", File.ReadAllText(Path.Combine(windows, "system32/icacls.log")));
    }

    [Fact]
    public void MissingConfigurationFileIsNamed()
    {
      Environment.SetEnvironmentVariable("windir", TestEnv.NewDir());
      Exception e = Assert.Throws<FileNotFoundException>(() => new IIS7Manager("/opt/tools/"));
      Assert.Contains("applicationHost.config", e.Message);
    }
  }
}
