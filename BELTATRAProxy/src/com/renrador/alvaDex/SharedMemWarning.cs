/*
 * Fixed-size modal warning about shared memory communications, with an OK button and a "don't tell
 * me again" checkbox the caller reads after ShowDialog.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace com.renrador.alvaDex
{
	public class SharedMemWarning : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox dontTellAgain;
		private System.Windows.Forms.Button okButton;
		private System.ComponentModel.Container components = null;

		public SharedMemWarning()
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
			this.dontTellAgain = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(368, 48);
			this.label1.TabIndex = 0;
			this.label1.Text = "We do not recommend using shared memory communications with the GUI version of the" +
				" proxy generation tool, since you will need to exit and restart the tool every t" +
				"ime you change the classpath.";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// dontTellAgain
			// 
			this.dontTellAgain.Location = new System.Drawing.Point(120, 56);
			this.dontTellAgain.Name = "dontTellAgain";
			this.dontTellAgain.Size = new System.Drawing.Size(144, 24);
			this.dontTellAgain.TabIndex = 1;
			this.dontTellAgain.Text = "Don\'t tell me this again.";
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(152, 96);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "&OK";
			// 
			// SharedMemWarning
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 134);
			this.ControlBox = false;
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.dontTellAgain);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "SharedMemWarning";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Shared memory communications";
			this.ResumeLayout(false);

		}
        #endregion
		/// <summary>
		/// Reports the checkbox state at the time of the call; false unless the user ticked it.
		/// </summary>
		public bool DontTellAgain  {
			get { return dontTellAgain.Checked; }
		}
	}
}
