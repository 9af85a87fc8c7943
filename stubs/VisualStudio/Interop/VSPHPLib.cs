// Stand-in for the IDE package's type library VSPHPLib: only what the PHP tools call.
namespace VSPHPLib
{
  public enum DebugMode
  {
    PHP_DEBUG_NONE = 0,
    PHP_DEBUG_SCRIPT = 1
  }

  /// <summary>A PHP project configuration's properties.</summary>
  public interface IPhpProjCfgProps
  {
    string RootDirectory { get; set; }
    string PhpVersion { get; set; }
    string PhpIniFilePath { get; set; }
    string IISRootUrl { get; set; }
    int IISSiteID { get; set; }
    string IISVirtualDirectory { get; set; }
    DebugMode DebugMode { get; set; }
  }
}
