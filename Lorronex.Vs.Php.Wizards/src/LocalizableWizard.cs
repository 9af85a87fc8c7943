using System;
using System.Globalization;
using System.Threading;
using Microsoft.Win32;

namespace Lorronex.Vs.Php.ConfigurationManager
{
  /// <summary>
  /// Base of the wizards: their resources follow the IDE's UI language where the IDE records one
  /// (HKCU Software\Microsoft\VisualStudio\9.0\General, UILanguage, an LCID).
  /// </summary>
  public class LocalizableWizard
  {
    public LocalizableWizard()
    {
      RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\VisualStudio\9.0\General");
      if (key == null)
      {
        return;
      }
      object lcid = key.GetValue("UILanguage");
      if (lcid != null)
      {
        Thread.CurrentThread.CurrentUICulture = new CultureInfo(Convert.ToInt32(lcid));
      }
    }
  }
}
