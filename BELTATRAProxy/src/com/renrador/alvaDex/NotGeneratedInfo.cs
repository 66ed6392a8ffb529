using System;
using System.Collections;
using System.Windows.Forms;
using com.renrador.jnbproxy;

namespace com.renrador.alvaDex
{
	/// <summary>
	/// Lists the members that could not be generated into the proxy JAR file.
	/// </summary>
	public class NotGeneratedInfo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox membersBox;
		private System.Windows.Forms.Button okButton;
		private System.ComponentModel.Container components = null;

		private delegate void ShowAction(ArrayList notGenerated);

		/// <summary>
		/// Shows the members of notGenerated (BELTATRA*Info objects); nothing when it is empty.
		/// Called from the build thread too: the dialog is shown on the thread of the open window.
		/// </summary>
		public static void show(ArrayList notGenerated)
		{
			if (notGenerated == null || notGenerated.Count == 0)
			{
				return;
			}
			// The first open form is the owner. With no open form the dialog has no owner and runs
			// on the calling thread.
			Form owner = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
			if (owner != null && owner.InvokeRequired)
			{
				// Invoke blocks until the dialog is closed. show runs again on the owner's thread,
				// where InvokeRequired is false.
				owner.Invoke(new ShowAction(show), new object[] { notGenerated });
				return;
			}
			// using disposes the dialog, since a form shown with ShowDialog is not disposed when
			// it closes.
			using (NotGeneratedInfo dialog = new NotGeneratedInfo(notGenerated))
			{
				dialog.ShowDialog(owner);
			}
		}

		public NotGeneratedInfo(ArrayList notGenerated)
		{
			InitializeComponent();
			string text = "";
			foreach (object member in notGenerated)
			{
				text += describe(member) + "\r\n";
			}
			membersBox.Text = text;
			membersBox.SelectionLength = 0;
		}

		/// <summary>
		/// One line per member. For example, a method int add(int, int) gives "method int add(int,
		/// int)". Types not listed here fall back to ToString.
		/// </summary>
		private static string describe(object member)
		{
			if (member is BELTATRAMethodInfo)
			{
				BELTATRAMethodInfo m = (BELTATRAMethodInfo)member;
				return "method " + m.returnClass + " " + m.methodName + "(" + String.Join(", ", m.paramClasses) + ")";
			}
			if (member is BELTATRAConstructorInfo)
			{
				return "constructor (" + String.Join(", ", ((BELTATRAConstructorInfo)member).paramClasses) + ")";
			}
			if (member is BELTATRAFieldInfo)
			{
				BELTATRAFieldInfo f = (BELTATRAFieldInfo)member;
				return "field " + f.className + " " + f.fieldName;
			}
			if (member is BELTATRAPropertyInfo)
			{
				BELTATRAPropertyInfo p = (BELTATRAPropertyInfo)member;
				return "property " + p.propertyType + " " + p.propertyName;
			}
			if (member is BELTATRAEventInfo)
			{
				BELTATRAEventInfo e = (BELTATRAEventInfo)member;
				return "event " + e.eventType + " " + e.eventName;
			}
			return member.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.membersBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(352, 32);
			this.label1.TabIndex = 0;
			this.label1.Text = "The proxies were generated, but the following members could not be generated and" +
				" were left out:";
			// 
			// membersBox
			// 
			this.membersBox.Location = new System.Drawing.Point(8, 40);
			this.membersBox.Multiline = true;
			this.membersBox.Name = "membersBox";
			this.membersBox.ReadOnly = true;
			this.membersBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.membersBox.Size = new System.Drawing.Size(344, 144);
			this.membersBox.TabIndex = 1;
			this.membersBox.WordWrap = false;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(144, 200);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "&OK";
			// 
			// NotGeneratedInfo
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(368, 229);
			this.ControlBox = false;
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.membersBox);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "NotGeneratedInfo";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Members not generated";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
