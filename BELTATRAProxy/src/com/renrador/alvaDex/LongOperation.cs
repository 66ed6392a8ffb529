using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace com.renrador.alvaDex
{
	/// <summary>
	/// Yes/No dialog about a long operation. Enter answers Yes and Escape answers No; DontAskAgain
	/// reads the checkbox once the dialog has closed.
	/// </summary>
	public class LongOperation : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox dontAskAgain;
		private System.Windows.Forms.Button yesButton;
		private System.Windows.Forms.Button noButton;
		private System.ComponentModel.Container components = null;

		public LongOperation()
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
			this.dontAskAgain = new System.Windows.Forms.CheckBox();
			this.yesButton = new System.Windows.Forms.Button();
			this.noButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(304, 32);
			this.label1.TabIndex = 0;
			this.label1.Text = "This operation may take a long time.  Do you want to continue?";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// dontAskAgain
			// 
			this.dontAskAgain.Location = new System.Drawing.Point(88, 40);
			this.dontAskAgain.Name = "dontAskAgain";
			this.dontAskAgain.Size = new System.Drawing.Size(160, 24);
			this.dontAskAgain.TabIndex = 1;
			this.dontAskAgain.Text = "Don\'t ask me this again.";
			// 
			// yesButton
			// 
			this.yesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.yesButton.Location = new System.Drawing.Point(72, 80);
			this.yesButton.Name = "yesButton";
			this.yesButton.Size = new System.Drawing.Size(75, 23);
			this.yesButton.TabIndex = 2;
			this.yesButton.Text = "&Yes";
			// 
			// noButton
			// 
			this.noButton.DialogResult = System.Windows.Forms.DialogResult.No;
			this.noButton.Location = new System.Drawing.Point(168, 80);
			this.noButton.Name = "noButton";
			this.noButton.Size = new System.Drawing.Size(75, 23);
			this.noButton.TabIndex = 3;
			this.noButton.Text = "&No";
			// 
			// LongOperation
			// 
			this.AcceptButton = this.yesButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.noButton;
			this.ClientSize = new System.Drawing.Size(320, 112);
			this.Controls.Add(this.noButton);
			this.Controls.Add(this.yesButton);
			this.Controls.Add(this.dontAskAgain);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LongOperation";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Long operation";
			this.ResumeLayout(false);

		}
		#endregion

		public bool DontAskAgain
		{
			get { return dontAskAgain.Checked; }
		}
	}
}
