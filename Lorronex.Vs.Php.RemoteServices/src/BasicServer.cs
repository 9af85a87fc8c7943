/*
 * Manages one FTP, FTPS or SFTP session through a SecureFTPConnection and uses it to deploy files
 * under a remote base directory. Initialize configures the connection from the protocol, registry
 * trace settings and XML options, then connects and resolves the base directory. Each public
 * operation first calls CheckConnection, which rebuilds the session from the stored fields when it
 * is missing or dropped. A socket error sets exFTPConnection to null, so the next call reconnects.
 * Relative paths are joined to the base directory with the separator that GetSlash picks, and
 * server timestamps are shifted by a clock offset that is measured once per instance.
 */
using System;
using System.Collections;
using System.Text;

using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.Ftp.Ssh;
using EnterpriseDT.Util.Debug;

using System.Diagnostics;

namespace Lorronex.Vs.Php.RemoteServices
{
  /// <summary>
  /// Base for a remote deployment target; a derived class supplies the credentials prompt and may
  /// override ProgressUpdate to report progress and request cancellation.
  /// </summary>
  public abstract class BasicServer
  {
    /// <summary>
    /// Server clock minus local clock, measured by CalculateTimeDifference and subtracted from
    /// server file times.
    /// </summary>
    protected TimeSpan timeDiff;
    protected PHPProjectExtLib.VSPhpRemoteProtocol protocol;
    protected String localPath; // local base path
    /// <summary>
    /// Set by Initialize; when the caller gives no directory, this holds the server's login
    /// directory. It also decides the separator that GetSlash and CleanPath use.
    /// </summary>
    protected String directory; // remote base path
    protected String options;

    protected SecureFTPConnection exFTPConnection;
    /// <summary>
    /// Maps known directory paths to true, always stored with a trailing separator by
    /// DirectoryExists. While it is null, every directory lookup goes to the server.
    /// </summary>
    protected Hashtable dirCache;
    protected Options connectionOptions;
    protected String server;
    protected int port;
    protected string username;
    protected string password;
    /// <summary>
    /// Set only after a measurement succeeds, so a failed measurement is tried again on the next
    /// call.
    /// </summary>
    protected bool timeDifferenceCalculated;
    protected bool saveCredentials = true;

    /// <summary>
    /// Called by Connect when no user name is set; saveCredentials is passed by reference so the
    /// prompt can change it. Cancel aborts the connection.
    /// </summary>
    public abstract DialogResult RequestCredentialsConnect(ref bool saveCredentials);

    public BasicServer()
    {
      timeDiff = new TimeSpan(0);
      connectionOptions = new Options();
      this.timeDifferenceCalculated = false;
    }

