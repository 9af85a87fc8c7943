/*
 * A Windows Forms wizard that collects IIS settings for a PHP project and applies them through
 * IIS7Manager when the user leaves the summary page. The settings are the target site, the virtual
 * directory and the FastCGI handler. The constructor stores the project paths, builds the manager
 * from the install directory, and binds the site and FastCGI lists.
 * introductionPage_BeforeMoveNext rewires the page chain, so basic mode jumps straight to the
 * summary with the default selections. summaryPage_BeforeDisplay copies the choices into the
 * summary links and into the virtualDirectoryName and rootUrl fields that the public properties
 * expose. summaryPage_BeforeMoveNext picks the php.ini path, writes the web configuration, and
 * cancels navigation on any failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Divelements.WizardFramework;
using Microsoft.Win32;
using System.Diagnostics;
using Lorronex.Vs.Php.Utils;
using Lorronex.Vs.Php.Utils.IIS;
using Lorronex.Vs.Php.Wizards.Properties;
using System.IO;

namespace Lorronex.Vs.Php.Wizards
{
    /// <summary>
    /// The caller reads RootUrl, PhpIni, SiteID and VirtualDirectoryName after the dialog closes
    /// with DialogResult.OK; wizard_Finish sets that result and wizard_Cancel sets Cancel.
    /// </summary>
    public class IISProjectConfigurationWizard
        : Form
    {
        #region Private Members

        private IContainer components;
        private Wizard wizard;
        private IntroductionPage introductionPage;
        private WizardPage virtualHostPage;
        private FinishPage finishPage;
        private ListBox virtualHostList;
        private WizardPage virtualDirectoryPage;
        private Divelements.WizardFramework.InformationBox informationBox1;
        private TextBox vdirName;
        private WizardPage fastCGIPage;
        private ListBox fastCGIList;
        private RadioButton existingFastCGI;
        private RadioButton defaultFastCGI;
        private RadioButton newFastCGI;
        private WizardPage summaryPage;
        private LinkLabel fastCGILink;
        private LinkLabel virtualDirectoryLink;
        private LinkLabel virtualHostLink;
        private Label label3;
        private Label label2;
        private Label label1;
        private CheckBox advancedConfiguration;
        private Divelements.WizardFramework.InformationBox informationBox2;
        private RadioButton createVdirCheck;
        private RadioButton useExistingVdir;
        private ListBox virtualDirList;
        private LinkLabel rootUrlLink;
        private Label label4;
        private string projectName;
        private string projectPath;
        /// <summary>
        /// Web root handed to GetVirtualDirectories and ConfigureWeb; when it differs from
        /// projectPath, the project folder also gets its permissions changed.
        /// </summary>
        private string rootPath;
        private string rootUrl;
        /// <summary>
        /// Set only in summaryPage_BeforeMoveNext, so PhpIni stays null until the user has moved
        /// past the summary page.
        /// </summary>
        private string phpIni;
        private string phpPlatform;
        /// <summary>
        /// Filled in summaryPage_BeforeDisplay from the summary link text, so it holds whichever
        /// name the summary last showed.
        /// </summary>
        private string virtualDirectoryName;
        /// <summary>
        /// Shared by every handler for reading and writing IIS state; created once in the
        /// constructor.
        /// </summary>
        private IIS7Manager manager;

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when called from Dispose() rather than a finalizer, and
            // only if the designer created it.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IISProjectConfigurationWizard));
            this.wizard = new Divelements.WizardFramework.Wizard();
            this.introductionPage = new Divelements.WizardFramework.IntroductionPage();
            this.advancedConfiguration = new System.Windows.Forms.CheckBox();
            this.virtualHostPage = new Divelements.WizardFramework.WizardPage();
            this.virtualHostList = new System.Windows.Forms.ListBox();
            this.virtualDirectoryPage = new Divelements.WizardFramework.WizardPage();
            this.virtualDirList = new System.Windows.Forms.ListBox();
            this.useExistingVdir = new System.Windows.Forms.RadioButton();
            this.createVdirCheck = new System.Windows.Forms.RadioButton();
            this.informationBox1 = new Divelements.WizardFramework.InformationBox();
            this.vdirName = new System.Windows.Forms.TextBox();
            this.fastCGIPage = new Divelements.WizardFramework.WizardPage();
            this.fastCGIList = new System.Windows.Forms.ListBox();
            this.newFastCGI = new System.Windows.Forms.RadioButton();
            this.existingFastCGI = new System.Windows.Forms.RadioButton();
            this.defaultFastCGI = new System.Windows.Forms.RadioButton();
            this.summaryPage = new Divelements.WizardFramework.WizardPage();
            this.informationBox2 = new Divelements.WizardFramework.InformationBox();
            this.fastCGILink = new System.Windows.Forms.LinkLabel();
            this.virtualDirectoryLink = new System.Windows.Forms.LinkLabel();
            this.virtualHostLink = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.finishPage = new Divelements.WizardFramework.FinishPage();
            this.rootUrlLink = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.wizard.SuspendLayout();
            this.introductionPage.SuspendLayout();
            this.virtualHostPage.SuspendLayout();
            this.virtualDirectoryPage.SuspendLayout();
            this.fastCGIPage.SuspendLayout();
            this.summaryPage.SuspendLayout();
            this.finishPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizard
            // 
            this.wizard.Controls.Add(this.introductionPage);
            this.wizard.Controls.Add(this.virtualHostPage);
            this.wizard.Controls.Add(this.finishPage);
            this.wizard.Controls.Add(this.virtualDirectoryPage);
            this.wizard.Controls.Add(this.fastCGIPage);
            this.wizard.Controls.Add(this.summaryPage);
            resources.ApplyResources(this.wizard, "wizard");
            this.wizard.Name = "wizard";
            this.wizard.OwnerForm = this;
            this.wizard.Finish += new System.EventHandler(this.wizard_Finish);
            this.wizard.Cancel += new System.EventHandler(this.wizard_Cancel);
            // 
            // introductionPage
            // 
            this.introductionPage.BackColor = System.Drawing.Color.White;
            this.introductionPage.Controls.Add(this.advancedConfiguration);
            resources.ApplyResources(this.introductionPage, "introductionPage");
            this.introductionPage.Name = "introductionPage";
            this.introductionPage.NextPage = this.virtualHostPage;
            this.introductionPage.BeforeMoveNext += new Divelements.WizardFramework.WizardPageEventHandler(this.introductionPage_BeforeMoveNext);
            // 
            // advancedConfiguration
            // 
            resources.ApplyResources(this.advancedConfiguration, "advancedConfiguration");
            this.advancedConfiguration.Name = "advancedConfiguration";
            this.advancedConfiguration.UseVisualStyleBackColor = true;
            // 
            // virtualHostPage
            // 
            this.virtualHostPage.BackColor = System.Drawing.Color.White;
            this.virtualHostPage.Controls.Add(this.virtualHostList);
            resources.ApplyResources(this.virtualHostPage, "virtualHostPage");
            this.virtualHostPage.Name = "virtualHostPage";
            this.virtualHostPage.NextPage = this.virtualDirectoryPage;
            this.virtualHostPage.PreviousPage = this.introductionPage;
            this.virtualHostPage.BeforeDisplay += new System.EventHandler(this.virtualHostPage_BeforeDisplay);
            // 
            // virtualHostList
            // 
            resources.ApplyResources(this.virtualHostList, "virtualHostList");
            this.virtualHostList.FormattingEnabled = true;
            this.virtualHostList.Name = "virtualHostList";
            // 
            // virtualDirectoryPage
            // 
            this.virtualDirectoryPage.BackColor = System.Drawing.Color.White;
            this.virtualDirectoryPage.Controls.Add(this.virtualDirList);
            this.virtualDirectoryPage.Controls.Add(this.useExistingVdir);
            this.virtualDirectoryPage.Controls.Add(this.createVdirCheck);
            this.virtualDirectoryPage.Controls.Add(this.informationBox1);
            this.virtualDirectoryPage.Controls.Add(this.vdirName);
            resources.ApplyResources(this.virtualDirectoryPage, "virtualDirectoryPage");
            this.virtualDirectoryPage.Name = "virtualDirectoryPage";
            this.virtualDirectoryPage.NextPage = this.fastCGIPage;
            this.virtualDirectoryPage.PreviousPage = this.virtualHostPage;
            this.virtualDirectoryPage.BeforeMoveNext += new Divelements.WizardFramework.WizardPageEventHandler(this.virtualDirectoryPage_BeforeMoveNext);
            this.virtualDirectoryPage.BeforeDisplay += new System.EventHandler(this.virtualDirectoryPage_BeforeDisplay);
            // 
            // virtualDirList
            // 
            resources.ApplyResources(this.virtualDirList, "virtualDirList");
            this.virtualDirList.FormattingEnabled = true;
            this.virtualDirList.Name = "virtualDirList";
            // 
            // useExistingVdir
            // 
            resources.ApplyResources(this.useExistingVdir, "useExistingVdir");
            this.useExistingVdir.Name = "useExistingVdir";
            this.useExistingVdir.UseVisualStyleBackColor = true;
            this.useExistingVdir.CheckedChanged += new System.EventHandler(this.createVdirCheck_CheckedChanged);
            // 
            // createVdirCheck
            // 
            resources.ApplyResources(this.createVdirCheck, "createVdirCheck");
            this.createVdirCheck.Checked = true;
            this.createVdirCheck.Name = "createVdirCheck";
            this.createVdirCheck.TabStop = true;
            this.createVdirCheck.UseVisualStyleBackColor = true;
            this.createVdirCheck.CheckedChanged += new System.EventHandler(this.createVdirCheck_CheckedChanged);
            // 
            // informationBox1
            // 
            resources.ApplyResources(this.informationBox1, "informationBox1");
            this.informationBox1.Name = "informationBox1";
            // 
            // vdirName
            // 
            resources.ApplyResources(this.vdirName, "vdirName");
            this.vdirName.Name = "vdirName";
            // 
            // fastCGIPage
            // 
            this.fastCGIPage.BackColor = System.Drawing.Color.White;
            this.fastCGIPage.Controls.Add(this.fastCGIList);
            this.fastCGIPage.Controls.Add(this.newFastCGI);
            this.fastCGIPage.Controls.Add(this.existingFastCGI);
            this.fastCGIPage.Controls.Add(this.defaultFastCGI);
            resources.ApplyResources(this.fastCGIPage, "fastCGIPage");
            this.fastCGIPage.Name = "fastCGIPage";
            this.fastCGIPage.NextPage = this.summaryPage;
            this.fastCGIPage.PreviousPage = this.virtualDirectoryPage;
            this.fastCGIPage.BeforeMoveBack += new Divelements.WizardFramework.WizardPageEventHandler(this.fastCGIPage_BeforeMoveBack);
            this.fastCGIPage.BeforeDisplay += new System.EventHandler(this.fastCGIPage_BeforeDisplay);
            // 
            // fastCGIList
            // 
            resources.ApplyResources(this.fastCGIList, "fastCGIList");
            this.fastCGIList.FormattingEnabled = true;
            this.fastCGIList.Name = "fastCGIList";
            // 
            // newFastCGI
            // 
            resources.ApplyResources(this.newFastCGI, "newFastCGI");
            this.newFastCGI.Name = "newFastCGI";
            this.newFastCGI.TabStop = true;
            this.newFastCGI.UseVisualStyleBackColor = true;
            // 
            // existingFastCGI
            // 
            resources.ApplyResources(this.existingFastCGI, "existingFastCGI");
            this.existingFastCGI.Name = "existingFastCGI";
            this.existingFastCGI.TabStop = true;
            this.existingFastCGI.UseVisualStyleBackColor = true;
            this.existingFastCGI.CheckedChanged += new System.EventHandler(this.existingFastCGI_CheckedChanged);
            // 
            // defaultFastCGI
            // 
            resources.ApplyResources(this.defaultFastCGI, "defaultFastCGI");
            this.defaultFastCGI.Name = "defaultFastCGI";
            this.defaultFastCGI.TabStop = true;
            this.defaultFastCGI.UseVisualStyleBackColor = true;
            // 
            // summaryPage
            // 
            this.summaryPage.BackColor = System.Drawing.Color.White;
            this.summaryPage.Controls.Add(this.informationBox2);
            this.summaryPage.Controls.Add(this.fastCGILink);
            this.summaryPage.Controls.Add(this.virtualDirectoryLink);
            this.summaryPage.Controls.Add(this.virtualHostLink);
            this.summaryPage.Controls.Add(this.label3);
            this.summaryPage.Controls.Add(this.label2);
            this.summaryPage.Controls.Add(this.label1);
            resources.ApplyResources(this.summaryPage, "summaryPage");
            this.summaryPage.Name = "summaryPage";
            this.summaryPage.NextPage = this.finishPage;
            this.summaryPage.PreviousPage = this.fastCGIPage;
            this.summaryPage.BeforeMoveNext += new Divelements.WizardFramework.WizardPageEventHandler(this.summaryPage_BeforeMoveNext);
            this.summaryPage.BeforeMoveBack += new Divelements.WizardFramework.WizardPageEventHandler(this.summaryPage_BeforeMoveBack);
            this.summaryPage.BeforeDisplay += new System.EventHandler(this.summaryPage_BeforeDisplay);
            // 
            // informationBox2
            // 
            resources.ApplyResources(this.informationBox2, "informationBox2");
            this.informationBox2.Name = "informationBox2";
            // 
            // fastCGILink
            // 
            resources.ApplyResources(this.fastCGILink, "fastCGILink");
            this.fastCGILink.Name = "fastCGILink";
            this.fastCGILink.TabStop = true;
            this.fastCGILink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.fastCGILink_LinkClicked);
            // 
            // virtualDirectoryLink
            // 
            resources.ApplyResources(this.virtualDirectoryLink, "virtualDirectoryLink");
            this.virtualDirectoryLink.Name = "virtualDirectoryLink";
            this.virtualDirectoryLink.TabStop = true;
            this.virtualDirectoryLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.virtualDirectoryLink_LinkClicked);
            // 
            // virtualHostLink
            // 
            resources.ApplyResources(this.virtualHostLink, "virtualHostLink");
            this.virtualHostLink.Name = "virtualHostLink";
            this.virtualHostLink.TabStop = true;
            this.virtualHostLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.virtualHostLink_LinkClicked);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // finishPage
            // 
            this.finishPage.BackColor = System.Drawing.Color.White;
            this.finishPage.Controls.Add(this.rootUrlLink);
            this.finishPage.Controls.Add(this.label4);
            resources.ApplyResources(this.finishPage, "finishPage");
            this.finishPage.Name = "finishPage";
            this.finishPage.PreviousPage = this.summaryPage;
            this.finishPage.SettingsHeader = "Sie haben die folgenden Angaben getätigt:";
            // 
            // rootUrlLink
            // 
            resources.ApplyResources(this.rootUrlLink, "rootUrlLink");
            this.rootUrlLink.Name = "rootUrlLink";
            this.rootUrlLink.TabStop = true;
            this.rootUrlLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.rootUrlLink_LinkClicked);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // IISProjectConfigurationWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wizard);
            this.Name = "IISProjectConfigurationWizard";
            this.ShowIcon = false;
            this.wizard.ResumeLayout(false);
            this.introductionPage.ResumeLayout(false);
            this.introductionPage.PerformLayout();
            this.virtualHostPage.ResumeLayout(false);
            this.virtualDirectoryPage.ResumeLayout(false);
            this.virtualDirectoryPage.PerformLayout();
            this.fastCGIPage.ResumeLayout(false);
            this.fastCGIPage.PerformLayout();
            this.summaryPage.ResumeLayout(false);
            this.summaryPage.PerformLayout();
            this.finishPage.ResumeLayout(false);
            this.finishPage.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Construction

        /// <summary>
        /// The fields are assigned before InitializeComponent, and the lists are bound afterwards
        /// because the controls only exist once it has run.
        /// </summary>
        public IISProjectConfigurationWizard(
           string projectName,
           string projectPath,
           string rootPath,
           string phpPlatform)
        {
            this.projectName = projectName;
            this.projectPath = projectPath;
            this.rootPath = rootPath;
            this.phpPlatform = phpPlatform;

            InitializeComponent();

            string installDir = PackageHelper.GetInstallDir();
            manager = new IIS7Manager(installDir);

            // Both lists hold key/value pairs: the value is shown and the key is returned by
            // SelectedValue. Later handlers cast the site key to long, so manager.Sites keys must
            // be boxed longs.
            virtualHostList.DataSource = manager.Sites;
            virtualHostList.DisplayMember = "Value";
            virtualHostList.ValueMember = "Key";
            fastCGIList.DataSource = manager.FastCGI;
            fastCGIList.DisplayMember = "Value";
            fastCGIList.ValueMember = "Key";
            vdirName.Text = projectName;
            // If the site selected by default already has a directory whose name equals the
            // project name, ignoring case, the wizard preselects reusing it instead of creating
            // one.
            if (virtualHostList.SelectedValue != null)
            {
                List<KeyValuePair<string, string>> virtualDirectories = manager.GetVirtualDirectories((long)virtualHostList.SelectedValue, rootPath);
                foreach (KeyValuePair<string, string> vdir in virtualDirectories)
                {
                    if (String.Compare(projectName, vdir.Value, true) == 0)
                    {
                        useExistingVdir.Checked = true;
                        break;
                    }
                }
            }

            defaultFastCGI.Checked = true;
            // The check comes after binding, so the exception escapes the constructor and no form
            // is returned to the caller.
            if (manager.Sites.Count == 0)
            {
                throw new Exception("No websites configured in IIS. It can't continue");
            }
        }

        #endregion

        /// <summary>
        /// Returns true if IIS is already configured, or if the user accepts and every
        /// configuration call succeeds. Declining returns false, and any exception is shown in a
        /// message box before returning false.
        /// </summary>
        public bool CheckIIS()
        {
            try
            {
                bool isConfigured = manager.IsIISConfigured();
                if (isConfigured == false)
                {
                    if (MessageBox.Show(Resources.IIS_NOT_CONFIGURED, PackageHelper.GetProductName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        manager.OverrideHandler();
                        string installDir = PackageHelper.GetInstallDir();
                        // installDir is concatenated with no separator, so it must end in a
                        // backslash: "C:\Tools\" gives "C:\Tools\PHP 5.2\php-cgi.exe". The third
                        // argument is the engine's own folder.
                        string fastCGIpath = String.Format("{0}PHP 5.2\\php-cgi.exe", installDir);
                        string version = String.Format("{0}PHP 5.2", installDir);
                        manager.ConfigureFastCgi(fastCGIpath, "", version);
                        fastCGIpath = String.Format("{0}PHP 5.3\\php-cgi.exe", installDir);
                        version = String.Format("{0}PHP 5.3", installDir);
                        manager.ConfigureFastCgi(fastCGIpath, "", version);
                        // Restarts IIS once, after both FastCGI entries are registered, so they
                        // take effect together.
                        manager.RestartIIS();
                        isConfigured = true;
                    }
                }
                return isConfigured;
            }

            catch (Exception e)
            {
                MessageBox.Show(e.Message, PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        #region Public Properties

        public string RootUrl
        {
            get
            {
                return rootUrl;
            }
        }

        public string PhpIni
        {
            get
            {
                return phpIni;
            }
        }

        /// <summary>
        /// Returns -1 when no site is selected, instead of letting the cast fail.
        /// </summary>
        public long SiteID
        {
            get
            {
                if (virtualHostList.SelectedValue != null)
                {
                    return (long)virtualHostList.SelectedValue;
                }
                return -1;
            }
        }

        public string VirtualDirectoryName
        {
            get
            {
                return virtualDirectoryName;
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs on every Next from the first page, so toggling the checkbox and going forward again
        /// rebuilds the chain both ways. Basic mode points every page's Next and Back to the
        /// summary.
        /// </summary>
        private void introductionPage_BeforeMoveNext(object sender, CancelEventArgs e)
        {
            if (advancedConfiguration.Checked == false)
            {
                introductionPage.NextPage = summaryPage;
                virtualDirectoryPage.NextPage = summaryPage;
                virtualDirectoryPage.PreviousPage = summaryPage;
                virtualHostPage.NextPage = summaryPage;
                virtualHostPage.PreviousPage = summaryPage;
                fastCGIPage.NextPage = summaryPage;
                fastCGIPage.PreviousPage = summaryPage;
            }
            else
            {
                // With exactly one site there is nothing to choose, so the host page is skipped
                // and the site bound by default is used.
                if (virtualHostList.Items.Count == 1)
                {
                    introductionPage.NextPage = virtualDirectoryPage;
                }
                else
                {
                    introductionPage.NextPage = virtualHostPage;
                }
                virtualHostPage.NextPage = virtualDirectoryPage;
                virtualHostPage.PreviousPage = introductionPage;
                virtualDirectoryPage.NextPage = fastCGIPage;
                virtualDirectoryPage.PreviousPage = virtualHostPage;
                fastCGIPage.NextPage = summaryPage;
                fastCGIPage.PreviousPage = virtualDirectoryPage;
            }
        }

        /// <summary>
        /// Re-queried on every display, so the list follows the site currently chosen on the host
        /// page. The cast to long expects a selected site.
        /// </summary>
        private void virtualDirectoryPage_BeforeDisplay(object sender, EventArgs e)
        {
            virtualDirList.DataSource = manager.GetVirtualDirectories((long)virtualHostList.SelectedValue, rootPath);
            virtualDirList.DisplayMember = "Value";
            virtualDirList.ValueMember = "Key";
            // With no existing directories, the reuse option is hidden and only creation stays
            // available; a site with directories shows it again.
            if (virtualDirList.Items.Count == 0)
            {
                virtualDirList.Visible = false;
                useExistingVdir.Visible = false;
                // Forces creation mode so summaryPage_BeforeDisplay and summaryPage_BeforeMoveNext
                // read vdirName rather than an empty list.
                createVdirCheck.Checked = true;
            }
            else
            {
                virtualDirList.Visible = true;
                useExistingVdir.Visible = true;
            }
        }

        private void virtualHostPage_BeforeDisplay(object sender, EventArgs e)
        {
        }

        private void fastCGIPage_BeforeMoveBack(object sender, CancelEventArgs e)
        {

        }

        /// <summary>
        /// The summary's Back target is set here rather than in introductionPage_BeforeMoveNext, so
        /// it matches the mode at the moment Back is pressed.
        /// </summary>
        private void summaryPage_BeforeMoveBack(object sender, CancelEventArgs e)
        {
            if (advancedConfiguration.Checked == false)
            {
                summaryPage.PreviousPage = introductionPage;
            }
            else
            {
                summaryPage.PreviousPage = fastCGIPage;
            }
        }

        private void existingFastCGI_CheckedChanged(object sender, EventArgs e)
        {
            fastCGIList.Enabled = existingFastCGI.Checked;
        }

        /// <summary>
        /// Checks run in order: empty name, leading slash, then availability, which applies only in
        /// create mode. The name checks use vdirName even when an existing directory is chosen.
        /// </summary>
        private void virtualDirectoryPage_BeforeMoveNext(object sender, CancelEventArgs e)
        {
            try
            {
                if (vdirName.Text.Length == 0)
                {
                    e.Cancel = true;
                    MessageBox.Show("Please enter the name of the virtual directory you would like to use for your project", PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (vdirName.Text[0] == '/')
                {
                    e.Cancel = true;
                    MessageBox.Show("Virtual directory name can not start with /", PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Strips one leading slash while still cancelling, so "/app" becomes "app" and
                    // the next Next press validates the corrected text.
                    vdirName.Text = vdirName.Text.Substring(1);
                    return;
                }
                if (createVdirCheck.Checked == true)
                {
                    if (!manager.IsVirtualDirAvailable((long)virtualHostList.SelectedValue, vdirName.Text))
                    {
                        e.Cancel = true;
                        MessageBox.Show(String.Format("The following virtual directory {0} is already in use. Please select a different one", vdirName.Text), PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                e.Cancel = true;
                MessageBox.Show(ex.Message, PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void summaryPage_BeforeDisplay(object sender, EventArgs e)
        {
            // Basic mode always uses the typed name, even if the constructor preselected reuse.
            // Advanced reuse shows the list's key rather than its display text.
            virtualHostLink.Text = virtualHostList.Text;
            if (useExistingVdir.Checked == false || advancedConfiguration.Checked == false)
            {
                virtualDirectoryLink.Text = vdirName.Text;
                rootUrlLink.Text = manager.GetRootUrl((long)virtualHostList.SelectedValue, vdirName.Text);
            }
            else
            {
                virtualDirectoryLink.Text = virtualDirList.SelectedValue.ToString();
                rootUrlLink.Text = manager.GetRootUrl((long)virtualHostList.SelectedValue, virtualDirList.SelectedValue.ToString());
            }
            virtualDirectoryName = virtualDirectoryLink.Text;
            rootUrl = rootUrlLink.Text;
            // Shows which FastCGI option is active; with no radio button checked it returns to the
            // FastCGI page and throws.
            if (this.defaultFastCGI.Checked)
            {
                fastCGILink.Text = this.defaultFastCGI.Text;
            }
            else if (this.newFastCGI.Checked)
            {
                fastCGILink.Text = this.newFastCGI.Text;
            }
            else if (this.existingFastCGI.Checked)
            {
                fastCGILink.Text = this.fastCGIList.Text;
            }
            else
            {
                wizard.SelectedPage = fastCGIPage;
                throw new Exception("Invalid FastCGI selection");

            }
        }

        private void fastCGIPage_BeforeDisplay(object sender, EventArgs e)
        {
            // When the manager reports no FastCGI pools, the "existing" option and its list are
            // both hidden.
            existingFastCGI.Visible = fastCGIList.Visible = fastCGIList.Items.Count > 0;
        }

        private void wizard_Finish(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// The inner try only picks php.ini and may register a new FastCGI entry. If that fails, it
        /// falls back to the default engine and flips the radio buttons, so FastCgiPath, read next
        /// by ConfigureWeb, also returns the default path.
        /// </summary>
        private void summaryPage_BeforeMoveNext(object sender, CancelEventArgs e)
        {
            try
            {
                // activate website settings
                try
                {
                    if (newFastCGI.Checked == true)
                    {
                        string fastCGIpath = String.Format("{0}{1}\\php-cgi.exe", PackageHelper.GetInstallDir(), phpPlatform);
                        // open_basedir limits PHP to the project folder; projectPath also serves
                        // as the entry's folder, which is why php.ini is then expected there.
                        string arguments = String.Format("-d open_basedir=\"{0}\"", projectPath);
                        manager.ConfigureFastCgi(fastCGIpath, arguments, projectPath);
                        phpIni = String.Format("{0}\\php.ini", projectPath);
                    }
                    else if (defaultFastCGI.Checked == true)
                    {
                        phpIni = String.Format("{0}{1}\\php.ini", PackageHelper.GetInstallDir(), phpPlatform);
                    }
                    else if (existingFastCGI.Checked == true)
                    {
                        // Looks up the pool by its display text and appends php.ini to the folder
                        // GetFastCGIPHPRC returns.
                        phpIni = String.Format("{0}\\php.ini", manager.GetFastCGIPHPRC(fastCGIList.Text));
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Fail to create new FastCGI entry. It will use VS.Php's default FastCGI pool instead. " + ex.Message, PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    defaultFastCGI.Checked = true;
                    newFastCGI.Checked = false;
                    phpIni = String.Format("{0}{1}\\php.ini", PackageHelper.GetInstallDir(), phpPlatform);
                }
                if (useExistingVdir.Checked == false || this.advancedConfiguration.Checked == false)
                {
                    manager.ConfigureWeb((long)virtualHostList.SelectedValue, vdirName.Text, rootPath, FastCgiPath);
                }
                else
                {
                    manager.ConfigureWeb((long)virtualHostList.SelectedValue, virtualDirList.SelectedValue.ToString(), rootPath, FastCgiPath);
                }
                // Permissions change only when the project lives outside the web root; the
                // comparison is an exact, case-sensitive string match.
                if (rootPath != projectPath)
                {
                    manager.ChangeDirectoryPermissions((long)virtualHostList.SelectedValue, new DirectoryInfo(projectPath));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Cancelling keeps the user on the summary page, so the finish page and its
                // results are not reached after a failure.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Gets the Web server (path to the fastcgi) component XML format
        /// </summary>
        protected string FastCgiPath
        {
            // Builds the handler string that ConfigureWeb receives. The default engine is the
            // install dir plus platform, for example "C:\Tools\" and "PHP 5.3" give "C:\Tools\PHP
            // 5.3\php-cgi.exe". An existing pool returns its list key, and the new-pool form joins
            // path and arguments with '|'.
            get
            {
                // Default activation selected
                if (this.defaultFastCGI.Checked)
                {
                    return PackageHelper.GetInstallDir() + this.phpPlatform + "\\php-cgi.exe";

                }
                else if (this.newFastCGI.Checked)
                {
                    // Quotes are written as &quot; for the XML form. With install dir "C:\Tools\",
                    // platform "PHP 5.3" and project "C:\Web\App" this gives C:\Tools\PHP
                    // 5.3\php-cgi.exe|-d open_basedir=&quot;C:\Web\App&quot;.
                    string result = String.Format("{0}{1}\\php-cgi.exe|-d open_basedir=&quot;{2}&quot;", PackageHelper.GetInstallDir(), phpPlatform, projectPath);
                    return result;
                }
                else if (this.existingFastCGI.Checked && fastCGIList.SelectedValue != null)
                {
                    return fastCGIList.SelectedValue.ToString();
                }

                // Reached when no option applies, for example an existing pool is chosen but
                // nothing in the list is selected; it traces and returns the install dir with a
                // backslash appended.
                Trace.WriteLine("IISProjectConfigurationWizard::FastCgiPath Invalid FastCGI Selection, using default php5 engine");
                return PackageHelper.GetInstallDir() + "\\";
            }

        }
        #endregion

        /// <summary>
        /// Wired to both radio buttons, so each toggle enables the text box in create mode and the
        /// list in reuse mode.
        /// </summary>
        private void createVdirCheck_CheckedChanged(object sender, EventArgs e)
        {
            vdirName.Enabled = createVdirCheck.Checked;
            virtualDirList.Enabled = useExistingVdir.Checked;
        }

        private void rootUrlLink_Click(object sender, EventArgs e)
        {
            Process.Start(rootUrlLink.Text);
        }

        /// <summary>
        /// The summary links call the target page's BeforeDisplay handler themselves, so lists and
        /// visibility are refreshed before the jump.
        /// </summary>
        private void virtualHostLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            virtualHostPage_BeforeDisplay(sender, e);
            wizard.SelectedPage = virtualHostPage;
        }

        private void virtualDirectoryLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            virtualDirectoryPage_BeforeDisplay(sender, e);
            wizard.SelectedPage = virtualDirectoryPage;
        }

        private void fastCGILink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            fastCGIPage_BeforeDisplay(sender, e);
            wizard.SelectedPage = fastCGIPage;
        }

        /// <summary>
        /// Opens the stored rootUrl, the value set when the summary was last displayed, through the
        /// shell, which normally hands a URL to the default browser.
        /// </summary>
        private void rootUrlLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(rootUrl);
        }

        private void wizard_Cancel(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
