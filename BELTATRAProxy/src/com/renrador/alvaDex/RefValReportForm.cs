/*
 * Fixed-size modal dialog that lists reference/value inconsistencies in a read-only, scrollable,
 * unwrapped text box. It is closed by OK, which is also the accept button for Enter.
 */
using System.Drawing;
using System.Windows.Forms;
using com.renrador.jnbproxy;

namespace com.renrador.alvaDex
{
	public class RefValReportForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox reportTextBox;
		private System.Windows.Forms.Button okButton;
		private System.ComponentModel.Container components = null;

		public RefValReportForm(string reportString)
		{
			InitializeComponent();
			reportTextBox.Text = reportString;
			// Clears any selection so the report does not open highlighted.
			reportTextBox.SelectionLength = 0;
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
			this.reportTextBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(424, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "The following inconsistencies in by-reference/value specifications have been foun" +
				"d:";
			// 
			// reportTextBox
			// 
			this.reportTextBox.Location = new System.Drawing.Point(16, 32);
			this.reportTextBox.Multiline = true;
			this.reportTextBox.Name = "reportTextBox";
			this.reportTextBox.ReadOnly = true;
			this.reportTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.reportTextBox.Size = new System.Drawing.Size(688, 192);
			this.reportTextBox.TabIndex = 1;
			this.reportTextBox.WordWrap = false;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(323, 240);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "&OK";
			// 
			// RefValReportForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(720, 278);
			this.ControlBox = false;
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.reportTextBox);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "RefValReportForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Reference/value inconsistencies";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion

	}
}