    /// <summary>
    /// FTP, FTPS and SFTP each get a fresh connection. File only stores the settings, and Undefined
    /// throws. The fields are assigned after Connect, so if connecting fails, the values from an
    /// earlier call are kept.
    /// </summary>
    protected void Initialize(PHPProjectExtLib.VSPhpRemoteProtocol protocol, String server, int port, string username, string password, String directory, String options, String localPath)
    {
      Trace.WriteLine("BasicServer::Initialize");
      Trace.WriteLine(string.Format("Initializing {0}://{1}@{2}:{3}/{4}", protocol, username, server, port, directory));
      if (protocol == PHPProjectExtLib.VSPhpRemoteProtocol.FTP
        || protocol == PHPProjectExtLib.VSPhpRemoteProtocol.FTPS
        || protocol == PHPProjectExtLib.VSPhpRemoteProtocol.SFTP)
      {
        // Closes a live session before the connection object is replaced.
        if (exFTPConnection != null && exFTPConnection.IsConnected)
        {
          this.Close();
        }

        exFTPConnection = new SecureFTPConnection();
        // Library trace output is off unless the HKLM subkey at RegPath has DeployTrace set to
        // "true". DeployLevel is then parsed case-insensitively as a LogLevel name.
        Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegPath);
        if(regKey == null)
        {
          EnterpriseDT.Net.Ftp.FTPConnection.LogToTrace = false;
        }else
        {
          try
          {
            // If parsing either value fails, the catch below sets the log level to Fatal and
            // leaves LogToTrace as it was.
            string trace = (string)regKey.GetValue("DeployTrace");
            if(trace != null)
            {
              bool result = bool.Parse(trace);
              if(result == true)
              {
                EnterpriseDT.Net.Ftp.FTPConnection.LogToTrace = true;
                string sLogLevel = (string)regKey.GetValue("DeployLevel");
                if(sLogLevel != null)
                {
                  EnterpriseDT.Net.Ftp.FTPConnection.LogLevel = (EnterpriseDT.Util.Debug.LogLevel)System.Enum.Parse(typeof(EnterpriseDT.Util.Debug.LogLevel), sLogLevel, true);
                }
              }
              else
              {
                EnterpriseDT.Net.Ftp.FTPConnection.LogToTrace = false;
              }
            }
          }
          catch(System.Exception) { EnterpriseDT.Net.Ftp.FTPConnection.LogLevel = EnterpriseDT.Util.Debug.LogLevel.Fatal; }
        }

        // specically for lib used
        exFTPConnection.LicenseOwner = "LICENSE-OWNER-PLACEHOLDER";
        exFTPConnection.LicenseKey = "LICENSE-KEY-PLACEHOLDER";

        if (username != null)
        {
          exFTPConnection.UserName = username;
        }
        if (password != null)
        {
          exFTPConnection.Password = password;
        }

        exFTPConnection.AutoPassiveIPSubstitution = true;
        exFTPConnection.EventsEnabled = true;
        exFTPConnection.FileInfoParser = null;
        exFTPConnection.UseGuiThreadIfAvailable = true;

        exFTPConnection.ServerAddress = server;
        // A port of 0 keeps the library's default port for the chosen protocol.
        if (port != 0)
        {
          exFTPConnection.ServerPort = port;
        }

        // Get extra options
        if (options != null && options.Length > 0)
        {
          // The options string is XML for an Options object, read as UTF-8. Without it, the
          // defaults from the Options constructor apply, which means passive mode.
          XmlSerializer serializer = new XmlSerializer(this.connectionOptions.GetType());
          UTF8Encoding encoding = new UTF8Encoding();
          byte[] bt = encoding.GetBytes(options);
          MemoryStream stream = new MemoryStream(bt);
          this.connectionOptions = (Options)serializer.Deserialize(stream);
        }

        exFTPConnection.TransferType = FTPTransferType.BINARY;

        // Keep Alive
        exFTPConnection.KeepAliveIdle = true;
        // Keeps idle sessions alive with a one-second period, so long pauses between deployment
        // steps do not drop the link.
        exFTPConnection.KeepAlivePeriodSecs = 1;

        // Only an explicit Active option selects active mode; every other value uses passive mode.
        if (connectionOptions.FtpConnectionType == FtpConnectionType.Active)
        {
          exFTPConnection.ConnectMode = FTPConnectMode.ACTIVE;
        }
        else
        {
          exFTPConnection.ConnectMode = FTPConnectMode.PASV;
        }

        // Automatic server validation is used only for FTPS; FTP and SFTP use none.
        if (protocol == PHPProjectExtLib.VSPhpRemoteProtocol.FTPS)
        {
          exFTPConnection.ServerValidation = SecureFTPServerValidationType.Automatic;
        }
        else
        {
          exFTPConnection.ServerValidation = SecureFTPServerValidationType.None;
        }

        if (protocol == PHPProjectExtLib.VSPhpRemoteProtocol.FTP)
        {
          System.Diagnostics.Trace.WriteLine("RemoteServices using FTP");
          exFTPConnection.Protocol = EnterpriseDT.Net.Ftp.FileTransferProtocol.FTP;
        }
        else if (protocol == PHPProjectExtLib.VSPhpRemoteProtocol.FTPS)
        {
          System.Diagnostics.Trace.WriteLine("RemoteServices using FTPS");
          // FTPS here means implicit TLS, not explicit AUTH TLS.
          exFTPConnection.Protocol = EnterpriseDT.Net.Ftp.FileTransferProtocol.FTPSImplicit;
        }
        else if (protocol == PHPProjectExtLib.VSPhpRemoteProtocol.SFTP)
        {
          System.Diagnostics.Trace.WriteLine("RemoteServices using SFTP");
          exFTPConnection.Protocol = EnterpriseDT.Net.Ftp.FileTransferProtocol.SFTP;
        }

        // Connect may loop through credential prompts and throws on cancel or on a socket error.
        Connect();
        this.protocol = protocol;
        this.server = server;
        this.port = port;
        this.username = username;
        this.password = password;
        this.localPath = localPath;

        this.options = options;

        // An empty directory means the server's current directory after login.
        if (directory == null || directory.Length == 0)
        {
          // See if the directory is absolue
          this.directory = exFTPConnection.ServerDirectory; // I need a default directory
          return;
        }
        if(directory == "/")
        {
          this.directory = directory;
          return;
        }
        // A name with no separator, such as "www", has an empty parent and is placed under the
        // login directory. For example, "/home/u" becomes "/home/u/www". Any path that contains a
        // separator is kept as given.
        string parent = GetParentDirectory(directory);
        if (parent.Length == 0)
        {

          this.directory = exFTPConnection.ServerDirectory; // I need a default directory
          // GetSlash reads this.directory, which at this point has just been set to the server
          // directory.
          this.directory += GetSlash() + directory;
          this.directory = CleanPath(this.directory);
        }
        else
        {
          // Absolute paths should work like this.
          this.directory = directory;
        }
      }
      else if (protocol == PHPProjectExtLib.VSPhpRemoteProtocol.File)
      {
        this.protocol = protocol;
        this.server = server;
        this.port = port;
        this.username = username;
        this.password = password;
        this.localPath = localPath;
        this.directory = directory;
        this.options = options;

      }
      else if (protocol == PHPProjectExtLib.VSPhpRemoteProtocol.Undefined)
      {
        throw new Exception("Can not initialize using undefined protocol");
      }
    }

