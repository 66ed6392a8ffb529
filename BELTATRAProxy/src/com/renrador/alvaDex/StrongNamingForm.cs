using System;
using System.Text.RegularExpressions;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace com.renrador.alvaDex {
	/// <summary>
	/// This is the dialog form wherein the user can specify strong naming options. Use the "new" keyword 
	/// with an instance of the StrongNamingOptions class to construct this form, then
	/// call its dialog box member to display it.
	/// </summary>
	public class StrongNamingForm : System.Windows.Forms.Form {
		private System.Windows.Forms.CheckBox doStrongNaming;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox signingBox;
		private System.Windows.Forms.RadioButton dontSign;
		private System.Windows.Forms.RadioButton sign;
		private System.Windows.Forms.RadioButton delaySigning;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.TextBox snKeyName;
		private System.Windows.Forms.TextBox versionNumber;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.OpenFileDialog getKeyFileDialog;
		private static Regex versionFormat = new Regex(@"^[0-9]+\.[0-9]+(\.[0-9]+){0,2}$");

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Default constructor. The user-selectable strong naming options assume their default values until the user changes them. Use this constructor
		/// if you are displaying strong naming options for the first time; to display previously-selected options, use the constructor that takes as
		/// an argument an instance of the StrongNamingOptions class.
		/// </summary> 
		public StrongNamingForm() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Constructor form that initializes strong naming options to the into held in its argument. Use this constructor when you wish to
		/// display strong naming options to the user *after* the user has previously specified and selected some strong naming options.
		/// </summary>
		/// <param name="sn">Strong naming options to be displayed in the new form.</param> 
		public StrongNamingForm(StrongNamingOptions sn) {
			// Controls must exist before the options are applied. Each assignment that changes a
			// control raises its change handler, which re-runs validate. Assignments equal to the
			// designer defaults raise nothing.
			InitializeComponent();

			this.doStrongNaming.Checked = sn.DoStrongNaming;
			this.versionNumber.Text = sn.VersionNumber;
			// With no default case, an unlisted value keeps the designer default, Don't sign.
			switch (sn.SignOptions) {
				case com.renrador.jnbproxy.Signing.DontSign :
					this.dontSign.Checked = true;
					break;
				case com.renrador.jnbproxy.Signing.Sign :
					this.sign.Checked = true;
					break;
				case com.renrador.jnbproxy.Signing.DelaySign :
					this.delaySigning.Checked = true;
					break;
			}

			this.snKeyName.Text = sn.SnKey;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.doStrongNaming = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.signingBox = new System.Windows.Forms.GroupBox();
			this.browseButton = new System.Windows.Forms.Button();
			this.snKeyName = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.delaySigning = new System.Windows.Forms.RadioButton();
			this.sign = new System.Windows.Forms.RadioButton();
			this.dontSign = new System.Windows.Forms.RadioButton();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.versionNumber = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.getKeyFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.signingBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// doStrongNaming
			// 
			this.doStrongNaming.Location = new System.Drawing.Point(16, 8);
			this.doStrongNaming.Name = "doStrongNaming";
			this.doStrongNaming.Size = new System.Drawing.Size(432, 24);
			this.doStrongNaming.TabIndex = 1;
			this.doStrongNaming.Text = "Strong name the assembly";
			this.doStrongNaming.CheckedChanged += new System.EventHandler(this.doStrongNaming_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Version number:";
			// 
			// signingBox
			// 
			this.signingBox.Controls.Add(this.browseButton);
			this.signingBox.Controls.Add(this.snKeyName);
			this.signingBox.Controls.Add(this.label5);
			this.signingBox.Controls.Add(this.delaySigning);
			this.signingBox.Controls.Add(this.sign);
			this.signingBox.Controls.Add(this.dontSign);
			this.signingBox.Enabled = false;
			this.signingBox.Location = new System.Drawing.Point(16, 72);
			this.signingBox.Name = "signingBox";
			this.signingBox.Size = new System.Drawing.Size(432, 128);
			this.signingBox.TabIndex = 0;
			this.signingBox.TabStop = false;
			this.signingBox.Text = "Signing";
			// 
			// browseButton
			// 
			this.browseButton.Enabled = false;
			this.browseButton.Location = new System.Drawing.Point(328, 96);
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new System.Drawing.Size(75, 23);
			this.browseButton.TabIndex = 10;
			this.browseButton.Text = "&Browse...";
			this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
			// 
			// snKeyName
			// 
			this.snKeyName.Enabled = false;
			this.snKeyName.Location = new System.Drawing.Point(80, 96);
			this.snKeyName.Name = "snKeyName";
			this.snKeyName.ReadOnly = true;
			this.snKeyName.Size = new System.Drawing.Size(224, 20);
			this.snKeyName.TabIndex = 9;
			this.snKeyName.TextChanged += new System.EventHandler(this.snKeyName_TextChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(16, 96);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(48, 16);
			this.label5.TabIndex = 3;
			this.label5.Text = "Key file:";
			// 
			// delaySigning
			// 
			this.delaySigning.Location = new System.Drawing.Point(16, 64);
			this.delaySigning.Name = "delaySigning";
			this.delaySigning.Size = new System.Drawing.Size(104, 24);
			this.delaySigning.TabIndex = 8;
			this.delaySigning.TabStop = true;
			this.delaySigning.Text = "Delay signing";
			this.delaySigning.CheckedChanged += new System.EventHandler(this.delaySigning_CheckedChanged);
			// 
			// sign
			// 
			this.sign.Location = new System.Drawing.Point(16, 40);
			this.sign.Name = "sign";
			this.sign.Size = new System.Drawing.Size(104, 24);
			this.sign.TabIndex = 7;
			this.sign.TabStop = true;
			this.sign.Text = "Sign";
			this.sign.CheckedChanged += new System.EventHandler(this.sign_CheckedChanged);
			// 
			// dontSign
			// 
			this.dontSign.Checked = true;
			this.dontSign.Location = new System.Drawing.Point(16, 16);
			this.dontSign.Name = "dontSign";
			this.dontSign.Size = new System.Drawing.Size(104, 24);
			this.dontSign.TabIndex = 6;
			this.dontSign.TabStop = true;
			this.dontSign.Text = "Don't sign";
			this.dontSign.CheckedChanged += new System.EventHandler(this.dontSign_CheckedChanged);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Enabled = true;
			this.okButton.Location = new System.Drawing.Point(128, 216);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 11;
			this.okButton.Text = "&OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(264, 216);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 12;
			this.cancelButton.Text = "&Cancel";
			// 
			// versionNumber
			// 
			this.versionNumber.Enabled = false;
			this.versionNumber.Location = new System.Drawing.Point(104, 40);
			this.versionNumber.Name = "versionNumber";
			this.versionNumber.Size = new System.Drawing.Size(160, 20);
			this.versionNumber.TabIndex = 13;
			this.versionNumber.TextChanged += new System.EventHandler(this.versionNumber_TextChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(280, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(144, 16);
			this.label2.TabIndex = 14;
			this.label2.Text = "major.minor.build.revision";
			// 
			// getKeyFileDialog
			// 
			this.getKeyFileDialog.DefaultExt = "snk";
			this.getKeyFileDialog.Filter = "Strong name key files  (*.snk)| *.snk";
			this.getKeyFileDialog.RestoreDirectory = true;
			this.getKeyFileDialog.Title = "Select strong name key file";
			// 
			// StrongNamingForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(472, 254);
			this.ControlBox = false;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.versionNumber);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.signingBox);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.doStrongNaming);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "StrongNamingForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Strong Naming";
			this.signingBox.ResumeLayout(false);
			this.signingBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		// enable various fields when "Strong Name the Assembly" is checked
		private void doStrongNaming_CheckedChanged(object sender, System.EventArgs e) {
			// Enabling signingBox does not by itself enable the key box and Browse; those follow
			// the sign option through enableSnKeyEnter.
			if (this.doStrongNaming.Checked) {
				this.versionNumber.Enabled = true;
				this.signingBox.Enabled = true;
			}
			else {
				this.versionNumber.Enabled = false;
				this.signingBox.Enabled = false;
			}
			// Turning strong naming off re-enables OK even if the version or key is invalid.
			validate();
		}

		// handler for validation period after user changes a value
		private void major_TextChanged(object sender, System.EventArgs e) {
			validate();
		}

		// handler for validation period after user changes a value
		private void minor_TextChanged(object sender, System.EventArgs e) {
			validate();
		}

		// handler for validation period after user changes a value
		private void build_TextChanged(object sender, System.EventArgs e) {
			validate();
		}

		// handler for validation period after user changes a value
		private void revision_TextChanged(object sender, System.EventArgs e) {
			validate();
		}

		// handler for validation period after user changes a value
		private void dontSign_CheckedChanged(object sender, System.EventArgs e) {
			// Don't sign enables key entry when it becomes unchecked; the other two enable it when
			// they become checked.
			enableSnKeyEnter(!(this.dontSign.Checked));
			validate();
		}

		// handler for validation period after user changes a value
		private void sign_CheckedChanged(object sender, System.EventArgs e) {
			enableSnKeyEnter(this.sign.Checked);
			validate();
		}

		// handler for validation period after user changes a value
		private void delaySigning_CheckedChanged(object sender, System.EventArgs e) {
			enableSnKeyEnter(this.delaySigning.Checked);
			validate();
		}

		// handler for validation period after user changes a value
		private void snKeyName_TextChanged(object sender, System.EventArgs e) {
			validate();
		}

		/// <summary>
		/// Returns or sets true if strong naming is to be done, or false otherwise.
		/// </summary>
		public bool DoStrongNaming {
			get { return this.doStrongNaming.Checked; }
			set { this.doStrongNaming.Checked = value; }
		}

		/// <summary>
		/// Returns or sets the sign options (Signing.Sign, Signing.DelaySign, or Signing.DontSign) to be used. 
		/// If Signing.Sign is selected, the assembly is signed with the key file that the user has selected. 
		/// If Signing.DelaySign is selected, the assembly is delayed signed with the key file that the user has 
		/// selcted; delay signing makes the assembly strong-named with the public part of the key, so it can be
		/// signed later. If Signing.DontSign is selected, no assembly signing is done during strong naming.
		/// DelaySign and DontSign are generally used only in cases where the user is implementing an elaborate
		/// signing scheme like one used during software release.
		/// </summary>
		public com.renrador.jnbproxy.Signing SignOptions {
			get {
				// The radio buttons share one group box, so at most one is checked; when none is,
				// DelaySign is returned.
				if (this.dontSign.Checked)
					return com.renrador.jnbproxy.Signing.DontSign;
				if (this.sign.Checked)
					return com.renrador.jnbproxy.Signing.Sign;
				
				return com.renrador.jnbproxy.Signing.DelaySign;
			}
			set {
				// An unlisted value leaves the current selection unchanged.
				switch (value) {
					case com.renrador.jnbproxy.Signing.DelaySign : 
						this.delaySigning.Checked = true;
						break;
					case com.renrador.jnbproxy.Signing.DontSign : 
						this.dontSign.Checked = true;
						break;
					case com.renrador.jnbproxy.Signing.Sign : 
						this.sign.Checked = true;
						break;
				}
			}
		}

		/// <summary>
		/// Returns or sets the name of the strong name key the user has chosen for signing.
		/// </summary>
		public string SnKeyName {
			get { return this.snKeyName.Text; }
			set { this.snKeyName.Text = value; }
		}

		/// <summary>
		/// Returns or sets the version number of the assembly as entered by the user; therefore this string will be 
		/// of the form major.minor.build.revision.
		/// </summary>
		public string VersionNumber {
			get { return this.versionNumber.Text; }
			set { this.versionNumber.Text = value; }
		}

		/// <summary>
		/// OK stays enabled whenever strong naming is off. Otherwise it needs a version matching
		/// versionFormat and, for Sign or DelaySign, a non-empty key file name. For example, "2.1"
		/// with Sign and no key file disables OK.
		/// </summary>
		private void validate() {
			// if no strong naming, then all is fine
			if (!this.doStrongNaming.Checked) {
				this.okButton.Enabled = true;
			}

			// if strong naming then validate requested version number
			else {
				// test for right frmatting and errors
				if (!versionFormat.IsMatch(this.versionNumber.Text)) {
					this.okButton.Enabled = false;
					return;
				}

				// if signby, test for validity of key filename
				if (this.sign.Checked || this.delaySigning.Checked) {
					// The key box is read-only, so only Browse or the SnKeyName setter can fill
					// it; only emptiness is tested here.
					if (this.snKeyName.Text.Length == 0) {
						this.okButton.Enabled = false;
						return;
					}
				}
				this.okButton.Enabled = true;
			}
		}

		private void versionNumber_TextChanged(object sender, System.EventArgs e) {
			this.validate();
		}

		private void browseButton_Click(object sender, System.EventArgs e) {
			DialogResult result = this.getKeyFileDialog.ShowDialog();
			// Setting Text raises snKeyName_TextChanged, so OK is re-validated. Cancel leaves the
			// previous name.
			if (result == DialogResult.OK)
				this.snKeyName.Text = this.getKeyFileDialog.FileName;
		}

		private void enableSnKeyEnter(bool enable) {
			this.snKeyName.Enabled = enable;
			this.browseButton.Enabled = enable;
		}
	}

	#region StartPositionInfo
	/// <summary>
	/// This class is used to decide which packages/classes in the tree view to keep and which ones to discard when the user
	/// decides to delete packages/classes. It is constructed with a treeview and computes the first package to be saved and the
	/// first computes if the tree view has a selected classes; if it does, it records the index of the package and the index of
	/// the first selected class. If the tree view has no selected classes, then it computes if it has a selected package; if
	/// it does, it records the indices of the first selected package and the index -1 (to indicate that no classes are selected).
	/// If neither a class nor a package is selected, then it just records the indices of the first package and -1 (to indicate
	/// that no classes are selected).
	/// </summary>
	class StartPositionInfo {
		int packageStartIndex;
		int classStartIndex;

		/// <summary>
		/// Constructor for StartPositionInfo class.
		/// </summary>
		/// <param name="view"> Treeview from which to compute the indices of the first package and class (if any) to be saved.</param>
		public StartPositionInfo(TreeView view) {
			// Each package is tested before its own classes, so a selected package wins over
			// classes under it. Only the first two tree levels are searched. For example, a
			// selected class at child 3 of package 2 gives (2, 3).
			for (int i = 0; i<view.Nodes.Count; i++) {
				if (view.Nodes[i].IsSelected) {
					packageStartIndex = i;
					classStartIndex = -1;
					return;
				}
				for (int j=0; j<view.Nodes[i].Nodes.Count; j++) {
					if (view.Nodes[i].Nodes[j].IsSelected) {
						packageStartIndex = i;
						classStartIndex = j;
						return;
					}
				}
			}
			// With no selection, or an empty tree, the result is (0, -1), so 0 need not be a valid
			// package index.
			packageStartIndex = 0;
			classStartIndex = -1;
		}

		/// <summary>
		/// Returns the index of the first package to be kept if a selected class exists in the tree
		/// view or if a selected package exists in the tree view. 0 otherwise.
		/// 
		/// </summary>
		public int PackageStartIndex {
			get { return packageStartIndex; }
		}

		/// <summary>
		/// Returns -1 if there is no selected class in the tree view; otherwise, it returns the index
		/// of the first class to be kept (the first selected class).
		/// </summary>
		public int ClassStartIndex {
			get { return classStartIndex; }
		}
	}
	#endregion

	/// <summary>
	/// Options dialog for the environment and exposed proxies tree views
	/// </summary>
	public class TreeViewOptions : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.RadioButton envShowIcons;
		private System.Windows.Forms.RadioButton envHideIcons;
		private System.Windows.Forms.RadioButton envExpandAll;
		private System.Windows.Forms.RadioButton envCollapseAll;
		private System.Windows.Forms.RadioButton envLeaveUnchanged;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.RadioButton proLeaveUnchanged;
		private System.Windows.Forms.RadioButton proCollapseAll;
		private System.Windows.Forms.RadioButton proExpandAll;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.RadioButton proHideIcons;
		private System.Windows.Forms.RadioButton proShowIcons;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button applyButton;
		private System.Windows.Forms.Button cancelButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		const string TREEVIEWOPTIONSKEYNAME = @"SOFTWARE\RenraDor\RenraDorPro\V4.1\TreeViewOptions";
		/// <summary>
		/// These names are also assigned as the Name of the matching Show icons buttons, so
		/// renaming one renames the control.
		/// </summary>
		const string ENVSHOWICONS = "envShowIcons";
		const string ENVEXPANDCOLLAPSE = "envExpandCollapse";
		const string PROSHOWICONS = "proShowIcons";
		const string PROEXPANDCOLLAPSE = "proExpandCollapse";

		private System.Windows.Forms.TreeView environment;
		private System.Windows.Forms.TreeView proxies;
		private System.Windows.Forms.ImageList icons;
		private bool updateEnabled;

		/// <summary>
		/// Constructor for TreeViewOptions.
		/// </summary>
		/// <param name="environmentTV"> Treeview for the environment in the GUI.</param>
		/// <param name="proxiesTV"> Treeview for the exposed proxies in the GUI.</param>
		/// <param name="iconsIL"> Treeview for the icon image list in the GUI.</param>
		public TreeViewOptions(TreeView environmentTV, TreeView proxiesTV, ImageList iconsIL)
		{
			InitializeComponent();
			environment = environmentTV;
			proxies = proxiesTV;
			icons = iconsIL;

			// CreateSubKey opens or creates the key for writing. If that or the migration check is
			// refused, the key is opened read-only instead and updateEnabled stays false. Option
			// changes then still apply to the tree views but are never stored. The read-only open
			// yields null when the key does not exist, which the ?. reads below rely on.
			Microsoft.Win32.RegistryKey key = null;
			
			try {
				com.renrador.jnbcore.RegistryHelper.checkMigration();
				key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(TREEVIEWOPTIONSKEYNAME);
				updateEnabled = true;
			} catch (UnauthorizedAccessException) {
				key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(TREEVIEWOPTIONSKEYNAME);
				updateEnabled = false;
			}

			Object objValue = key?.GetValue(ENVSHOWICONS);
			bool showIcons;
			if (objValue == null) {
				envShowIcons.Checked = true;
			} else {
				// A missing value means show icons. A value that is not a string, or not
				// "True"/"False" text, throws out of the constructor.
				showIcons = (Boolean.Parse((string) objValue));
				if (showIcons) {
					envShowIcons.Checked = true;
				} else {
					envHideIcons.Checked = true;
				}
			}

			// "0" means expand all and "1" means collapse all. Null and any other text, including
			// the "2" written by updateTreeViews, mean leave unchanged.
			string envString = (string) key?.GetValue(ENVEXPANDCOLLAPSE);
			if (envString == null) {
				this.envLeaveUnchanged.Checked = true;
			} else if (envString == "0") {
				this.envExpandAll.Checked = true;
			} else if (envString == "1") {
				this.envCollapseAll.Checked = true;
			} else {
				this.envLeaveUnchanged.Checked = true;
			}

			objValue = key?.GetValue(PROSHOWICONS);
			if (objValue == null) {
				this.proShowIcons.Checked = true;
			} else {
				showIcons = (Boolean.Parse((string) objValue));
				if (showIcons) {
					this.proShowIcons.Checked = true;
				} else {
					this.proHideIcons.Checked = true;
				}
			}

			string proString = (string) key?.GetValue(PROEXPANDCOLLAPSE);
			if (proString == null) {
				this.proLeaveUnchanged.Checked = true;
			} else if (proString == "0") {
				this.proExpandAll.Checked = true;
			} else if (proString == "1") {
				this.proCollapseAll.Checked = true;
			} else {
				this.proLeaveUnchanged.Checked = true;
			}			

			// key is null when the read-only open found no key.
			key?.Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.envLeaveUnchanged = new System.Windows.Forms.RadioButton();
			this.envCollapseAll = new System.Windows.Forms.RadioButton();
			this.envExpandAll = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.envHideIcons = new System.Windows.Forms.RadioButton();
			this.envShowIcons = new System.Windows.Forms.RadioButton();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.proLeaveUnchanged = new System.Windows.Forms.RadioButton();
			this.proCollapseAll = new System.Windows.Forms.RadioButton();
			this.proExpandAll = new System.Windows.Forms.RadioButton();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.proHideIcons = new System.Windows.Forms.RadioButton();
			this.proShowIcons = new System.Windows.Forms.RadioButton();
			this.okButton = new System.Windows.Forms.Button();
			this.applyButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.groupBox3);
			this.groupBox1.Controls.Add(this.groupBox2);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(152, 176);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Environment";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.envLeaveUnchanged);
			this.groupBox3.Controls.Add(this.envCollapseAll);
			this.groupBox3.Controls.Add(this.envExpandAll);
			this.groupBox3.Location = new System.Drawing.Point(8, 80);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(136, 88);
			this.groupBox3.TabIndex = 1;
			this.groupBox3.TabStop = false;
			// 
			// envLeaveUnchanged
			// 
			this.envLeaveUnchanged.Checked = true;
			this.envLeaveUnchanged.Location = new System.Drawing.Point(8, 56);
			this.envLeaveUnchanged.Name = "envLeaveUnchanged";
			this.envLeaveUnchanged.Size = new System.Drawing.Size(120, 24);
			this.envLeaveUnchanged.TabIndex = 2;
			this.envLeaveUnchanged.TabStop = true;
			this.envLeaveUnchanged.Text = "&Leave unchanged";
			// 
			// envCollapseAll
			// 
			this.envCollapseAll.Location = new System.Drawing.Point(8, 32);
			this.envCollapseAll.Name = "envCollapseAll";
			this.envCollapseAll.Size = new System.Drawing.Size(104, 24);
			this.envCollapseAll.TabIndex = 1;
			this.envCollapseAll.Text = "&Collapse all";
			// 
			// envExpandAll
			// 
			this.envExpandAll.Location = new System.Drawing.Point(8, 8);
			this.envExpandAll.Name = "envExpandAll";
			this.envExpandAll.Size = new System.Drawing.Size(104, 24);
			this.envExpandAll.TabIndex = 0;
			this.envExpandAll.Text = "&Expand all";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.envHideIcons);
			this.groupBox2.Controls.Add(this.envShowIcons);
			this.groupBox2.Location = new System.Drawing.Point(8, 16);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(136, 64);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			// 
			// envHideIcons
			// 
			this.envHideIcons.Location = new System.Drawing.Point(8, 32);
			this.envHideIcons.Name = "envHideIcons";
			this.envHideIcons.Size = new System.Drawing.Size(104, 24);
			this.envHideIcons.TabIndex = 1;
			this.envHideIcons.Text = "&Hide icons";
			// 
			// envShowIcons
			// 
			this.envShowIcons.Checked = true;
			this.envShowIcons.Location = new System.Drawing.Point(8, 8);
			this.envShowIcons.Name = ENVSHOWICONS;
			this.envShowIcons.Size = new System.Drawing.Size(104, 24);
			this.envShowIcons.TabIndex = 0;
			this.envShowIcons.TabStop = true;
			this.envShowIcons.Text = "&Show icons";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.groupBox5);
			this.groupBox4.Controls.Add(this.groupBox6);
			this.groupBox4.Location = new System.Drawing.Point(168, 8);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(152, 176);
			this.groupBox4.TabIndex = 1;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Exposed Proxies";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.proLeaveUnchanged);
			this.groupBox5.Controls.Add(this.proCollapseAll);
			this.groupBox5.Controls.Add(this.proExpandAll);
			this.groupBox5.Location = new System.Drawing.Point(8, 80);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(136, 88);
			this.groupBox5.TabIndex = 1;
			this.groupBox5.TabStop = false;
			// 
			// proLeaveUnchanged
			// 
			this.proLeaveUnchanged.Checked = true;
			this.proLeaveUnchanged.Location = new System.Drawing.Point(8, 56);
			this.proLeaveUnchanged.Name = "proLeaveUnchanged";
			this.proLeaveUnchanged.Size = new System.Drawing.Size(120, 24);
			this.proLeaveUnchanged.TabIndex = 2;
			this.proLeaveUnchanged.TabStop = true;
			this.proLeaveUnchanged.Text = "&Leave unchanged";
			// 
			// proCollapseAll
			// 
			this.proCollapseAll.Location = new System.Drawing.Point(8, 32);
			this.proCollapseAll.Name = "proCollapseAll";
			this.proCollapseAll.Size = new System.Drawing.Size(104, 24);
			this.proCollapseAll.TabIndex = 1;
			this.proCollapseAll.Text = "&Collapse all";
			// 
			// proExpandAll
			// 
			this.proExpandAll.Location = new System.Drawing.Point(8, 8);
			this.proExpandAll.Name = "proExpandAll";
			this.proExpandAll.Size = new System.Drawing.Size(104, 24);
			this.proExpandAll.TabIndex = 0;
			this.proExpandAll.Text = "&Expand all";
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.proHideIcons);
			this.groupBox6.Controls.Add(this.proShowIcons);
			this.groupBox6.Location = new System.Drawing.Point(8, 16);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(136, 64);
			this.groupBox6.TabIndex = 0;
			this.groupBox6.TabStop = false;
			// 
			// proHideIcons
			// 
			this.proHideIcons.Location = new System.Drawing.Point(8, 32);
			this.proHideIcons.Name = "proHideIcons";
			this.proHideIcons.Size = new System.Drawing.Size(104, 24);
			this.proHideIcons.TabIndex = 1;
			this.proHideIcons.Text = "&Hide icons";
			// 
			// proShowIcons
			// 
			this.proShowIcons.Checked = true;
			this.proShowIcons.Location = new System.Drawing.Point(8, 8);
			this.proShowIcons.Name = PROSHOWICONS;
			this.proShowIcons.Size = new System.Drawing.Size(104, 24);
			this.proShowIcons.TabIndex = 0;
			this.proShowIcons.TabStop = true;
			this.proShowIcons.Text = "&Show icons";
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(32, 200);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "&OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// applyButton
			// 
			this.applyButton.Location = new System.Drawing.Point(128, 200);
			this.applyButton.Name = "applyButton";
			this.applyButton.Size = new System.Drawing.Size(75, 23);
			this.applyButton.TabIndex = 3;
			this.applyButton.Text = "&Apply";
			this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(224, 200);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "&Cancel";
			// 
			// TreeViewOptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(328, 237);
			this.ControlBox = false;
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.applyButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "TreeViewOptions";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Tree View Options";
			this.TopMost = true;
			this.groupBox1.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		// updates the treeviews according to the options
		private void updateTreeViews() {
			// Leave unchanged touches neither tree. The views changed here are the caller's own
			// controls passed to the constructor.
			if (envExpandAll.Checked)
				environment.ExpandAll();
			else if (envCollapseAll.Checked)
				environment.CollapseAll();

			// Hiding icons detaches the image list; showing re-attaches the shared list from the
			// constructor.
			if (envShowIcons.Checked)
				environment.ImageList = icons;
			else
				environment.ImageList = null;

			if (proExpandAll.Checked)
				proxies.ExpandAll();
			else if (proCollapseAll.Checked)
				proxies.CollapseAll();

			if (proShowIcons.Checked)
				proxies.ImageList = icons;
			else
				proxies.ImageList = null;

			// Options are stored only when the constructor obtained write access.
			if (updateEnabled) {
				// store in registry
				Microsoft.Win32.RegistryKey key;
				key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(TREEVIEWOPTIONSKEYNAME, true);
				// A bool is stored as its text, "True" or "False", which is the form Boolean.Parse
				// reads back in the constructor.
				key.SetValue(ENVSHOWICONS, envShowIcons.Checked);
				if (envExpandAll.Checked) {
					key.SetValue(ENVEXPANDCOLLAPSE, "0");
				} else if (envCollapseAll.Checked) {
					key.SetValue(ENVEXPANDCOLLAPSE, "1");
				} else {
					// "2" marks leave unchanged; the constructor treats every value other than "0"
					// and "1" that way.
					key.SetValue(ENVEXPANDCOLLAPSE, "2");
				}
				key.SetValue(PROSHOWICONS, proShowIcons.Checked);
				if (proExpandAll.Checked) {
					key.SetValue(PROEXPANDCOLLAPSE, "0");
				} else if (proCollapseAll.Checked) {
					key.SetValue(PROEXPANDCOLLAPSE, "1");
				} else {
					key.SetValue(PROEXPANDCOLLAPSE, "2");
				}
				key.Close();
			}
		}

		// performs updates to treeviews
		private void okButton_Click(object sender, System.EventArgs e) {
			// The OK button carries DialogResult.OK, so the form closes after this runs; Apply
			// runs the same update and leaves it open.
			updateTreeViews();
		}

		// performs updates to treeviews
		private void applyButton_Click(object sender, System.EventArgs e) {
			updateTreeViews();
		}
	}
}
