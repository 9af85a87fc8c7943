// Replacement of the commercial FTP component's connection class: FTP and implicit FTPS over FluentFTP,
// SFTP over SSH.NET, with only the members the PHP tools call. Server refusals become FTPException
// (SFTPException for SFTP); socket errors pass through.
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Security;
using EnterpriseDT.Net.Ftp.Ssh;
using EnterpriseDT.Util.Debug;
using FluentFTP;
using FluentFTP.Exceptions;
using Renci.SshNet;
using Renci.SshNet.Common;
using Renci.SshNet.Sftp;

namespace EnterpriseDT.Net.Ftp
{
  public class FTPConnection
  {
    public static bool LogToTrace { get; set; }
    public static LogLevel LogLevel { get; set; } = LogLevel.Information;

    protected static void Log(LogLevel level, string message)
    {
      if (LogToTrace && level <= LogLevel)
      {
        Trace.WriteLine(message, "FTPConnection");
      }
    }
  }

  public class SecureFTPConnection : FTPConnection
  {
    private FtpClient ftp;
    private SftpClient sftp;

    // Kept as the caller sets them; nothing checks them.
    public string LicenseOwner { get; set; }
    public string LicenseKey { get; set; }

    public string UserName { get; set; }
    public string Password { get; set; }
    public string ServerAddress { get; set; }
    public int ServerPort { get; set; }
    public FileTransferProtocol Protocol { get; set; }
    public FTPConnectMode ConnectMode { get; set; } = FTPConnectMode.PASV;
    public SecureFTPServerValidationType ServerValidation { get; set; }
    public FTPTransferType TransferType { get; set; } = FTPTransferType.BINARY;
    public bool KeepAliveIdle { get; set; }
    public int KeepAlivePeriodSecs { get; set; }
    public bool AutoPassiveIPSubstitution { get; set; }
    public bool EventsEnabled { get; set; }
    public object FileInfoParser { get; set; }
    public bool UseGuiThreadIfAvailable { get; set; }
    public EnterpriseDT.Net.Ssh.AuthenticationType AuthenticationMethod { get; set; } = EnterpriseDT.Net.Ssh.AuthenticationType.Password;
    public SSHAuthPrompt[] KBIPrompts { get; set; }

    public bool IsConnected
    {
      get { return sftp != null ? sftp.IsConnected : ftp != null && ftp.IsConnected; }
    }

    public void Connect()
    {
      Log(LogLevel.Information, string.Format("Connecting to {0}:{1} ({2})", ServerAddress, ServerPort, Protocol));
      if (Protocol == FileTransferProtocol.SFTP)
      {
        AuthenticationMethod method;
        if (AuthenticationMethod == EnterpriseDT.Net.Ssh.AuthenticationType.KeyboardInteractive)
        {
          KeyboardInteractiveAuthenticationMethod kbi = new KeyboardInteractiveAuthenticationMethod(UserName);
          kbi.AuthenticationPrompt += delegate(object sender, AuthenticationPromptEventArgs e)
          {
            int i = 0;
            foreach (AuthenticationPrompt prompt in e.Prompts)
            {
              prompt.Response = KBIPrompts != null && i < KBIPrompts.Length ? KBIPrompts[i].Response : Password;
              i++;
            }
          };
          method = kbi;
        }
        else
        {
          method = new PasswordAuthenticationMethod(UserName, Password ?? "");
        }
        ConnectionInfo info = new ConnectionInfo(ServerAddress, ServerPort != 0 ? ServerPort : 22, UserName, method);
        SftpClient client = new SftpClient(info);
        if (KeepAliveIdle && KeepAlivePeriodSecs > 0)
        {
          client.KeepAliveInterval = TimeSpan.FromSeconds(KeepAlivePeriodSecs);
        }
        Run(delegate { client.Connect(); });
        sftp = client;
        ftp = null;
      }
      else
      {
        bool implicitTls = Protocol == FileTransferProtocol.FTPSImplicit;
        FtpClient client = new FtpClient(ServerAddress, UserName, Password ?? "", ServerPort != 0 ? ServerPort : (implicitTls ? 990 : 21));
        client.Config.EncryptionMode = implicitTls ? FtpEncryptionMode.Implicit : FtpEncryptionMode.None;
        client.ValidateCertificate += delegate(FluentFTP.Client.BaseClient.BaseFtpClient control, FtpSslValidationEventArgs e)
        {
          e.Accept = ServerValidation == SecureFTPServerValidationType.None || e.PolicyErrors == SslPolicyErrors.None;
        };
        client.Config.DataConnectionType = ConnectMode == FTPConnectMode.ACTIVE ? FtpDataConnectionType.PORT : FtpDataConnectionType.PASV;
        client.Config.SocketKeepAlive = KeepAliveIdle;
        client.Config.UploadDataType = client.Config.DownloadDataType = TransferType == FTPTransferType.BINARY ? FtpDataType.Binary : FtpDataType.ASCII;
        Run(delegate { client.Connect(); });
        ftp = client;
        sftp = null;
      }
    }

