using System;
using System.IO;
using Lorronex.Vs.Php.RemoteServices;
using Lorronex.Vs.Php.Utils;

// Prints what the PHP tools' libraries answer from the installed layout (see README). With arguments
// PROTOCOL HOST PORT USER PASSWORD REMOTE_FOLDER LOCAL_FOLDER it publishes the local folder's files there.
class Program
{
  static void Main(string[] args)
  {
    if (args.Length == 7)
    {
      Publish(args);
      return;
    }
    Console.WriteLine("Install dir:     " + PackageHelper.GetInstallDir());
    Console.WriteLine("Product name:    " + PackageHelper.GetProductName());
    Console.WriteLine("Product code:    " + PackageHelper.GetProductCode());
    Console.WriteLine("Upgrade code:    " + PackageHelper.GetUpgradeCode());
    Console.WriteLine("Purchase URL:    " + PackageHelper.GetPurchaseUrl());
    Console.WriteLine("Upgrade URL:     " + PackageHelper.GetUpgradeUrl());
    Console.WriteLine("Licence request: " + PackageHelper.GetRequestLicenseUrl());
    Console.WriteLine("IDE path:        " + PackageHelper.GetDevEnvPath());
    }

  static void Publish(string[] args)
  {
    PHPProjectExtLib.VSPhpRemoteProtocol protocol = (PHPProjectExtLib.VSPhpRemoteProtocol)Enum.Parse(typeof(PHPProjectExtLib.VSPhpRemoteProtocol), args[0], true);
    string remote = args[5];
    RemoteServer server = new RemoteServer();
    server.Init(protocol, args[1], int.Parse(args[2]), args[3], args[4], remote, "", args[6]);
    Console.WriteLine("Connected: " + server.Connection.IsConnected);
    if (!server.DirectoryExists(remote, true))
    {
      server.CreateDirectory(remote, true);
    }
    Console.WriteLine("Created " + remote + ": " + server.DirectoryExists(remote, true));
    string last = null;
    foreach (string file in Directory.GetFiles(args[6]))
    {
      last = Path.GetFileName(file);
      server.PutFile(last);
      Console.WriteLine("Put " + last + ": exists " + server.FileExists(last) + ", modified " + server.FileModifiedTime(last, false));
    }
    if (last != null)
    {
      server.DeleteFile(last);
      Console.WriteLine("Deleted " + last + ": exists " + server.FileExists(last));
    }
    server.DeleteDirectory(remote, true);
    Console.WriteLine("Deleted " + remote + ": exists " + server.DirectoryExists(remote, true));
    server.Close();
  }
}
