using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace com.renrador.alvaDex
{
	/// <summary>
	/// Modal dialog: Enter closes it with OK through findButton and Escape closes it with Cancel,
	/// so callers read the properties after it closes.
	/// </summary>
	public class FindForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox findTextBox;
		private System.Windows.Forms.GroupBox scanGroup;
		private System.Windows.Forms.RadioButton environmentRadio;
		private System.Windows.Forms.RadioButton proxiesRadio;
		private System.Windows.Forms.GroupBox directionGroup;
		private System.Windows.Forms.RadioButton upRadio;
		private System.Windows.Forms.RadioButton downRadio;
		private System.Windows.Forms.CheckBox wholeWordCheckBox;
		private System.Windows.Forms.CheckBox matchCaseCheckBox;
		private System.Windows.Forms.Button findButton;
		private System.Windows.Forms.Button cancelButton;
		private System.ComponentModel.Container components = null;

		public FindForm()
		{
			InitializeComponent();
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
			this.findTextBox = new System.Windows.Forms.TextBox();
			this.scanGroup = new System.Windows.Forms.GroupBox();
			this.environmentRadio = new System.Windows.Forms.RadioButton();
			this.proxiesRadio = new System.Windows.Forms.RadioButton();
			this.directionGroup = new System.Windows.Forms.GroupBox();
			this.upRadio = new System.Windows.Forms.RadioButton();
			this.downRadio = new System.Windows.Forms.RadioButton();
			this.wholeWordCheckBox = new System.Windows.Forms.CheckBox();
			this.matchCaseCheckBox = new System.Windows.Forms.CheckBox();
			this.findButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.scanGroup.SuspendLayout();
			this.directionGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Fi&nd what:";
			// 
			// findTextBox
			// 
			this.findTextBox.Location = new System.Drawing.Point(72, 8);
			this.findTextBox.Name = "findTextBox";
			this.findTextBox.Size = new System.Drawing.Size(232, 20);
			this.findTextBox.TabIndex = 1;
			// 
			// scanGroup
			// 
			this.scanGroup.Controls.Add(this.proxiesRadio);
			this.scanGroup.Controls.Add(this.environmentRadio);
			this.scanGroup.Location = new System.Drawing.Point(8, 40);
			this.scanGroup.Name = "scanGroup";
			this.scanGroup.Size = new System.Drawing.Size(144, 72);
			this.scanGroup.TabIndex = 2;
			this.scanGroup.TabStop = false;
			this.scanGroup.Text = "Look in";
			// 
			// environmentRadio
			// 
			this.environmentRadio.Checked = true;
			this.environmentRadio.Location = new System.Drawing.Point(8, 16);
			this.environmentRadio.Name = "environmentRadio";
			this.environmentRadio.Size = new System.Drawing.Size(128, 24);
			this.environmentRadio.TabIndex = 0;
			this.environmentRadio.TabStop = true;
			this.environmentRadio.Text = "&Environment";
			// 
			// proxiesRadio
			// 
			this.proxiesRadio.Location = new System.Drawing.Point(8, 40);
			this.proxiesRadio.Name = "proxiesRadio";
			this.proxiesRadio.Size = new System.Drawing.Size(128, 24);
			this.proxiesRadio.TabIndex = 1;
			this.proxiesRadio.Text = "Exposed &proxies";
			// 
			// directionGroup
			// 
			this.directionGroup.Controls.Add(this.downRadio);
			this.directionGroup.Controls.Add(this.upRadio);
			this.directionGroup.Location = new System.Drawing.Point(160, 40);
			this.directionGroup.Name = "directionGroup";
			this.directionGroup.Size = new System.Drawing.Size(144, 72);
			this.directionGroup.TabIndex = 3;
			this.directionGroup.TabStop = false;
			this.directionGroup.Text = "Direction";
			// 
			// upRadio
			// 
			this.upRadio.Location = new System.Drawing.Point(8, 16);
			this.upRadio.Name = "upRadio";
			this.upRadio.Size = new System.Drawing.Size(128, 24);
			this.upRadio.TabIndex = 0;
			this.upRadio.Text = "&Up";
			// 
			// downRadio
			// 
			this.downRadio.Checked = true;
			this.downRadio.Location = new System.Drawing.Point(8, 40);
			this.downRadio.Name = "downRadio";
			this.downRadio.Size = new System.Drawing.Size(128, 24);
			this.downRadio.TabIndex = 1;
			this.downRadio.TabStop = true;
			this.downRadio.Text = "&Down";
			// 
			// wholeWordCheckBox
			// 
			this.wholeWordCheckBox.Location = new System.Drawing.Point(8, 120);
			this.wholeWordCheckBox.Name = "wholeWordCheckBox";
			this.wholeWordCheckBox.Size = new System.Drawing.Size(144, 24);
			this.wholeWordCheckBox.TabIndex = 4;
			this.wholeWordCheckBox.Text = "Match &whole word only";
			// 
			// matchCaseCheckBox
			// 
			this.matchCaseCheckBox.Location = new System.Drawing.Point(8, 144);
			this.matchCaseCheckBox.Name = "matchCaseCheckBox";
			this.matchCaseCheckBox.Size = new System.Drawing.Size(144, 24);
			this.matchCaseCheckBox.TabIndex = 5;
			this.matchCaseCheckBox.Text = "Match &case";
			// 
			// findButton
			// 
			this.findButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.findButton.Location = new System.Drawing.Point(312, 8);
			this.findButton.Name = "findButton";
			this.findButton.Size = new System.Drawing.Size(75, 23);
			this.findButton.TabIndex = 6;
			this.findButton.Text = "&Find";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(312, 40);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 7;
			this.cancelButton.Text = "Cancel";
			// 
			// FindForm
			// 
			this.AcceptButton = this.findButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(394, 176);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.findButton);
			this.Controls.Add(this.matchCaseCheckBox);
			this.Controls.Add(this.wholeWordCheckBox);
			this.Controls.Add(this.directionGroup);
			this.Controls.Add(this.scanGroup);
			this.Controls.Add(this.findTextBox);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FindForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Find";
			this.scanGroup.ResumeLayout(false);
			this.directionGroup.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public string FindText
		{
			get { return findTextBox.Text; }
			set { findTextBox.Text = value; }
		}

		// environment pane, or else the exposed proxies pane
		public bool ScanEnvironment
		{
			get { return environmentRadio.Checked; }
			// Clearing one radio never checks its sibling, so both are set to keep exactly one of
			// them checked.
			set { environmentRadio.Checked = value; proxiesRadio.Checked = !value; }
		}

		public bool ScanProxies
		{
			// This is write-only; read it back as !ScanEnvironment.
			set { ScanEnvironment = !value; }
		}

		public bool ScanDown
		{
			get { return downRadio.Checked; }
			set { downRadio.Checked = value; upRadio.Checked = !value; }
		}

		public bool WholeWord
		{
			get { return wholeWordCheckBox.Checked; }
			set { wholeWordCheckBox.Checked = value; }
		}

		public bool MatchCase
		{
			get { return matchCaseCheckBox.Checked; }
			set { matchCaseCheckBox.Checked = value; }
		}

		// an earlier search is under way: this one starts again from the selection
		public bool FindPending
		{
			// Only the caption changes; the button still closes the dialog with OK.
			set { findButton.Text = value ? "Find &Next" : "&Find"; }
		}
	}
}
