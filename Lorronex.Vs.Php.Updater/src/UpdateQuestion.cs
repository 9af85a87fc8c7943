using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Lorronex.Vs.Php.Updater {
    /// <summary>
    /// Asks whether to download the new version; Yes and No close it with that result.
    /// </summary>
    public class UpdateQuestion : System.Windows.Forms.Form {
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.LinkLabel changeLogLink;
        private System.Windows.Forms.Button yesButton;
        private System.Windows.Forms.Button noButton;
        string changeLogUrl;

        public UpdateQuestion(string changeLogUrl) {
            InitializeComponent();
            this.changeLogUrl = changeLogUrl;
        }

        public string MessageText {
            get { return messageLabel.Text; }
            set { messageLabel.Text = value; }
        }

        private void InitializeComponent() {
            this.messageLabel = new System.Windows.Forms.Label();
            this.changeLogLink = new System.Windows.Forms.LinkLabel();
            this.yesButton = new System.Windows.Forms.Button();
            this.noButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Location = new System.Drawing.Point(16, 16);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(360, 48);
            this.messageLabel.TabIndex = 0;
            this.messageLabel.Text = "A new version of [PRODUCTNAME] is available. Would you like to download and install it now?";
            // 
            // changeLogLink
            // 
            this.changeLogLink.Location = new System.Drawing.Point(16, 72);
            this.changeLogLink.Name = "changeLogLink";
            this.changeLogLink.Size = new System.Drawing.Size(360, 20);
            this.changeLogLink.TabIndex = 1;
            this.changeLogLink.TabStop = true;
            this.changeLogLink.Text = "What is new in this version";
            this.changeLogLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.changeLogLink_LinkClicked);
            // 
            // yesButton
            // 
            this.yesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.yesButton.Location = new System.Drawing.Point(220, 104);
            this.yesButton.Name = "yesButton";
            this.yesButton.Size = new System.Drawing.Size(75, 23);
            this.yesButton.TabIndex = 2;
            this.yesButton.Text = "&Yes";
            // 
            // noButton
            // 
            this.noButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.noButton.Location = new System.Drawing.Point(301, 104);
            this.noButton.Name = "noButton";
            this.noButton.Size = new System.Drawing.Size(75, 23);
            this.noButton.TabIndex = 3;
            this.noButton.Text = "&No";
            // 
            // UpdateQuestion
            // 
            this.AcceptButton = this.yesButton;
            this.CancelButton = this.noButton;
            this.ClientSize = new System.Drawing.Size(392, 140);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.changeLogLink);
            this.Controls.Add(this.yesButton);
            this.Controls.Add(this.noButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateQuestion";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        private void changeLogLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            Process.Start(changeLogUrl);
        }
    }
}
