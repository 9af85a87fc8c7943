using System;
using Lorronex.Vs.Php.Utils;
using Microsoft.Win32;
using Xunit;

namespace Lorronex.Vs.Php.Tests
{
  public class PackageHelperTests
  {
    const string Key = @"Software\Lorronex.Software\VS.Php\V2.4\2008";

    [Fact]
    public void InstallDirReadThroughKeyFromFileVersion()
    {
      using (RegistryKey k = Registry.LocalMachine.CreateSubKey(Key))
        k.SetValue("InstallDir", "/opt/php-tools/");
      Assert.Equal("/opt/php-tools/", PackageHelper.GetInstallDir());
    }

    [Fact]
    public void FormattedTexts()
    {
      Assert.Equal("PHP Tools 2.4", PackageHelper.GetProductName());
      Assert.Contains(PackageHelper.GetProductCode(), PackageHelper.GetPurchaseUrl());
      Assert.Contains(PackageHelper.GetUpgradeCode(), PackageHelper.GetUpgradeUrl());
      Assert.DoesNotContain("{0}", PackageHelper.GetPurchaseUrl() + PackageHelper.GetUpgradeUrl());
    }

    [Fact]
    public void HklmKeyMissingThrowsAndHkcuKeyIsCreated()
    {
      Registry.LocalMachine.DeleteSubKeyTree(Key, false);
      Assert.Throws<Exception>(() => PackageHelper.GetHKLMRootKey());

      Registry.CurrentUser.DeleteSubKeyTree(@"Software\Lorronex.Software", false);
      using (RegistryKey k = PackageHelper.GetHKCURootKey())
        k.SetValue("Probe", "1");
      Assert.NotNull(Registry.CurrentUser.OpenSubKey(Key));
    }
  }
}
