using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorronex.Vs.Php.RemoteServices
{
  /// <summary>
  /// Asks the user name and password for a server, and whether to save them.
  /// </summary>
  public class CredentialsDialog : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Label messageLabel;
    private System.Windows.Forms.Label userLabel;
    private System.Windows.Forms.TextBox userName;
    private System.Windows.Forms.Label passwordLabel;
    private System.Windows.Forms.TextBox password;
    private System.Windows.Forms.CheckBox saveCheck;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;

    public CredentialsDialog(string server, bool saveCredentials)
    {
      InitializeComponent();
      this.messageLabel.Text = string.Format("Enter your user name and password for {0}.", server);
      this.saveCheck.Checked = saveCredentials;
    }

    public string UserName
    {
      get { return this.userName.Text; }
    }

    public string Password
    {
      get { return this.password.Text; }
    }

    public bool SaveCredentials
    {
      get { return this.saveCheck.Checked; }
    }

    private void InitializeComponent()
    {
      this.messageLabel = new System.Windows.Forms.Label();
      this.userLabel = new System.Windows.Forms.Label();
      this.userName = new System.Windows.Forms.TextBox();
      this.passwordLabel = new System.Windows.Forms.Label();
      this.password = new System.Windows.Forms.TextBox();
      this.saveCheck = new System.Windows.Forms.CheckBox();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // messageLabel
      // 
      this.messageLabel.Location = new System.Drawing.Point(12, 9);
      this.messageLabel.Name = "messageLabel";
      this.messageLabel.Size = new System.Drawing.Size(320, 32);
      // 
      // userLabel
      // 
      this.userLabel.Location = new System.Drawing.Point(12, 50);
      this.userLabel.Name = "userLabel";
      this.userLabel.Size = new System.Drawing.Size(80, 20);
      this.userLabel.Text = "&User name:";
      // 
      // userName
      // 
      this.userName.Location = new System.Drawing.Point(100, 47);
      this.userName.Name = "userName";
      this.userName.Size = new System.Drawing.Size(232, 20);
      this.userName.TabIndex = 0;
      // 
      // passwordLabel
      // 
      this.passwordLabel.Location = new System.Drawing.Point(12, 80);
      this.passwordLabel.Name = "passwordLabel";
      this.passwordLabel.Size = new System.Drawing.Size(80, 20);
      this.passwordLabel.Text = "&Password:";
      // 
      // password
      // 
      this.password.Location = new System.Drawing.Point(100, 77);
      this.password.Name = "password";
      this.password.PasswordChar = '*';
      this.password.Size = new System.Drawing.Size(232, 20);
      this.password.TabIndex = 1;
      // 
      // saveCheck
      // 
      this.saveCheck.Location = new System.Drawing.Point(100, 105);
      this.saveCheck.Name = "saveCheck";
      this.saveCheck.Size = new System.Drawing.Size(232, 20);
      this.saveCheck.TabIndex = 2;
      this.saveCheck.Text = "&Save user name and password";
      // 
      // okButton
      // 
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Location = new System.Drawing.Point(176, 136);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.TabIndex = 3;
      this.okButton.Text = "OK";
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(257, 136);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 4;
      this.cancelButton.Text = "Cancel";
      // 
      // CredentialsDialog
      // 
      this.AcceptButton = this.okButton;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(344, 171);
      this.Controls.Add(this.messageLabel);
      this.Controls.Add(this.userLabel);
      this.Controls.Add(this.userName);
      this.Controls.Add(this.passwordLabel);
      this.Controls.Add(this.password);
      this.Controls.Add(this.saveCheck);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.cancelButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CredentialsDialog";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Log on";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
