// Replacement of the commercial FTP component's types that the PHP tools use (see SecureFTPConnection.cs).
using System;

namespace EnterpriseDT.Util.Debug
{
  public enum LogLevel { Off, Fatal, Error, Warning, Information, Debug, All }
}

namespace EnterpriseDT.Net.Ssh
{
  public enum AuthenticationType { None, Password, PublicKey, KeyboardInteractive }
}

namespace EnterpriseDT.Net.Ftp.Ssh
{
  /// <summary>What an SFTP server refused.</summary>
  public class SFTPException : EnterpriseDT.Net.Ftp.FTPException
  {
    public SFTPException(string message, Exception inner) : base(message, inner) { }
  }

  /// <summary>One answer for keyboard-interactive authentication.</summary>
  public abstract class SSHAuthPrompt
  {
    public abstract string Response { get; }
  }

  /// <summary>Answers the password prompt of keyboard-interactive authentication.</summary>
  public class SSHPasswordPrompt : SSHAuthPrompt
  {
    private string password;

    public SSHPasswordPrompt(string password)
    {
      this.password = password;
    }

    public override string Response
    {
      get { return password; }
    }
  }
}

namespace EnterpriseDT.Net.Ftp
{
  public enum FTPTransferType { ASCII, BINARY }
  public enum FTPConnectMode { ACTIVE, PASV }
  public enum SecureFTPServerValidationType { None, Automatic }
  public enum FileTransferProtocol { FTP, FTPSImplicit, SFTP }

  /// <summary>What an FTP server refused.</summary>
  public class FTPException : Exception
  {
    public FTPException(string message, Exception inner) : base(message, inner) { }
  }

  /// <summary>One entry of a remote folder listing.</summary>
  public class FTPFile
  {
    public string Name;
    public bool Dir;
    public DateTime LastModified;
  }
}
