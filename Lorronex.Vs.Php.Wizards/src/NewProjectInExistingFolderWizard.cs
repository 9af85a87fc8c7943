/*
 * Runs a five-page Windows Forms wizard that collects what is needed to create a project over an
 * existing folder: the folder, a project name, a project type and platform, and which subfolders
 * to leave out. The pages run introduction, location, project type, ignored folders, finish, and
 * event handlers on them check input or prepare the next page. The location page checks that the
 * folder exists and that the name is a usable file name. The ignored-folders page lists the
 * folder's direct subfolders, and unticked ones are gathered into ignoreDirs. The caller reads the
 * results through ProjectName, Path, IgnorePaths, ProjectType and Platform once the wizard closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Divelements.WizardFramework;
using System.IO;
using System.Collections.Specialized;
using System.Text;
using Lorronex.Vs.Php.Utils;

namespace Lorronex.Vs.Php.Wizards {
    public class NewProjectInExistingFolderWizard : System.Windows.Forms.Form {
        private System.Windows.Forms.FolderBrowserDialog locationBrowserDialog;
        protected Divelements.WizardFramework.Wizard wizardControl;
        protected Divelements.WizardFramework.IntroductionPage introductionPage1;
        protected Divelements.WizardFramework.WizardPage locationPage;
        protected System.Windows.Forms.Button locationBrowse;
        protected System.Windows.Forms.TextBox locationTextBox;
        protected System.Windows.Forms.Label label1;
        protected Divelements.WizardFramework.WizardPage ignoreDirPage;
        protected System.Windows.Forms.ListView ignoreDirListView;
        protected System.Windows.Forms.ColumnHeader folderNameColumn;
        protected Divelements.WizardFramework.FinishPage finishPage1;
        private Divelements.WizardFramework.WizardPage projectTypePage;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox platformList;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox projectType;
        protected TextBox projectNameTextBox;
        protected Label projectNameLabel;
        /// <summary>
        /// Names of subfolders the user unticked on the ignored-folders page, refilled on every
        /// pass through that page.
        /// </summary>
        protected System.Collections.Specialized.StringCollection ignoreDirs;
        /// <summary>
        /// Name supplied by the caller; when not null it takes precedence over the name text box,
        /// which is then hidden.
        /// </summary>
        protected string projectName;

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewProjectInExistingFolderWizard));
            this.locationBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.wizardControl = new Divelements.WizardFramework.Wizard();
            this.introductionPage1 = new Divelements.WizardFramework.IntroductionPage();
            this.locationPage = new Divelements.WizardFramework.WizardPage();
            this.projectNameTextBox = new System.Windows.Forms.TextBox();
            this.projectNameLabel = new System.Windows.Forms.Label();
            this.locationBrowse = new System.Windows.Forms.Button();
            this.locationTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.projectTypePage = new Divelements.WizardFramework.WizardPage();
            this.label3 = new System.Windows.Forms.Label();
            this.platformList = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.projectType = new System.Windows.Forms.ComboBox();
            this.ignoreDirPage = new Divelements.WizardFramework.WizardPage();
            this.ignoreDirListView = new System.Windows.Forms.ListView();
            this.folderNameColumn = new System.Windows.Forms.ColumnHeader();
            this.finishPage1 = new Divelements.WizardFramework.FinishPage();
            this.wizardControl.SuspendLayout();
            this.locationPage.SuspendLayout();
            this.projectTypePage.SuspendLayout();
            this.ignoreDirPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizardControl
            // 
            this.wizardControl.BannerImage = ((System.Drawing.Image)(resources.GetObject("wizardControl.BannerImage")));
            this.wizardControl.Controls.Add(this.introductionPage1);
            this.wizardControl.Controls.Add(this.ignoreDirPage);
            this.wizardControl.Controls.Add(this.locationPage);
            this.wizardControl.Controls.Add(this.finishPage1);
            this.wizardControl.Controls.Add(this.projectTypePage);
            resources.ApplyResources(this.wizardControl, "wizardControl");
            this.wizardControl.MarginImage = ((System.Drawing.Image)(resources.GetObject("wizardControl.MarginImage")));
            this.wizardControl.Name = "wizardControl";
            this.wizardControl.OwnerForm = this;
            // 
            // introductionPage1
            // 
            this.introductionPage1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.introductionPage1, "introductionPage1");
            this.introductionPage1.Name = "introductionPage1";
            this.introductionPage1.NextPage = this.locationPage;
            // 
            // locationPage
            // 
            this.locationPage.BackColor = System.Drawing.Color.White;
            this.locationPage.Controls.Add(this.projectNameTextBox);
            this.locationPage.Controls.Add(this.projectNameLabel);
            this.locationPage.Controls.Add(this.locationBrowse);
            this.locationPage.Controls.Add(this.locationTextBox);
            this.locationPage.Controls.Add(this.label1);
            resources.ApplyResources(this.locationPage, "locationPage");
            this.locationPage.Name = "locationPage";
            this.locationPage.NextPage = this.projectTypePage;
            this.locationPage.PreviousPage = this.introductionPage1;
            this.locationPage.BeforeMoveNext += new Divelements.WizardFramework.WizardPageEventHandler(this.locationPage_BeforeMoveNext);
            // 
            // projectNameTextBox
            // 
            resources.ApplyResources(this.projectNameTextBox, "projectNameTextBox");
            this.projectNameTextBox.Name = "projectNameTextBox";
            // 
            // projectNameLabel
            // 
            resources.ApplyResources(this.projectNameLabel, "projectNameLabel");
            this.projectNameLabel.Name = "projectNameLabel";
            // 
            // locationBrowse
            // 
            resources.ApplyResources(this.locationBrowse, "locationBrowse");
            this.locationBrowse.Name = "locationBrowse";
            this.locationBrowse.Click += new System.EventHandler(this.locationBrowse_Click);
            // 
            // locationTextBox
            // 
            resources.ApplyResources(this.locationTextBox, "locationTextBox");
            this.locationTextBox.Name = "locationTextBox";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // projectTypePage
            // 
            this.projectTypePage.BackColor = System.Drawing.Color.White;
            this.projectTypePage.Controls.Add(this.label3);
            this.projectTypePage.Controls.Add(this.platformList);
            this.projectTypePage.Controls.Add(this.label2);
            this.projectTypePage.Controls.Add(this.projectType);
            resources.ApplyResources(this.projectTypePage, "projectTypePage");
            this.projectTypePage.Name = "projectTypePage";
            this.projectTypePage.NextPage = this.ignoreDirPage;
            this.projectTypePage.PreviousPage = this.locationPage;
            this.projectTypePage.BeforeDisplay += new System.EventHandler(this.projectTypePage_BeforeDisplay);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // platformList
            // 
            this.platformList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.platformList.FormattingEnabled = true;
            this.platformList.Items.AddRange(new object[] {
            resources.GetString("platformList.Items"),
            resources.GetString("platformList.Items1"),
            resources.GetString("platformList.Items2")});
            resources.ApplyResources(this.platformList, "platformList");
            this.platformList.Name = "platformList";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // projectType
            // 
            this.projectType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.projectType.FormattingEnabled = true;
            this.projectType.Items.AddRange(new object[] {
            resources.GetString("projectType.Items"),
            resources.GetString("projectType.Items1")});
            resources.ApplyResources(this.projectType, "projectType");
            this.projectType.Name = "projectType";
            this.projectType.SelectedIndexChanged += new System.EventHandler(this.projectType_SelectedIndexChanged);
            // 
            // ignoreDirPage
            // 
            this.ignoreDirPage.BackColor = System.Drawing.Color.White;
            this.ignoreDirPage.Controls.Add(this.ignoreDirListView);
            resources.ApplyResources(this.ignoreDirPage, "ignoreDirPage");
            this.ignoreDirPage.Name = "ignoreDirPage";
            this.ignoreDirPage.NextPage = this.finishPage1;
            this.ignoreDirPage.PreviousPage = this.projectTypePage;
            this.ignoreDirPage.BeforeMoveNext += new Divelements.WizardFramework.WizardPageEventHandler(this.ignoreDirPage_BeforeMoveNext);
            this.ignoreDirPage.BeforeDisplay += new System.EventHandler(this.ignoreDirPage_BeforeDisplay);
            // 
            // ignoreDirListView
            // 
            this.ignoreDirListView.CheckBoxes = true;
            this.ignoreDirListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.folderNameColumn});
            this.ignoreDirListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            resources.ApplyResources(this.ignoreDirListView, "ignoreDirListView");
            this.ignoreDirListView.Name = "ignoreDirListView";
            this.ignoreDirListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ignoreDirListView.UseCompatibleStateImageBehavior = false;
            this.ignoreDirListView.View = System.Windows.Forms.View.Details;
            // 
            // folderNameColumn
            // 
            resources.ApplyResources(this.folderNameColumn, "folderNameColumn");
            // 
            // finishPage1
            // 
            this.finishPage1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.finishPage1, "finishPage1");
            this.finishPage1.Name = "finishPage1";
            this.finishPage1.PreviousPage = this.ignoreDirPage;
            // 
            // NewProjectInExistingFolderWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wizardControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "NewProjectInExistingFolderWizard";
            this.Load += new System.EventHandler(this.NewProjectInExistingFolderWizard_Load);
            this.wizardControl.ResumeLayout(false);
            this.locationPage.ResumeLayout(false);
            this.locationPage.PerformLayout();
            this.projectTypePage.ResumeLayout(false);
            this.projectTypePage.PerformLayout();
            this.ignoreDirPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        public NewProjectInExistingFolderWizard(string projectName) {
            ignoreDirs = new StringCollection();
            this.projectName = projectName;

            // The controls only exist after InitializeComponent, so the default platform can only
            // be selected after it.
            InitializeComponent();

            this.platformList.SelectedIndex = 1;
        }

        private void locationBrowse_Click(object sender, System.EventArgs e) {
            // Starts the dialog in the folder already typed, if any.
            if (locationTextBox.Text.Length > 0) {
                this.locationBrowserDialog.SelectedPath = locationTextBox.Text;
            }
            if (this.locationBrowserDialog.ShowDialog() == DialogResult.OK) {
                try {
                    DirectoryInfo directory = new DirectoryInfo(this.locationBrowserDialog.SelectedPath);
                    if (directory.Exists) {
                        this.locationTextBox.Text = this.locationBrowserDialog.SelectedPath;
                        // Fills the project name from the folder's own name only when the user has
                        // not typed one, so a typed name is never overwritten.
                        if (this.projectNameTextBox.Text == null || this.projectNameTextBox.Text.Length == 0) {
                            this.projectNameTextBox.Text = directory.Name; 
                        }
                    }
                }
                catch (Exception ex) {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        public string ProjectName {
            get {
                if (this.projectName != null) {
                    return this.projectName;
                } else {
                    // With no caller-supplied name, the typed text is used, which may be empty;
                    // the location page rejects that before moving on.
                    return this.projectNameTextBox.Text;
                }
            }
        }

        private void locationPage_BeforeMoveNext(object sender, CancelEventArgs e) {
            try {
                // DirectoryInfo throws for an empty or malformed path; the catch below turns that
                // into a message and keeps the user on this page.
                DirectoryInfo directoryInfo = new DirectoryInfo(locationTextBox.Text);
                if (!directoryInfo.Exists) {
                    MessageBox.Show(Properties.Resources.FOLDER_DOES_NOT_EXISTS, PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                    return;
                }

                // check wheter project is valid, if not cancel and show message
                char[] invalidChars = @"\/?:*""<>|".ToCharArray();

                // Rejects an empty name or one with any of the characters \ / ? : * " < > |, so
                // "my:app" stops here while "my-app" passes.
                if (this.ProjectName == null || this.ProjectName.Length == 0 || this.ProjectName.IndexOfAny(invalidChars) != -1) {
                    MessageBox.Show(Properties.Resources.PROJECT_NAME_INVALID, PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                    return;
                }
            }
            catch(Exception ex) {
                MessageBox.Show(ex.Message, PackageHelper.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }
        }

        private void ignoreDirPage_BeforeDisplay(object sender, EventArgs e) {
            DirectoryInfo directoryInfo = new DirectoryInfo(locationTextBox.Text);
            DirectoryInfo[] directories = directoryInfo.GetDirectories();

            // Clearing here means going back and forward again starts the ignore list afresh
            // instead of adding to the earlier choices.
            this.ignoreDirs.Clear();

            this.ignoreDirListView.Items.Clear();
            foreach (DirectoryInfo directory in directories) {
                ListViewItem item = new ListViewItem(directory.Name);
                // Every subfolder starts ticked, meaning included; only the ones the user unticks
                // end up in ignoreDirs.
                item.Checked = true;
                this.ignoreDirListView.Items.Add(item);
            }
        }

        private void ignoreDirPage_BeforeMoveNext(object sender, CancelEventArgs e) {
            // assignt to string collection
            foreach (ListViewItem item in this.ignoreDirListView.Items) {
                if (!item.Checked) {
                    // The list view's item text is the bare folder name, so ignoreDirs holds names
                    // relative to the chosen folder, not full paths.
                    this.ignoreDirs.Add(item.Text);
                }
            }
        }

		public string Path {
			get {
				return locationTextBox.Text;
			}
		}

		public string IgnorePaths {
			get {
				// Ends each name with CRLF, so "cache" and "logs" give "cache\r\nlogs\r\n"; an
				// empty list gives an empty string.
				StringBuilder sb = new StringBuilder();
				foreach (string s in ignoreDirs) {
					sb.Append(s + "\r\n");
				}

				return sb.ToString();
			}
		}		

		public string ProjectType {
			get {

				// Only indexes 0 and 1 map to a type; no selection (-1) throws, which
				// projectTypePage_BeforeDisplay prevents by picking index 0 before the page is
				// shown.
				if (this.projectType.SelectedIndex == 0) {
					return "ProjectType_Local";
				} else if (this.projectType.SelectedIndex == 1) {
					return "ProjectType_Cli";
				} else {
					throw new Exception("Invalid project type");
				}
			}
		}

		public string Platform {
			get {
				// Returns the shown text of the selected item, not its index.
				return this.platformList.Text;
			}
		}

		private void projectType_SelectedIndexChanged(object sender, EventArgs e) {
			// Choosing the second type forces the first platform and locks the list; any other
			// type unlocks it again.
			if (this.projectType.SelectedIndex == 1) {
				this.platformList.SelectedIndex = 0;
				this.platformList.Enabled = false;
			} else {
				this.platformList.Enabled = true;
			}
		}

		private void projectTypePage_BeforeDisplay(object sender, EventArgs e) {
			// Makes sure both lists have a selection by the time the user sees the page, so
			// ProjectType and Platform always have something to return.
			if (this.platformList.SelectedIndex == -1) {
				this.platformList.SelectedIndex = 0;
			}

			if (this.projectType.SelectedIndex == -1) {
				this.projectType.SelectedIndex = 0;
			}
		}

		private void NewProjectInExistingFolderWizard_Load(object sender, EventArgs e) {
			// Hides the name fields when the caller already supplied a name, since ProjectName
			// would ignore them anyway.
			if (this.projectName != null) {
                this.projectNameLabel.Visible = false;
                this.projectNameTextBox.Visible = false;
			}
		}

    }
}
