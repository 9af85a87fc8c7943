// Stand-in for the IDE package's type library PHPProjectExtLib: only what the PHP tools call.
namespace PHPProjectExtLib
{
  public enum VSPhpRemoteProtocol
  {
    Undefined = 0,
    FTP = 1,
    FTPS = 2,
    SFTP = 3,
    File = 4
  }

  public enum ProjectType
  {
    ProjectType_Local = 0,
    ProjectType_Cli = 1,
    ProjectType_IIS = 2
  }

  /// <summary>The PHP project behind a project's Object.</summary>
  public interface PHPProject
  {
    void SetProjectType(ProjectType type);
    void SetPhpPlatform(string platform);
    void Refresh();
    void IncludeAllFiles(int include);
    void ShowAllFiles(int show);
    void SetRootFolder(string folder);
    void SetStartPage(string page);
    void Save();
    object GetCurrentConfig();
    object GetProjectItems();
    void SetRemoteLocation(VSPhpRemoteProtocol protocol, string server, int port, string username, string password, string directory, string options, string rootUrl);
    void AddReference(string module, int last);
  }
}
