/*
 * Runs a modal dialog that collects how the Java side is started and reached: the communication
 * mechanism (shared memory, Binary/TCP or SOAP/HTTP), paths to java.exe, jvm.dll, jnbcore.jar, the
 * BCEL jar and the JAXP jars, the remote host and port, an optional memory setting and two
 * proxy-generation flags. Callers fill and read these through the public properties. The
 * TextChanged, Validating and CheckedChanged handlers record per-control messages on one shared
 * ErrorProvider. The OK button's Enabled state is then recomputed from errorsDisplayed, so those
 * messages are the state that decides whether the dialog can be accepted. Selecting shared memory
 * forces automatic start and swaps the java.exe controls for the jvm.dll controls.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using com.renrador.jnbproxy;
using com.renrador.jnbproxy.proxym;

namespace com.renrador.alvaDex
{
	public class JavaOptionsForm : System.Windows.Forms.Form{
		private System.Windows.Forms.Label jaxpLibraryLabel;
		private System.Windows.Forms.TextBox jaxpLibraries;
		private System.Windows.Forms.Label jnbcoreLabel;
		private System.Windows.Forms.TextBox jnbcoreFile;
		private System.Windows.Forms.Button jaxpBrowseButton;
		private System.Windows.Forms.Button jnbcoreBrowseButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.OpenFileDialog jaxpDialog;
		private System.Windows.Forms.OpenFileDialog jnbcoreDialog;
		private System.Windows.Forms.CheckBox startAutomaticallyCheckBox;
		private System.Windows.Forms.Label javaExeLabel;
		private System.Windows.Forms.TextBox javaExe;
		private System.Windows.Forms.Button javaExeBrowseButton;
		private System.Windows.Forms.OpenFileDialog javaExeDialog;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.OpenFileDialog beltatraPropsDialog;
		private System.Windows.Forms.CheckBox jSharpCompatible;
		private System.Windows.Forms.Label bcelLabel;
		private System.Windows.Forms.TextBox bcelFile;
		private System.Windows.Forms.Button bcelFileBrowseButton;
		private System.Windows.Forms.OpenFileDialog bcelFileDialog;
		private System.Windows.Forms.GroupBox communicationsGroupBox;
		private System.Windows.Forms.RadioButton sharedMemoryRadioButton;
		private System.Windows.Forms.RadioButton BinaryRadioButton;
		private System.Windows.Forms.RadioButton SOAPRadioButton;
		private System.Windows.Forms.Label RemoteHostnameLabel;
		private System.Windows.Forms.Label RemotePortLabel;
		private System.Windows.Forms.Label jvmDllLabel;
		private System.Windows.Forms.TextBox jvmDll;
		private System.Windows.Forms.Button jvmDllBrowseButton;
		private System.Windows.Forms.TextBox RemoteHostTextBox;
		private System.Windows.Forms.TextBox RemotePortTextBox;
		private System.Windows.Forms.OpenFileDialog jvmDllDialog;
			private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox tigerCompatible;
        private System.Windows.Forms.TextBox javaMem;
        private System.Windows.Forms.Label javaMemLabel;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Set by the checked-change handlers while they check fields. Only the automatic-start
		/// handler reads it, to decide whether it may clear the path errors afterwards.
		/// </summary>
		private bool isError = false;
		/// <summary>
		/// When true, selecting shared memory first shows SharedMemWarning. After that dialog
		/// closes, the flag becomes the inverse of its DontTellAgain answer. It starts false and is
		/// exposed through WarnOnSharedMem.
		/// </summary>
		private bool warnOnSharedMem = false;
		
		/// <summary>
		/// Builds the controls, then asks the factory for the "PProxyManager" instance. If that
		/// instance's isExpress returns true, the shared-memory choice and the jvm.dll controls are
		/// disabled, leaving Binary (checked by default) or SOAP.
		/// </summary>
		public JavaOptionsForm() {
			InitializeComponent();

			ProxyManager proxyM = ProxyMFactory.getInstance("PProxyManager");
			if (proxyM.isExpress()) {
				sharedMemoryRadioButton.Enabled = false;
				jvmDll.Enabled = false;
				jvmDllBrowseButton.Enabled = false;
			}
		}

		/// <summary>
		/// Releases the designer container, which owns the ErrorProvider, only on explicit
		/// disposal.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the controls and wires the handlers. The path boxes are ReadOnly, so users fill
		/// them through the Browse buttons, while callers fill them through the property setters;
		/// either way TextChanged runs the check. BinaryRadioButton starts checked and has no
		/// handler of its own, so switching between Binary and SOAP re-runs no checks. Only
		/// entering or leaving shared memory does.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JavaOptionsForm));
			this.jaxpLibraryLabel = new System.Windows.Forms.Label();
			this.jaxpLibraries = new System.Windows.Forms.TextBox();
			this.jnbcoreLabel = new System.Windows.Forms.Label();
			this.jnbcoreFile = new System.Windows.Forms.TextBox();
			this.jaxpBrowseButton = new System.Windows.Forms.Button();
			this.jnbcoreBrowseButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.jaxpDialog = new System.Windows.Forms.OpenFileDialog();
			this.jnbcoreDialog = new System.Windows.Forms.OpenFileDialog();
			this.startAutomaticallyCheckBox = new System.Windows.Forms.CheckBox();
			this.javaExeLabel = new System.Windows.Forms.Label();
			this.javaExe = new System.Windows.Forms.TextBox();
			this.javaExeBrowseButton = new System.Windows.Forms.Button();
			this.javaExeDialog = new System.Windows.Forms.OpenFileDialog();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.beltatraPropsDialog = new System.Windows.Forms.OpenFileDialog();
			this.jSharpCompatible = new System.Windows.Forms.CheckBox();
			this.bcelLabel = new System.Windows.Forms.Label();
			this.bcelFile = new System.Windows.Forms.TextBox();
			this.bcelFileBrowseButton = new System.Windows.Forms.Button();
			this.bcelFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.communicationsGroupBox = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.RemotePortTextBox = new System.Windows.Forms.TextBox();
			this.RemotePortLabel = new System.Windows.Forms.Label();
			this.RemoteHostTextBox = new System.Windows.Forms.TextBox();
			this.RemoteHostnameLabel = new System.Windows.Forms.Label();
			this.SOAPRadioButton = new System.Windows.Forms.RadioButton();
			this.BinaryRadioButton = new System.Windows.Forms.RadioButton();
			this.sharedMemoryRadioButton = new System.Windows.Forms.RadioButton();
			this.jvmDllLabel = new System.Windows.Forms.Label();
			this.jvmDll = new System.Windows.Forms.TextBox();
			this.jvmDllBrowseButton = new System.Windows.Forms.Button();
			this.jvmDllDialog = new System.Windows.Forms.OpenFileDialog();
			this.tigerCompatible = new System.Windows.Forms.CheckBox();
			this.javaMemLabel = new System.Windows.Forms.Label();
			this.javaMem = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.communicationsGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// jaxpLibraryLabel
			// 
			this.jaxpLibraryLabel.Location = new System.Drawing.Point(280, 152);
			this.jaxpLibraryLabel.Name = "jaxpLibraryLabel";
			this.jaxpLibraryLabel.Size = new System.Drawing.Size(368, 16);
			this.jaxpLibraryLabel.TabIndex = 5;
			this.jaxpLibraryLabel.Text = "Locate JAXP library files (only required if using HTTP communication):";
			// 
			// jaxpLibraries
			// 
			this.jaxpLibraries.Location = new System.Drawing.Point(280, 176);
			this.jaxpLibraries.Name = "jaxpLibraries";
			this.jaxpLibraries.ReadOnly = true;
			this.jaxpLibraries.Size = new System.Drawing.Size(376, 20);
			this.jaxpLibraries.TabIndex = 6;
			// 
			// jnbcoreLabel
			// 
			this.jnbcoreLabel.Location = new System.Drawing.Point(280, 208);
			this.jnbcoreLabel.Name = "jnbcoreLabel";
			this.jnbcoreLabel.Size = new System.Drawing.Size(192, 23);
			this.jnbcoreLabel.TabIndex = 8;
			this.jnbcoreLabel.Text = "Locate the jnbcore.jar file (required):";
			// 
			// jnbcoreFile
			// 
			this.jnbcoreFile.Location = new System.Drawing.Point(280, 232);
			this.jnbcoreFile.Name = "jnbcoreFile";
			this.jnbcoreFile.ReadOnly = true;
			this.jnbcoreFile.Size = new System.Drawing.Size(376, 20);
			this.jnbcoreFile.TabIndex = 9;
			this.jnbcoreFile.TextChanged += new System.EventHandler(this.jnbcoreFile_TextChanged);
			this.jnbcoreFile.Validating += new System.ComponentModel.CancelEventHandler(this.jnbcoreFile_Validating);
			// 
			// jaxpBrowseButton
			// 
			this.jaxpBrowseButton.Location = new System.Drawing.Point(672, 176);
			this.jaxpBrowseButton.Name = "jaxpBrowseButton";
			this.jaxpBrowseButton.Size = new System.Drawing.Size(75, 23);
			this.jaxpBrowseButton.TabIndex = 7;
			this.jaxpBrowseButton.Text = "Browse...";
			this.jaxpBrowseButton.Click += new System.EventHandler(this.jaxpBrowseButton_Click);
			// 
			// jnbcoreBrowseButton
			// 
			this.jnbcoreBrowseButton.Location = new System.Drawing.Point(672, 232);
			this.jnbcoreBrowseButton.Name = "jnbcoreBrowseButton";
			this.jnbcoreBrowseButton.Size = new System.Drawing.Size(75, 23);
			this.jnbcoreBrowseButton.TabIndex = 10;
			this.jnbcoreBrowseButton.Text = "Browse...";
			this.jnbcoreBrowseButton.Click += new System.EventHandler(this.jnbcoreBrowseButton_Click);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(280, 412);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 18;
			this.okButton.Text = "&OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(392, 412);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 19;
			this.cancelButton.Text = "&Cancel";
			// 
			// jaxpDialog
			// 
			this.jaxpDialog.DefaultExt = "jar";
			this.jaxpDialog.Filter = "Jar files (*.jar) | *.jar";
			this.jaxpDialog.Multiselect = true;
			this.jaxpDialog.RestoreDirectory = true;
			this.jaxpDialog.Title = "Select JAXP library jar files";
			// 
			// jnbcoreDialog
			// 
			this.jnbcoreDialog.DefaultExt = "jar";
			this.jnbcoreDialog.Filter = "Jar files (*.jar) | *.jar";
			this.jnbcoreDialog.RestoreDirectory = true;
			this.jnbcoreDialog.Title = "Select jnbcore jar file";
			// 
			// startAutomaticallyCheckBox
			// 
			this.startAutomaticallyCheckBox.Location = new System.Drawing.Point(280, 8);
			this.startAutomaticallyCheckBox.Name = "startAutomaticallyCheckBox";
			this.startAutomaticallyCheckBox.Size = new System.Drawing.Size(360, 24);
			this.startAutomaticallyCheckBox.TabIndex = 1;
			this.startAutomaticallyCheckBox.Text = "Start Java automatically.  (If unchecked, must start Java manually)";
			this.startAutomaticallyCheckBox.CheckedChanged += new System.EventHandler(this.startAutomaticallyCheckBox_CheckedChanged);
			// 
			// javaExeLabel
			// 
			this.javaExeLabel.Location = new System.Drawing.Point(280, 40);
			this.javaExeLabel.Name = "javaExeLabel";
			this.javaExeLabel.Size = new System.Drawing.Size(432, 16);
			this.javaExeLabel.TabIndex = 2;
			this.javaExeLabel.Text = "Locate the java.exe file to be used to run jnbcore (required if using Binary or S" +
				"OAP):";
			// 
			// javaExe
			// 
			this.javaExe.Location = new System.Drawing.Point(280, 64);
			this.javaExe.Name = "javaExe";
			this.javaExe.ReadOnly = true;
			this.javaExe.Size = new System.Drawing.Size(376, 20);
			this.javaExe.TabIndex = 3;
			this.javaExe.TextChanged += new System.EventHandler(this.javaExe_TextChanged);
			this.javaExe.Validating += new System.ComponentModel.CancelEventHandler(this.javaExe_Validating);
			// 
			// javaExeBrowseButton
			// 
			this.javaExeBrowseButton.Location = new System.Drawing.Point(672, 64);
			this.javaExeBrowseButton.Name = "javaExeBrowseButton";
			this.javaExeBrowseButton.Size = new System.Drawing.Size(75, 23);
			this.javaExeBrowseButton.TabIndex = 4;
			this.javaExeBrowseButton.Text = "Browse...";
			this.javaExeBrowseButton.Click += new System.EventHandler(this.javaExeBrowseButton_Click);
			// 
			// javaExeDialog
			// 
			this.javaExeDialog.DefaultExt = "exe";
			this.javaExeDialog.Filter = "Exe files (*.exe) | *.exe";
			this.javaExeDialog.RestoreDirectory = true;
			this.javaExeDialog.Title = "Locate java.exe";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			this.errorProvider.DataMember = "";
			// 
			// beltatraPropsDialog
			// 
			this.beltatraPropsDialog.DefaultExt = "pro";
			this.beltatraPropsDialog.Filter = "Properties files (*.properties) | *.properties";
			this.beltatraPropsDialog.RestoreDirectory = true;
			this.beltatraPropsDialog.Title = "Locate jnbcore properties file";
			// 
			// jSharpCompatible
			// 
			this.jSharpCompatible.Location = new System.Drawing.Point(280, 353);
			this.jSharpCompatible.Name = "jSharpCompatible";
			this.jSharpCompatible.Size = new System.Drawing.Size(376, 24);
			this.jSharpCompatible.TabIndex = 17;
			this.jSharpCompatible.Text = "Generate J#-compatible proxies (applies to .NET-to-Java only)";
			// 
			// bcelLabel
			// 
			this.bcelLabel.Location = new System.Drawing.Point(280, 264);
			this.bcelLabel.Name = "bcelLabel";
			this.bcelLabel.Size = new System.Drawing.Size(224, 23);
			this.bcelLabel.TabIndex = 14;
			this.bcelLabel.Text = "Locate the bcel.jar file (required):";
			// 
			// bcelFile
			// 
			this.bcelFile.Location = new System.Drawing.Point(280, 288);
			this.bcelFile.Name = "bcelFile";
			this.bcelFile.ReadOnly = true;
			this.bcelFile.Size = new System.Drawing.Size(376, 20);
			this.bcelFile.TabIndex = 15;
			this.bcelFile.TextChanged += new System.EventHandler(this.bcelFile_TextChanged);
			this.bcelFile.Validating += new System.ComponentModel.CancelEventHandler(this.bcelFile_Validating);
			// 
			// bcelFileBrowseButton
			// 
			this.bcelFileBrowseButton.Location = new System.Drawing.Point(672, 288);
			this.bcelFileBrowseButton.Name = "bcelFileBrowseButton";
			this.bcelFileBrowseButton.Size = new System.Drawing.Size(75, 23);
			this.bcelFileBrowseButton.TabIndex = 16;
			this.bcelFileBrowseButton.Text = "Browse...";
			this.bcelFileBrowseButton.Click += new System.EventHandler(this.bcelFileBrowseButton_Click);
			// 
			// bcelFileDialog
			// 
			this.bcelFileDialog.DefaultExt = "jar";
			this.bcelFileDialog.Filter = "Jar files (*.jar) | *.jar";
			this.bcelFileDialog.RestoreDirectory = true;
			this.bcelFileDialog.Title = "Select bcel.jar file";
			// 
			// communicationsGroupBox
			// 
			this.communicationsGroupBox.Controls.Add(this.label1);
			this.communicationsGroupBox.Controls.Add(this.RemotePortTextBox);
			this.communicationsGroupBox.Controls.Add(this.RemotePortLabel);
			this.communicationsGroupBox.Controls.Add(this.RemoteHostTextBox);
			this.communicationsGroupBox.Controls.Add(this.RemoteHostnameLabel);
			this.communicationsGroupBox.Controls.Add(this.SOAPRadioButton);
			this.communicationsGroupBox.Controls.Add(this.BinaryRadioButton);
			this.communicationsGroupBox.Controls.Add(this.sharedMemoryRadioButton);
			this.communicationsGroupBox.Location = new System.Drawing.Point(8, 16);
			this.communicationsGroupBox.Name = "communicationsGroupBox";
			this.communicationsGroupBox.Size = new System.Drawing.Size(256, 344);
			this.communicationsGroupBox.TabIndex = 20;
			this.communicationsGroupBox.TabStop = false;
			this.communicationsGroupBox.Text = "Choose the communications mechanism:";
			// 
			// label1
			// 
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label1.Location = new System.Drawing.Point(16, 224);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(208, 104);
			this.label1.TabIndex = 7;
			this.label1.Text = resources.GetString("label1.Text");
			// 
			// RemotePortTextBox
			// 
			this.RemotePortTextBox.Location = new System.Drawing.Point(16, 184);
			this.RemotePortTextBox.Name = "RemotePortTextBox";
			this.RemotePortTextBox.Size = new System.Drawing.Size(208, 20);
			this.RemotePortTextBox.TabIndex = 6;
			this.RemotePortTextBox.TextChanged += new System.EventHandler(this.RemotePortTextBox_TextChanged);
			this.RemotePortTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.RemotePortTextBox_Validating);
			// 
			// RemotePortLabel
			// 
			this.RemotePortLabel.Location = new System.Drawing.Point(16, 160);
			this.RemotePortLabel.Name = "RemotePortLabel";
			this.RemotePortLabel.Size = new System.Drawing.Size(200, 16);
			this.RemotePortLabel.TabIndex = 5;
			this.RemotePortLabel.Text = "Remote port:";
			// 
			// RemoteHostTextBox
			// 
			this.RemoteHostTextBox.Location = new System.Drawing.Point(16, 128);
			this.RemoteHostTextBox.Name = "RemoteHostTextBox";
			this.RemoteHostTextBox.Size = new System.Drawing.Size(208, 20);
			this.RemoteHostTextBox.TabIndex = 4;
			this.RemoteHostTextBox.TextChanged += new System.EventHandler(this.RemoteHostTextBox_TextChanged);
			// 
			// RemoteHostnameLabel
			// 
			this.RemoteHostnameLabel.Location = new System.Drawing.Point(16, 104);
			this.RemoteHostnameLabel.Name = "RemoteHostnameLabel";
			this.RemoteHostnameLabel.Size = new System.Drawing.Size(184, 16);
			this.RemoteHostnameLabel.TabIndex = 3;
			this.RemoteHostnameLabel.Text = "Remote host (name or IP address):";
			// 
			// SOAPRadioButton
			// 
			this.SOAPRadioButton.Location = new System.Drawing.Point(16, 72);
			this.SOAPRadioButton.Name = "SOAPRadioButton";
			this.SOAPRadioButton.Size = new System.Drawing.Size(216, 24);
			this.SOAPRadioButton.TabIndex = 2;
			this.SOAPRadioButton.Text = "SOAP/&HTTP";
			this.SOAPRadioButton.CheckedChanged += new System.EventHandler(this.SOAPRadioButton_CheckedChanged);
			// 
			// BinaryRadioButton
			// 
			this.BinaryRadioButton.Checked = true;
			this.BinaryRadioButton.Location = new System.Drawing.Point(16, 48);
			this.BinaryRadioButton.Name = "BinaryRadioButton";
			this.BinaryRadioButton.Size = new System.Drawing.Size(216, 24);
			this.BinaryRadioButton.TabIndex = 1;
			this.BinaryRadioButton.TabStop = true;
			this.BinaryRadioButton.Text = "&Binary/TCP";
			// 
			// sharedMemoryRadioButton
			// 
			this.sharedMemoryRadioButton.Location = new System.Drawing.Point(16, 24);
			this.sharedMemoryRadioButton.Name = "sharedMemoryRadioButton";
			this.sharedMemoryRadioButton.Size = new System.Drawing.Size(216, 24);
			this.sharedMemoryRadioButton.TabIndex = 0;
			this.sharedMemoryRadioButton.Text = "&Shared memory";
			this.sharedMemoryRadioButton.CheckedChanged += new System.EventHandler(this.sharedMemoryRadioButton_CheckedChanged);
			// 
			// jvmDllLabel
			// 
			this.jvmDllLabel.Location = new System.Drawing.Point(280, 96);
			this.jvmDllLabel.Name = "jvmDllLabel";
			this.jvmDllLabel.Size = new System.Drawing.Size(448, 16);
			this.jvmDllLabel.TabIndex = 21;
			this.jvmDllLabel.Text = "Locate the jvm.dll file to be used to run the Java side (required if using shared" +
				" memory):";
			// 
			// jvmDll
			// 
			this.jvmDll.Location = new System.Drawing.Point(280, 120);
			this.jvmDll.Name = "jvmDll";
			this.jvmDll.ReadOnly = true;
			this.jvmDll.Size = new System.Drawing.Size(376, 20);
			this.jvmDll.TabIndex = 22;
			this.jvmDll.TextChanged += new System.EventHandler(this.jvmDll_TextChanged);
			this.jvmDll.Validating += new System.ComponentModel.CancelEventHandler(this.jvmDll_Validating);
			// 
			// jvmDllBrowseButton
			// 
			this.jvmDllBrowseButton.Location = new System.Drawing.Point(672, 120);
			this.jvmDllBrowseButton.Name = "jvmDllBrowseButton";
			this.jvmDllBrowseButton.Size = new System.Drawing.Size(75, 23);
			this.jvmDllBrowseButton.TabIndex = 23;
			this.jvmDllBrowseButton.Text = "Browse...";
			this.jvmDllBrowseButton.Click += new System.EventHandler(this.jvmDllBrowseButton_Click);
			// 
			// jvmDllDialog
			// 
			this.jvmDllDialog.DefaultExt = "dll";
			this.jvmDllDialog.Filter = "Dll files (*.dll) | *.dll";
			this.jvmDllDialog.RestoreDirectory = true;
			this.jvmDllDialog.Title = "Locate jvm.dll";
			// 
			// tigerCompatible
			// 
			this.tigerCompatible.AutoSize = true;
			this.tigerCompatible.Location = new System.Drawing.Point(280, 385);
			this.tigerCompatible.Name = "tigerCompatible";
			this.tigerCompatible.Size = new System.Drawing.Size(336, 17);
			this.tigerCompatible.TabIndex = 24;
			this.tigerCompatible.Text = "Generate J2SE 5.0-targeted proxies (applies to Java-to-.NET only)";
			// 
			// javaMemLabel
			// 
			this.javaMemLabel.AutoSize = true;
			this.javaMemLabel.Location = new System.Drawing.Point(280, 321);
			this.javaMemLabel.Name = "javaMemLabel";
			this.javaMemLabel.Size = new System.Drawing.Size(210, 13);
			this.javaMemLabel.TabIndex = 25;
			this.javaMemLabel.Text = "Set Java-side memory allocation (optional): ";
			// 
			// javaMem
			// 
			this.javaMem.Location = new System.Drawing.Point(490, 321);
			this.javaMem.Name = "javaMem";
			this.javaMem.Size = new System.Drawing.Size(114, 20);
			this.javaMem.TabIndex = 26;
			this.javaMem.TextChanged += new System.EventHandler(this.javaMem_TextChanged);
			this.javaMem.Validating += new System.ComponentModel.CancelEventHandler(this.javaMem_Validating);
			// 
			// JavaOptionsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(760, 449);
			this.ControlBox = false;
			this.Controls.Add(this.javaMem);
			this.Controls.Add(this.javaMemLabel);
			this.Controls.Add(this.tigerCompatible);
			this.Controls.Add(this.jvmDllBrowseButton);
			this.Controls.Add(this.jvmDll);
			this.Controls.Add(this.bcelFile);
			this.Controls.Add(this.javaExe);
			this.Controls.Add(this.jnbcoreFile);
			this.Controls.Add(this.jaxpLibraries);
			this.Controls.Add(this.jvmDllLabel);
			this.Controls.Add(this.communicationsGroupBox);
			this.Controls.Add(this.bcelFileBrowseButton);
			this.Controls.Add(this.bcelLabel);
			this.Controls.Add(this.jSharpCompatible);
			this.Controls.Add(this.javaExeBrowseButton);
			this.Controls.Add(this.javaExeLabel);
			this.Controls.Add(this.startAutomaticallyCheckBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.jnbcoreBrowseButton);
			this.Controls.Add(this.jaxpBrowseButton);
			this.Controls.Add(this.jnbcoreLabel);
			this.Controls.Add(this.jaxpLibraryLabel);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "JavaOptionsForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Enter Java Options";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.communicationsGroupBox.ResumeLayout(false);
			this.communicationsGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		/// <summary>
		/// Replaces the box with every selected file, joined by ';'; for example, picking a.jar and
		/// b.jar gives "a.jar;b.jar". Cancelling keeps the old text. The box has no check, and
		/// errorsDisplayed never inspects it.
		/// </summary>
		private void jaxpBrowseButton_Click(object sender, System.EventArgs e) {
			if (jaxpDialog.ShowDialog() == DialogResult.OK) {
				for (int i = 0; i < jaxpDialog.FileNames.Length; i++) {
					if (i == 0)
						jaxpLibraries.Text = jaxpDialog.FileNames[i];
					else
						jaxpLibraries.Text += ";" + jaxpDialog.FileNames[i];
				}
			}
		}

		/// <summary>
		/// Seeds the dialog with the current path so it opens there. Assigning the chosen name
		/// fires jnbcoreFile_TextChanged, which checks the file.
		/// </summary>
		private void jnbcoreBrowseButton_Click(object sender, System.EventArgs e) {
			if (jnbcoreFile.Text != "")
				jnbcoreDialog.FileName = jnbcoreFile.Text;

			if (jnbcoreDialog.ShowDialog() == DialogResult.OK) {
				jnbcoreFile.Text = jnbcoreDialog.FileName;
			}
		}


		/// <summary>
		/// Enables the start-up fields when checked and re-checks each requirement for the current
		/// protocol. java.exe is required only without shared memory, jvm.dll only with it, and
		/// jnbcore, BCEL and the memory value in every case.
		/// </summary>
		private void startAutomaticallyCheckBox_CheckedChanged(object sender, System.EventArgs e) {
			if (startAutomaticallyCheckBox.Checked) {
				javaExe.Enabled = true;
				javaExeBrowseButton.Enabled = true;
				jaxpLibraries.Enabled = true;
				jaxpBrowseButton.Enabled = true;
				jnbcoreFile.Enabled = true;
				jnbcoreBrowseButton.Enabled = true;
				bcelFile.Enabled = true;
				bcelFileBrowseButton.Enabled = true;
				this.javaMem.Enabled = true;
				
				isError = false;
				// Shared memory loads the JVM from jvm.dll, so java.exe is not needed there.
				if (this.Protocol != JavaScheme.SHAREDMEM) {
					if (javaExe.Text == "" || javaExe.Text == null) {
						errorProvider.SetError(javaExe,
							"If Java starts automatically, you must supply a path for the java.exe executable");
						okButton.Enabled = false;
						isError = true;
					} else if (!File.Exists(javaExe.Text)) {
						errorProvider.SetError(javaExe,
							"If Java starts automatically, you must supply a valid path for the java.exe executable. The supplied path does not exist.");
						okButton.Enabled = false;
						isError = true;
					}
				}

				if (jnbcoreFile.Text == "" || jnbcoreFile.Text == null) {
					errorProvider.SetError(jnbcoreFile,
						"If Java starts automatically, you must supply a path for the jnbcore.jar");
					okButton.Enabled = false;
					isError = true;
				} else if (!File.Exists(jnbcoreFile.Text)) {
					errorProvider.SetError(jnbcoreFile,
						"If Java starts automatically, you must supply a valid path for the jnbcore.jar.  The supplied path does not exist.");
					okButton.Enabled = false;
					isError = true;
				}
				
				if (bcelFile.Text == "" || bcelFile.Text == null) {
					errorProvider.SetError(bcelFile,
						"If Java starts automatically, you must supply a path for the Java bytecode generation library (BCEL) file");
					okButton.Enabled = false;
					isError = true;
				} else if (!File.Exists(bcelFile.Text)) {
					errorProvider.SetError(bcelFile,
						"If Java starts automatically, you must supply a valid path for the Java bytecode generation library (BCEL) file.  The supplied path does not exist");
					okButton.Enabled = false;
					isError = true;
				}
				if (this.Protocol == JavaScheme.SHAREDMEM) {
					if (jvmDll.Text == "" || jvmDll.Text == null) {
						errorProvider.SetError(jvmDll,
							"If Java starts automatically, you must supply a path for the jvm.dll file");
						okButton.Enabled = false;
						isError = true;
					} else if (!File.Exists(jvmDll.Text)) {
						errorProvider.SetError(jvmDll,
							"If Java starts automatically, you must supply a valid path for the jvm.dll (BCEL) file.  The supplied path does not exist");
						okButton.Enabled = false;
						isError = true;
					}
				}
				if (!Options.isValidJavaMemoryValue(this.javaMem.Text)) {
					errorProvider.SetError(this.javaMem,
						"The Java memory value must either be blank (the default), or it must be an integer evenly divisible by 1024, or it must be an integer followed by 'm' or 'k'.");
					okButton.Enabled = false;
					isError = true;
				}

				// Only when this pass found nothing are the four path messages cleared. OK then
				// follows any remaining host, port or memory messages.
				if (!isError) {
					errorProvider.SetError(javaExe, "");
					errorProvider.SetError(jvmDll, "");
					errorProvider.SetError(jnbcoreFile, "");
					errorProvider.SetError(bcelFile, "");
					okButton.Enabled = !errorsDisplayed();
				}
			} else {
				// Unchecked means Java is started by hand, so the path and memory fields no longer
				// apply. Their messages are dropped, but host and port messages stay and can still
				// keep OK disabled.
				javaExe.Enabled = false;
				javaExeBrowseButton.Enabled = false;
				jaxpLibraries.Enabled = false;
				jaxpBrowseButton.Enabled = false;
				jnbcoreFile.Enabled = false;
				jnbcoreBrowseButton.Enabled = false;
				bcelFile.Enabled = false;
				bcelFileBrowseButton.Enabled = false;
				this.javaMem.Enabled = false;
				

				errorProvider.SetError(javaExe, "");
				errorProvider.SetError(jvmDll, "");
				errorProvider.SetError(jnbcoreFile, "");
				errorProvider.SetError(bcelFile, "");
				errorProvider.SetError(this.javaMem, "");
				okButton.Enabled = !errorsDisplayed();
			}
		}

		/// <summary>
		/// Same seed-then-browse pattern as the jnbcore button; the assignment triggers
		/// javaExe_TextChanged.
		/// </summary>
		private void javaExeBrowseButton_Click(object sender, System.EventArgs e) {
			if (javaExe.Text != "")
				javaExeDialog.FileName = javaExe.Text;

			if (javaExeDialog.ShowDialog() == DialogResult.OK) {
				javaExe.Text = javaExeDialog.FileName;				
			}
		}

		/// <summary>
		/// Runs when focus leaves the box. It only adds a message, for an empty path, and never
		/// clears one; clearing happens in javaExe_TextChanged. e.Cancel is not set, so focus still
		/// moves on.
		/// </summary>
		private void javaExe_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			if (javaExe.Text == "" && startAutomaticallyCheckBox.Checked && this.Protocol != JavaScheme.SHAREDMEM) {
				errorProvider.SetError(javaExe, 
					"If Java is started automatically, you must supply a path for java.exe");
				okButton.Enabled = false;
			} 
		}

		private void jnbcoreFile_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			if (jnbcoreFile.Text == "" && startAutomaticallyCheckBox.Checked) {
				errorProvider.SetError(jnbcoreFile, 
					"If Java is started automatically, you must supply a path for jnbcore.jar");
				okButton.Enabled = false;
			} 			
		}

		/// <summary>
		/// Requires a real java.exe file only for a non-shared-memory automatic start; otherwise
		/// the message is cleared. OK is then derived from every control's message, not just this
		/// one.
		/// </summary>
		private void javaExe_TextChanged(object sender, System.EventArgs e) {
			if (!IsSharedMem && StartJavaAutomatically) {
				if (JavaExe == null || JavaExe == "" || !File.Exists(JavaExe)) {
					errorProvider.SetError(javaExe, "You must supply a valid path to java.exe");
				} else {
					errorProvider.SetError(javaExe, "");
				}
			} else {
				errorProvider.SetError(javaExe, "");
			}
			if (errorsDisplayed()) {
				okButton.Enabled = false;
			} else {
			okButton.Enabled = true;
			}

		}

		/// <summary>
		/// jnbcore is required whenever Java starts automatically, whatever the protocol. A null,
		/// empty or missing path shows the message.
		/// </summary>
		private void jnbcoreFile_TextChanged(object sender, System.EventArgs e) {
			if (StartJavaAutomatically) {
				if (JnbcoreFile == null || JnbcoreFile == "" || !File.Exists(JnbcoreFile)) {
					errorProvider.SetError(jnbcoreFile, "You must supply a valid path to jnbcore.jar");
				} else {
					errorProvider.SetError(jnbcoreFile, "");
				}
			} else {
				errorProvider.SetError(jnbcoreFile, "");
			}
			if (errorsDisplayed()) {
				okButton.Enabled = false;
			} else {
				okButton.Enabled = true;
			}
		}

		/// <summary>
		/// Same seed-then-browse pattern; the assignment triggers bcelFile_TextChanged.
		/// </summary>
		private void bcelFileBrowseButton_Click(object sender, System.EventArgs e) {
			if (bcelFile.Text != "")
				bcelFileDialog.FileName = bcelFile.Text;

			if (bcelFileDialog.ShowDialog() == DialogResult.OK) {
				bcelFile.Text = bcelFileDialog.FileName;
			}
		}

		/// <summary>
		/// Same rule as jnbcore: required for any automatic start, checked with File.Exists.
		/// </summary>
		private void bcelFile_TextChanged(object sender, System.EventArgs e) {
			if (StartJavaAutomatically) {
				if (BcelFile == null || BcelFile == "" || !File.Exists(BcelFile)) {
					errorProvider.SetError(bcelFile, "You must supply a valid path to bcel-5.1-renrador.jar");
				} else {
					errorProvider.SetError(bcelFile, "");
				}
			} else {
				errorProvider.SetError(bcelFile, "");
			}
			if (errorsDisplayed()) {
				okButton.Enabled = false;
			} else {
			okButton.Enabled = true;
			}
		}

		/// <summary>
		/// Adds a message only for an empty path while automatic start is checked; it never clears
		/// one.
		/// </summary>
		private void bcelFile_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			if (bcelFile.Text == "" && startAutomaticallyCheckBox.Checked) {
				errorProvider.SetError(bcelFile, 
					"If Java is started automatically, you must supply a path for bcel.exe");
				okButton.Enabled = false;
			} 			
		}

		private void SOAPRadioButton_CheckedChanged(object sender, System.EventArgs e) {
		}

		/// <summary>
		/// Fires both when shared memory becomes checked and when it becomes unchecked. Each branch
		/// enables the controls for its mode, re-checks that mode's paths and clears messages for
		/// fields that no longer apply.
		/// </summary>
		private void sharedMemoryRadioButton_CheckedChanged(object sender, System.EventArgs e) {
			isError = false;
			if (sharedMemoryRadioButton.Checked) {
				// show the warning if necessary
				if (warnOnSharedMem) {
					SharedMemWarning smWarn = new SharedMemWarning();
					smWarn.ShowDialog();
					warnOnSharedMem = !smWarn.DontTellAgain;
					smWarn.Dispose();
				}
				// If the box was unchecked, this assignment fires
				// startAutomaticallyCheckBox_CheckedChanged. Shared memory is already checked at
				// that point, so that handler checks jvm.dll rather than java.exe.
				startAutomaticallyCheckBox.Checked = true;	// must start java automatically with shared memory
				startAutomaticallyCheckBox.Enabled = false;
				RemoteHostTextBox.Enabled = false;
				RemotePortTextBox.Enabled = false;
				jvmDll.Enabled = true;
				jvmDllBrowseButton.Enabled = true;
				javaExe.Enabled = false;
				javaExeBrowseButton.Enabled = false;

				if (StartJavaAutomatically) {
					if (JvmDll == null || JvmDll == "" || !File.Exists(JvmDll)) {
						errorProvider.SetError(jvmDll,
							"If Java starts automatically, you must supply a valid path for the jvm.dll file. The supplied path is missing or does not exist.");
						isError = true;
					}
				}

				if (StartJavaAutomatically) {
					if (JnbcoreFile == null || JnbcoreFile == "" || !File.Exists(JnbcoreFile)) {
						errorProvider.SetError(jnbcoreFile,
							"If Java starts automatically, you must supply a valid path for jnbcore.jar. The supplied path is missing or does not exist.");
						isError = true;
					}
				}

				if (StartJavaAutomatically) {
					if (BcelFile == null || BcelFile == "" || !File.Exists(BcelFile)) {
						errorProvider.SetError(bcelFile,
							"If Java starts automatically, you must supply a valid path for bcel.jar. The supplied path is missing or does not exist.");
						isError = true;
					}
				}
				
				// java.exe, host and port do not apply with shared memory, so their messages are
				// removed before OK is recomputed.
				errorProvider.SetError(javaExe, "");
				if (errorProvider.GetError(RemotePortTextBox) != "") { 
					isError = true;
				}
				errorProvider.SetError(RemotePortTextBox, "");
				errorProvider.SetError(RemoteHostTextBox, "");
				if (errorsDisplayed())
					okButton.Enabled = false;
				else
					okButton.Enabled = true;
				
			} else {
				// Leaving shared memory restores the network fields and java.exe, and disables
				// jvm.dll again.
				startAutomaticallyCheckBox.Enabled = true;
				RemoteHostTextBox.Enabled = true;
				RemotePortTextBox.Enabled = true;
				jvmDll.Enabled = false;
				jvmDllBrowseButton.Enabled = false;
				javaExe.Enabled = true;
				javaExeBrowseButton.Enabled = true;

				if (StartJavaAutomatically) {
					if (JavaExe == null || JavaExe == "" || !File.Exists(JavaExe)) {
						errorProvider.SetError(javaExe,
							"If Java starts automatically, you must supply a valid path for the java.exe executable file. The supplied path is missing or does not exist.");
						isError = true;
					}
				}

				if (StartJavaAutomatically) {
					if (JnbcoreFile == null || JnbcoreFile == "" || !File.Exists(JnbcoreFile)) {
						errorProvider.SetError(jnbcoreFile,
							"If Java starts automatically, you must supply a valid path for jnbcore.jar. The supplied path is missing or does not exist.");
						isError = true;
					}
				}

				if (StartJavaAutomatically) {
					if (BcelFile == null || BcelFile == "" || !File.Exists(BcelFile)) {
						errorProvider.SetError(bcelFile,
							"If Java starts automatically, you must supply a valid path for bcel.jar. The supplied path is missing or does not exist.");
						isError = true;
					}
				}
				
				// RemotePort reports -1 for text that is not an integer or lies outside 1 to
				// 65535. For example, "", "abc" and "70000" all fail here.
				if (RemotePort == -1) {
					errorProvider.SetError(RemotePortTextBox,
						"Must have a valid port number. ");
					isError = true;
				}
				// Whitespace alone counts as missing, because of the Trim.
				if (RemoteHost == null || RemoteHost.Trim() == "") {
					errorProvider.SetError(RemoteHostTextBox,
						"Must have a value for the host name.");
					isError = true;
				}
				
				// jvm.dll is unused outside shared memory, so any message on it is dropped.
				errorProvider.SetError(jvmDll, "");
				if (errorProvider.GetError(RemotePortTextBox) != "") { 
					isError = true;
				}
				if (errorsDisplayed())
					okButton.Enabled = false;
				else
					okButton.Enabled = true;
			}	
		}

		/// <summary>
		/// Same seed-then-browse pattern; the assignment triggers jvmDll_TextChanged.
		/// </summary>
		private void jvmDllBrowseButton_Click(object sender, System.EventArgs e) {
			if (jvmDll.Text != "")
				jvmDllDialog.FileName = jvmDll.Text;

			if (jvmDllDialog.ShowDialog() == DialogResult.OK) {
				jvmDll.Text = jvmDllDialog.FileName;
			}
		}

		/// <summary>
		/// Adds a message for an unusable port on a network protocol; clearing is left to
		/// RemotePortTextBox_TextChanged.
		/// </summary>
		private void RemotePortTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			if (this.Protocol != JavaScheme.SHAREDMEM && RemotePort == -1) {
				errorProvider.SetError(this.RemotePortTextBox,
					"Remote port value must be an integer.");
				okButton.Enabled = false;
			} 			
		}

		/// <summary>
		/// jvm.dll is required only for shared memory with automatic start; in any other mode, its
		/// message is cleared.
		/// </summary>
		private void jvmDll_TextChanged(object sender, System.EventArgs e) {
			if (IsSharedMem  && StartJavaAutomatically) {
				if (JvmDll == null || JvmDll == "" || !File.Exists(JvmDll)) {
					errorProvider.SetError(jvmDll, "You must supply a valid path to jvm.dll");
				} else {
					errorProvider.SetError(jvmDll, "");
				}
			} else {
				errorProvider.SetError(jvmDll, "");
			}
			if (errorsDisplayed()) {
				okButton.Enabled = false;
			} else {
				okButton.Enabled = true;
			}
		}

		/// <summary>
		/// A port is only checked when shared memory is not selected. With shared memory, an
		/// invalid port is accepted and its message cleared.
		/// </summary>
		private void RemotePortTextBox_TextChanged(object sender, System.EventArgs e) {
			if (!IsSharedMem && RemotePort == -1) {
				errorProvider.SetError(RemotePortTextBox, "You must supply a valid port number.");
			} else {
				errorProvider.SetError(RemotePortTextBox, "");
			}
			if (errorsDisplayed()) {
				okButton.Enabled = false;
			} else {
				okButton.Enabled = true;
			}
		}

		/// <summary>
		/// Adds a message only for an empty path with shared memory and automatic start.
		/// </summary>
		private void jvmDll_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			if (jvmDll.Text == "" && startAutomaticallyCheckBox.Checked && this.Protocol == JavaScheme.SHAREDMEM) {
				errorProvider.SetError(jvmDll, 
					"If using shared memory communications, you must supply a path for jvm.dll");
				okButton.Enabled = false;
			}
		}

		/// <summary>
		/// The host must be non-blank on network protocols; nothing else about the name is checked.
		/// </summary>
		private void RemoteHostTextBox_TextChanged(object sender, System.EventArgs e) {
			if (!IsSharedMem) {
				if (RemoteHost == null || RemoteHost.Trim() == "")
					errorProvider.SetError(RemoteHostTextBox, "You must supply a host name");
				else
					errorProvider.SetError(RemoteHostTextBox, "");
			} else {
				errorProvider.SetError(RemoteHostTextBox, "");
			}
			if (errorsDisplayed()) {
				okButton.Enabled = false;
			} else {
				okButton.Enabled = true;
			}
		}


		/// <summary>
		/// Setting Checked fires startAutomaticallyCheckBox_CheckedChanged only when the value
		/// actually changes. The explicit enabling below therefore also covers assignments that
		/// leave the box unchanged, which fire no handler.
		/// </summary>
		public bool StartJavaAutomatically {
			get {return startAutomaticallyCheckBox.Checked;}
			set {
				startAutomaticallyCheckBox.Checked = value;
				if (startAutomaticallyCheckBox.Checked) {
					javaExe.Enabled = true;
					javaExeBrowseButton.Enabled = true;
					jaxpLibraries.Enabled = true;
					jaxpBrowseButton.Enabled = true;
					jnbcoreFile.Enabled = true;
					jnbcoreBrowseButton.Enabled = true;
					bcelFile.Enabled = true;
					bcelFileBrowseButton.Enabled = true;
				} else {
					javaExe.Enabled = false;
					javaExeBrowseButton.Enabled = false;
					jaxpLibraries.Enabled = false;
					jaxpBrowseButton.Enabled = false;
					jnbcoreFile.Enabled = false;
					jnbcoreBrowseButton.Enabled = false;
					bcelFile.Enabled = false;
					bcelFileBrowseButton.Enabled = false;
				}
			}
		}
		/// <summary>
		/// Assigning through the setter fires javaExe_TextChanged, so a caller's value is checked
		/// as if the user had browsed to it.
		/// </summary>
		public string JavaExe {
			get {return javaExe.Text;}
			set {javaExe.Text = value;}
		}
		/// <summary>
		/// Holds the JAXP jars as one ';'-separated string, in the form built by
		/// jaxpBrowseButton_Click.
		/// </summary>
		public string JaxpLibraries {
			get {return jaxpLibraries.Text;}
			set {jaxpLibraries.Text = value;}
		}
		public string JnbcoreFile {
			get {return jnbcoreFile.Text;}
			set {jnbcoreFile.Text = value;}
		}
		public string BcelFile {
			get {return bcelFile.Text;}
			set {bcelFile.Text = value;}
		}
		public bool IsJSharpCompatible {
			get {return jSharpCompatible.Checked;}
			set {jSharpCompatible.Checked = value;}
		}
		public bool Is50Targeted {
			get {return tigerCompatible.Checked;}
			set {tigerCompatible.Checked = value;}
		}
		/// <summary>
		/// The getter throws InvalidJavaOptionsException if no radio button is checked. In the
		/// setter, any value other than SHAREDMEM or BINARY selects SOAP. Selecting or leaving
		/// shared memory runs its handler, which reads the other fields as they stand, so the
		/// messages it shows depend on what the caller assigned earlier.
		/// </summary>
		public JavaScheme Protocol {
			get {
				if (sharedMemoryRadioButton.Checked)
					return JavaScheme.SHAREDMEM;
				if (BinaryRadioButton.Checked)
					return JavaScheme.BINARY;
				if (SOAPRadioButton.Checked)
					return JavaScheme.HTTP;
				throw new InvalidJavaOptionsException();
			}
			set {
				if (value == JavaScheme.SHAREDMEM)
					sharedMemoryRadioButton.Checked = true;
				else if (value == JavaScheme.BINARY)
					BinaryRadioButton.Checked = true;
				else
					SOAPRadioButton.Checked = true;
			}
		}
		public string RemoteHost {
			get {return RemoteHostTextBox.Text; }
			set {RemoteHostTextBox.Text = value; }
		}
		/// <summary>
		/// Parsing failures (empty, non-numeric or overflowing text) and values outside 1 to 65535
		/// all become -1, the sentinel the handlers test. For example, "8080" gives 8080, while "0"
		/// and "99999" give -1. The setter blanks the box for zero or negative values; a value
		/// above 65535 is written but reads back as -1.
		/// </summary>
		public int RemotePort {
			get {
				try {
					int retInt = int.Parse(RemotePortTextBox.Text);
					return (retInt > 0 && retInt <= 65535) ? retInt : -1;
				} catch (Exception) {
					return -1;
				}
			}
			set {
				if (value > 0)
					RemotePortTextBox.Text = value.ToString();
				else
					RemotePortTextBox.Text = "";
			}
		}
		public string JvmDll {
			get {return jvmDll.Text; }
			set {jvmDll.Text = value; }
		}
		/// <summary>
		/// The getter trims surrounding spaces, and the setter trims any non-null value it
		/// receives.
		/// </summary>
		public string JavaMem {
			get {
				return this.javaMem.Text.Trim();
			}
			set {
				if (value != null) {
					javaMem.Text = value.Trim();
				} else {
					javaMem.Text = value;
				}
			}
		}
		/// <summary>
		/// Lets the caller load and save the "show shared-memory warning" preference, which the
		/// shared-memory handler may change.
		/// </summary>
		public bool WarnOnSharedMem {
			get {return warnOnSharedMem;}
			set {warnOnSharedMem = value;}
		}
		/// <summary>
		/// Derived from the ErrorProvider messages via errorsDisplayed, not from the isError field.
		/// </summary>
		public bool IsError {
			get {
				return this.errorsDisplayed();
			}
		}
		/// <summary>
		/// Goes through Protocol, so it throws as that getter does when no protocol is selected.
		/// </summary>
		private bool IsSharedMem {
			get {
				if (Protocol == JavaScheme.SHAREDMEM) 
					return true;
				return false;
			}
		}
		/// <summary>
		/// True if any of seven controls has a non-empty ErrorProvider message. The JAXP box is not
		/// among them, so it can never block OK.
		/// </summary>
		private bool errorsDisplayed() {
			if (errorProvider.GetError(javaExe) != "")
				return true;
			if (errorProvider.GetError(jvmDll) != "")
				return true;
			if (errorProvider.GetError(jnbcoreFile) != "")
				return true;
			if (errorProvider.GetError(bcelFile) != "")
				return true;
			if (errorProvider.GetError(RemoteHostTextBox) != "")
				return true;
			if (errorProvider.GetError(RemotePortTextBox) != "")
				return true;
			if (errorProvider.GetError(this.javaMem) != "")
				return true;
			return false;

		}

		/// <summary>
		/// Unlike javaMem_Validating, this checks the value even when automatic start is off.
		/// Unchecking automatic start clears the message again.
		/// </summary>
		private void javaMem_TextChanged(object sender, System.EventArgs e) {
			if (!Options.isValidJavaMemoryValue(this.javaMem.Text)) {
				errorProvider.SetError(javaMem, "The Java memory value must "
					+ "either be blank "
					+ "(the default), or it must be an integer evenly divisible by 1024, or "
					+ "it must be an integer followed by 'm' or 'k'.");
			} else {
				errorProvider.SetError(javaMem, "");
			}
			if (errorsDisplayed()) {
				okButton.Enabled = false;
			} else {
				okButton.Enabled = true;
			}
		}

		/// <summary>
		/// Adds the memory message only while automatic start is checked, and never clears it.
		/// </summary>
		private void javaMem_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			if (!Options.isValidJavaMemoryValue(this.javaMem.Text)
				&& this.startAutomaticallyCheckBox.Checked) {
				errorProvider.SetError(javaMem, "The Java memory value must "
					+ "either be blank "
					+ "(the default), or it must be an integer evenly divisible by 1024, or "
					+ "it must be an integer followed by 'm' or 'k'.");
				okButton.Enabled = false;
			}
		}


	}
}
