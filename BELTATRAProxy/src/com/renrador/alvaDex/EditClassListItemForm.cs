using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace com.renrador.alvaDex
{
	public class EditClassListItemForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox classNameBox;
		private System.Windows.Forms.CheckBox supportingClassCheckBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.ComponentModel.Container components = null;

		// getSupporting is "Yes" or "No", as in the class list
		public EditClassListItemForm(string className, string getSupporting)
		{
			InitializeComponent();
			classNameBox.Text = className;
			supportingClassCheckBox.Checked = (getSupporting == "Yes");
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
			this.classNameBox = new System.Windows.Forms.TextBox();
			this.supportingClassCheckBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(232, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Class name:";
			// 
			// classNameBox
			// 
			this.classNameBox.Location = new System.Drawing.Point(8, 32);
			this.classNameBox.Name = "classNameBox";
			this.classNameBox.Size = new System.Drawing.Size(256, 20);
			this.classNameBox.TabIndex = 1;
			this.classNameBox.TextChanged += new System.EventHandler(this.classNameBox_TextChanged);
			// 
			// supportingClassCheckBox
			// 
			this.supportingClassCheckBox.Location = new System.Drawing.Point(272, 30);
			this.supportingClassCheckBox.Name = "supportingClassCheckBox";
			this.supportingClassCheckBox.Size = new System.Drawing.Size(168, 24);
			this.supportingClassCheckBox.TabIndex = 2;
			this.supportingClassCheckBox.Text = "Include supporting classes";
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(136, 72);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 3;
			this.okButton.Text = "&OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(232, 72);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "&Cancel";
			// 
			// EditClassListItemForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(448, 104);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.supportingClassCheckBox);
			this.Controls.Add(this.classNameBox);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditClassListItemForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit class";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void classNameBox_TextChanged(object sender, System.EventArgs e)
		{
			// ClassName trims, so a whitespace-only name disables OK just like an empty one.
			okButton.Enabled = ClassName.Length > 0;
		}

		public string ClassName
		{
			get { return classNameBox.Text.Trim(); }
		}

		/// <summary>
		/// Uses the same "Yes"/"No" strings that the constructor accepts.
		/// </summary>
		public string GetSupportingClasses
		{
			get { return supportingClassCheckBox.Checked ? "Yes" : "No"; }
		}
	}
}