    public void Close()
    {
      if (sftp != null)
      {
        sftp.Disconnect();
      }
      else if (ftp != null)
      {
        ftp.Disconnect();
      }
    }

    public string ServerDirectory
    {
      get
      {
        string dir = null;
        Run(delegate { dir = sftp != null ? sftp.WorkingDirectory : ftp.GetWorkingDirectory(); });
        return dir;
      }
    }

    public void ChangeWorkingDirectory(string dir)
    {
      Run(delegate
      {
        if (sftp != null)
          sftp.ChangeDirectory(dir);
        else
          ftp.SetWorkingDirectory(dir);
      });
    }

    public bool Exists(string remoteFile)
    {
      bool exists = false;
      Run(delegate { exists = sftp != null ? sftp.Exists(remoteFile) : ftp.FileExists(remoteFile); });
      return exists;
    }

    public FTPFile[] GetFileInfos(string dir)
    {
      FTPFile[] files = null;
      Run(delegate
      {
        if (sftp != null)
        {
          System.Collections.Generic.List<FTPFile> list = new System.Collections.Generic.List<FTPFile>();
          foreach (SftpFile f in sftp.ListDirectory(dir))
          {
            if (f.Name != "." && f.Name != "..")
              list.Add(new FTPFile { Name = f.Name, Dir = f.IsDirectory, LastModified = f.LastWriteTime });
          }
          files = list.ToArray();
        }
        else
        {
          files = Array.ConvertAll(ftp.GetListing(dir), f => new FTPFile { Name = f.Name, Dir = f.Type == FtpObjectType.Directory, LastModified = f.Modified });
        }
      });
      return files;
    }

    public void UploadFile(string localPath, string remoteFile, bool append)
    {
      using (Stream stream = File.OpenRead(localPath))
      {
        UploadStream(stream, remoteFile, append);
      }
    }

    public void UploadByteArray(byte[] bytes, string remoteFile, bool append)
    {
      UploadStream(new MemoryStream(bytes), remoteFile, append);
    }

    private void UploadStream(Stream stream, string remoteFile, bool append)
    {
      Log(LogLevel.Debug, "Upload " + remoteFile);
      Run(delegate
      {
        if (sftp != null)
        {
          if (append)
            sftp.AppendAllText(remoteFile, new StreamReader(stream).ReadToEnd());
          else
            sftp.UploadFile(stream, remoteFile, true);
        }
        else
        {
          ftp.UploadStream(stream, remoteFile, append ? FtpRemoteExists.AddToEnd : FtpRemoteExists.Overwrite, false, null);
        }
      });
    }

    /// <summary>The remote file into localPath; used by the PHP tools' remote server to download a tree.</summary>
    public void DownloadFile(string localPath, string remoteFile)
    {
      Run(delegate
      {
        if (sftp != null)
        {
          using (Stream stream = File.Create(localPath))
            sftp.DownloadFile(remoteFile, stream);
        }
        else
        {
          ftp.DownloadFile(localPath, remoteFile, FtpLocalExists.Overwrite, FtpVerify.None, null);
        }
      });
    }

    public void CreateDirectory(string dir)
    {
      Run(delegate
      {
        if (sftp != null)
          sftp.CreateDirectory(dir);
        else
          ftp.CreateDirectory(dir, false);
      });
    }

    public void DeleteFile(string remoteFile)
    {
      Run(delegate
      {
        if (sftp != null)
          sftp.DeleteFile(remoteFile);
        else
          ftp.DeleteFile(remoteFile);
      });
    }

    public void DeleteDirectoryTree(string dir)
    {
      Run(delegate
      {
        if (sftp != null)
          DeleteSftpTree(dir);
        else
          ftp.DeleteDirectory(dir);
      });
    }

    private void DeleteSftpTree(string dir)
    {
      foreach (SftpFile f in sftp.ListDirectory(dir))
      {
        if (f.Name == "." || f.Name == "..")
          continue;
        if (f.IsDirectory)
          DeleteSftpTree(f.FullName);
        else
          sftp.DeleteFile(f.FullName);
      }
      sftp.DeleteDirectory(dir);
    }

    // Server refusals become the component's exceptions.
    private static void Run(Action action)
    {
      try
      {
        action();
      }
      catch (SshException e)
      {
        throw new SFTPException(e.Message, e);
      }
      catch (FtpCommandException e)
      {
        throw new FTPException(e.Message, e);
      }
    }
  }
}
