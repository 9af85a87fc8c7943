namespace Lorronex.Vs.Php.Wizards
{
	partial class TrialWizardDlg
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrialWizardDlg));
			this.daysLeft = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.daysLeftBlock = new System.Windows.Forms.FlowLayoutPanel();
			this.continueButton = new System.Windows.Forms.Button();
			this.containerPanel = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.daysLeftBlock.SuspendLayout();
			this.SuspendLayout();
			// 
			// daysLeft
			// 
			resources.ApplyResources(this.daysLeft, "daysLeft");
			this.daysLeft.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.daysLeft.Name = "daysLeft";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.label2.Name = "label2";
			// 
			// daysLeftBlock
			// 
			resources.ApplyResources(this.daysLeftBlock, "daysLeftBlock");
			this.daysLeftBlock.BackColor = System.Drawing.SystemColors.Highlight;
			this.daysLeftBlock.Controls.Add(this.daysLeft);
			this.daysLeftBlock.Controls.Add(this.label2);
			this.daysLeftBlock.Name = "daysLeftBlock";
			// 
			// continueButton
			// 
			resources.ApplyResources(this.continueButton, "continueButton");
			this.continueButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.continueButton.Name = "continueButton";
			this.continueButton.UseVisualStyleBackColor = true;
			this.continueButton.Click += new System.EventHandler(this.continueButton_Click);
			// 
			// containerPanel
			// 
			resources.ApplyResources(this.containerPanel, "containerPanel");
			this.containerPanel.BackColor = System.Drawing.Color.Transparent;
			this.containerPanel.Name = "containerPanel";
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackColor = System.Drawing.SystemColors.WindowFrame;
			this.panel1.Name = "panel1";
			// 
			// TrialWizardDlg
			// 
			this.AcceptButton = this.continueButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BackgroundImage = global::Lorronex.Vs.Php.Wizards.Properties.Resources.window_background;
			this.CancelButton = this.continueButton;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.containerPanel);
			this.Controls.Add(this.continueButton);
			this.Controls.Add(this.daysLeftBlock);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = null;
			this.Name = "TrialWizardDlg";
			this.Load += new System.EventHandler(this.TrialWizardDlg_Load);
			this.daysLeftBlock.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label daysLeft;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.FlowLayoutPanel daysLeftBlock;
		private System.Windows.Forms.Button continueButton;
		private System.Windows.Forms.Panel containerPanel;
		private System.Windows.Forms.Panel panel1;
	}
}
