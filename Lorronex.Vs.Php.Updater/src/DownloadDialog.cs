/*
 * Shows a modal dialog that downloads a URL into a local file in the background while a progress
 * bar tracks how much has arrived. The Load handler opens the output file, captures the UI
 * synchronization context and starts an asynchronous HTTP request. The static callbacks then chain
 * reads in buffer-sized chunks, writing each chunk to the file. They send progress and closing
 * back to the UI thread through the captured context. The Cancel button only sets a flag on the
 * shared RequestState, which the next callback checks so it can close the streams. The
 * DialogResult tells the caller the outcome: OK, Cancel or Abort.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Resources;
using System.IO;

namespace Lorronex.Vs.Php.Updater
{
	public class DownloadDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Most bytes asked for in one asynchronous read; each BeginRead passes this count into
        /// rs.BufferRead.
        /// </summary>
        const int BUFFER_SIZE = 8000;
        private System.Windows.Forms.Button cancelButton;
        string url;
        string fileName;

        /// <summary>
        /// Percent per byte, set by ProgressRange; it stays 0 when the response length is unknown,
        /// so the bar never moves.
        /// </summary>
        double progressStep = 0;
        /// <summary>
        /// Running percentage as a double, so small per-chunk steps add up instead of being cut off
        /// at each step.
        /// </summary>
        double progress;
        private System.Windows.Forms.Label downloadText;
        HttpWebRequest request;
        /// <summary>
        /// Shared with both callbacks; cancelButton_Click sets its Cancel flag, and the callbacks
        /// act on it.
        /// </summary>
        RequestState rs;
        private System.Windows.Forms.ProgressBar downloadProgress;
        private System.ComponentModel.Container components;

        public DownloadDialog(string url, string fileName)
        {
            InitializeComponent();
            this.url = url;
            this.fileName = fileName;
            progress = 0;
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ResourceManager resources = new System.Resources.ResourceManager(typeof(DownloadDialog));
            this.downloadProgress = new System.Windows.Forms.ProgressBar();
            this.cancelButton = new System.Windows.Forms.Button();
            this.downloadText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // downloadProgress
            // 
            this.downloadProgress.AccessibleDescription = ((string)(resources.GetObject("downloadProgress.AccessibleDescription")));
            this.downloadProgress.AccessibleName = ((string)(resources.GetObject("downloadProgress.AccessibleName")));
            this.downloadProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("downloadProgress.Anchor")));
            this.downloadProgress.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("downloadProgress.BackgroundImage")));
            this.downloadProgress.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("downloadProgress.Dock")));
            this.downloadProgress.Enabled = ((bool)(resources.GetObject("downloadProgress.Enabled")));
            this.downloadProgress.Font = ((System.Drawing.Font)(resources.GetObject("downloadProgress.Font")));
            this.downloadProgress.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("downloadProgress.ImeMode")));
            this.downloadProgress.Location = ((System.Drawing.Point)(resources.GetObject("downloadProgress.Location")));
            this.downloadProgress.Name = "downloadProgress";
            this.downloadProgress.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("downloadProgress.RightToLeft")));
            this.downloadProgress.Size = ((System.Drawing.Size)(resources.GetObject("downloadProgress.Size")));
            this.downloadProgress.TabIndex = ((int)(resources.GetObject("downloadProgress.TabIndex")));
            this.downloadProgress.Text = resources.GetString("downloadProgress.Text");
            this.downloadProgress.Visible = ((bool)(resources.GetObject("downloadProgress.Visible")));
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleDescription = ((string)(resources.GetObject("cancelButton.AccessibleDescription")));
            this.cancelButton.AccessibleName = ((string)(resources.GetObject("cancelButton.AccessibleName")));
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cancelButton.Anchor")));
            this.cancelButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cancelButton.BackgroundImage")));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cancelButton.Dock")));
            this.cancelButton.Enabled = ((bool)(resources.GetObject("cancelButton.Enabled")));
            this.cancelButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cancelButton.FlatStyle")));
            this.cancelButton.Font = ((System.Drawing.Font)(resources.GetObject("cancelButton.Font")));
            this.cancelButton.Image = ((System.Drawing.Image)(resources.GetObject("cancelButton.Image")));
            this.cancelButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cancelButton.ImageAlign")));
            this.cancelButton.ImageIndex = ((int)(resources.GetObject("cancelButton.ImageIndex")));
            this.cancelButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cancelButton.ImeMode")));
            this.cancelButton.Location = ((System.Drawing.Point)(resources.GetObject("cancelButton.Location")));
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cancelButton.RightToLeft")));
            this.cancelButton.Size = ((System.Drawing.Size)(resources.GetObject("cancelButton.Size")));
            this.cancelButton.TabIndex = ((int)(resources.GetObject("cancelButton.TabIndex")));
            this.cancelButton.Text = resources.GetString("cancelButton.Text");
            this.cancelButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cancelButton.TextAlign")));
            this.cancelButton.Visible = ((bool)(resources.GetObject("cancelButton.Visible")));
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // downloadText
            // 
            this.downloadText.AccessibleDescription = ((string)(resources.GetObject("downloadText.AccessibleDescription")));
            this.downloadText.AccessibleName = ((string)(resources.GetObject("downloadText.AccessibleName")));
            this.downloadText.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("downloadText.Anchor")));
            this.downloadText.AutoSize = ((bool)(resources.GetObject("downloadText.AutoSize")));
            this.downloadText.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("downloadText.Dock")));
            this.downloadText.Enabled = ((bool)(resources.GetObject("downloadText.Enabled")));
            this.downloadText.Font = ((System.Drawing.Font)(resources.GetObject("downloadText.Font")));
            this.downloadText.Image = ((System.Drawing.Image)(resources.GetObject("downloadText.Image")));
            this.downloadText.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("downloadText.ImageAlign")));
            this.downloadText.ImageIndex = ((int)(resources.GetObject("downloadText.ImageIndex")));
            this.downloadText.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("downloadText.ImeMode")));
            this.downloadText.Location = ((System.Drawing.Point)(resources.GetObject("downloadText.Location")));
            this.downloadText.Name = "downloadText";
            this.downloadText.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("downloadText.RightToLeft")));
            this.downloadText.Size = ((System.Drawing.Size)(resources.GetObject("downloadText.Size")));
            this.downloadText.TabIndex = ((int)(resources.GetObject("downloadText.TabIndex")));
            this.downloadText.Text = resources.GetString("downloadText.Text");
            this.downloadText.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("downloadText.TextAlign")));
            this.downloadText.Visible = ((bool)(resources.GetObject("downloadText.Visible")));
            // 
            // DownloadDialog
            // 
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.cancelButton;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.downloadText);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.downloadProgress);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "DownloadDialog";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Load += new System.EventHandler(this.DownloadDialog_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runs on the UI thread before the dialog is shown, so the context captured here is the
        /// one the callbacks later post UI work to.
        /// </summary>
        private void DownloadDialog_Load(object sender, System.EventArgs e) {
            downloadText.Text = "Downloading: " + url;
            request = (HttpWebRequest)WebRequest.Create(new Uri(url));
            request.UserAgent = "Lorronex.Software Updater Component";
            rs = new RequestState();
            rs.Request = request;
            rs.Form = this;
            rs.Context = System.Threading.SynchronizationContext.Current;
            rs.Writer = new FileStream(fileName, FileMode.Create);
            // Returns at once; RespCallback runs on a worker thread when the headers arrive.
            request.BeginGetResponse(new AsyncCallback(RespCallback), rs);
        }

        /// <summary>
        /// Finishes getting the response, sets the progress scale from Content-Length and starts
        /// the first read. On cancel it closes only the file, because no response stream exists
        /// yet.
        /// </summary>
        static void RespCallback(IAsyncResult ar) {
            RequestState rs = (RequestState)ar.AsyncState;
            try {
                if (rs.Cancel) {
                    rs.Writer.Close();
                    rs.Context.Post(delegate { rs.Form.Close(); }, null);
                    return;
                }
                HttpWebRequest req = rs.Request;

                HttpWebResponse resp = (HttpWebResponse)req.EndGetResponse(ar);

                // Only sets a numeric field, so this is done directly rather than posted to the UI
                // thread.
                rs.Form.ProgressRange = resp.ContentLength;

                Stream stream = resp.GetResponseStream();
                rs.ResponseStream = stream;


                //the response contents
                stream.BeginRead(rs.BufferRead, 0, BUFFER_SIZE, new AsyncCallback(ReadCallBack), rs);
            } catch (Exception e) {
                // Any failure, such as a bad status or network error, closes the file and ends the
                // dialog with Abort.
                MessageBox.Show(e.Message, "Download error");
                rs.Writer.Close();
                rs.Context.Post(delegate {
                    rs.Form.DialogResult = DialogResult.Abort;
                    rs.Form.Close();
                }, null);
            }
        }

        /// <summary>
        /// Handles one finished read and then starts the next, so reads follow one another until
        /// EndRead returns 0. That marks the end of the body and gives the OK result.
        /// </summary>
        static void ReadCallBack(IAsyncResult asyncResult) {
            RequestState rs = (RequestState)asyncResult.AsyncState;
            try {
                if (rs.Cancel) {
                    rs.ResponseStream.Close();
                    rs.Writer.Close();
                    rs.Context.Post(delegate { rs.Form.Close(); }, null);
                    return;
                }

                Stream responseStream = rs.ResponseStream;
                int read = responseStream.EndRead(asyncResult);
                if (read > 0) {
                    // read is a new local on each call, so the posted delegate keeps the count for
                    // this chunk. Example: Content-Length 16000 gives a step of 0.00625, and a
                    // read of 8000 bytes adds 50%.
                    rs.Context.Post(delegate { rs.Form.Step(read); }, null);//show progress

                    rs.Writer.Write(rs.BufferRead, 0, read); //write to the file.                
                    responseStream.BeginRead(rs.BufferRead, 0, BUFFER_SIZE, new AsyncCallback(ReadCallBack), rs);
                } else {
                    responseStream.Close();
                    rs.Writer.Close();
                    rs.Context.Post(delegate {
                        rs.Form.DialogResult = DialogResult.OK;
                        rs.Form.Close();
                    }, null);
                }
            } catch (Exception e) {
                MessageBox.Show(e.Message, "Download error");
                rs.ResponseStream.Close();
                rs.Writer.Close();
                rs.Context.Post(delegate {
                    rs.Form.DialogResult = DialogResult.Abort;
                    rs.Form.Close();
                }, null);
            }
        }

        /// <summary>
        /// Setting DialogResult closes the modal dialog. The pending callback sees the flag and
        /// releases the streams.
        /// </summary>
        private void cancelButton_Click(object sender, System.EventArgs e) {
            rs.Cancel = true;
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Turns a byte count into percent per byte, for example 100 / 16000 = 0.00625. A value of
        /// 0 or less, as with an unknown length of -1, gives 0.
        /// </summary>
        public double ProgressRange {
            set {
                if (value > 0) {
                    progressStep = (double)100 / (double)value;
                } else {
                    progressStep = 0;
                }
            }
        }

        public void Step(int steps) {
            this.progress += (progressStep * (double)steps);

            // Clamps the bar at 100, because adding up doubles may overshoot.
            if ((int)progress < 100) {
                this.downloadProgress.Value = (int)progress;
            } else {
                downloadProgress.Value = 100;
            }
        }


    }
}
