/*
 * Start-up dialog that offers to create a Java to .NET project, open a recent project or open
 * another project, and reports the choice through launchType and SelectedProject after it closes.
 * The .NET to Java option is always disabled, and the Java to .NET option is also disabled when
 * the proxy manager's isExpress returns true. On load it lists only recent project files that
 * still exist, selects the first one, and checks a default option. OK stays disabled until some
 * radio button's CheckedChanged handler runs.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using com.renrador.jnbproxy.proxym;

namespace com.renrador.alvaDex {
  public class LaunchForm : System.Windows.Forms.Form {
    private System.Windows.Forms.RadioButton newNetJavaRadioButton1;
    private System.Windows.Forms.RadioButton newJavaNetRadioButton1;
    private System.Windows.Forms.RadioButton openProjectRadioButton1;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.ListBox recentProjectListBox;
    private System.Windows.Forms.RadioButton openRecentProjectRadioButton1;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public LaunchForm() {
      InitializeComponent();

      this.newNetJavaRadioButton1.Enabled = false;

      // The manager is looked up by the name "PProxyManager" on every construction.
      if (ProxyMFactory.getInstance("PProxyManager").isExpress()) {
	this.newJavaNetRadioButton1.Enabled = false;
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
      this.newNetJavaRadioButton1 = new System.Windows.Forms.RadioButton();
      this.newJavaNetRadioButton1 = new System.Windows.Forms.RadioButton();
      this.openProjectRadioButton1 = new System.Windows.Forms.RadioButton();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.openRecentProjectRadioButton1 = new System.Windows.Forms.RadioButton();
      this.recentProjectListBox = new System.Windows.Forms.ListBox();
      this.SuspendLayout();
      // 
      // newNetJavaRadioButton1
      // 
      this.newNetJavaRadioButton1.Location = new System.Drawing.Point(24, 16);
      this.newNetJavaRadioButton1.Name = "newNetJavaRadioButton1";
      this.newNetJavaRadioButton1.Size = new System.Drawing.Size(232, 24);
      this.newNetJavaRadioButton1.TabIndex = 0;
      this.newNetJavaRadioButton1.Text = "Create new .&Net -> Java project";
      this.newNetJavaRadioButton1.CheckedChanged += new System.EventHandler(this.newNetJavaRadioButton1_CheckedChanged);
      // 
      // newJavaNetRadioButton1
      // 
      this.newJavaNetRadioButton1.Location = new System.Drawing.Point(24, 48);
      this.newJavaNetRadioButton1.Name = "newJavaNetRadioButton1";
      this.newJavaNetRadioButton1.Size = new System.Drawing.Size(232, 24);
      this.newJavaNetRadioButton1.TabIndex = 1;
      this.newJavaNetRadioButton1.Text = "Create new &Java -> .NET project";
      this.newJavaNetRadioButton1.CheckedChanged += new System.EventHandler(this.newJavaNetRadioButton1_CheckedChanged);
      // 
      // openProjectRadioButton1
      // 
      this.openProjectRadioButton1.Location = new System.Drawing.Point(24, 200);
      this.openProjectRadioButton1.Name = "openProjectRadioButton1";
      this.openProjectRadioButton1.Size = new System.Drawing.Size(232, 24);
      this.openProjectRadioButton1.TabIndex = 4;
      this.openProjectRadioButton1.Text = "&Open another existing project";
      this.openProjectRadioButton1.CheckedChanged += new System.EventHandler(this.openProjectRadioButton1_CheckedChanged);
      // 
      // okButton
      // 
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Enabled = false;
      this.okButton.Location = new System.Drawing.Point(32, 232);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.TabIndex = 5;
      this.okButton.Text = "O&K";
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(168, 232);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 5;
      this.cancelButton.Text = "&Cancel";
      // 
      // openRecentProjectRadioButton1
      // 
      this.openRecentProjectRadioButton1.Location = new System.Drawing.Point(24, 80);
      this.openRecentProjectRadioButton1.Name = "openRecentProjectRadioButton1";
      this.openRecentProjectRadioButton1.Size = new System.Drawing.Size(240, 24);
      this.openRecentProjectRadioButton1.TabIndex = 2;
      this.openRecentProjectRadioButton1.Text = "Open &recent project";
      this.openRecentProjectRadioButton1.CheckedChanged += new System.EventHandler(this.OpenRecentProjectRadioButton1_CheckedChanged);
      // 
      // recentProjectListBox
      // 
      this.recentProjectListBox.Enabled = false;
      this.recentProjectListBox.HorizontalScrollbar = true;
      this.recentProjectListBox.Location = new System.Drawing.Point(24, 112);
      this.recentProjectListBox.Name = "recentProjectListBox";
      this.recentProjectListBox.Size = new System.Drawing.Size(232, 82);
      this.recentProjectListBox.TabIndex = 3;
      // 
      // LaunchForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(272, 272);
      this.ControlBox = false;
      this.Controls.Add(this.recentProjectListBox);
      this.Controls.Add(this.openRecentProjectRadioButton1);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.openProjectRadioButton1);
      this.Controls.Add(this.newJavaNetRadioButton1);
      this.Controls.Add(this.newNetJavaRadioButton1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "LaunchForm";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Launch BELTATRAProxy";
      this.Load += new System.EventHandler(this.LaunchForm_Load);
      this.ResumeLayout(false);

    }


    private void newNetJavaRadioButton1_CheckedChanged(object sender, System.EventArgs e) {
      this.okButton.Enabled = true;
      this.recentProjectListBox.Enabled = false;
    }

    private void newJavaNetRadioButton1_CheckedChanged(object sender, System.EventArgs e) {
      this.okButton.Enabled = true;
      this.recentProjectListBox.Enabled = false;
    }

    private void openProjectRadioButton1_CheckedChanged(object sender, System.EventArgs e) {
      this.okButton.Enabled = true;
      this.recentProjectListBox.Enabled = false;
    }

    /// <summary>
    /// Only this option enables the recent-project list; the other three handlers disable it again.
    /// </summary>
    private void OpenRecentProjectRadioButton1_CheckedChanged(object sender, System.EventArgs e) {
      this.okButton.Enabled = true;
      this.recentProjectListBox.Enabled = true;
    }

    private void LaunchForm_Load(object sender, System.EventArgs e) {
      MRUFiles mruFiles = new MRUFiles();
      
      // With no recent entries, Java to .NET becomes the checked option.
      if (mruFiles.Length == 0) {
	this.openRecentProjectRadioButton1.Enabled = false;
	this.recentProjectListBox.Items.Clear();
	this.newJavaNetRadioButton1.Checked = true;
      } 
      else {
	this.openRecentProjectRadioButton1.Enabled = true;
	this.recentProjectListBox.Items.Clear();

	bool enableOpenRecent = false;
	for (int i = 0; i < mruFiles.Length; i++) {
	  String file = mruFiles[i];

	  if (File.Exists(file)) {
	    this.recentProjectListBox.Items.Add(file);
	    enableOpenRecent = true;
	  }
	}

	// If every listed file has gone, the recent option is disabled just as when the list is empty.
	if (enableOpenRecent == false) {
	  this.openRecentProjectRadioButton1.Enabled = false;
	  this.recentProjectListBox.Items.Clear();
	}
	else {
	  this.recentProjectListBox.SelectedIndex = 0;
	}

	// Checking a button raises CheckedChanged, which enables OK, so the form opens with a choice
	// already made.
	if (openRecentProjectRadioButton1.Enabled) {
	  this.openRecentProjectRadioButton1.Checked = true;
	}
	else {
	  this.newJavaNetRadioButton1.Checked = true;
	}
      }
    }

    /// <summary>
    /// OpenExisting is the fallback whenever none of the first three buttons is checked.
    /// </summary>
    public LaunchType launchType {
      get {
	if (this.newNetJavaRadioButton1.Checked) {
	  return LaunchType.NewNetJava;
	}
	else if (this.newJavaNetRadioButton1.Checked) {
	  return LaunchType.NewJavaNet;
	}
	else if (this.openRecentProjectRadioButton1.Checked) {
	  return LaunchType.OpenRecent;
	}
	else {
	  return LaunchType.OpenExisting;
	}
      }
    }

    /// <summary>
    /// Returns an empty string when nothing is selected, for example when no recent files exist.
    /// </summary>
    public string SelectedProject {
      get {
	int index = this.recentProjectListBox.SelectedIndex;

	if (index == -1) {
	  return "";
	}
	else {
	  return (string)this.recentProjectListBox.Items[index];
	}
      }
    }
  }
}
