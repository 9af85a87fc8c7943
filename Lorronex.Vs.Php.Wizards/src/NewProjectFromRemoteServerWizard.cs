/*
 * Runs a modal wizard dialog that connects to an FTP, SFTP or FTPS server, picks a remote folder
 * and gathers the settings for a local mirror project. Each page's BeforeMoveNext handler
 * validates its input and cancels the move on error. The server page parses host and port and
 * calls Init on the shared RemoteServer. The location page checks or creates the remote folder
 * and, in Remote mode, uploads a phpinfo probe whose HTML fills the PhpInfoAnalyzer. Later pages
 * list modules from that analyzer and folders from the server, and copy the user's choices into
 * two string collections that the public properties expose along with the cache Path, Url and
 * Platform.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Divelements.WizardFramework;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.Ftp.Ssh;
using Lorronex.Vs.Php.Utils;
using Lorronex.Vs.Php.RemoteServices;
using PHPProjectExtLib;

namespace Lorronex.Vs.Php.Wizards
{
   /// Wizard to setup a local mirror of a remote project and VSPHP.
   public class NewProjectFromRemoteServerWizard : System.Windows.Forms.Form
	{
		#region (MEMBERS)

		private System.ComponentModel.IContainer components;
		private Divelements.WizardFramework.Wizard wizardControl;
		private Divelements.WizardFramework.IntroductionPage introductionPage;
		private Divelements.WizardFramework.WizardPage serverInfoPage;
		private Divelements.WizardFramework.FinishPage finishPage1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox password;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox userName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox serverType;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox serverName;
		private Divelements.WizardFramework.WizardPage projectLocationPage;
		private Divelements.WizardFramework.InformationBox informationBox1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox rootUrl;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox remotePath;
		private System.Windows.Forms.Button browseButton;
		private Divelements.WizardFramework.WizardPage ignoreListPage;
		private System.Windows.Forms.ListView ignoreList;
		private System.Windows.Forms.ColumnHeader folderNameHeader;
		private System.Windows.Forms.ListView phpIncludeListView;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private Divelements.WizardFramework.WizardPage phpModulesPage;
		private System.Windows.Forms.ListView phpModulesListView;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Button urlViewButton;
		private Divelements.WizardFramework.InformationBox informationBox2;
		private Divelements.WizardFramework.InformationBox informationBox3;
		private Divelements.WizardFramework.InformationBox informationBox4;
		private Divelements.WizardFramework.WizardPage projectTypePage;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox platformList;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox projectType;
		/// <summary>
		/// Set once in the constructor. It decides the page links, where Platform comes from and
		/// whether the phpinfo probe runs.
		/// </summary>
		private RemoteProjectWizardMode wizardMode;
		/// <summary>
		/// Filled only by phpModulesPage_BeforeMoveNext, with the names of checked modules.
		/// </summary>
		private StringCollection phpModules;
		/// <summary>
		/// Filled only by ignoreListPage_BeforeMoveNext, with the names of unchecked folders.
		/// </summary>
		private StringCollection ignorePaths;
		/// <summary>
		/// Created in the constructor and configured by Init on the server page. It then serves the
		/// directory checks, the folder listing, browsing, the probe upload and DownloadProject.
		/// </summary>
		private Lorronex.Vs.Php.RemoteServices.RemoteServer server;
		/// <summary>
		/// Analyze is called only in DoPhpInfo. If the user continues past a failed probe, this
		/// analyzer has not been fed this server's page.
		/// </summary>
		private PhpInfoAnalyzer phpInfoAnalyzer;
		/// <summary>
		/// Host part of the typed server name, without any ":port" suffix. It is set in
		/// serverInfoPage_BeforeMoveNext.
		/// </summary>
		private string hostname;
		/// <summary>
		/// Parsed port number, or 0 when no port was typed.
		/// </summary>
		private int port;

		#endregion (MEMBERS)

		#region (BOILER)

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing == true)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
         System.ComponentModel.ComponentResourceManager resources
            = new System.ComponentModel.ComponentResourceManager(typeof(NewProjectFromRemoteServerWizard));
			this.wizardControl = new Divelements.WizardFramework.Wizard();
			this.introductionPage = new Divelements.WizardFramework.IntroductionPage();
			this.serverInfoPage = new Divelements.WizardFramework.WizardPage();
			this.label4 = new System.Windows.Forms.Label();
			this.password = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.userName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.serverType = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.serverName = new System.Windows.Forms.TextBox();
			this.projectLocationPage = new Divelements.WizardFramework.WizardPage();
			this.urlViewButton = new System.Windows.Forms.Button();
			this.browseButton = new System.Windows.Forms.Button();
			this.informationBox1 = new Divelements.WizardFramework.InformationBox();
			this.label5 = new System.Windows.Forms.Label();
			this.rootUrl = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.remotePath = new System.Windows.Forms.TextBox();
			this.phpModulesPage = new Divelements.WizardFramework.WizardPage();
			this.informationBox3 = new Divelements.WizardFramework.InformationBox();
			this.phpModulesListView = new System.Windows.Forms.ListView();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.ignoreListPage = new Divelements.WizardFramework.WizardPage();
			this.informationBox4 = new Divelements.WizardFramework.InformationBox();
			this.ignoreList = new System.Windows.Forms.ListView();
			this.folderNameHeader = new System.Windows.Forms.ColumnHeader();
			this.projectTypePage = new Divelements.WizardFramework.WizardPage();
			this.label7 = new System.Windows.Forms.Label();
			this.platformList = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.projectType = new System.Windows.Forms.ComboBox();
			this.finishPage1 = new Divelements.WizardFramework.FinishPage();
			this.informationBox2 = new Divelements.WizardFramework.InformationBox();
			this.phpIncludeListView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.wizardControl.SuspendLayout();
			this.serverInfoPage.SuspendLayout();
			this.projectLocationPage.SuspendLayout();
			this.phpModulesPage.SuspendLayout();
			this.ignoreListPage.SuspendLayout();
			this.projectTypePage.SuspendLayout();
			this.SuspendLayout();
			// 
			// wizardControl
			// 
			this.wizardControl.AccessibleDescription = null;
			this.wizardControl.AccessibleName = null;
			resources.ApplyResources(this.wizardControl, "wizardControl");
			this.wizardControl.BackgroundImage = null;
			this.wizardControl.BannerImage = global::Lorronex.Vs.Php.Wizards.Properties.Resources.website;
			this.wizardControl.Controls.Add(this.introductionPage);
			this.wizardControl.Controls.Add(this.finishPage1);
			this.wizardControl.Controls.Add(this.projectLocationPage);
			this.wizardControl.Controls.Add(this.projectTypePage);
			this.wizardControl.Controls.Add(this.ignoreListPage);
			this.wizardControl.Controls.Add(this.phpModulesPage);
			this.wizardControl.Controls.Add(this.serverInfoPage);
			this.wizardControl.Font = null;
			this.wizardControl.MarginImage = ((System.Drawing.Image)(resources.GetObject("wizardControl.MarginImage")));
			this.wizardControl.Name = "wizardControl";
			this.wizardControl.OwnerForm = this;
			// 
			// introductionPage
			// 
			this.introductionPage.AccessibleDescription = null;
			this.introductionPage.AccessibleName = null;
			resources.ApplyResources(this.introductionPage, "introductionPage");
			this.introductionPage.BackColor = System.Drawing.Color.White;
			this.introductionPage.BackgroundImage = null;
			this.introductionPage.Font = null;
			this.introductionPage.Name = "introductionPage";
			this.introductionPage.NextPage = this.serverInfoPage;
			// 
			// serverInfoPage
			// 
			this.serverInfoPage.AccessibleDescription = null;
			this.serverInfoPage.AccessibleName = null;
			resources.ApplyResources(this.serverInfoPage, "serverInfoPage");
			this.serverInfoPage.BackColor = System.Drawing.Color.White;
			this.serverInfoPage.BackgroundImage = null;
			this.serverInfoPage.Controls.Add(this.label4);
			this.serverInfoPage.Controls.Add(this.password);
			this.serverInfoPage.Controls.Add(this.label3);
			this.serverInfoPage.Controls.Add(this.userName);
			this.serverInfoPage.Controls.Add(this.label2);
			this.serverInfoPage.Controls.Add(this.serverType);
			this.serverInfoPage.Controls.Add(this.label1);
			this.serverInfoPage.Controls.Add(this.serverName);
			this.serverInfoPage.Font = null;
			this.serverInfoPage.Name = "serverInfoPage";
			this.serverInfoPage.NextPage = this.projectLocationPage;
			this.serverInfoPage.PreviousPage = this.introductionPage;
			this.serverInfoPage.BeforeMoveNext += new Divelements.WizardFramework.WizardPageEventHandler(this.serverInfoPage_BeforeMoveNext);
			this.serverInfoPage.BeforeDisplay += new System.EventHandler(this.serverInfoPage_BeforeDisplay);
			// 
			// label4
			// 
			this.label4.AccessibleDescription = null;
			this.label4.AccessibleName = null;
			resources.ApplyResources(this.label4, "label4");
			this.label4.Font = null;
			this.label4.Name = "label4";
			// 
			// password
			// 
			this.password.AccessibleDescription = null;
			this.password.AccessibleName = null;
			resources.ApplyResources(this.password, "password");
			this.password.BackgroundImage = null;
			this.password.Font = null;
			this.password.Name = "password";
			// 
			// label3
			// 
			this.label3.AccessibleDescription = null;
			this.label3.AccessibleName = null;
			resources.ApplyResources(this.label3, "label3");
			this.label3.Font = null;
			this.label3.Name = "label3";
			// 
			// userName
			// 
			this.userName.AccessibleDescription = null;
			this.userName.AccessibleName = null;
			resources.ApplyResources(this.userName, "userName");
			this.userName.BackgroundImage = null;
			this.userName.Font = null;
			this.userName.Name = "userName";
			// 
			// label2
			// 
			this.label2.AccessibleDescription = null;
			this.label2.AccessibleName = null;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Font = null;
			this.label2.Name = "label2";
			// 
			// serverType
			// 
			this.serverType.AccessibleDescription = null;
			this.serverType.AccessibleName = null;
			resources.ApplyResources(this.serverType, "serverType");
			this.serverType.BackgroundImage = null;
			this.serverType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.serverType.Font = null;
			this.serverType.Items.AddRange(
				new object[] {
					resources.GetString("serverType.Items"),
					resources.GetString("serverType.Items1"),
					resources.GetString("serverType.Items2")});
			this.serverType.Name = "serverType";
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// serverName
			// 
			this.serverName.AccessibleDescription = null;
			this.serverName.AccessibleName = null;
			resources.ApplyResources(this.serverName, "serverName");
			this.serverName.BackgroundImage = null;
			this.serverName.Font = null;
			this.serverName.Name = "serverName";
			// 
			// projectLocationPage
			// 
			this.projectLocationPage.AccessibleDescription = null;
			this.projectLocationPage.AccessibleName = null;
			resources.ApplyResources(this.projectLocationPage, "projectLocationPage");
			this.projectLocationPage.BackColor = System.Drawing.Color.White;
			this.projectLocationPage.BackgroundImage = null;
			this.projectLocationPage.Controls.Add(this.urlViewButton);
			this.projectLocationPage.Controls.Add(this.browseButton);
			this.projectLocationPage.Controls.Add(this.informationBox1);
			this.projectLocationPage.Controls.Add(this.label5);
			this.projectLocationPage.Controls.Add(this.rootUrl);
			this.projectLocationPage.Controls.Add(this.label6);
			this.projectLocationPage.Controls.Add(this.remotePath);
			this.projectLocationPage.Font = null;
			this.projectLocationPage.Name = "projectLocationPage";
			this.projectLocationPage.NextPage = this.phpModulesPage;
			this.projectLocationPage.PreviousPage = this.serverInfoPage;
			this.projectLocationPage.BeforeMoveNext += new Divelements.WizardFramework.WizardPageEventHandler(this.projectLocationPage_BeforeMoveNext);
			this.projectLocationPage.BeforeDisplay += new System.EventHandler(this.projectLocationPage_BeforeDisplay);
			// 
			// urlViewButton
			// 
			this.urlViewButton.AccessibleDescription = null;
			this.urlViewButton.AccessibleName = null;
			resources.ApplyResources(this.urlViewButton, "urlViewButton");
			this.urlViewButton.BackgroundImage = null;
			this.urlViewButton.Font = null;
			this.urlViewButton.Name = "urlViewButton";
			this.urlViewButton.UseVisualStyleBackColor = true;
			this.urlViewButton.Click += new System.EventHandler(this.urlViewButton_Click);
			// 
			// browseButton
			// 
			this.browseButton.AccessibleDescription = null;
			this.browseButton.AccessibleName = null;
			resources.ApplyResources(this.browseButton, "browseButton");
			this.browseButton.BackgroundImage = null;
			this.browseButton.Font = null;
			this.browseButton.Name = "browseButton";
			this.browseButton.UseVisualStyleBackColor = true;
			this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
			// 
			// informationBox1
			// 
			this.informationBox1.AccessibleDescription = null;
			this.informationBox1.AccessibleName = null;
			resources.ApplyResources(this.informationBox1, "informationBox1");
			this.informationBox1.BackgroundImage = null;
			this.informationBox1.Font = null;
			this.informationBox1.Name = "informationBox1";
			// 
			// label5
			// 
			this.label5.AccessibleDescription = null;
			this.label5.AccessibleName = null;
			resources.ApplyResources(this.label5, "label5");
			this.label5.Font = null;
			this.label5.Name = "label5";
			// 
			// rootUrl
			// 
			this.rootUrl.AccessibleDescription = null;
			this.rootUrl.AccessibleName = null;
			resources.ApplyResources(this.rootUrl, "rootUrl");
			this.rootUrl.BackgroundImage = null;
			this.rootUrl.Font = null;
			this.rootUrl.Name = "rootUrl";
			// 
			// label6
			// 
			this.label6.AccessibleDescription = null;
			this.label6.AccessibleName = null;
			resources.ApplyResources(this.label6, "label6");
			this.label6.Font = null;
			this.label6.Name = "label6";
			// 
			// remotePath
			// 
			this.remotePath.AccessibleDescription = null;
			this.remotePath.AccessibleName = null;
			resources.ApplyResources(this.remotePath, "remotePath");
			this.remotePath.BackgroundImage = null;
			this.remotePath.Font = null;
			this.remotePath.Name = "remotePath";
			// 
			// phpModulesPage
			// 
			this.phpModulesPage.AccessibleDescription = null;
			this.phpModulesPage.AccessibleName = null;
			resources.ApplyResources(this.phpModulesPage, "phpModulesPage");
			this.phpModulesPage.BackColor = System.Drawing.Color.White;
			this.phpModulesPage.BackgroundImage = null;
			this.phpModulesPage.Controls.Add(this.informationBox3);
			this.phpModulesPage.Controls.Add(this.phpModulesListView);
			this.phpModulesPage.Font = null;
			this.phpModulesPage.Name = "phpModulesPage";
			this.phpModulesPage.NextPage = this.ignoreListPage;
			this.phpModulesPage.PreviousPage = this.projectLocationPage;
			this.phpModulesPage.BeforeMoveNext += new Divelements.WizardFramework.WizardPageEventHandler(this.phpModulesPage_BeforeMoveNext);
			this.phpModulesPage.BeforeDisplay += new System.EventHandler(this.phpModulesPage_BeforeDisplay);
			// 
			// informationBox3
			// 
			this.informationBox3.AccessibleDescription = null;
			this.informationBox3.AccessibleName = null;
			resources.ApplyResources(this.informationBox3, "informationBox3");
			this.informationBox3.BackgroundImage = null;
			this.informationBox3.Font = null;
			this.informationBox3.Name = "informationBox3";
			// 
			// phpModulesListView
			// 
			this.phpModulesListView.AccessibleDescription = null;
			this.phpModulesListView.AccessibleName = null;
			resources.ApplyResources(this.phpModulesListView, "phpModulesListView");
			this.phpModulesListView.BackgroundImage = null;
			this.phpModulesListView.CheckBoxes = true;
			this.phpModulesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
			this.phpModulesListView.Font = null;
			this.phpModulesListView.Name = "phpModulesListView";
			this.phpModulesListView.UseCompatibleStateImageBehavior = false;
			this.phpModulesListView.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// ignoreListPage
			// 
			this.ignoreListPage.AccessibleDescription = null;
			this.ignoreListPage.AccessibleName = null;
			resources.ApplyResources(this.ignoreListPage, "ignoreListPage");
			this.ignoreListPage.BackColor = System.Drawing.Color.White;
			this.ignoreListPage.BackgroundImage = null;
			this.ignoreListPage.Controls.Add(this.informationBox4);
			this.ignoreListPage.Controls.Add(this.ignoreList);
			this.ignoreListPage.Font = null;
			this.ignoreListPage.Name = "ignoreListPage";
			this.ignoreListPage.NextPage = this.projectTypePage;
			this.ignoreListPage.PreviousPage = this.phpModulesPage;
			this.ignoreListPage.BeforeMoveNext += new Divelements.WizardFramework.WizardPageEventHandler(this.ignoreListPage_BeforeMoveNext);
			this.ignoreListPage.BeforeDisplay += new System.EventHandler(this.ignoreListPage_BeforeDisplay);
			// 
			// informationBox4
			// 
			this.informationBox4.AccessibleDescription = null;
			this.informationBox4.AccessibleName = null;
			resources.ApplyResources(this.informationBox4, "informationBox4");
			this.informationBox4.BackgroundImage = null;
			this.informationBox4.Font = null;
			this.informationBox4.Name = "informationBox4";
			// 
			// ignoreList
			// 
			this.ignoreList.AccessibleDescription = null;
			this.ignoreList.AccessibleName = null;
			resources.ApplyResources(this.ignoreList, "ignoreList");
			this.ignoreList.BackgroundImage = null;
			this.ignoreList.CheckBoxes = true;
			this.ignoreList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.folderNameHeader});
			this.ignoreList.Font = null;
			this.ignoreList.Name = "ignoreList";
			this.ignoreList.UseCompatibleStateImageBehavior = false;
			this.ignoreList.View = System.Windows.Forms.View.Details;
			// 
			// folderNameHeader
			// 
			resources.ApplyResources(this.folderNameHeader, "folderNameHeader");
			// 
			// projectTypePage
			// 
			this.projectTypePage.AccessibleDescription = null;
			this.projectTypePage.AccessibleName = null;
			resources.ApplyResources(this.projectTypePage, "projectTypePage");
			this.projectTypePage.BackColor = System.Drawing.Color.White;
			this.projectTypePage.BackgroundImage = null;
			this.projectTypePage.Controls.Add(this.label7);
			this.projectTypePage.Controls.Add(this.platformList);
			this.projectTypePage.Controls.Add(this.label8);
			this.projectTypePage.Controls.Add(this.projectType);
			this.projectTypePage.Font = null;
			this.projectTypePage.Name = "projectTypePage";
			this.projectTypePage.NextPage = this.finishPage1;
			this.projectTypePage.PreviousPage = this.ignoreListPage;
			this.projectTypePage.BeforeDisplay += new System.EventHandler(this.projectTypePage_BeforeDisplay);
			// 
			// label7
			// 
			this.label7.AccessibleDescription = null;
			this.label7.AccessibleName = null;
			resources.ApplyResources(this.label7, "label7");
			this.label7.Font = null;
			this.label7.Name = "label7";
			// 
			// platformList
			// 
			this.platformList.AccessibleDescription = null;
			this.platformList.AccessibleName = null;
			resources.ApplyResources(this.platformList, "platformList");
			this.platformList.BackgroundImage = null;
			this.platformList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.platformList.Font = null;
			this.platformList.FormattingEnabled = true;
			this.platformList.Items.AddRange(new object[] {
            resources.GetString("platformList.Items"),
            resources.GetString("platformList.Items1"),
            resources.GetString("platformList.Items2")});
			this.platformList.Name = "platformList";
			// 
			// label8
			// 
			this.label8.AccessibleDescription = null;
			this.label8.AccessibleName = null;
			resources.ApplyResources(this.label8, "label8");
			this.label8.Font = null;
			this.label8.Name = "label8";
			// 
			// projectType
			// 
			this.projectType.AccessibleDescription = null;
			this.projectType.AccessibleName = null;
			resources.ApplyResources(this.projectType, "projectType");
			this.projectType.BackgroundImage = null;
			this.projectType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.projectType.Font = null;
			this.projectType.FormattingEnabled = true;
			this.projectType.Items.AddRange(new object[] {
            resources.GetString("projectType.Items"),
            resources.GetString("projectType.Items1")});
			this.projectType.Name = "projectType";
			this.projectType.SelectedIndexChanged += new System.EventHandler(this.projectType_SelectedIndexChanged);
			// 
			// finishPage1
			// 
			this.finishPage1.AccessibleDescription = null;
			this.finishPage1.AccessibleName = null;
			resources.ApplyResources(this.finishPage1, "finishPage1");
			this.finishPage1.BackColor = System.Drawing.Color.White;
			this.finishPage1.BackgroundImage = null;
			this.finishPage1.Font = null;
			this.finishPage1.Name = "finishPage1";
			this.finishPage1.PreviousPage = this.projectTypePage;
			// 
			// informationBox2
			// 
			this.informationBox2.AccessibleDescription = null;
			this.informationBox2.AccessibleName = null;
			resources.ApplyResources(this.informationBox2, "informationBox2");
			this.informationBox2.BackgroundImage = null;
			this.informationBox2.Font = null;
			this.informationBox2.Name = "informationBox2";
			// 
			// phpIncludeListView
			// 
			this.phpIncludeListView.AccessibleDescription = null;
			this.phpIncludeListView.AccessibleName = null;
			resources.ApplyResources(this.phpIncludeListView, "phpIncludeListView");
			this.phpIncludeListView.BackgroundImage = null;
			this.phpIncludeListView.CheckBoxes = true;
			this.phpIncludeListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
			this.phpIncludeListView.Font = null;
			this.phpIncludeListView.Name = "phpIncludeListView";
			this.phpIncludeListView.UseCompatibleStateImageBehavior = false;
			this.phpIncludeListView.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// NewProjectFromRemoteServerWizard
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.wizardControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewProjectFromRemoteServerWizard";
			this.ShowInTaskbar = false;
			this.wizardControl.ResumeLayout(false);
			this.serverInfoPage.ResumeLayout(false);
			this.serverInfoPage.PerformLayout();
			this.projectLocationPage.ResumeLayout(false);
			this.projectLocationPage.PerformLayout();
			this.phpModulesPage.ResumeLayout(false);
			this.ignoreListPage.ResumeLayout(false);
			this.projectTypePage.ResumeLayout(false);
			this.projectTypePage.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion (BOILER)

		/// <summary class='experimental'>
		/// Constructor.
		/// Possible values of parameter RemoteProjectWizardMode:
		///   - Remote
		///   - Import
		/// </summary>
		public NewProjectFromRemoteServerWizard(RemoteProjectWizardMode mode)
		{
			this.wizardMode = mode;
			this.server = new RemoteServer();
			this.phpInfoAnalyzer = new PhpInfoAnalyzer();
			this.phpModules = new StringCollection();
			this.ignorePaths = new StringCollection();
			// Must run before the mode branch below, because that branch edits page links and
			// controls that the designer code creates.
			InitializeComponent();

			if (wizardMode == RemoteProjectWizardMode.Import)
			{
				this.introductionPage.Text = Lorronex.Vs.Php.Wizards.Properties.Resources.IMPORT_INTRO_TITLE;
				this.introductionPage.IntroductionText = Lorronex.Vs.Php.Wizards.Properties.Resources.IMPORT_INTRO_DESC;
				// Import mode skips the modules and ignore pages. Both links are rewired so that
				// Back from the project type page returns to the location page.
				this.projectLocationPage.NextPage = this.projectTypePage;
				this.projectTypePage.PreviousPage = this.projectLocationPage;
				// Import never runs the phpinfo probe, so the root URL row, its view button and
				// its info box are hidden.
				this.label5.Visible = false;
				this.rootUrl.Visible = false;
				this.urlViewButton.Visible = false;
				this.informationBox1.Visible = false;
			}
			else
			{
				// New mode skips the project type page, so Platform comes from phpinfo and not
				// from platformList.
				this.ignoreListPage.NextPage = this.finishPage1;
				this.finishPage1.PreviousPage = this.ignoreListPage;
			}
			// Starts on the introduction page, whichever links the mode branch rewired.
			this.wizardControl.SelectedPage = introductionPage;
		}

		/// <summary class='experimental'>
		/// Returns an array which contains the php extensions available at the remote server.
		/// </summary>
		public string[] PhpModules
		{
			get
			{
				// Returns a new array, so callers cannot change the wizard's collection through
				// it.
				string[] modules = new String[phpModules.Count];
				phpModules.CopyTo(modules, 0);
				return modules;
			}
		}

		/// <summary>
		/// Copy of the unchecked folder names in list order. It stays empty if the ignore page was
		/// never left with Next, as in Import mode, which skips that page.
		/// </summary>
		public string[] IgnorePaths
		{
			get
			{
				string[] ignore = new String[ignorePaths.Count];
				ignorePaths.CopyTo(ignore, 0);
				return ignore;
			}
		}

		/// <summary class='experimental'>
		/// Returns a full path where the local mirror will be created.
		/// </summary>
		public string Path
		{
			get
			{
				string cachedPath = null;

				try
				{
					// A missing registry value leaves cachedPath null. The DirectoryInfo
					// constructor then throws, and the catch moves on to the next source.
					cachedPath = (string)PackageHelper.GetHKCURootKey().GetValue("vsphp_webcache");
					DirectoryInfo info = new DirectoryInfo(cachedPath);

					if (!info.Exists)
					{
						info.Create();
					}

					if (!info.Exists)
					{
						cachedPath = null;
					}
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLine("NewProjectFromRemoteServerWizard::Path - fail to get path from HKCU with error: " + ex.Message);
					cachedPath = null;
				}

				// The cache root is looked up in this order: HKCU, then HKLM, then the user's
				// ApplicationData folder.
				if (cachedPath == null)
				{
					try
					{
						cachedPath = (string)PackageHelper.GetHKLMRootKey().GetValue("vsphp_webcache");
						DirectoryInfo info = new DirectoryInfo(cachedPath);

						if (!info.Exists)
						{
							info.Create();
						}

						if (!info.Exists)
						{
							cachedPath = null;
						}
					}
					catch (Exception ex)
					{
						System.Diagnostics.Trace.WriteLine("NewProjectFromRemoteServerWizard::Path - fail to get path from HKLM with error: " + ex.Message);
						cachedPath = null;
					}
				}

				if (cachedPath == null)
				{
					System.Diagnostics.Trace.WriteLine("NewProjectFromRemoteServerWizard::Path - defaulting to location in users temp directory");
					// if still null, use the user data directory
					cachedPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
					// The fixed subfolder under ApplicationData is created if absent and becomes
					// the cache root.
					DirectoryInfo info = new DirectoryInfo(cachedPath + "/Lorronex.Software_Corp/vsphp_webcache");

					if (!info.Exists)
					{
						info.Create();
					}
					// FullName normalizes the mixed '/' and '\' separators into one absolute
					// Windows path.
					cachedPath = info.FullName;
				}

				// Each server, port and remote path gets its own subfolder under the cache root.
				// The subfolder is created on every read if it is missing.
				DirectoryInfo projectInfo = new DirectoryInfo(cachedPath + @"\" + ProjectFolder);

				if (!projectInfo.Exists)
				{
					projectInfo.Create();
				}

				// For example, a cache root of R and the SFTP case traced in ProjectFolder give
				// R\sftp_web1_22__var_www.
				return projectInfo.FullName;
			}
		}

		public Version Platform
		{
			get
			{
				if (wizardMode == RemoteProjectWizardMode.Import)
				{
					// Index 0, 1 and 2 map to 5.3, 5.2 and 4.0. This order must match the
					// platformList resource items. With no selection, this throws.
					if (this.platformList.SelectedIndex == 0)
						return new Version(5,3);
					if (this.platformList.SelectedIndex == 1)
						return new Version(5,2);
					if (this.platformList.SelectedIndex == 2)
						return new Version(4,0);
					throw new Exception("Invalid platform");
				}
				else
				{
					return phpInfoAnalyzer.Platform;
				}
			}
		}

		/// <summary>
		/// Maps the serverType index to the enum the same way serverInfoPage_BeforeMoveNext does.
		/// The difference is that -1 or an unknown index yields FTP here rather than an error.
		/// </summary>
		public VSPhpRemoteProtocol Protocol
		{
			get
			{
				VSPhpRemoteProtocol proto;

				switch(serverType.SelectedIndex)
				{
					// With no selection (-1), the protocol falls back to FTP.
					default:
					case 0:
						proto = VSPhpRemoteProtocol.FTP;
						break;
					case 1:
						proto = VSPhpRemoteProtocol.SFTP;
						break;
					case 2:
						proto = VSPhpRemoteProtocol.FTPS;
						break;
				}

				return proto;
			}
		}

		/// <summary>
		/// Null until the server page has been passed with Next.
		/// </summary>
		public string Server
		{
			get
			{
				return hostname;
			}
		}

		public int Port
		{
			get
			{
				return port;
			}
		}

		/// <summary>
		/// Reads the text box live, so it reflects the trailing-separator trimming done in
		/// projectLocationPage_BeforeMoveNext.
		/// </summary>
		public string Directory
		{
			get
			{
				return this.remotePath.Text;
			}
		}

		public string Options
		{
			get
			{
				return "";
			}
		}

		/// <summary class='experimental'>
		/// Returns the url which contains the full information of the current remote server.
		/// It is used by the PHP extension to connect to the remote.
		/// </summary>
		public string Url
		{
			get
			{
				string protocol;
				// Uses the same index-to-scheme mapping as Protocol and then joins the current
				// user name, password, parsed host, stored port and remote path into one string.
				switch (this.serverType.SelectedIndex)
				{
					case 1:
						protocol = "sftp";
						break;
					case 2:
						protocol = "ftps";
						break;
					case 0:
					default:
						protocol = "ftp";
						break;
				}

				string url = $"{protocol}://{this.userName.Text}:{this.password.Text}@{Server}:{Port}/{this.remotePath.Text}";
				return url;
			}
		}

		public string Username
		{
			get
			{
				return this.userName.Text;
			}
		}

		public string Password
		{
			get
			{
				return this.password.Text;
			}
		}

		/// <summary class='experimental'>
		/// Returns the root url; i.e. HTTP/HTTPS mapping of remote path.
		/// </summary>
		public string RootUrl
		{
			get
			{
				return this.rootUrl.Text;
			}
		}

		/// <summary>
		/// Any failure is reported only as false, with no detail for the caller.
		/// </summary>
		public bool DownloadProject(string localPath)
		{
         try
			{
				// Copies the folder named by Directory into localPath, using the server as
				// configured on the server page.
				this.server.DownloadDirectory(this.Directory, localPath);
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		private void phpModulesPage_BeforeDisplay(object sender, EventArgs e)
		{
			System.Diagnostics.Trace.WriteLine("NewProjectFromRemoteServerWizard::phpModulesPage_BeforeDisplay");
			// The list is rebuilt with every item checked each time the page shows. Unchecks made
			// before going Back are lost.
			this.phpModulesListView.Items.Clear();
			// Items come straight from phpInfoAnalyzer.Modules, in its order.
			foreach(string module in phpInfoAnalyzer.Modules)
			{
				ListViewItem item = new ListViewItem(module);
				item.Checked = true;

				this.phpModulesListView.Items.Add(item);
			}
		}

		private void ignoreListPage_BeforeDisplay(object sender, EventArgs e)
		{
			System.Diagnostics.Trace.WriteLine("NewProjectFromRemoteServerWizard::ignoreListPage_BeforeDisplay");
			// Checked folders are kept. Unchecked ones become IgnorePaths when the user moves on.
			// The list is read from the server on every display.
			this.ignoreList.Items.Clear();
			foreach(string folder in server.GetDirectoryListArray(this.remotePath.Text))
			{
				// The item text is the entry as the server returned it. It later becomes an
				// IgnorePaths entry unchanged.
				ListViewItem item = new ListViewItem(folder);
				item.Checked = true;

				this.ignoreList.Items.Add(item);
			}
		}

		private void projectLocationPage_BeforeDisplay(object sender, EventArgs e)
		{
			System.Diagnostics.Trace.WriteLine("NewProjectFromRemoteServerWizard::projectLocationPage_BeforeDisplay");
			try
			{
				// The URL is prefilled only when empty, so an edited value survives Back and Next.
				if (this.rootUrl.Text == null || this.rootUrl.Text.Length == 0)
				{
					// The default is plain HTTP on the bare host. Any port typed with the server
					// name is not carried over.
					if (this.hostname != null && this.hostname.Length > 0)
					{
						this.rootUrl.Text = $"http://{this.hostname}";
					}
				}
			}
			catch(Exception ex)
			{
				// Errors are only shown. The page is still displayed.
				MessageBox.Show(ex.Message, PackageHelper.GetProductName(),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void serverInfoPage_BeforeMoveNext(object sender, CancelEventArgs e)
		{
			System.Diagnostics.Trace.WriteLine("NewProjectFromRemoteServerWizard::serverInfoPage_BeforeMoveNext");
			try
			{
				// Runs each time Next is pressed on this page, so the host, the port and the
				// server's Init are redone after the user goes Back and edits the fields.
				if (this.serverName.Text.Length == 0)
				{
					throw new Exception(Lorronex.Vs.Php.Wizards.Properties.Resources.MISSING_SERVERNAME);
				}

				// Splits "host:port"; for example "web1:2222" gives host "web1" and port 2222. A
				// colon at index 0 does not split, so the whole text becomes the host. A
				// non-numeric port makes int.Parse throw, which is caught below and keeps the user
				// on this page.
				int delim = this.serverName.Text.IndexOf(':');
				if (delim > 0)
				{
					System.Diagnostics.Trace.WriteLine("Passing server:port, separate them.");
					this.hostname = this.serverName.Text.Substring(0, delim);
					this.port = int.Parse(this.serverName.Text.Substring(delim + 1));
				}
				else
				{
					System.Diagnostics.Trace.WriteLine("Passing server, using default port");
					this.hostname = this.serverName.Text;
					// Port 0 stands for the protocol's default port. ProjectFolder relies on this.
					this.port = 0;
				}

				VSPhpRemoteProtocol proto;

				// Unlike the Protocol getter, this rejects no selection (-1), so the user must
				// pick a protocol before moving on.
				if (this.serverType.SelectedIndex == 0)
				{
					proto = VSPhpRemoteProtocol.FTP;
				}
				else if (this.serverType.SelectedIndex == 1)
				{
					proto = VSPhpRemoteProtocol.SFTP;
				}
				else if (this.serverType.SelectedIndex == 2)
				{
					proto = VSPhpRemoteProtocol.FTPS;
				}
				else
				{
					throw new Exception(Lorronex.Vs.Php.Wizards.Properties.Resources.INVALID_PROTOCOL);
				}

				// In the shown code, this is the only place the server receives its host, port and
				// credentials. Every later page relies on this configuration.
				this.server.Init(proto,
					this.hostname, this.port, this.userName.Text, this.password.Text,
					"", "", "");

			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, PackageHelper.GetProductName(),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Cancelling keeps the wizard on the server page until the input is valid.
				e.Cancel = true;
			}
		}

		private void browseButton_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Trace.WriteLine("NewProjectFromRemoteServerWizard::browseButton_Click");
			// The browser starts at the typed path only if that path exists on the server.
			if (this.remotePath.Text.Length > 0 &&
				server.DirectoryExists(this.remotePath.Text, true))
			{
				server.RemotePath = this.remotePath.Text;
			}

			// A null result leaves both the text box and the server path unchanged.
			string path = server.GetLibraryReference();
			if (path != null)
			{
				// One chained assignment writes the chosen path to both the text box and the
				// server, so the two stay in step.
				server.RemotePath = this.remotePath.Text = path;
			}
		}

		private void urlViewButton_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Trace.WriteLine("NewProjectFromRemoteServerWizard::urlViewButton_Click");
			try
			{
				// Building the Uri first means a malformed address raises an exception, which is
				// shown in the error box instead of being passed to Process.Start.
				Uri url = new Uri(this.rootUrl.Text);
				// Process.Start on a URL string opens it with the system handler for its scheme.
				System.Diagnostics.Process.Start(this.rootUrl.Text);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, PackageHelper.GetProductName(),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void projectLocationPage_BeforeMoveNext(object sender, CancelEventArgs e)
		{
			System.Diagnostics.Trace.WriteLine("NewProjectFromRemoteServerWizard::projectLocationPage_BeforeMoveNext");
			try
			{
				// The checks run in order: not empty, trim, absolute, exists or creatable, then
				// the probe. Each later check assumes the earlier ones passed, and the character
				// indexing below needs at least one character.
				if (this.remotePath.Text.Length == 0)
				{
					throw new Exception(Lorronex.Vs.Php.Wizards.Properties.Resources.REMOTE_PATH_CANNOT_BE_NULL);
				}

				// Trail the ending backslash
				if (this.remotePath.Text[this.remotePath.Text.Length - 1] == '/' &&
					this.remotePath.Text.Length != 1)
				{
					// Only one trailing separator is removed. For example, "/var/www/" becomes
					// "/var/www", while a lone "/" is kept as the root.
					this.remotePath.Text = this.remotePath.Text.Substring(0, this.remotePath.Text.Length - 1);
				}
				else if (this.remotePath.Text[this.remotePath.Text.Length - 1] == '\\' &&
					this.remotePath.Text.Length != 1)
				{
					this.remotePath.Text = this.remotePath.Text.Substring(0, this.remotePath.Text.Length - 1);
				}

				// Check if path is absolute
				if (this.remotePath.Text[0] != '/' &&
					(this.remotePath.Text.Length < 2 || this.remotePath.Text[1] != ':'))
				{
					// The resource text takes the rejected path as its {0} argument.
					string error = string.Format(Lorronex.Vs.Php.Wizards.Properties.Resources.NOT_A_ABSOLUTE_PATH, this.remotePath.Text);
					// For example, "www" is rejected, while "/var/www" passes on its first
					// character and "C:\site" passes on its second.
					throw new Exception(error);
				}

				// Is the directory there?
				if (!server.DirectoryExists(this.remotePath.Text, true))
				{
					// A missing folder is created only if its parent exists, so at most the last
					// path segment can be new.
					if (!server.ParentDirectoryExists(this.remotePath.Text, true))
					{
						string error = string.Format(Lorronex.Vs.Php.Wizards.Properties.Resources.DIRECTORY_DOES_NOT_EXISTS, this.remotePath.Text);
						throw new Exception(error);
					}
					else
					{
						// Create the directory.
						this.server.CreateDirectory(this.remotePath.Text, true);
					}
				}

				if (this.wizardMode == RemoteProjectWizardMode.Remote)
				{
					// Parsing first sends a malformed root URL to the UriFormatException handler,
					// which focuses rootUrl. Import mode hides rootUrl and never reaches this.
					Uri url = new Uri(this.rootUrl.Text);

					try
					{
						// phpinfo() page must be accessible.
						DoPhpInfo();
					}
					catch(Exception ex)
					{
						// The user may go on without phpinfo data. Answering No rethrows, and the
						// general handler then cancels the move.
						DialogResult ret = MessageBox.Show(ex.Message + "\n\n" + Lorronex.Vs.Php.Wizards.Properties.Resources.FAIL_PHPINFO_CONTINUE,
							PackageHelper.GetProductName(), MessageBoxButtons.YesNo,
							MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

						if (ret == DialogResult.No)
						{
							throw ex;
						}
					}
				}

				// The server path is stored only after every check has passed.
				this.server.RemotePath = this.remotePath.Text;
			}
			catch(UriFormatException ue)
			{
				// This handler must come before the general Exception handler, because
				// UriFormatException derives from Exception and would otherwise never be reached.
				MessageBox.Show(ue.Message, PackageHelper.GetProductName(),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Cancelling keeps the wizard on this page. Focus goes to the box that held the
				// bad value, here the root URL.
				e.Cancel = true;
				rootUrl.Focus();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, PackageHelper.GetProductName(),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				e.Cancel = true;
				remotePath.Focus();
			}
		}

		public void DoPhpInfo()
		{
			System.Diagnostics.Trace.WriteLine("NewProjectFromRemoteServerWizard::DoPhpInfo");
			// The probe script is written into remotePath and fetched through rootUrl. This only
			// works when rootUrl serves that same folder.
			string htmlData = "<?php phpinfo(); ?>";
			// Uses the server's live connection, so it depends on the server having been set up in
			// serverInfoPage_BeforeMoveNext.
			SecureFTPConnection conn = this.server.Connection;

			Cursor.Current = Cursors.WaitCursor;
			try
			{
				byte	[]htmlCode = System.Text.Encoding.UTF8.GetBytes(htmlData);
				// Switching the working directory makes the relative file name below land inside
				// remotePath.
				conn.ChangeWorkingDirectory(this.remotePath.Text);
				conn.UploadByteArray(htmlCode, "__vsphp_info.php", false);

				htmlData = RemoteServer.DownloadDocument(this.rootUrl.Text + "/__vsphp_info.php");

				phpInfoAnalyzer.Analyze(htmlData);

				// The probe is removed after analysis. Deletion is attempted again for failures
				// other than SFTP or FTP errors, such as a failed HTTP download or failed parsing.
				conn.DeleteFile("__vsphp_info.php");
			}
			catch(SFTPException ex)
			{
				throw ex;
			}
			catch(FTPException ex)
			{
				throw ex;
			}
			catch(Exception ex)
			{
				conn.DeleteFile("__vsphp_info.php");
				throw ex;
			}
			finally
			{
				// Restores the cursor on both success and failure.
				Cursor.Current = Cursors.Default;
			}
		}

		private void phpModulesPage_BeforeMoveNext(object sender, CancelEventArgs e)
		{
			System.Diagnostics.Trace.WriteLine("NewProjectFromRemoteServerWizard::phpModulesPage_BeforeMoveNext");
			try
			{
				// Cleared first, so moving Next again after going Back does not add entries twice.
				phpModules.Clear();
				if (this.phpModulesListView.Items != null)
				{
					foreach(ListViewItem item in this.phpModulesListView.Items)
					{
						// Only checked modules are kept. A list with every item unchecked leaves
						// PhpModules empty.
						if (item.Checked)
						{
							phpModules.Add(item.Text);
						}
					}
				}
			}
			catch(Exception ex)
			{
				// The move is not cancelled here, so the wizard advances even after an error.
				MessageBox.Show(ex.Message, PackageHelper.GetProductName(),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void ignoreListPage_BeforeMoveNext(object sender, CancelEventArgs e)
		{
			System.Diagnostics.Trace.WriteLine("NewProjectFromRemoteServerWizard::ignoreListPage_BeforeMoveNext");
			try
			{
				// Same reset as phpModules. Only unchecked items are collected here.
				ignorePaths.Clear();
				if (this.ignoreList.Items != null)
				{
					foreach(ListViewItem item in this.ignoreList.Items)
					{
						if (!item.Checked)
						{
							ignorePaths.Add(item.Text);
						}
					}
				}
			}
			catch(Exception ex)
			{
				// As on the modules page, an error is shown but the wizard still advances.
				MessageBox.Show(ex.Message, PackageHelper.GetProductName(),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private string ProjectFolder
		{
			get
			{
				string protocol;
				string port;

				// A zero port is replaced by 22, 989 or 21, so the folder name always carries a
				// number. For example, SFTP, host "web1", port 0 and path "/var/www" give
				// "sftp_web1_22__var_www".
				switch (this.serverType.SelectedIndex)
				{
					case 1: // SFTP
						protocol = "sftp";
						if (this.port == 0)
							port = "22";
						else
							port = this.port.ToString();
						break;
					case 2: // FTPS
						protocol = "ftps";
						if (this.port == 0)
							port = "989";
						else
							port = this.port.ToString();
						break;
					// This branch also covers -1 and any other index, so a folder name is produced
					// even with no protocol selected.
					case 0: // FTP:
					default:
						protocol = "ftp";
						if (this.port == 0)
							port = "21";
						else
							port = this.port.ToString();
						break;
				}

				// Both slash kinds and a drive colon become '_', so the remote path fits in one local
				// folder name.
				string project = $"{protocol}_{this.hostname}_{port}_{this.remotePath.Text.Replace('/', '_').Replace('\\', '_').Replace(':', '_')}";
				return project;
			}
		}

		private void projectType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 1 is the CLI project type. It forces the first platform (5.3) and locks the
			// list.
			if (this.projectType.SelectedIndex == 1)
			{
				this.platformList.SelectedIndex = 0;
				this.platformList.Enabled = false;
			}
			else
			{
				// Any other type re-enables the list and keeps whatever platform it currently
				// holds.
				this.platformList.Enabled = true;
			}
		}

		private void projectTypePage_BeforeDisplay(object sender, EventArgs e)
		{
			// Setting a default selection keeps the Platform and ProjectType getters from throwing
			// on -1.
			if (this.platformList.SelectedIndex == -1)
			{
				this.platformList.SelectedIndex = 0;
			}
			if (this.projectType.SelectedIndex == -1)
			{
				this.projectType.SelectedIndex = 0;
			}
		}

		public string ProjectType
		{
			get
			{
				// Index 0 gives the local key and index 1 the CLI key. The index order must match
				// the projectType resource items, an order projectType_SelectedIndexChanged also
				// assumes.
				if (this.projectType.SelectedIndex == 0)
				{
					return "ProjectType_Local";
				}
				if (this.projectType.SelectedIndex == 1)
				{
					return "ProjectType_Cli";
				}
				throw new Exception("Invalid project type");
			}
		}

		/// <summary>
		/// Empty handler. Nothing is prepared before the server page is shown.
		/// </summary>
		private void serverInfoPage_BeforeDisplay(object sender, EventArgs e) { }
	}
}
