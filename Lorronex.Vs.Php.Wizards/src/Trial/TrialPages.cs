using System;
using System.Drawing;
using System.Windows.Forms;
using Lorronex.Vs.Php.Utils;

namespace Lorronex.Vs.Php.Wizards.Trial
{
  /// <summary>
  /// A trial dialog page: a message and, where the page offers one, a link to the activation page.
  /// </summary>
  public class TrialMessagePage : UserControl, IPage
  {
    private System.Windows.Forms.Label message;
    private System.Windows.Forms.LinkLabel activateLink;
    private TrialWizardDlg dialog;

    protected TrialMessagePage(TrialWizardDlg dialog, string text)
    {
      this.dialog = dialog;
      InitializeComponent();
      this.message.Text = String.Format(text, PackageHelper.GetProductName());
      this.activateLink.Visible = dialog != null;
    }

    private void InitializeComponent()
    {
      this.message = new System.Windows.Forms.Label();
      this.activateLink = new System.Windows.Forms.LinkLabel();
      this.SuspendLayout();
      // 
      // message
      // 
      this.message.Location = new System.Drawing.Point(8, 8);
      this.message.Name = "message";
      this.message.Size = new System.Drawing.Size(380, 90);
      // 
      // activateLink
      // 
      this.activateLink.Location = new System.Drawing.Point(8, 104);
      this.activateLink.Name = "activateLink";
      this.activateLink.Size = new System.Drawing.Size(380, 20);
      this.activateLink.TabStop = true;
      this.activateLink.Text = "Activate the product with a license";
      this.activateLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.activateLink_LinkClicked);
      // 
      // TrialMessagePage
      // 
      this.Controls.Add(this.message);
      this.Controls.Add(this.activateLink);
      this.Dock = System.Windows.Forms.DockStyle.Fill;
      this.Name = "TrialMessagePage";
      this.ResumeLayout(false);
    }

    private void activateLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      dialog.ShowActivatePage();
    }

    public string PageName
    {
      get { return this.GetType().FullName; }
    }

    public Control Control
    {
      get { return this; }
    }
  }

  public class TrialActive : TrialMessagePage
  {
    public TrialActive(TrialWizardDlg dialog)
      : base(dialog, "Thank you for evaluating {0}. Your trial is active: the number beside shows the days left. Activate the product with your license to keep using it after the trial.")
    {
    }
  }

  public class TrialExpired : TrialMessagePage
  {
    public TrialExpired(TrialWizardDlg dialog)
      : base(dialog, "The trial period of {0} has ended. Activate the product with your license to continue using it.")
    {
    }
  }

  public class ActivateSuccessful : TrialMessagePage
  {
    public ActivateSuccessful()
      : base(null, "{0} is activated. Thank you for your purchase.")
    {
    }
  }
}
