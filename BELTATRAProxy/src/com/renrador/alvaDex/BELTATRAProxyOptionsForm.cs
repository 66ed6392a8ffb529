using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace com.renrador.alvaDex
{
	/// <summary>
	/// Dialog for the two options. The caller reads them back only when ShowDialog returns OK.
	/// </summary>
	public class BELTATRAProxyOptionsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox verboseCheckBox;
		private System.Windows.Forms.CheckBox askAboutLongCheckBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.ComponentModel.Container components = null;

		public BELTATRAProxyOptionsForm()
		{
			InitializeComponent();
			// the caller presets only AskAboutLong: verbose mode starts as saved
			verboseCheckBox.Checked = new BELTATRAProxyOptions().VerboseMode;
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
			this.verboseCheckBox = new System.Windows.Forms.CheckBox();
			this.askAboutLongCheckBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// verboseCheckBox
			// 
			this.verboseCheckBox.Location = new System.Drawing.Point(16, 8);
			this.verboseCheckBox.Name = "verboseCheckBox";
			this.verboseCheckBox.Size = new System.Drawing.Size(240, 24);
			this.verboseCheckBox.TabIndex = 0;
			this.verboseCheckBox.Text = "&Verbose mode";
			// 
			// askAboutLongCheckBox
			// 
			this.askAboutLongCheckBox.Location = new System.Drawing.Point(16, 32);
			this.askAboutLongCheckBox.Name = "askAboutLongCheckBox";
			this.askAboutLongCheckBox.Size = new System.Drawing.Size(240, 24);
			this.askAboutLongCheckBox.TabIndex = 1;
			this.askAboutLongCheckBox.Text = "&Ask before long operations";
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(48, 72);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "&OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(144, 72);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "&Cancel";
			// 
			// BELTATRAProxyOptionsForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(266, 104);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.askAboutLongCheckBox);
			this.Controls.Add(this.verboseCheckBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BELTATRAProxyOptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "BELTATRAProxy options";
			this.ResumeLayout(false);

		}
		#endregion

		public bool AskAboutLong
		{
			get { return askAboutLongCheckBox.Checked; }
			set { askAboutLongCheckBox.Checked = value; }
		}

		/// <summary>
		/// There is no setter. The constructor loads the saved value through a new
		/// BELTATRAProxyOptions, which reads the registry again.
		/// </summary>
		public bool VerboseMode
		{
			get { return verboseCheckBox.Checked; }
		}
	}
}