    public void Reinitialize()
    {
      Trace.WriteLine("BasicServer::Reinitialize");
      // Clearing the connection first stops Initialize from closing it. The stored directory is
      // already resolved, so it is kept as it is.
      this.exFTPConnection = null;
      this.Initialize(this.protocol, this.server, this.port, this.username, this.password, this.directory, this.options, this.localPath);
    }

    public void CheckConnection()
    {
      Trace.WriteLine("BasicServer::CheckConnection");
      // Reconnects lazily when the connection was dropped after a socket error or when the server
      // closed it.
      if (this.exFTPConnection == null || !exFTPConnection.IsConnected)
      {
        Reinitialize();
      }
    }

    public void Close()
    {
      Trace.WriteLine("BasicServer::Close");
      if (this.exFTPConnection != null && exFTPConnection.IsConnected)
      {
        this.exFTPConnection.Close();
      }
    }

    public String LocalPath
    {
      get { return this.localPath; }
      set { this.localPath = value; }
    }
    public String RemotePath
    {
      get { return this.directory; }
      set { this.directory = value; }
    }

    public bool FileExists(String remoteFile)
    {
      Trace.WriteLine("BasicServer::FileExists");
      return FileExists(remoteFile, false);
    }

    public bool RemoteFileExists(String remoteFile)
    {
      Trace.WriteLine("BasicServer::RemoteFileExists");
      return FileExists(remoteFile, true);
    }

    /// <summary>
    /// With absolutePath false, the file is joined to the base directory. For example, base "/www"
    /// and "inc/a.php" give "/www/inc/a.php". FTP or SFTP errors count as "does not exist".
    /// </summary>
    public bool FileExists(String remoteFile, bool absolutePath)
    {
      Trace.WriteLine("BasicServer::FileExists");
      try
      {
        CheckConnection();
        if (this.directory == null || this.directory.Length == 0)
        {
          throw new Exception("Remote directory property not set");
        }
        remoteFile = CleanPath(remoteFile);

        // Used for file exists in the current setup when in preparation stage
        // Somehow it's called from there
        // Lets do something about it
        string fullName;
        if (absolutePath == true)
        {
          fullName = remoteFile;
        }
        else
        {
          fullName = this.directory + GetSlash() + remoteFile;
        }
        return this.exFTPConnection.Exists(fullName);
      }
      catch (SFTPException) // Path does not exist
      {
        return false;
      }
      catch (FTPException) // Path does not exist
      {
        return false;
      }
      catch (System.Net.Sockets.SocketException ex)
      {
        // Dropping the connection forces a full Initialize on the next operation.
        this.exFTPConnection = null;
        throw ex;
      }
    }

