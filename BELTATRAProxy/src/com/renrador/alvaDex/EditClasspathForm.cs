using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace com.renrador.alvaDex
{
	/// <summary>
	/// Check marks decide which entries survive: only checked items are returned by getClasspath.
	/// </summary>
	public class EditClasspathForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckedListBox classpathList;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Button upButton;
		private System.Windows.Forms.Button downButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.ComponentModel.Container components = null;
		private ProjectType projectType;

		public EditClasspathForm(ProjectType pt)
		{
			InitializeComponent();
			projectType = pt;
			if (projectType == ProjectType.DotNetToJava) 
			{
				this.Text = "Edit Classpath";
				label1.Text = "Classpath elements (only the checked ones are used):";
			} 
			else 
			{
				this.Text = "Edit Assembly List";
				label1.Text = "Assemblies (only the checked ones are used):";
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.classpathList = new System.Windows.Forms.CheckedListBox();
			this.addButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.upButton = new System.Windows.Forms.Button();
			this.downButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(376, 16);
			this.label1.TabIndex = 0;
			// 
			// classpathList
			// 
			this.classpathList.CheckOnClick = true;
			this.classpathList.HorizontalScrollbar = true;
			this.classpathList.Location = new System.Drawing.Point(8, 24);
			this.classpathList.Name = "classpathList";
			this.classpathList.Size = new System.Drawing.Size(376, 214);
			this.classpathList.TabIndex = 1;
			// 
			// addButton
			// 
			this.addButton.Location = new System.Drawing.Point(392, 24);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(75, 23);
			this.addButton.TabIndex = 2;
			this.addButton.Text = "&Add ...";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// removeButton
			// 
			this.removeButton.Location = new System.Drawing.Point(392, 56);
			this.removeButton.Name = "removeButton";
			this.removeButton.Size = new System.Drawing.Size(75, 23);
			this.removeButton.TabIndex = 3;
			this.removeButton.Text = "&Remove";
			this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
			// 
			// upButton
			// 
			this.upButton.Location = new System.Drawing.Point(392, 96);
			this.upButton.Name = "upButton";
			this.upButton.Size = new System.Drawing.Size(75, 23);
			this.upButton.TabIndex = 4;
			this.upButton.Text = "&Up";
			this.upButton.Click += new System.EventHandler(this.upButton_Click);
			// 
			// downButton
			// 
			this.downButton.Location = new System.Drawing.Point(392, 128);
			this.downButton.Name = "downButton";
			this.downButton.Size = new System.Drawing.Size(75, 23);
			this.downButton.TabIndex = 5;
			this.downButton.Text = "&Down";
			this.downButton.Click += new System.EventHandler(this.downButton_Click);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(392, 184);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 6;
			this.okButton.Text = "&OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(392, 216);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 7;
			this.cancelButton.Text = "&Cancel";
			// 
			// EditClasspathForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(476, 248);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.downButton);
			this.Controls.Add(this.upButton);
			this.Controls.Add(this.removeButton);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.classpathList);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditClasspathForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit Classpath";
			this.ResumeLayout(false);

		}
		#endregion

		public void addClasspathItemChecked(string item)
		{
			classpathList.Items.Add(item, true);
		}

		// the checked entries, in list order
		public ArrayList getClasspath()
		{
			// A new list, so later edits to the form's items do not reach the caller. Unchecked
			// entries are left out.
			return new ArrayList(classpathList.CheckedItems);
		}

		private void addButton_Click(object sender, System.EventArgs e)
		{
			NewClasspathElem dlg = new NewClasspathElem(projectType);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				foreach (string path in dlg.FilePaths)
				{
					// Blank entries are skipped and the rest are trimmed. Duplicates are added
					// again.
					if (path.Trim().Length > 0)
						addClasspathItemChecked(path.Trim());
				}
			}
			dlg.Dispose();
		}

		private void removeButton_Click(object sender, System.EventArgs e)
		{
			int i = classpathList.SelectedIndex;
			if (i < 0)
				return;
			classpathList.Items.RemoveAt(i);
			// Selection stays at the same index or moves to the new last item. On an empty list,
			// Min gives -1 and clears the selection.
			classpathList.SelectedIndex = System.Math.Min(i, classpathList.Items.Count - 1);
		}

		private void upButton_Click(object sender, System.EventArgs e)
		{
			moveSelected(-1);
		}

		private void downButton_Click(object sender, System.EventArgs e)
		{
			moveSelected(1);
		}

		private void moveSelected(int step)
		{
			int i = classpathList.SelectedIndex;
			int j = i + step;
			// No selection, or a move past either end, does nothing.
			if (i < 0 || j < 0 || j >= classpathList.Items.Count)
				return;
			object item = classpathList.Items[i];
			// Saved first because the reinserted item comes back unchecked.
			bool isChecked = classpathList.GetItemChecked(i);
			classpathList.Items.RemoveAt(i);
			classpathList.Items.Insert(j, item);
			classpathList.SetItemChecked(j, isChecked);
			classpathList.SelectedIndex = j;
		}
	}
}
