using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms;

using EnterpriseDT.Net.Ftp;

namespace Lorronex.Vs.Php.RemoteServices
{
  /// <summary>
  /// The remote server the wizards work with: browsing, downloading and the credentials dialog.
  /// </summary>
  public class RemoteServer : BasicServer
  {
    public void Init(PHPProjectExtLib.VSPhpRemoteProtocol protocol, String server, int port, string username, string password, String directory, String options, String localPath)
    {
      Initialize(protocol, server, port, username, password, directory, options, localPath);
    }

    /// <summary>
    /// Names of the folders in a remote folder.
    /// </summary>
    public string[] GetDirectoryListArray(string path)
    {
      CheckConnection();
      List<string> folders = new List<string>();
      foreach (FTPFile file in exFTPConnection.GetFileInfos(path))
      {
        if (file.Dir && file.Name != "." && file.Name != "..")
        {
          folders.Add(file.Name);
        }
      }
      folders.Sort();
      return folders.ToArray();
    }

    /// <summary>
    /// Lets the user pick a server folder, starting at RemotePath; null on Cancel.
    /// </summary>
    public string GetLibraryReference()
    {
      CheckConnection();
      string start = this.directory == null || this.directory.Length == 0 ? exFTPConnection.ServerDirectory : this.directory;
      using (RemoteFolderDialog dialog = new RemoteFolderDialog(this, start))
      {
        return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : null;
      }
    }

    /// <summary>
    /// Copies the remote tree into the local folder.
    /// </summary>
    public void DownloadDirectory(string remote, string local)
    {
      CheckConnection();
      Directory.CreateDirectory(local);
      foreach (FTPFile file in exFTPConnection.GetFileInfos(remote))
      {
        if (file.Name == "." || file.Name == "..")
        {
          continue;
        }
        string remoteFile = remote.TrimEnd('/') + "/" + file.Name;
        if (file.Dir)
        {
          DownloadDirectory(remoteFile, Path.Combine(local, file.Name));
        }
        else
        {
          exFTPConnection.DownloadFile(Path.Combine(local, file.Name), remoteFile);
        }
      }
    }

    /// <summary>
    /// The body of an HTTP GET as text.
    /// </summary>
    public static string DownloadDocument(string url)
    {
      using (WebClient client = new WebClient())
      {
        return client.DownloadString(url);
      }
    }

    /// <summary>
    /// Asks user name and password; on OK puts them on the connection and connects again.
    /// </summary>
    public override DialogResult RequestCredentialsConnect(ref bool saveCredentials)
    {
      using (CredentialsDialog dialog = new CredentialsDialog(exFTPConnection.ServerAddress, saveCredentials))
      {
        if (dialog.ShowDialog() != DialogResult.OK)
        {
          return DialogResult.Cancel;
        }
        saveCredentials = dialog.SaveCredentials;
        exFTPConnection.UserName = dialog.UserName;
        exFTPConnection.Password = dialog.Password;
        Connect();
        return DialogResult.OK;
      }
    }
  }
}
