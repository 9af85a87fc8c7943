using System;
using Microsoft.Win32;
using System.Reflection;
using Lorronex.Vs.Php.Utils.Properties;
using System.Diagnostics;

namespace Lorronex.Vs.Php.Utils
{
  /// <summary>
  /// Provide some helper method to retrieve add-in information.
  /// </summary>
  public class PackageHelper
  {
    /// <summary>
    /// Get VS.Php Installation directory path.
    /// </summary>
    /// <returns>Installation directory of VS.Php</returns>
    public static string GetInstallDir()
    {
      using (RegistryKey regKey = GetHKLMRootKey())
      {
        // This returns null when the value is absent. A non-string value throws
        // InvalidCastException.
        return (string)regKey.GetValue("InstallDir");
      }
    }

    /// <summary>
    /// Get VS.Php root registry key in HKLM hive.
    /// </summary>
    /// <returns>HKLM VS.Php Root registry key.</returns>
    public static RegistryKey GetHKLMRootKey()
    {
      Assembly asm = Assembly.GetExecutingAssembly();
      FileVersionInfo FileInfo = FileVersionInfo.GetVersionInfo(asm.Location);

      // The path comes from the file version, not the assembly version that GetProductName uses.
      // For example, file version 2.3 opens "...\VS.Php\V2.3\2008".
      string strRegPath = string.Format(@"Software\Lorronex.Software\VS.Php\V{0}.{1}", FileInfo.FileMajorPart, FileInfo.FileMinorPart);
      // OpenSubKey opens read-only and returns null when the key is missing, which the check below
      // turns into an exception.
      RegistryKey regKey = Registry.LocalMachine.OpenSubKey(strRegPath + @"\2008");

      if (regKey != null)
      {
        return regKey;
      }
      else
      {
        throw new Exception("Fail to read VS.Php root registry key!");
      }
    }

    /// <summary>
    /// Get VS.Php root registry key in HKCU hive.
    /// </summary>
    /// <returns>HKCU VS.Php root registry key.</returns>
    public static RegistryKey GetHKCURootKey()
    {
      Assembly asm = Assembly.GetExecutingAssembly();
      FileVersionInfo FileInfo = FileVersionInfo.GetVersionInfo(asm.Location);

      string strRegPath = string.Format(@"Software\Lorronex.Software\VS.Php\V{0}.{1}", FileInfo.FileMajorPart, FileInfo.FileMinorPart);
      // CreateSubKey opens the key if it exists and creates it otherwise, so the first call for a
      // user makes the key. The key it returns is writable.
      RegistryKey regKey = Registry.CurrentUser.CreateSubKey(strRegPath + @"\2008", RegistryKeyPermissionCheck.ReadWriteSubTree);

      if (regKey != null)
      {
        return regKey;
      }
      else
      {
        throw new Exception("Fail to create VS.Php registry key in current user registry hive.");
      }
    }

    /// <summary>
    /// Get VS.Php specific product name
    /// </summary>
    /// <returns>Formated product name.</returns>
    public static string GetProductName()
    {
      string strName;
      
      Version v = Assembly.GetExecutingAssembly().GetName().Version;
      strName = string.Format(Resources.PRODUCT_NAME_VS90, v.Major, v.Minor);

      return strName;
    }

    /// <summary>
    /// Get VS.Php specific product code for 
    /// Visual Studio 9.0.
    /// </summary>
    /// <returns>Add-in product code.</returns>
    public static string GetProductCode()
    {
      string strCode = Resources.PRODUCT_CODE_VS90;

      return strCode;
    }

    /// <summary>
    /// Get VS.Php Specific upgrade code.
    /// </summary>
    /// <returns>Upgrade code.</returns>
    public static string GetUpgradeCode()
    {
      string strCode = Resources.UPGRADE_CODE_VS90;

      return strCode;
    }

    /// <summary>
    /// Get VS.Php specific purchase url.
    /// </summary>
    /// <returns>Formated purchase url.</returns>
    public static string GetPurchaseUrl()
    {
      // The product code fills the {0} slot of the purchase URL format.
      string strUrl = string.Format(Resources.PURCHASE_URL, GetProductCode());

      return strUrl;
    }

    /// <summary>
    /// Get VS.Php specific upgrade url.
    /// </summary>
    /// <returns>Formated upgrade url.</returns>
    public static string GetUpgradeUrl()
    {
      // The upgrade code fills the {0} slot of the upgrade URL format.
      string strUrl = string.Format(Resources.UPGRADE_URL, GetUpgradeCode());

      return strUrl;
    }

    /// <summary>
    /// Get Visual Studio environment runtime path.
    /// </summary>
    /// <returns>Environment path string.</returns>
    public static string GetDevEnvPath()
    {
      string strDevEnvRegPath = @"SOFTWARE\Microsoft\VisualStudio\9.0\Setup\VS";
      using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(strDevEnvRegPath, false))
      {
        return (string)regKey.GetValue("EnvironmentPath");
      }
    }

    /// <summary>
    /// Return license request URL.
    /// </summary>
    /// <returns>License request URL.</returns>
    public static string GetRequestLicenseUrl()
    {
      return Resources.REQUEST_LICENSE_URL;
    }

  }
}