    /// <summary>
    /// Lists the file's directory and returns the LastModified time of the matching non-directory
    /// entry, converted to local time. For example, if the server runs 5 minutes ahead, a server
    /// stamp of 10:20 comes back as 10:15. Throws if no entry matches.
    /// </summary>
    public DateTime FileModifiedTime(String remoteFile, bool absolutePath)
    {
      Trace.WriteLine("BasicServer::FileModifiedTime");
      try
      {
        CheckConnection();
        if (this.directory == null || this.directory.Length == 0)
        {
          throw new Exception("Remote directory property not set");
        }

        // Format the dir
        string dir = this.GetFileDirectory(remoteFile);
        string filename = this.GetFileName(remoteFile);

        string fullName;
        if (absolutePath == true)
        {
          fullName = dir;
        }
        else
        {
          fullName = this.directory + GetSlash() + dir;
        }
        FTPFile[] files = this.exFTPConnection.GetFileInfos(fullName);

        // Measures the clock offset before the first conversion; later calls reuse the stored
        // offset.
        CalculateTimeDifference();

        foreach (FTPFile file in files)
        {
          // ignore folders
          if (file.Dir == false && file.Name == filename)
          {
            return file.LastModified - this.timeDiff;
          }
        }
        throw new System.Exception(String.Format(Properties.Resources.FileNotFound, filename));
      }
      catch (System.Net.Sockets.SocketException ex)
      {
        this.exFTPConnection = null;
        throw ex;
      }
    }

    public bool DirectoryExists(String remoteDir)
    {
      Trace.WriteLine("BasicServer::DirectoryExists " + remoteDir);
      return DirectoryExists(remoteDir, false);
    }

    /// <summary>
    /// Strips one trailing separator so that "a/b/" is checked as "a/b", whose parent is "a/". Then
    /// it asks DirectoryExists about that parent.
    /// </summary>
    public bool ParentDirectoryExists(String remoteDir, bool absolute)
    {
      Trace.WriteLine("BasicServer::ParentDirectoryExists " + remoteDir);

      remoteDir = CleanPath(remoteDir);

      // handle / at the end of the file name
      if (remoteDir[remoteDir.Length - 1] == '/' || remoteDir[remoteDir.Length - 1] == '\\')
      {
        remoteDir = remoteDir.Substring(0, remoteDir.Length - 1);
      }

      string parentFolder = GetParentDirectory(remoteDir);
      return DirectoryExists(parentFolder, absolute);
    }

    public bool ParentDirectoryExists(String remoteFile)
    {
      Trace.WriteLine("BasicServer::ParentDirectoryExists " + remoteFile);
      return ParentDirectoryExists(remoteFile, false);
    }

    // Files are put on the remote server relative to the active basedir
    public void PutFile(String localFile)
    {
      Trace.WriteLine("BasicServer::PutFile");
      try
      {
        CheckConnection();
        if (this.directory == null || this.directory.Length == 0)
        {
          throw new Exception("Remote directory property not set");
        }
        // The working directory is set first so that the relative remote name lands under the base
        // directory.
        exFTPConnection.ChangeWorkingDirectory(this.directory);
        exFTPConnection.UploadFile(this.localPath + "\\" + localFile, CleanPath(localFile), false);
      }
      catch (System.Net.Sockets.SocketException ex)
      {
        this.exFTPConnection = null;
        throw ex;
      }
    }

    // Alternative with remote path
    public void PutFile(String localFile, String remoteFile)
    {
      // Unlike the overload above, this one does not change directory. A relative remoteFile
      // resolves against whatever working directory the last operation left.
      Trace.WriteLine("BasicServer::PutFile");
      CheckConnection();
      exFTPConnection.UploadFile(localFile, CleanPath(remoteFile), false);
    }

    // This one is a bit nasty since some servers do not explicitly have an "exists" method so ftpClient.changeDirectory has to be used..
    // This occurs when remoteFile is lost in translation..not good.

