using System;
using System.IO;
using Lorronex.Vs.Php.Wizards;
using Xunit;

namespace Lorronex.Vs.Php.Tests
{
  public class WizardPartsTests
  {
    [Fact]
    public void NewClassNameForms()
    {
      NewPearPhpClass wizard = new NewPearPhpClass();
      wizard.RunWizard("/p/", "Foo");
      Assert.Equal("/p/Foo.php", wizard.FileName);
      Assert.Contains("class Foo ", wizard.FileContent);

      wizard.RunWizard("/p/", "Bar.php");
      Assert.Equal("/p/Bar.php", wizard.FileName);
      Assert.Contains("class Bar ", wizard.FileContent);

      wizard.RunWizard("/p/", "Ns.Baz.php");
      Assert.Equal("/p/Ns.Baz.php", wizard.FileName);
      string content = wizard.FileContent;
      Assert.Contains("class Baz extends PEAR", content);
      Assert.Contains("require_once(\"PEAR.php\");", content);
      Assert.DoesNotContain("$$", content);

      NewPhpClass plain = new NewPhpClass();
      plain.RunWizard("/p/", "Foo");
      Assert.Equal("", plain.FileContent);
    }

    const string PhpInfoPage =
      "<html><body><h1 class=\"p\">PHP Version 5.2.17</h1>\n" +
      "<tr><td class=\"e\">include_path</td><td class=\"v\">.:/usr/share/php:/usr/lib/pear</td><td class=\"v\">.:/usr/share/php</td></tr>\n" +
      "<h2><a name=\"module_curl\">curl</a></h2>\n<h2><a name=\"module_xdebug\">xdebug</a></h2>\n</body></html>";

    [Fact]
    public void PhpInfoAnalyzerReadsSavedPage()
    {
      PhpInfoAnalyzer analyzer = new PhpInfoAnalyzer();
      Assert.True(analyzer.Analyze(PhpInfoPage));
      Assert.Equal(new Version(5, 2), analyzer.Version);
      Assert.Equal(new object[] { "curl", "xdebug" }, analyzer.Modules.ToArray());
      object[] includes = analyzer.IncludeDirs.ToArray();
      Array.Sort(includes);
      Assert.Equal(new object[] { "/usr/lib/pear", "/usr/share/php" }, includes);
      Assert.Equal("Php version 5.2\r\n\r\n*** Module List ***\r\n\r\nModule: curl\r\nModule: xdebug\r\n", analyzer.GetOutput());

      // A Windows server separates its include_path entries with ';'.
      analyzer.Analyze(PhpInfoPage.Replace(".:/usr/share/php:/usr/lib/pear", ".;C:\\php\\pear").Replace(".:/usr/share/php<", "C:\\php\\pear<"));
      Assert.Equal(new object[] { "C:\\php\\pear" }, analyzer.IncludeDirs.ToArray());
    }

    [Fact]
    public void PhpInfoAnalyzerVersionFallbackAndMissingVersion()
    {
      PhpInfoAnalyzer analyzer = new PhpInfoAnalyzer();
      analyzer.Analyze(PhpInfoPage.Replace("5.2.17", "10.1.2"));
      Assert.Equal(new Version(5, 3), analyzer.Version);

      Exception e = Assert.Throws<Exception>(() => new PhpInfoAnalyzer().Analyze("<html>no version</html>"));
      Assert.Contains("PHP version", e.Message);
    }

    [Fact]
    public void FileOperationCopiesNestedFolder()
    {
      string source = TestEnv.NewDir();
      Directory.CreateDirectory(Path.Combine(source, "lib/inner"));
      File.WriteAllText(Path.Combine(source, "index.php"), "index");
      File.WriteAllText(Path.Combine(source, "lib/inner/util.php"), "util");
      string destination = TestEnv.NewDir();

      InteropSHFileOperation operation = new InteropSHFileOperation();
      operation.pFrom = source + "\\*";
      operation.pTo = destination;
      operation.wFunc = InteropSHFileOperation.FO_Func.FO_COPY;
      Assert.True(operation.Execute());
      Assert.Equal("index", File.ReadAllText(Path.Combine(destination, "index.php")));
      Assert.Equal("util", File.ReadAllText(Path.Combine(destination, "lib/inner/util.php")));
    }
  }
}
