/*
 * Collects class names, each flagged Yes or No for including supporting classes, in a modal dialog
 * whose result is read through the Classes property. A non-blank name enables Add, which appends a
 * row and resets the entry box. Selecting rows enables Delete, and exactly one selected row
 * enables Edit, which sends that row through EditClassListItemForm. OK stays disabled until the
 * list has a row and is disabled again when Delete empties it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using com.renrador.jnbproxy;

namespace com.renrador.alvaDex
{
	public class ClassListForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView classList;
		private System.Windows.Forms.TextBox className;
		private System.Windows.Forms.CheckBox supportingClassCheckBox;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button deleteButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.ColumnHeader names;
		private System.Windows.Forms.ColumnHeader supporting;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button editButton;
		private System.ComponentModel.Container components = null;

		public ClassListForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.classList = new System.Windows.Forms.ListView();
			this.names = new System.Windows.Forms.ColumnHeader();
			this.supporting = new System.Windows.Forms.ColumnHeader();
			this.className = new System.Windows.Forms.TextBox();
			this.supportingClassCheckBox = new System.Windows.Forms.CheckBox();
			this.addButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.editButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// classList
			// 
			this.classList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.names,
																						 this.supporting});
			this.classList.Location = new System.Drawing.Point(8, 8);
			this.classList.Name = "classList";
			this.classList.Size = new System.Drawing.Size(464, 224);
			this.classList.TabIndex = 6;
			this.classList.UseCompatibleStateImageBehavior = false;
			this.classList.View = System.Windows.Forms.View.Details;
			this.classList.SelectedIndexChanged += new System.EventHandler(this.classList_SelectedIndexChanged);
			this.classList.DoubleClick += new System.EventHandler(this.classList_DoubleClickToEdit);
			// 
			// names
			// 
			this.names.Text = "Class name";
			this.names.Width = 341;
			// 
			// supporting
			// 
			this.supporting.Text = "Supporting classes?";
			this.supporting.Width = 110;
			// 
			// className
			// 
			this.className.Location = new System.Drawing.Point(8, 264);
			this.className.Name = "className";
			this.className.Size = new System.Drawing.Size(256, 20);
			this.className.TabIndex = 0;
			this.className.TextChanged += new System.EventHandler(this.className_TextChanged);
			// 
			// supportingClassCheckBox
			// 
			this.supportingClassCheckBox.Checked = true;
			this.supportingClassCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.supportingClassCheckBox.Location = new System.Drawing.Point(272, 251);
			this.supportingClassCheckBox.Name = "supportingClassCheckBox";
			this.supportingClassCheckBox.Size = new System.Drawing.Size(104, 49);
			this.supportingClassCheckBox.TabIndex = 1;
			this.supportingClassCheckBox.Text = "Include supporting classes";
			// 
			// addButton
			// 
			this.addButton.Enabled = false;
			this.addButton.Location = new System.Drawing.Point(392, 264);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(75, 23);
			this.addButton.TabIndex = 2;
			this.addButton.Text = "&Add";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// deleteButton
			// 
			this.deleteButton.Enabled = false;
			this.deleteButton.Location = new System.Drawing.Point(480, 40);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(75, 23);
			this.deleteButton.TabIndex = 3;
			this.deleteButton.Text = "&Delete";
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Enabled = false;
			this.okButton.Location = new System.Drawing.Point(480, 152);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 4;
			this.okButton.Text = "&OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(480, 192);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "&Cancel";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 240);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(232, 16);
			this.label1.TabIndex = 7;
			this.label1.Text = "Enter class name here:";
			// 
			// editButton
			// 
			this.editButton.Enabled = false;
			this.editButton.Location = new System.Drawing.Point(480, 83);
			this.editButton.Name = "editButton";
			this.editButton.Size = new System.Drawing.Size(75, 24);
			this.editButton.TabIndex = 8;
			this.editButton.Text = "&Edit ...";
			this.editButton.Click += new System.EventHandler(this.editButton_Click);
			// 
			// ClassListForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(559, 300);
			this.ControlBox = false;
			this.Controls.Add(this.editButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.deleteButton);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.supportingClassCheckBox);
			this.Controls.Add(this.className);
			this.Controls.Add(this.classList);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ClassListForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add classes";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void addButton_Click(object sender, System.EventArgs e)
		{
			ListViewItem newItem = new ListViewItem();
			// Names are stored trimmed, so "  Foo " becomes "Foo"; the second column holds the
			// literal text "Yes" or "No", which Classes passes on unchanged.
			newItem.Text = className.Text.Trim();
			if (supportingClassCheckBox.Checked)
				newItem.SubItems.Add ("Yes");
			else
				newItem.SubItems.Add ("No");
			classList.Items.Add(newItem);
			int i = classList.Items.Count-1;
			// After adding a new item, make sure it's visible (i.e., scroll
			// down the listview if necessary).
			classList.EnsureVisible (i);
			// Clear out the name edit box for the next entry
			className.Text = "";
			// The checkbox returns to checked after every add, matching its initial state.
			supportingClassCheckBox.Checked = true;
			className.Focus();
			okButton.Enabled = true;
		}

		private void className_TextChanged(object sender, System.EventArgs e)
		{
			// Whitespace-only text counts as empty, so Add can never create a row with a blank
			// name.
			if (className.Text.Trim() == "")
				addButton.Enabled = false;
			else
				addButton.Enabled = true;
		}

		private void classList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			deleteButton.Enabled = (classList.SelectedIndices.Count > 0);
			editButton.Enabled = (classList.SelectedIndices.Count == 1);
		}


		private void deleteButton_Click(object sender, System.EventArgs e)
		{
			// Each pass removes the first selected index because removing a row shifts the ones
			// after it. With rows 2 and 5 selected, row 2 goes first, the other becomes row 4 and
			// is removed next. The count is read once, before any removal.
			for (int i = classList.SelectedIndices.Count; i > 0; i--)
			{
				int index = classList.SelectedIndices[0];
				classList.Items.RemoveAt(index);
			}
			if (classList.Items.Count == 0)
				okButton.Enabled = false;
		}

		private void doClassEdit ()
		{
			// Assumes exactly one selected row, which Edit's enabled state guarantees for both the
			// button and the double-click path. The local className hides the TextBox field of the
			// same name.
			int index  = classList.SelectedIndices[0];
			string className = classList.Items[index].Text;
			string checkString = classList.Items[index].SubItems[1].Text;
			EditClassListItemForm edf = new EditClassListItemForm (className, checkString);
			if (edf.ShowDialog() == DialogResult.OK)
			{
				classList.Items[index].Text = edf.ClassName;
				classList.Items[index].SubItems[1].Text = edf.GetSupportingClasses;
			}
			// The row is reselected whether the dialog returned OK or not.
			classList.Items[index].Selected = true;
			classList.Select(); // This gives focus to the control

		}

		private void editButton_Click(object sender, System.EventArgs e)
		{
			doClassEdit ();
		}

		private void classList_DoubleClickToEdit(object sender, System.EventArgs e)
		{
			if (editButton.Enabled)
				doClassEdit ();
		}

		public ArrayList Classes
		{
			get 
			{
				ArrayList theClasses = new ArrayList ();
				// A new list is built on each read, in display order, from each row's text and
				// second-column text.
				for (int i = 0; i < classList.Items.Count; i++)
				{
					string className = classList.Items[i].Text;
					string supporting = classList.Items[i].SubItems[1].Text;
					ClassListElement newElement = new ClassListElement (className, supporting);
					theClasses.Add(newElement);
				}
				return theClasses;
			}
		}
	}

}
