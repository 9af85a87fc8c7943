using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorronex.Vs.Php.RemoteServices
{
  /// <summary>
  /// Shows a server's folders as a tree, read as each folder is expanded.
  /// </summary>
  public class RemoteFolderDialog : System.Windows.Forms.Form
  {
    private System.Windows.Forms.TreeView folderTree;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
    private RemoteServer server;
    private string selectedPath;

    public RemoteFolderDialog(RemoteServer server, string startPath)
    {
      InitializeComponent();
      this.server = server;
      TreeNode root = new TreeNode(startPath);
      root.Tag = selectedPath = startPath;
      root.Nodes.Add("");
      this.folderTree.Nodes.Add(root);
      this.folderTree.SelectedNode = root;
      root.Expand();
    }

    public string SelectedPath
    {
      get { return selectedPath; }
    }

    private void folderTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
      selectedPath = (string)e.Node.Tag;
    }

    private void folderTree_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
    {
      e.Node.Nodes.Clear();
      string path = (string)e.Node.Tag;
      foreach (string folder in server.GetDirectoryListArray(path))
      {
        TreeNode node = new TreeNode(folder);
        node.Tag = path.TrimEnd('/') + "/" + folder;
        node.Nodes.Add("");
        e.Node.Nodes.Add(node);
      }
    }

    private void InitializeComponent()
    {
      this.folderTree = new System.Windows.Forms.TreeView();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // folderTree
      // 
      this.folderTree.HideSelection = false;
      this.folderTree.Location = new System.Drawing.Point(12, 12);
      this.folderTree.Name = "folderTree";
      this.folderTree.Size = new System.Drawing.Size(320, 260);
      this.folderTree.TabIndex = 0;
      this.folderTree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.folderTree_BeforeExpand);
      this.folderTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.folderTree_AfterSelect);
      // 
      // okButton
      // 
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Location = new System.Drawing.Point(176, 284);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.TabIndex = 1;
      this.okButton.Text = "OK";
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(257, 284);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 2;
      this.cancelButton.Text = "Cancel";
      // 
      // RemoteFolderDialog
      // 
      this.AcceptButton = this.okButton;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(344, 319);
      this.Controls.Add(this.folderTree);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.cancelButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "RemoteFolderDialog";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Select a remote folder";
      this.ResumeLayout(false);
    }
  }
}
