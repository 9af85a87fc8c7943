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
}
