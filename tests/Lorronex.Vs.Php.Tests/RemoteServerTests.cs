using System;
using System.IO;
using Lorronex.Vs.Php.RemoteServices;
using PHPProjectExtLib;
using Xunit;

namespace Lorronex.Vs.Php.Tests
{
  // Against the local servers .ci/run starts (stubs/servers.sh): FTP 2121, implicit FTPS 9990 and
  // SFTP 2222, all on $FTPROOT; FTP paths start at that root, SFTP paths are the file system's.
  public class RemoteServerTests
  {
    public static string FtpRoot = Environment.GetEnvironmentVariable("FTPROOT");

    public static RemoteServer Connect(VSPhpRemoteProtocol protocol, int port, string directory, string localPath)
    {
      RemoteServer server = new RemoteServer();
      // A refused log-on would bring up the credentials dialog: the Ui closes it after a minute.
      using (new Ui())
        server.Init(protocol, "127.0.0.1", port, "vsphp", "vsphp-secret", directory, "", localPath);
      return server;
    }

    static void Drop(BasicServer server)
    {
      typeof(BasicServer).GetField("exFTPConnection", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(server, null);
    }

    static void PublishJob(VSPhpRemoteProtocol protocol, int port, string remoteRoot)
    {
      string local = TestEnv.NewDir();
      File.WriteAllText(Path.Combine(local, "index.php"), "<?php echo 'hi';");
      string base_ = remoteRoot + "/job-" + protocol + "-" + Guid.NewGuid().ToString("N").Substring(0, 6);
      string nested = base_ + "/a/b";
      RemoteServer server = Connect(protocol, port, nested, local);
      Assert.True(server.Connection.IsConnected);

      server.CreateDirectory(nested, true);
      Assert.True(server.DirectoryExists(nested, true));
      // A relative name starts at the remote path, wherever an earlier call left the server.
      server.CreateDirectory("sub");
      Assert.True(server.DirectoryExists(base_, true));
      Assert.True(server.DirectoryExists("sub"));
      Assert.False(server.DirectoryExists("a"));
      server.PutFile("index.php");
      Assert.True(server.FileExists("index.php"));
      DateTime modified = server.FileModifiedTime("index.php", false);
      Assert.InRange(modified, DateTime.Now.AddMinutes(-2), DateTime.Now.AddMinutes(2));

      server.DeleteFile("index.php");
      Assert.False(server.FileExists("index.php"));
      // After a socket error has dropped the connection, the next call connects again.
      Drop(server);
      server.PutFile(Path.Combine(local, "index.php"), nested + "/copy.php");
      Assert.True(server.FileExists("copy.php"));
      Drop(server);
      server.DeleteDirectory(base_, true);
      Assert.False(server.DirectoryExists(base_, true));
      server.Close();
    }

    [Fact]
    public void FtpJob()
    {
      PublishJob(VSPhpRemoteProtocol.FTP, 2121, "");
    }

    [Fact]
    public void FtpsJob()
    {
      PublishJob(VSPhpRemoteProtocol.FTPS, 9990, "");
    }

    [Fact]
    public void SftpJob()
    {
      PublishJob(VSPhpRemoteProtocol.SFTP, 2222, FtpRoot);
    }

    [Fact]
    public void ListAndDownloadTree()
    {
      string tree = Path.Combine(FtpRoot, "tree-" + Guid.NewGuid().ToString("N").Substring(0, 6));
      Directory.CreateDirectory(Path.Combine(tree, "lib/inner"));
      Directory.CreateDirectory(Path.Combine(tree, "css"));
      File.WriteAllText(Path.Combine(tree, "index.php"), "index");
      File.WriteAllText(Path.Combine(tree, "lib/inner/util.php"), "util");

      RemoteServer server = Connect(VSPhpRemoteProtocol.FTP, 2121, "/", null);
      string remote = "/" + Path.GetFileName(tree);
      Assert.Equal(new[] { "css", "lib" }, server.GetDirectoryListArray(remote));
      Assert.False(server.DirectoryExists(remote + "/missing", true));

      string local = Path.Combine(TestEnv.NewDir(), "copy");
      server.DownloadDirectory(remote, local);
      Assert.Equal("index", File.ReadAllText(Path.Combine(local, "index.php")));
      Assert.Equal("util", File.ReadAllText(Path.Combine(local, "lib/inner/util.php")));
      Assert.True(Directory.Exists(Path.Combine(local, "css")));
    }

    [Fact]
    public void FilesEqualComparesContents()
    {
      string dir = TestEnv.NewDir();
      File.WriteAllText(Path.Combine(dir, "a"), "same");
      File.WriteAllText(Path.Combine(dir, "b"), "same");
      File.WriteAllText(Path.Combine(dir, "c"), "other");
      Assert.True(BasicServer.FilesEqual(Path.Combine(dir, "a"), Path.Combine(dir, "b")));
      Assert.False(BasicServer.FilesEqual(Path.Combine(dir, "a"), Path.Combine(dir, "c")));
    }

    [Fact]
    public void ProtocolsWithoutConnection()
    {
      RemoteServer server = new RemoteServer();
      server.Init(VSPhpRemoteProtocol.File, "", 0, null, null, "/srv/www", "", "/tmp");
      Assert.Null(server.Connection);
      Assert.Equal("/srv/www", server.RemotePath);
      Assert.Throws<Exception>(() => new RemoteServer().Init(VSPhpRemoteProtocol.Undefined, "", 0, null, null, "", "", ""));
    }
  }
}