    public bool DirectoryExists(String remoteFile, bool absolute)
    {
      Trace.WriteLine("BasicServer::DirectoryExists " + remoteFile);
      // A relative check needs a base directory; an absolute check does not.
      if (this.directory == null || this.directory.Length == 0)
      {
        if (absolute == false)
        {
          throw new Exception("Remote directory property not set");
        }
      }

      // Do not accept an empty remoteFile param!
      if (remoteFile == null || remoteFile.Length == 0)
      {
        throw new Exception("Asking if directory exists but directory name is empty.");
      }

      remoteFile = CleanPath(remoteFile);

      // Check if the folder exists in the cache!
      if (remoteFile == "/")
      {
        return true;
      }
      // A trailing separator is added so that cache keys and lookups have the same form. For
      // example, "inc" becomes "inc/".
      if (remoteFile[remoteFile.Length - 1] != GetSlash())
      {
        remoteFile += GetSlash();
      }

      if (dirCache != null)
      {
        if (absolute == true && dirCache.ContainsKey(CleanPath(remoteFile)) == true)
        {
          return true;
        }
        else if (absolute == false && dirCache.ContainsKey(CleanPath(this.directory + GetSlash() + remoteFile)) == true)
        {
          return true;
        }
      }

      CheckConnection();
      if (absolute == true)
      {
        Trace.WriteLine("Checking if directory exists: " + remoteFile);
      }
      else
      {
        Trace.WriteLine("Checking if directory exists: " + this.directory + GetSlash() + remoteFile);
      }

      // The base gets a trailing separator before it is joined. For example, "/www" plus "inc/"
      // gives "/www/inc/".
      String cwd = this.directory;

      // Fix slashes,
      if (cwd[cwd.Length - 1] != GetSlash())
      {
        cwd += GetSlash();
      }

      try
      {
        if (absolute == false)
        {
          remoteFile = cwd + remoteFile;
        }
        exFTPConnection.ChangeWorkingDirectory(remoteFile);
        if (dirCache != null)
        {
          dirCache.Add(remoteFile, true);
        }
        return true;
      }
      catch (SFTPException) // Directory does not exist
      {
        return false;
      }
      catch (FTPException) // Directory does not exist
      {
        return false;
      }
      catch (System.Net.Sockets.SocketException ex)
      {
        this.exFTPConnection = null;
        throw ex;
      }
    }

    public void CreateDirectory(String remoteFolder)
    {
      Trace.WriteLine("BasicServer::CreateDirectory");
      CreateDirectory(remoteFolder, false);
    }

    /// <summary>
    /// A relative folder is created inside the base directory. An absolute folder first gets its
    /// missing parents, created recursively. For example, "/a/b" checks "/a/", creates it if
    /// needed, which stops at "/", and then creates "/a/b".
    /// </summary>
    public void CreateDirectory(String remoteFolder, bool absolute)
    {
      Trace.WriteLine("BasicServer::CreateDirectory");
      try
      {
        CheckConnection();
        if (!absolute)
        {
          if (this.directory == null || this.directory.Length == 0)
          {
            throw new Exception("Remote directory property not set");
          }
        }

        if (absolute)
        {
          Trace.WriteLine("Creating directory: " + remoteFolder);
        }
        else
        {
          Trace.WriteLine("Creating directory: " + this.directory + GetSlash() + remoteFolder);
        }

        remoteFolder = CleanPath(remoteFolder);

        if (!absolute)
        {
          // set directory and then create folder...
          exFTPConnection.ChangeWorkingDirectory(this.directory);
        }
        else
        {
          // Check if it exists...and if it does not go back pushing directories on the stack.
          String recursiveDir = GetParentDirectory(remoteFolder);
          if (!DirectoryExists(recursiveDir, true))
          {
            CreateDirectory(recursiveDir, true);
          }
        }

        exFTPConnection.CreateDirectory(remoteFolder);
        if (dirCache != null)
        {
          dirCache.Add(remoteFolder, true);
        }
      }
      catch (System.Net.Sockets.SocketException ex)
      {
        this.exFTPConnection = null;
        throw ex;
      }
    }

