using System;
using System.IO;

namespace Lorronex.Vs.Php.Wizards
{
  /// <summary>
  /// The shell's file operation, done in managed code: copies what pFrom names ("folder\*" is the
  /// folder's files and subfolders) into pTo.
  /// </summary>
  public class InteropSHFileOperation
  {
    public enum FO_Func : uint
    {
      FO_MOVE = 1,
      FO_COPY = 2,
      FO_DELETE = 3,
      FO_RENAME = 4
    }

    public string pFrom;
    public string pTo;
    public string lpszProgressTitle;
    public FO_Func wFunc;

    public bool Execute()
    {
      string source = pFrom.Replace('\\', Path.DirectorySeparatorChar);
      if (source.EndsWith(Path.DirectorySeparatorChar + "*"))
      {
        source = source.Substring(0, source.Length - 2);
      }
      CopyTree(new DirectoryInfo(source), new DirectoryInfo(pTo.Replace('\\', Path.DirectorySeparatorChar)));
      return true;
    }

    private static void CopyTree(DirectoryInfo source, DirectoryInfo destination)
    {
      destination.Create();
      foreach (FileInfo file in source.GetFiles())
      {
        file.CopyTo(Path.Combine(destination.FullName, file.Name), true);
      }
      foreach (DirectoryInfo dir in source.GetDirectories())
      {
        CopyTree(dir, new DirectoryInfo(Path.Combine(destination.FullName, dir.Name)));
      }
    }
  }
}
