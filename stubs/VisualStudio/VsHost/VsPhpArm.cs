// IDE stand-in: the package's trial and activation service. Days left are counted from the first-use
// date it records (HKCU Software\VsHost\Trial, FirstUse, yyyy-MM-dd) over a 30-day trial; a key or an
// activation is always refused.
using System;
using System.Globalization;
using Microsoft.Win32;
using vsphpsvcLib;

namespace VsHost
{
  public class VsPhpArm : IVSPhpArm
  {
    const int TrialDays = 30;

    public int DaysLeft()
    {
      RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\VsHost\Trial");
      string firstUse = (string)key.GetValue("FirstUse");
      if (firstUse == null)
      {
        firstUse = DateTime.Today.ToString("yyyy-MM-dd");
        key.SetValue("FirstUse", firstUse);
      }
      int used = (DateTime.Today - DateTime.ParseExact(firstUse, "yyyy-MM-dd", CultureInfo.InvariantCulture)).Days;
      return Math.Max(0, TrialDays - used);
    }

    public void VerifyKey(string name, string serial)
    {
      throw new Exception("The license key was refused.");
    }

    public void Activate(string name, string serial)
    {
      throw new Exception("The activation was refused.");
    }
  }
}