    /// <summary>
    /// Changes to the base directory and deletes remoteFile relative to it.
    /// </summary>
    public void DeleteFile(String remoteFile)
    {
      Trace.WriteLine("BasicServer::DeleteFile");
      try
      {
        CheckConnection();
        if (this.directory == null || this.directory.Length == 0)
        {
          throw new Exception("Remote directory property not set");
        }
        this.exFTPConnection.ChangeWorkingDirectory(this.directory);
        Trace.WriteLine("Delete file: " + this.directory + GetSlash() + remoteFile);
        this.exFTPConnection.DeleteFile(CleanPath(remoteFile));
      }
      catch (System.Net.Sockets.SocketException ex)
      {
        this.exFTPConnection = null;
        throw ex;
      }
    }

    /// <summary>
    /// DeleteDirectoryTree removes the folder together with its contents. A relative folder is
    /// resolved against the base directory.
    /// </summary>
    public void DeleteDirectory(String remoteFolder, bool absolute)
    {
      Trace.WriteLine("BasicServer::DeleteDirectory");
      try
      {
        CheckConnection();
        if (this.directory.Length == 0)
        {
          throw new Exception("Remote directory property not set");
        }
        if (!absolute)
        {
          exFTPConnection.ChangeWorkingDirectory(this.directory);
        }
        exFTPConnection.DeleteDirectoryTree(CleanPath(remoteFolder));
      }
      catch (System.Net.Sockets.SocketException ex)
      {
        this.exFTPConnection = null;
        throw ex;
      }
    }

    /// <summary>
    /// Loops until a connection is made or an error escapes. A socket error ends the loop at once,
    /// without a retry.
    /// </summary>
    protected void Connect()
    {
      Trace.WriteLine("BasicServer::Connect");
      try
      {
        while (true)
        {
          // An existing session is closed, so each pass starts a fresh login.
          if (exFTPConnection.IsConnected)
          {
            // Already connected :)
            exFTPConnection.Close();
          }
          // With no user name, the derived class is asked for credentials. Cancel throws; any
          // other result leaves the loop, and this method makes no connect call on that path.
          if (exFTPConnection.UserName == null)
          {
            DialogResult result = this.RequestCredentialsConnect(ref this.saveCredentials);
            if (result == DialogResult.Cancel)
            {
              throw new Exception(Properties.Resources.UserCancelAuthentication);
            }
            break;
          }
          try
          {
            bool res = false;
            // A false ProgressUpdate calls DeployCancel, which throws.
            res = ProgressUpdate(String.Format(Properties.Resources.ConnectingToServer, this.exFTPConnection.ServerAddress), 0);
            if (res == false)
            {
              DeployCancel();
            }

            // sFTP needs to be handled differently.
            if (exFTPConnection.Protocol == FileTransferProtocol.SFTP)
            {
              SSHConnect();
            }
            else
            {
              exFTPConnection.Connect();
            }

            res = ProgressUpdate(String.Format(Properties.Resources.ConnectedToServer, this.exFTPConnection.ServerAddress), 0);
            if (res == false)
            {
              DeployCancel();
            }

            if (!this.exFTPConnection.IsConnected)
            {
              throw new Exception("Fail to connect to server");
            }
            break;
          }
          catch (System.Net.Sockets.SocketException ex)
          {
            throw ex;
          }
          catch (System.Exception)
          {
            // Clear pass
            this.exFTPConnection.UserName = null;
          }
        }
      }
      catch (System.Exception ex)
      {
        Trace.WriteLine(ex.Message);
        throw ex;
      }
    }

    /// <summary>
    /// Tries plain password authentication first. On any failure it retries with
    /// keyboard-interactive authentication, answering the password prompt with the same password.
    /// </summary>
    protected void SSHConnect()
    {
      Trace.WriteLine("BasicServer::SSHConnect");
      try
      {
        exFTPConnection.AuthenticationMethod = EnterpriseDT.Net.Ssh.AuthenticationType.Password;
        this.exFTPConnection.Connect();
      }
      catch (System.Exception)
      {
        SSHAuthPrompt[] kbi = 
        { 
          new SSHPasswordPrompt(this.exFTPConnection.Password)
        };
        this.exFTPConnection.KBIPrompts = kbi;
        this.exFTPConnection.AuthenticationMethod = EnterpriseDT.Net.Ssh.AuthenticationType.KeyboardInteractive;
        this.exFTPConnection.Connect();
      }
    }

