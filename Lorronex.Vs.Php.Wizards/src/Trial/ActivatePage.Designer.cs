namespace Lorronex.Vs.Php.Wizards.Trial
{
  partial class ActivatePage
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivatePage));
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.label1 = new System.Windows.Forms.Label();
      this.customerName = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.serialNumber = new System.Windows.Forms.TextBox();
      this.activateBtn = new System.Windows.Forms.Button();
      this.linkGoBack = new System.Windows.Forms.LinkLabel();
      this.linkRequestLicense = new System.Windows.Forms.LinkLabel();
      this.panel1 = new System.Windows.Forms.Panel();
      this.errorMessage = new Divelements.WizardFramework.InformationBox();
      this.infoMessage = new Divelements.WizardFramework.InformationBox();
      this.flowLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // flowLayoutPanel1
      // 
      this.flowLayoutPanel1.Controls.Add(this.label1);
      this.flowLayoutPanel1.Controls.Add(this.customerName);
      this.flowLayoutPanel1.Controls.Add(this.label2);
      this.flowLayoutPanel1.Controls.Add(this.serialNumber);
      this.flowLayoutPanel1.Controls.Add(this.activateBtn);
      this.flowLayoutPanel1.Controls.Add(this.linkGoBack);
      this.flowLayoutPanel1.Controls.Add(this.linkRequestLicense);
      this.flowLayoutPanel1.Controls.Add(this.panel1);
      this.flowLayoutPanel1.Controls.Add(this.errorMessage);
      this.flowLayoutPanel1.Controls.Add(this.infoMessage);
      resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.ForeColor = System.Drawing.SystemColors.MenuHighlight;
      this.label1.Name = "label1";
      // 
      // customerName
      // 
      resources.ApplyResources(this.customerName, "customerName");
      this.customerName.Name = "customerName";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.ForeColor = System.Drawing.SystemColors.MenuHighlight;
      this.label2.Name = "label2";
      // 
      // serialNumber
      // 
      resources.ApplyResources(this.serialNumber, "serialNumber");
      this.serialNumber.Name = "serialNumber";
      // 
      // activateBtn
      // 
      resources.ApplyResources(this.activateBtn, "activateBtn");
      this.activateBtn.Name = "activateBtn";
      this.activateBtn.UseVisualStyleBackColor = true;
      this.activateBtn.Click += new System.EventHandler(this.activateBtn_Click);
      // 
      // linkGoBack
      // 
      resources.ApplyResources(this.linkGoBack, "linkGoBack");
      this.linkGoBack.Name = "linkGoBack";
      this.linkGoBack.TabStop = true;
      this.linkGoBack.Click += new System.EventHandler(this.linkGoBack_Click);
      // 
      // linkRequestLicense
      // 
      resources.ApplyResources(this.linkRequestLicense, "linkRequestLicense");
      this.linkRequestLicense.Name = "linkRequestLicense";
      this.linkRequestLicense.TabStop = true;
      this.linkRequestLicense.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkRequestLicense_LinkClicked);
      this.linkRequestLicense.Click += new System.EventHandler(this.linkGoBack_Click);
      // 
      // panel1
      // 
      this.panel1.BackColor = System.Drawing.SystemColors.ControlText;
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      // 
      // errorMessage
      // 
      this.flowLayoutPanel1.SetFlowBreak(this.errorMessage, true);
      this.errorMessage.Icon = Divelements.WizardFramework.SystemIconType.Warning;
      resources.ApplyResources(this.errorMessage, "errorMessage");
      this.errorMessage.Name = "errorMessage";
      // 
      // infoMessage
      // 
      resources.ApplyResources(this.infoMessage, "infoMessage");
      this.infoMessage.Name = "infoMessage";
      // 
      // ActivatePage
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.flowLayoutPanel1);
      this.Name = "ActivatePage";
      this.Load += new System.EventHandler(this.ActivatePage_Load);
      this.flowLayoutPanel1.ResumeLayout(false);
      this.flowLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.LinkLabel linkGoBack;
    private System.Windows.Forms.Button activateBtn;
    private System.Windows.Forms.TextBox serialNumber;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox customerName;
    private System.Windows.Forms.Label label1;
    private Divelements.WizardFramework.InformationBox errorMessage;
    private Divelements.WizardFramework.InformationBox infoMessage;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.LinkLabel linkRequestLicense;
  }
}
