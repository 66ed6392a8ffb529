/*
 * Dialog that lists class names, one per line, in a read-only box under a heading set by the
 * constructor arguments. One heading names the missing classes for the side of the project
 * direction; the other says the listed proxies need an EE license. Callers add each name with
 * addClass before showing the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace com.renrador.alvaDex {
  public class MissingClassesForm : System.Windows.Forms.Form {
    /// <summary>
    /// {0} is filled with "Java" or ".NET" depending on the project direction.
    /// </summary>
    private static String format = "The operation could not be completed because the following {0} classes or classes on which they were dependent could not be found:";

    private System.Windows.Forms.Label label1;	
    private System.Windows.Forms.TextBox missingClassesBox;
    private System.Windows.Forms.Button okButton;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public MissingClassesForm(ProjectType projectType, MissingClassesType missingClassesType) {
      InitializeComponent();
      if (missingClassesType == MissingClassesType.missingClasses) {
	this.Text = "Missing classes";
	// A .NET to Java project is missing Java classes; every other project type gets ".NET".
	if (projectType == ProjectType.DotNetToJava) {
	  label1.Text = String.Format(format, "Java"); 
	}
	else {
	  label1.Text = String.Format(format, ".NET");
	}
      }
      else {
	this.Text = "Need EE license to generate these classes";
	label1.Text = "Proxies for the following classes could not be generated because an EE license is required:";
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing ) {
      if( disposing ) {
	if( components != null )
	  components.Dispose();
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent() {
      this.label1 = new System.Windows.Forms.Label();
      this.missingClassesBox = new System.Windows.Forms.TextBox();
      this.okButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(8, 8);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(352, 32);
      this.label1.TabIndex = 0;
      this.label1.Text = "The operation could not be completed because the following Java classes could not" +
	" be found:";
      // 
      // missingClassesBox
      // 
      this.missingClassesBox.Location = new System.Drawing.Point(8, 40);
      this.missingClassesBox.Multiline = true;
      this.missingClassesBox.Name = "missingClassesBox";
      this.missingClassesBox.ReadOnly = true;
      this.missingClassesBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.missingClassesBox.Size = new System.Drawing.Size(344, 144);
      this.missingClassesBox.TabIndex = 1;
      this.missingClassesBox.WordWrap = false;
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
      // MissingClassesForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(368, 229);
      this.ControlBox = false;
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.missingClassesBox);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "MissingClassesForm";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Missing classes";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    /// <summary>
    /// Each name ends with CRLF, so the text always ends with a newline; setting SelectionLength to
    /// zero leaves nothing highlighted after the update.
    /// </summary>
    public void addClass(String className) {
      this.missingClassesBox.Text = this.missingClassesBox.Text + className + "\r\n";
      this.missingClassesBox.SelectionLength = 0;
    }
  }
}