    public SecureFTPConnection Connection
    {
      get
      {
        return this.exFTPConnection;
      }
    }
    // All helper methids are not part of the interface

    protected String GetFileDirectory(String file)
    {
      Trace.WriteLine("BasicServer::GetFileDirectory");
      // Check if string have windows styled paths
      // convert to linux styled paths
      int pos = file.IndexOf('\\');
      if (pos != -1)
      {
        file = file.Replace('\\', '/');
      }


      pos = file.LastIndexOf('/');
      if (pos == -1)
      {
        return ""; // no dir
      }

      // full path?..directory
      if (pos == file.Length - 1)
      {
        return file;
      }

      return file.Substring(0, pos + 1);
    }

    /// <summary>
    /// Drops one trailing '/' and then takes the directory part. For example, "a/b/" gives "a/",
    /// "/a" gives "/", and "a" gives "".
    /// </summary>
    protected String GetParentDirectory(String file)
    {
      Trace.WriteLine("BasicServer::GetParentDirectory");
      // Check if string have windows styled paths
      // convert to linux styled paths
      int pos = file.IndexOf('\\');
      if (pos != -1)
      {
        file = file.Replace('\\', '/');
      }
      // Handle filenames with trailing / at the end
      if (file[file.Length - 1] == '/')
      {
        // skip the last / 
        file = file.Substring(0, file.Length - 1);
      }

      return GetFileDirectory(file);
    }

    // Input: a file, output the file name part
    protected String GetFileName(String file)
    {
      Trace.WriteLine("BasicServer::GetFileName");
      // Check if string have windows styled paths
      // convert to linux styled paths
      int pos = file.IndexOf('\\');
      if (pos != -1)
      {
        file = file.Replace('\\', '/');
      }

      pos = file.LastIndexOf('/');
      if (pos == -1)
      {
        return file; // no dir
      }

      // full path?..directory
      if (pos == file.Length - 1)
      {
        return ""; // last char
      }

      return file.Substring(pos + 1);
    }

    /// <summary>
    /// Returns the last segment of a directory path: "a/b/" and "a/b" both give "b".
    /// </summary>
    protected String GetDirectoryName(String file)
    {
      Trace.WriteLine("BasicServer::GetDirectoryName");
      // Check if string have windows styled paths
      // convert to linux styled paths
      int pos = file.IndexOf('\\');
      if (pos != -1)
      {
        file = file.Replace('\\', '/');
      }
      if (file[file.Length - 1] == '/')
      {
        // skip the last / 
        file = file.Substring(0, file.Length - 1);
      }


      return GetFileName(file);
    }

    /// <summary>
    /// Uses '\\' when the base directory contains any backslash and '/' otherwise, so
    /// this.directory must already be set.
    /// </summary>
    public char GetSlash()
    {
      Trace.WriteLine("BasicServer::GetSlash");
      // If directory have a slash use it
      int pos = directory.IndexOf('\\');
      if (pos == -1)
      {
        return '/';
      }

      return '\\';
    }
    /// <summary>
    /// Compares the MD5 hashes of both local files, read in full, as hex strings. Equal hashes
    /// count as equal content.
    /// </summary>
    public static bool FilesEqual(String file1, String file2)
    {
      Trace.WriteLine("BasicServer::FilesEqual");
      byte[] buffer1;
      byte[] buffer2;
      using (Stream str1 = File.OpenRead(file1))
      using (Stream str2 = File.OpenRead(file2))
      {
        System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

        buffer1 = md5.ComputeHash(str1);
        buffer2 = md5.ComputeHash(str2);
      }

      string res1 = BitConverter.ToString(buffer1);
      string res2 = BitConverter.ToString(buffer2);

      return res1 == res2;
    }

