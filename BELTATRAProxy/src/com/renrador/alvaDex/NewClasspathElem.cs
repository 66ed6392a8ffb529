/*
 * Modal dialog for picking one or more classpath or assembly-list entries. The user can choose
 * from a lazily loaded tree of the desktop, My Documents and every ready drive, or type a path.
 * The tree lists .jar files for DotNetToJava projects and .dll and .exe files otherwise. Selection
 * events from the multi-select tree rewrite both the text box and fileNameList. On closing, typed
 * text replaces that list, and its first entry is kept in a static field so the next dialog opens
 * expanded to it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace com.renrador.alvaDex
{
	public class NewClasspathElem : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label newClasspathLabel;
		private TreeViewMultiSelect fileTreeView;
		private System.Windows.Forms.TextBox fileNameText;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.ImageList fileIconList;
		private System.ComponentModel.IContainer components;
        private ArrayList fileNameList;
        /// <summary>
        /// Static, so it is shared by all instances and survives from one dialog to the next; it is
        /// set on every close, to "" when nothing was chosen.
        /// </summary>
        private static string lastElem;
        /// <summary>
        /// fUpdatingTextBox marks text changes made by the code itself, so fileNameText_TextChanged
        /// sets fUserSetTextBox only for edits the user types.
        /// </summary>
        private bool fUpdatingTextBox;
        private bool fUserSetTextBox;
		private ProjectType projectType;

        public NewClasspathElem(ProjectType pt)
        {
            // Bracketing InitializeComponent keeps any TextChanged raised while controls are built
            // from counting as a user edit; EndTextBoxUpdate then resets both flags.
            BeginTextBoxUpdate();
            InitializeComponent();
            EndTextBoxUpdate();
			projectType = pt;
			// project type can be JavaToDotNet, DotNetToJava or DotNetClient,
			// but the file tree view doesn't care- no other diff between
			// classpath and assembly elements except the title
			if (projectType == ProjectType.DotNetToJava) 
			{
				this.Text = "New Classpath Element";
			} 
			else 
			{
				this.Text = "New Assembly List Element";				
			}
            fileNameList = new ArrayList();
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )	components.Dispose();
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
		private void BeginTextBoxUpdate()
		{
			fUpdatingTextBox = true;
		}

		/// <summary>
		/// Clears fUserSetTextBox too, so text set from the tree is what counts until the user
		/// types again.
		/// </summary>
		private void EndTextBoxUpdate()
		{
			fUpdatingTextBox = false;
			fUserSetTextBox = false;
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewClasspathElem));
            this.newClasspathLabel = new System.Windows.Forms.Label();
            this.fileIconList = new System.Windows.Forms.ImageList(this.components);
            this.fileNameText = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.fileTreeView = new TreeViewMultiSelect();
            this.SuspendLayout();
            // 
            // newClasspathLabel
            // 
            this.newClasspathLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.newClasspathLabel.Location = new System.Drawing.Point(0, 0);
            this.newClasspathLabel.Name = "newClasspathLabel";
            this.newClasspathLabel.Size = new System.Drawing.Size(280, 16);
            this.newClasspathLabel.TabIndex = 0;
            this.newClasspathLabel.Text = "Select a new folder or file to add to the classpath:";
            // 
            // fileIconList
            // 
            this.fileIconList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("fileIconList.ImageStream")));
            this.fileIconList.TransparentColor = System.Drawing.Color.Transparent;
            this.fileIconList.Images.SetKeyName(0, "");
            this.fileIconList.Images.SetKeyName(1, "");
            this.fileIconList.Images.SetKeyName(2, "");
            this.fileIconList.Images.SetKeyName(3, "DESKTOP.ICO");
            // 
            // fileNameText
            // 
            this.fileNameText.Location = new System.Drawing.Point(6, 264);
            this.fileNameText.Name = "fileNameText";
            this.fileNameText.Size = new System.Drawing.Size(264, 20);
            this.fileNameText.TabIndex = 2;
            this.fileNameText.TextChanged += new System.EventHandler(this.fileNameText_TextChanged);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(40, 296);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "&OK";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(160, 296);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "&Cancel";
            // 
            // fileTreeView
            // 
            this.fileTreeView.ImageIndex = 0;
            this.fileTreeView.ImageList = this.fileIconList;
            this.fileTreeView.Location = new System.Drawing.Point(6, 16);
            this.fileTreeView.Name = "fileTreeView";
            this.fileTreeView.SelectedImageIndex = 1;
            this.fileTreeView.SelectedNodes = ((System.Collections.ArrayList)(resources.GetObject("fileTreeView.SelectedNodes")));
            this.fileTreeView.Size = new System.Drawing.Size(264, 240);
            this.fileTreeView.Sorted = true;
            this.fileTreeView.TabIndex = 1;
            this.fileTreeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.fileTreeView_BeforeExpand);
            this.fileTreeView.DoubleClick += new System.EventHandler(this.fileTreeView_DoubleClick);
            this.fileTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.fileTreeView_AfterSelect);
            // 
            // NewClasspathElem
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(280, 333);
            this.ControlBox = false;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.fileNameText);
            this.Controls.Add(this.fileTreeView);
            this.Controls.Add(this.newClasspathLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "NewClasspathElem";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New classpath element";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.NewClasspathElem_Closing);
            this.Load += new System.EventHandler(this.NewClasspathElem_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

		private void NewClasspathElem_Load(object sender, System.EventArgs e)
		{
			initFileTreeView();

			// expand to the last-selected directory
			if (lastElem != null) 
			{
				// An empty lastElem, left by a dialog closed with no selection, parses to an empty
				// list and expands nothing.
				ArrayList dirs = parsePath(lastElem);
				expandFileTreeView(dirs);
			}
		}


		/// <summary>
		/// Splits a Windows path on backslashes into the node texts of each tree level. For
		/// example, "C:\lib\a.jar" gives "C:\", "lib", "a.jar"; the drive part gets its backslash
		/// back to match the drive node text from GetLogicalDrives. A trailing backslash adds no
		/// empty last entry.
		/// </summary>
		private ArrayList parsePath(string filePath) 
		{
			ArrayList result = new ArrayList();

			int slashInd = filePath.IndexOf('\\');
			while (slashInd != -1) 
			{
				// turn drive names into relative name convention used by tree view
				string curName = filePath.Substring(0, slashInd);
				if (curName.EndsWith(":"))
					curName += '\\';
				result.Add(curName);
				filePath = filePath.Substring(slashInd + 1);
				slashInd = filePath.IndexOf('\\');
			}
			// handle <directory>\<file-name>
			if (filePath.Length != 0)
				result.Add(filePath);
			return result;
		}

		/// <summary>
		/// Walks down one tree level per path part, matching node text exactly and
		/// case-sensitively. Each match is expanded, which loads the next level through
		/// BeforeExpand. It is also selected, which raises the tree's select events and so refills
		/// the text box and fileNameList. If a part has no match, the next part is searched for in
		/// the same level.
		/// </summary>
		private void expandFileTreeView(ArrayList directoryList) 
		{
			TreeNodeCollection curNodeCollection = fileTreeView.Nodes;
			for (int i = 0; i < directoryList.Count; i++) {
				for (int j = 0; j < curNodeCollection.Count; j++) 
				{					
					if (curNodeCollection[j].Text == (string) directoryList[i]) 
					{
						curNodeCollection[j].Expand();
						fileTreeView.SelectedNode = curNodeCollection[j];
						curNodeCollection = curNodeCollection[j].Nodes;
						break;
					}
				}
			}
		}			


		/// <summary>
		/// Loads only the roots and their direct children; deeper levels are filled on demand by
		/// fileTreeView_BeforeExpand. BeginUpdate and EndUpdate stop the tree from repainting for
		/// each added node.
		/// </summary>
		private void initFileTreeView() 
		{
			fileTreeView.BeginUpdate();
			// Add desktop
			TreeNode topNode = new DesktopNode();
			fileTreeView.Nodes.Add(topNode);
			addDirectories(topNode);

			// Add My Documents
			TreeNode topNode2 = new MyDocsNode(); 
			fileTreeView.Nodes.Add(topNode2);
			addDirectories(topNode2);

			// Add all drives

			string[] drives = Environment.GetLogicalDrives();
			for (int i = 0; i < drives.Length; i++) 
			{
				// drive might be unavailable; this check ensures the drives
				// in the tree view are actually accessible
				if (PlatformInvokeKernel32.FDriveReady(drives[i])) 
				{
					TreeNode directoryNode = new DirectoryNode(drives[i]);
					fileTreeView.Nodes.Add(directoryNode);
					addDirectories(directoryNode);
				}
			}
			fileTreeView.EndUpdate();		
		}

		// add all applicable files and directories one level in-depth to the 
		// specified node
		private void addDirectories(TreeNode n) {
			try {
				// For a file node the path is a file, so GetDirectories throws and the catch
				// leaves the node without children. Access errors on a directory end the same way,
				// keeping any entries added before the failure.
				DirectoryInfo thisDir = new DirectoryInfo(GetPathFromNode(n));
				DirectoryInfo [] dirs = thisDir.GetDirectories();
				foreach (DirectoryInfo dir in dirs) 
				{
					string dirName = dir.Name;
					// omit references to this directory and the parent dir
					if (dirName.Equals(".") || dirName.Equals(".."))
						continue;
					TreeNode dirNode = new DirectoryNode(dirName);
					n.Nodes.Add(dirNode);
				}
				FileInfo[] fileInfoArray;
				if (projectType == ProjectType.DotNetToJava) 
				{
					fileInfoArray = thisDir.GetFiles("*.jar");					
				} 
				else 
				{
					FileInfo[] dllFileInfoArray = thisDir.GetFiles("*.dll");
					FileInfo[] exeFileInfoArray = thisDir.GetFiles("*.exe");
					// Joins the two arrays: with 2 .dll and 3 .exe files, the .dll files go to
					// slots 0 and 1 and the .exe files to slots 2 to 4. The tree is Sorted, so
					// display order comes from the node texts anyway.
					fileInfoArray = new FileInfo[dllFileInfoArray.Length + exeFileInfoArray.Length];
					for (int i = 0; i < dllFileInfoArray.Length; i++) 
					{
						fileInfoArray[i] = dllFileInfoArray[i];
					}
					for (int i = dllFileInfoArray.Length; i < fileInfoArray.Length; i++) 
					{
						fileInfoArray[i] = exeFileInfoArray[i - dllFileInfoArray.Length];
					}
				}
				
				for (int fileNum = 0; fileNum < fileInfoArray.Length; fileNum++) 
				{
					string fileName = fileInfoArray[fileNum].Name;
					TreeNode fileNode = new FileNode(fileName);
					n.Nodes.Add(fileNode);
				}
			} catch (Exception) {
				// do nothing- try to add children of this directory at a lower level of the tree
			}
		}


		// Assemble the full path of a node from its ancestors

		private string GetPathFromNode(TreeNode node) { 
			// Desktop and My Documents nodes map to their special folders, and a root drive node's
			// text is already a full path such as "C:\". Any other node is joined onto its
			// parent's path, so "a.jar" under "lib" under "C:\" gives "C:\lib\a.jar".
			if (node is DesktopNode) 
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
			} 
			else if (node is MyDocsNode) 
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			} 
			else if (node.Parent == null) 
			{
				return node.Text;
			} 
			else 
			{
				return Path.Combine(GetPathFromNode(node.Parent), node.Text);
			}
		}

		// called directly before expanding a particular node in the tree view
		// if the node hasn't been expanded, add all its subdirectories
		// to the node.
		private void fileTreeView_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e) {
			// Only directory nodes get children and can expand, so the cast holds for the node
			// types added here.
			DirectoryNode d = (DirectoryNode) e.Node;
			if (!d.SubDirectoriesAdded) 
			{
				addSubDirectories(d);
			}
		}

		// add all subdirectories to the specified tree node
		private void addSubDirectories(DirectoryNode node) 
		{
			// Loads the children of each child, not of this node, whose children already exist;
			// this keeps loading one level ahead of what is visible.
			TreeNodeCollection nodeCollection = node.Nodes;
			for (int i = 0; i < nodeCollection.Count; i++) 
			{
				addDirectories(nodeCollection[i]);	
			}		
			// The flag makes later expansions of this node skip reloading.
			node.SubDirectoriesAdded = true;			
		}

		private void fileTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
            // clear file name list and repopulate it only with valid paths
            this.BeginTextBoxUpdate();
            this.fileNameText.Text = "";
            this.fileNameList.Clear();
			// paths:  move forward from end of multi-select array.  Updating the
			// path with what was stored in the node text pre-pending white space and 
			// the node text itself keeps the path lists in the correct order

			int multiSelectSize = fileTreeView.SelectedNodes.Count;
			// With SelectedNodes [A, B], the text becomes " pathB pathA", with a leading space,
			// and fileNameList becomes [pathB, pathA].
			for (int i = multiSelectSize - 1; i >= 0; i--) 
			{
				string curPath = GetPathFromNode((TreeNode)fileTreeView.SelectedNodes[i]);
				this.fileNameText.Text += " " + curPath;
                this.fileNameList.Add(curPath);
			}
            this.EndTextBoxUpdate();
		}

		private void NewClasspathElem_Closing(object sender, CancelEventArgs e) {
			// Runs on every close, OK or Cancel, so callers must check DialogResult before using
			// FilePaths. Typed text is kept whole as one entry, even when it holds several
			// space-separated paths.
			if (fUserSetTextBox) {
				fileNameList.Clear();
				fileNameList.Add(fileNameText.Text);
			}
			if (fileNameList.Count > 0) {
				lastElem = (string) fileNameList[0];
			} else {
				lastElem = "";
			}
		}


        private void fileTreeView_DoubleClick(object sender, System.EventArgs e)
        {
			// Setting DialogResult on a modal form closes it, so a double-click accepts the
			// current selection like OK.
			this.DialogResult = DialogResult.OK;
        }

        private void fileNameText_TextChanged(object sender, System.EventArgs e)
        {
            if (!this.fUpdatingTextBox)
                this.fUserSetTextBox = true;
        }

        public ArrayList FilePaths 
		{
			get { return fileNameList; }
		}
    }

	// Tree nodes for directories and files; the node type decides
	// which icon is used in the tree view.

	class DirectoryNode : TreeNode 
	{
		public bool SubDirectoriesAdded; // used to limit the directories added one level deep

		public DirectoryNode(string text) : base(text) 
		{
			SubDirectoriesAdded = false;
			// In fileIconList, indices 0 and 1 are used for a directory's normal and selected
			// state, 2 for files and 3 for the desktop.
			ImageIndex = 0;
			SelectedImageIndex = 1;
		}
	}

	class FileNode : TreeNode 
	{
		public FileNode(string text) : base(text)	
		{
			ImageIndex = 2;
			SelectedImageIndex = 2;
		}
	}

	class DesktopNode : DirectoryNode 
	{
		public DesktopNode() : base(" Desktop") 
		{
			ImageIndex = 3;
			SelectedImageIndex = 3;
		}
	}

	class MyDocsNode : DirectoryNode 
	{
		public MyDocsNode() : base(" My Documents") 
		{
			ImageIndex = 0;
			SelectedImageIndex = 1;
		}
	}
}
