/*
 * Trial wizard page where the user enters a customer name and serial number to activate the
 * product through IVSPhpArm. On success it moves to the success page; otherwise it shows an error.
 */
using System;
using System.Windows.Forms;
using vsphpsvcLib;
using Lorronex.Vs.Php.Utils;

namespace Lorronex.Vs.Php.Wizards.Trial
{
  public partial class ActivatePage : UserControl, IPage
  {
    private INavigate navigator;
    
    IVSPhpArm vsphpArm;

    public ActivatePage(INavigate navigator, IVSPhpArm vsphpArm)
    {
      this.navigator = navigator;
      this.vsphpArm = vsphpArm;
      InitializeComponent();
    }

    private void activateBtn_Click(object sender, EventArgs e)
    {
      try
      {
        // The key is verified before activation; an exception from either call shows the error box
        // and the request-license link instead of navigating.
        vsphpArm.VerifyKey(customerName.Text, serialNumber.Text);
        vsphpArm.Activate(customerName.Text, serialNumber.Text);

        // Report license successfully activated
        System.Net.WebClient wc = new System.Net.WebClient();
        Uri uri = new Uri("http://www.license-server.example/license/activate?license_code=" + serialNumber.Text);
        // The activation report is sent asynchronously and its result is never checked.
        wc.DownloadDataAsync(uri);

        // Pages are addressed by full type name, the same value PageName below returns.
        navigator.Navigate("Lorronex.Vs.Php.Wizards.Trial.ActivateSuccessful");
      }
      catch(Exception)
      {
        errorMessage.Visible = true;
        linkRequestLicense.Visible = true;
        infoMessage.Visible = false;
      }
    }

    private void linkGoBack_Click(object sender, EventArgs e)
    {
      navigator.Navigate(navigator.HomePage);
    }

    private void ActivatePage_Load(object sender, EventArgs e)
    {
      // If home page is activation, hide the link to go back
      if (navigator.HomePage == this.GetType().FullName)
      {
        linkGoBack.Visible = false;
      }

      // The designer texts are used as format strings, with the product name as {0}.
      errorMessage.Text = String.Format(errorMessage.Text, PackageHelper.GetProductName());
      infoMessage.Text = String.Format(infoMessage.Text, PackageHelper.GetProductName());
    }

    #region IPage Members
    public string PageName
    {
      get { return this.GetType().FullName; }
    }

    public Control Control
    {
      get { return this; }
    }
    #endregion

    private void linkRequestLicense_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      System.Diagnostics.Process.Start(PackageHelper.GetRequestLicenseUrl());
    }
  }
}