    /// <summary>
    /// Uploads a one-byte marker file into the base directory, reads its server timestamp from a
    /// listing, and deletes it. The offset is server time minus the local time taken afterwards.
    /// For example, a stamp of 12:05:00 against a local 12:00:02 gives +00:04:58.
    /// </summary>
    protected void CalculateTimeDifference()
    {
      // Skip if calculated
      if (this.timeDifferenceCalculated == true)
        return;

      Trace.WriteLine("BasicServer::CalculateTimeDifference");
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        string text = ".";
        byte[] buf = System.Text.Encoding.UTF8.GetBytes(text);

        // The base directory is created if it is missing, so the marker file has somewhere to go.
        if (DirectoryExists(this.RemotePath, true) == false)
        {
          CreateDirectory(this.RemotePath, true);
        }

        if (this.exFTPConnection.ServerDirectory != this.RemotePath)
        {
          this.exFTPConnection.ChangeWorkingDirectory(this.RemotePath);
        }
        this.exFTPConnection.UploadByteArray(buf, "__vsphp_4F788E14_4677_4267_898A_6B78C78BE7DA", false);

        FTPFile[] files = this.exFTPConnection.GetFileInfos(this.exFTPConnection.ServerDirectory);
        // If the marker is not found in the listing, serverTime stays at about local time, and the
        // offset comes out near zero.
        DateTime serverTime = DateTime.Now;
        foreach (FTPFile file in files)
        {
          // ignore folders
          if (file.Dir == false && file.Name == "__vsphp_4F788E14_4677_4267_898A_6B78C78BE7DA")
          {
            serverTime = file.LastModified;
            break;
          }
        }
        // Delete file after used
        this.DeleteFile("__vsphp_4F788E14_4677_4267_898A_6B78C78BE7DA");
        DateTime localTime = DateTime.Now;
        this.timeDiff = serverTime - localTime;
        bool res = ProgressUpdate(string.Format(Properties.Resources.TimeDiffMessage, timeDiff.ToString()), 0);
        if (res == false)
        {
          DeployCancel();
        }
        // The flag is set only after success, so an exception leaves the offset to be measured
        // again.
        this.timeDifferenceCalculated = true;
      }
      catch (Exception ex)
      {
        throw ex;
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// The default implementation ignores its inputs and always continues. An override returns
    /// false to make the caller cancel through DeployCancel.
    /// </summary>
    protected virtual bool ProgressUpdate(string msg, int error)
    {
      Trace.WriteLine("BasicServer::ProgressUpdate");
      return true;
    }

    /// <summary>
    /// Converts every separator to the one GetSlash picks and collapses doubled separators. Replace
    /// works on pairs that do not overlap, so "a//b" becomes "a/b" but "a///b" becomes "a//b".
    /// </summary>
    protected string CleanPath(string path)
    {
      Trace.WriteLine("BasicServer::CleanPath");
      // If directory have a slash use it
      char slash = GetSlash();
      if (slash == '/')
      {
        // use /, replace '\' with '/'
        string cleanPath = path.Replace('\\', '/');
        return cleanPath.Replace("//", "/");
      }

      // use \, replace '/' with '\'
      string cleanPath2 = path.Replace('/', '\\');
      return cleanPath2.Replace("\\\\", "\\");
    }
    /// <summary>
    /// The HKLM subkey that Initialize reads the DeployTrace and DeployLevel values from.
    /// </summary>
    public static string RegPath
    {
      get
      {
        return "Software\\Lorronex.Software\\VS.Php\\V2.4\\SE";
      }
    }

    public bool SaveCredentials
    {
      get { return this.saveCredentials; }
      set { this.saveCredentials = value; }
    }

    /// <summary>
    /// Aborts the current operation by throwing an exception with the localized cancel message.
    /// </summary>
    public void DeployCancel()
    {
      throw new Exception(Properties.Resources.DeployCancel);
    }
  }
  /// <summary>
  /// Extra connection settings, deserialized in Initialize from the options XML string.
  /// </summary>
  [Serializable]
  public class Options
  {
    public Options()
    {
      this.FtpConnectionType = Lorronex.Vs.Php.RemoteServices.FtpConnectionType.Passive;
    }
    public FtpConnectionType FtpConnectionType;
  }

  public enum FtpConnectionType
  {
    Passive,
    Active
  }
}
