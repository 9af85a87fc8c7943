// Replacement of the wizard-control library: a wizard that shows its pages one at a time, chained by
// NextPage / PreviousPage, with Back, Next, Finish and Cancel buttons, a header with the page's title and
// description, and the page events the PHP tools' dialogs handle.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Divelements.WizardFramework
{
  public delegate void WizardPageEventHandler(object sender, CancelEventArgs e);

  public enum SystemIconType { Information, Warning, Error, Question }

  public class Wizard : UserControl
  {
    private WizardPage selectedPage;
    private readonly System.Collections.Generic.List<WizardPage> pages = new System.Collections.Generic.List<WizardPage>();
    private Panel header;
    private Panel buttonBar;
    private Button backButton;
    private Button nextButton;
    private Button finishButton;
    private Button cancelButton;

    public event EventHandler Finish;
    public event EventHandler Cancel;

    public Image BannerImage { get; set; }
    public Image MarginImage { get; set; }
    public Form OwnerForm { get; set; }

    public Wizard()
    {
      this.Dock = DockStyle.Fill;
      header = new Panel();
      header.Dock = DockStyle.Top;
      header.Height = 58;
      header.BackColor = Color.White;
      header.Paint += new PaintEventHandler(header_Paint);
      buttonBar = new Panel();
      buttonBar.Dock = DockStyle.Bottom;
      buttonBar.Height = 44;
      backButton = AddButton("backButton", "< &Back", 4);
      nextButton = AddButton("nextButton", "&Next >", 3);
      finishButton = AddButton("finishButton", "&Finish", 2);
      cancelButton = AddButton("cancelButton", "Cancel", 1);
      backButton.Click += delegate { Move(false); };
      nextButton.Click += delegate { Move(true); };
      finishButton.Click += delegate { DoFinish(); };
      cancelButton.Click += delegate { DoCancel(); };
      this.Controls.Add(header);
      this.Controls.Add(buttonBar);
    }

    private Button AddButton(string name, string text, int fromRight)
    {
      Button button = new Button();
      button.Name = name;
      button.Text = text;
      button.Size = new Size(80, 26);
      button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      button.Location = new Point(buttonBar.Width - fromRight * 88, 9);
      buttonBar.Controls.Add(button);
      return button;
    }

    public WizardPage SelectedPage
    {
      get { return selectedPage; }
      set { ShowPage(value); }
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
      base.OnControlAdded(e);
      WizardPage page = e.Control as WizardPage;
      if (page != null)
      {
        pages.Add(page);
        page.Dock = DockStyle.Fill;
        page.Visible = false;
        page.BringToFront();
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // The first page added comes first.
      if (selectedPage == null && pages.Count > 0)
      {
        pages[0].RaiseBeforeDisplay();
        ShowPage(pages[0]);
      }
    }

    private void ShowPage(WizardPage page)
    {
      selectedPage = page;
      foreach (WizardPage other in pages)
      {
        other.Visible = other == page;
      }
      bool last = page.NextPage == null || page is FinishPage;
      backButton.Enabled = page.PreviousPage != null;
      nextButton.Enabled = !last;
      finishButton.Enabled = last;
      header.Visible = !(page is IntroductionPage || page is FinishPage);
      header.Invalidate();
      if (OwnerForm != null)
      {
        OwnerForm.AcceptButton = last ? finishButton : nextButton;
      }
    }

    // Leaving a page raises its cancelable BeforeMoveNext / BeforeMoveBack; the page moved to gets
    // BeforeDisplay before it shows.
    private void Move(bool forward)
    {
      WizardPage from = selectedPage;
      CancelEventArgs e = new CancelEventArgs();
      if (forward)
        from.RaiseBeforeMoveNext(e);
      else
        from.RaiseBeforeMoveBack(e);
      if (e.Cancel || selectedPage != from)
      {
        return;
      }
      WizardPage to = forward ? from.NextPage : from.PreviousPage;
      if (to != null)
      {
        to.RaiseBeforeDisplay();
        ShowPage(to);
      }
    }

    private void DoFinish()
    {
      CancelEventArgs e = new CancelEventArgs();
      selectedPage.RaiseBeforeMoveNext(e);
      if (e.Cancel)
      {
        return;
      }
      if (Finish != null)
      {
        Finish(this, EventArgs.Empty);
      }
      if (OwnerForm != null && OwnerForm.Visible)
      {
        OwnerForm.DialogResult = DialogResult.OK;
      }
    }

    private void DoCancel()
    {
      if (Cancel != null)
      {
        Cancel(this, EventArgs.Empty);
      }
      if (OwnerForm != null && OwnerForm.Visible)
      {
        OwnerForm.DialogResult = DialogResult.Cancel;
      }
    }

    private void header_Paint(object sender, PaintEventArgs e)
    {
      if (selectedPage == null)
      {
        return;
      }
      using (Font bold = new Font(Font, FontStyle.Bold))
      {
        e.Graphics.DrawString(selectedPage.Title, bold, Brushes.Black, 16, 10);
      }
      e.Graphics.DrawString(selectedPage.Description, Font, Brushes.Black, new RectangleF(32, 28, header.Width - 48, 28));
      e.Graphics.DrawLine(SystemPens.ControlDark, 0, header.Height - 1, header.Width, header.Height - 1);
    }
  }

  public class WizardPage : Panel
  {
    public event EventHandler BeforeDisplay;
    public event WizardPageEventHandler BeforeMoveNext;
    public event WizardPageEventHandler BeforeMoveBack;

    public WizardPage NextPage { get; set; }
    public WizardPage PreviousPage { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }

    internal void RaiseBeforeDisplay()
    {
      if (BeforeDisplay != null)
        BeforeDisplay(this, EventArgs.Empty);
    }

    internal void RaiseBeforeMoveNext(CancelEventArgs e)
    {
      if (BeforeMoveNext != null)
        BeforeMoveNext(this, e);
    }

    internal void RaiseBeforeMoveBack(CancelEventArgs e)
    {
      if (BeforeMoveBack != null)
        BeforeMoveBack(this, e);
    }

    // The page's heading and text, drawn at its top (introduction and finish pages have no header).
    protected void DrawHeading(Graphics g, string heading, string text)
    {
      using (Font large = new Font(Font.FontFamily, Font.Size * 1.6f, FontStyle.Bold))
      {
        g.DrawString(heading, large, Brushes.Black, 16, 16);
      }
      g.DrawString(text, Font, Brushes.Black, new RectangleF(16, 56, Width - 32, 80));
    }
  }

  public class IntroductionPage : WizardPage
  {
    private string introductionText;

    public string IntroductionText
    {
      get { return introductionText; }
      set { introductionText = value; Invalidate(); }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      DrawHeading(e.Graphics, Text, introductionText);
    }
  }

  public class FinishPage : WizardPage
  {
    public string FinishText { get; set; }
    public string SettingsHeader { get; set; }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      DrawHeading(e.Graphics, Text, FinishText);
    }
  }

  public class InformationBox : Control
  {
    private SystemIconType icon;

    public SystemIconType Icon
    {
      get { return icon; }
      set { icon = value; Invalidate(); }
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      Icon shown = icon == SystemIconType.Warning ? SystemIcons.Warning : icon == SystemIconType.Error ? SystemIcons.Error : icon == SystemIconType.Question ? SystemIcons.Question : SystemIcons.Information;
      e.Graphics.DrawIcon(shown, new Rectangle(0, 0, 24, 24));
      using (Brush brush = new SolidBrush(ForeColor))
      {
        e.Graphics.DrawString(Text, Font, brush, new RectangleF(32, 4, Width - 32, Height - 4));
      }
    }
  }
}
