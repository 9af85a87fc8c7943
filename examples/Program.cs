using System;
using Lorronex.Vs.Php.Utils;

// Prints what the PHP tools' libraries answer from the installed layout (see README).
class Program
{
  static void Main(string[] args)
  {
    Console.WriteLine("Install dir:     " + PackageHelper.GetInstallDir());
    Console.WriteLine("Product name:    " + PackageHelper.GetProductName());
    Console.WriteLine("Product code:    " + PackageHelper.GetProductCode());
    Console.WriteLine("Upgrade code:    " + PackageHelper.GetUpgradeCode());
    Console.WriteLine("Purchase URL:    " + PackageHelper.GetPurchaseUrl());
    Console.WriteLine("Upgrade URL:     " + PackageHelper.GetUpgradeUrl());
    Console.WriteLine("Licence request: " + PackageHelper.GetRequestLicenseUrl());
    Console.WriteLine("IDE path:        " + PackageHelper.GetDevEnvPath());
  }
}
