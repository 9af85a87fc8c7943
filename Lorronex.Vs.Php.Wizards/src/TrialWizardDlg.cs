using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using vsphpsvcLib;
using Lorronex.Vs.Php.Utils;

namespace Lorronex.Vs.Php.Wizards
{
	public partial class TrialWizardDlg : Form, INavigate
	{
		private Dictionary<string, IPage> pages = new Dictionary<string, IPage>();
		private IPage currentPage;
		private IPage homePage;
		private int daysLeftVal;
		private IVSPhpArm vsphpArm;

		public TrialWizardDlg(IVSPhpArm vsphpArm)
		{
			this.vsphpArm = vsphpArm;
			daysLeftVal = vsphpArm.DaysLeft();

			InitializeComponent();

			this.Text = PackageHelper.GetProductName();

			// Exactly one of TrialActive and TrialExpired becomes the home page; zero days left
			// counts as expired.
			AddPage(new Trial.TrialActive(this), daysLeftVal > 0);
			AddPage(new Trial.ActivatePage(this, vsphpArm), false);
			AddPage(new Trial.TrialExpired(this), daysLeftVal <= 0);
			AddPage(new Trial.ActivateSuccessful(), false);
		}

		private void TrialWizardDlg_Load(object sender, EventArgs e)
		{
			if (daysLeftVal <= 0)
				daysLeftBlock.BackColor = Color.Maroon;

			daysLeft.Text = daysLeftVal.ToString();

			Navigate(HomePage);
		}

		public void ShowActivatePage()
		{
			// This must match the page's PageName.
			Navigate("Lorronex.Vs.Php.Wizards.Trial.ActivatePage");
		}

		public void ShowActivateSuccessfulPage()
		{
			Navigate("Lorronex.Vs.Php.Wizards.Trial.ActivateSuccessful");
			daysLeftBlock.Visible = false;
		}

		private void continueButton_Click(object sender, EventArgs e)
		{
			// The designer gives this button DialogResult.Cancel; this overrides it with OK.
			DialogResult = DialogResult.OK;
			Close();
		}

		public void AddPage(IPage page, bool isHomePage)
		{
			// Dictionary.Add throws on a duplicate PageName.
			pages.Add(page.PageName, page);

			if (isHomePage)
				homePage = page;
		}

		/// <summary>
		/// Navigate is required as part of the INavigate interface
		/// </summary>
		public void Navigate(string page)
		{
			try
			{
				// An unknown name throws here, leaving the panel unchanged and resetting
				// currentPage to the home page.
				currentPage = pages[page];
				containerPanel.Controls.Clear();
				containerPanel.Controls.Add(currentPage.Control);
			}
			catch (Exception)
			{
				currentPage = homePage;
			}
		}

		/// <summary>
		/// HomePage is required as part of the INavigate interface
		/// </summary>
		public string HomePage
		{
			get { return homePage == null ? "" : homePage.PageName; }
		}
	}
}
