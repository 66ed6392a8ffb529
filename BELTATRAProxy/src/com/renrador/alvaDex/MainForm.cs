/*
 * Main window of a proxy-generation tool: it hosts an EditorPanel with a toolbar, main menu,
 * output pane and status bar, and passes nearly every menu and toolbar command to the panel. The
 * panel reports back through events wired in the constructor, and those handlers update the title,
 * enable states, undo/redo captions, the cursor, the recent-projects list and the output box.
 * Start-up runs in Load, in order: validate Java options in a retry loop, check licensing, open or
 * create a project, configure remoting, then let a welcome dialog pick the first project. Most
 * shutdown paths terminate the panel, stop polling threads and dispose the output box before
 * exiting. During long actions the panel can snapshot, disable and later restore the toolbar and
 * menus through this form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.IO;
using com.renrador.jnbproxy;
using com.renrador.jnbcore;
using com.renrador.jnbproxy.proxym;

namespace com.renrador.alvaDex
{
	/// <summary>
	/// Links the panel to the window controls. The current project's direction (DotNetToJava or
	/// JavaToDotNet) decides menu captions, tooltips and the title, and it is read fresh from
	/// editorPanel.CurrentProject on each update.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem editMenu;
		private System.Windows.Forms.MenuItem viewMenu;
		private System.Windows.Forms.MenuItem projectMenu;
		private System.Windows.Forms.MenuItem helpMenu;
		private System.Windows.Forms.MenuItem fileMenuSplitter2;
		private System.Windows.Forms.MenuItem editMenuSplitter1;
		private System.Windows.Forms.MenuItem editMenuSplitter2;
		private System.Windows.Forms.MenuItem checkAllInEnvMenuItem;
		private System.Windows.Forms.MenuItem clearAllInEnvMenuItem;
		private System.Windows.Forms.MenuItem editMenuSplitter3;
		private System.Windows.Forms.MenuItem checkAllInExpProxiesMenuItem;
		private System.Windows.Forms.MenuItem clearAllInExpProxiesMenuItem;
		private System.Windows.Forms.MenuItem refreshMenuItem;
		private System.Windows.Forms.MenuItem viewMenuSplitter;
		private System.Windows.Forms.MenuItem treeViewMenuItem;
		private System.Windows.Forms.MenuItem editClasspathMenuItem;
		private System.Windows.Forms.MenuItem helpContentsMenuItem;
		private System.Windows.Forms.MenuItem helpIndexMenuItem;
		private System.Windows.Forms.MenuItem helpMenuSplitter1;
		private System.Windows.Forms.MenuItem registerRenraDorProMenuItem;
		private System.Windows.Forms.MenuItem helpMenuSplitter2;
		private System.Windows.Forms.MenuItem aboutBELTATRAProxyMenuItem;
		private System.Windows.Forms.MenuItem addClassesFromJarFileMenuItem;
		private System.Windows.Forms.MenuItem addClassesFromClasspathMenuItem;
		/// <summary>
		/// adjustMenus and MainForm_Load address buttons by position, so the order given in
		/// InitializeComponent fixes those indices, separators included.
		/// </summary>
		private System.Windows.Forms.ToolBar toolbar1;
		private EditorPanel editorPanel;
		private System.Windows.Forms.Splitter topBottomSplitter;
		private System.Windows.Forms.Panel outputPane;
		private System.Windows.Forms.Label outputLabel;
		/// <summary>
		/// Read-only multiline box that receives both standard output and standard error once the
		/// constructor installs TextBoxWriters on it. Shutdown paths dispose it explicitly inside
		/// try blocks that discard any exception.
		/// </summary>
		private System.Windows.Forms.TextBox outputBox;
		private System.Windows.Forms.MenuItem javaOptionsMenuItem;
		private System.Windows.Forms.MenuItem fileMenu;
		private System.Windows.Forms.MenuItem newProjectMenuItem;
		private System.Windows.Forms.MenuItem openProjectMenuItem;
		private System.Windows.Forms.MenuItem saveProjectMenuItem;
		private System.Windows.Forms.MenuItem saveProjectAsMenuItem;
		private System.Windows.Forms.MenuItem exitMenuItem;
		private System.Windows.Forms.MenuItem buildMenuItem;
		private System.Windows.Forms.MenuItem projectMenuSplitter;
		private System.Windows.Forms.MenuItem findMenuItem;
		private System.Windows.Forms.MenuItem findNextMenuItem;
		private System.Windows.Forms.MenuItem undoMenuItem;
		private System.Windows.Forms.MenuItem redoMenuItem;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Dirty flag, shown as a trailing asterisk in the title. It is changed only through
		/// setModified and setUnmodified, which also refresh the title and menus.
		/// </summary>
		private bool modified;
		private System.Windows.Forms.MenuItem jnbproxyOptionsMenuItem;
		private System.Windows.Forms.ToolBarButton newProjectButton;
		private System.Windows.Forms.ToolBarButton openProjectButton;
		private System.Windows.Forms.ToolBarButton saveProjectButton;
		private System.Windows.Forms.ImageList toolBarIcons;
		private System.Windows.Forms.ToolBarButton separator1;
		private System.Windows.Forms.ToolBarButton undoButton;
		private System.Windows.Forms.ToolBarButton redoButton;
		private System.Windows.Forms.ToolBarButton separator2;
		private System.Windows.Forms.ToolBarButton findButton;
		private System.Windows.Forms.ToolBarButton findNextButton;
		private System.Windows.Forms.ToolBarButton separator3;
		private System.Windows.Forms.ToolBarButton addJarButton;
		private System.Windows.Forms.ToolBarButton addClassesButton;
		private System.Windows.Forms.ToolBarButton editClasspathButton;
		private System.Windows.Forms.ToolBarButton buildButton;
		private System.Windows.Forms.StatusBar statusbar;
		private System.Windows.Forms.ToolBarButton separator4;
		private System.Windows.Forms.ToolBarButton stopButton;
		private System.Windows.Forms.MenuItem strongNamingMenuItem;
		private System.Windows.Forms.MenuItem fileMenuSplitter3;
		private System.Windows.Forms.MenuItem recentProjectsMenu;
		private System.Windows.Forms.MenuItem recentProjectsListMenu;
		private System.Windows.Forms.MenuItem referenceValueMenuItem;
		private System.Windows.Forms.MenuItem newJavaDotNetMenuItem;
		private System.Windows.Forms.ToolBarButton newJavaDotNetProjectButton;
		private System.Windows.Forms.MenuItem fileMenuSplitter1;
		private System.Windows.Forms.MenuItem generateCommandLineScriptMenuItem;
		private System.Windows.Forms.MenuItem exportClasslistMenuItem;

		/// <summary>
		/// Created in the constructor and reused for every click on the options menu item.
		/// </summary>
		private BELTATRAProxyOptions jnbproxyOptions;
		/// <summary>
		/// Assigned in MainForm_Load once its constructor stops throwing
		/// InvalidJavaOptionsException. Its Protocol, paths, host, port and heap size then drive
		/// the remoting setup.
		/// </summary>
		private JavaOptions javaOptions;
		/// <summary>
		/// Created in Load after the license check, so addMRUFile needs Load to have reached that
		/// point first.
		/// </summary>
		private MRUFiles mruFiles;
		/// <summary>
		/// Snapshot written by getGUISettings and read by restoreSavedGUISettings. It stays null
		/// until the first snapshot, so a restore must follow a snapshot.
		/// </summary>
		private GUISettings guiSettings;

		/// <summary>
		/// Handler for the panel's UpdateProjectModified event. It maps the flag onto the two
		/// setters so the title and menus are refreshed either way.
		/// </summary>
		private void updateProjectModified(bool isModified)
		{
			if(isModified)
				setModified();
			else
				setUnmodified();
		}

		/// <summary>
		/// Clears the dirty flag, then rebuilds the title and menu captions. Load calls it once the
		/// first project is in place.
		/// </summary>
		private void setUnmodified()
		{
			modified = false;
			updateTitle();
			adjustMenus();
		}

                /// <summary>
                /// Set the state of the project to modified.
                /// </summary>
		internal void setModified()
		{
			modified = true;
			updateTitle();
			adjustMenus();
		}

		// Update the window title to match the current project state.
		private void updateTitle()
		{
			// For an unnamed, modified .NET-to-Java project this builds "<prefix> (.NET --> Java)
			// - [untitled]*". A null name becomes [untitled], any type other than DotNetToJava
			// shows as Java to .NET, and the asterisk appears only while modified is true.
			string str, project;
			if(editorPanel.CurrentProject.ProjectName == null)
				project = "[untitled]";
			else
				project = editorPanel.CurrentProject.ProjectName;
			string direction;
			if(editorPanel.CurrentProject.ProjType == ProjectType.DotNetToJava)
				direction = "(.NET --> Java)";
			else
				direction = "(Java --> .NET)";
			
			str = "BELTATRAProxy " + direction + " - " + project;

			if(modified)
				str += "*";
			this.Text = str;
		}

		/// <summary>
		/// Relabels Project-menu items and toolbar tooltips for the current direction. Strong
		/// naming is enabled only for .NET-to-Java. The reference/value item is enabled in both
		/// branches, so each call overrides an earlier updateReferenceValueMenuItem(false).
		/// </summary>
		private void adjustMenus()
		{
			if(editorPanel.CurrentProject.ProjType == ProjectType.DotNetToJava)
			{
				this.addClassesFromJarFileMenuItem.Text = "Add Classes from JAR File ...";
 				this.addClassesFromClasspathMenuItem.Text = "Add Classes from Classpath ...";
				this.editClasspathMenuItem.Text = "Edit Classpath ...";
				this.strongNamingMenuItem.Enabled = true;
				this.referenceValueMenuItem.Enabled = true;
                // Deal with the toolbar button labels
                toolbar1.Buttons[11].ToolTipText = "Add classes from Jar file";
				// Indices count separators too: 0-3 are new, new Java, open and save; 4 is a
				// separator; 5-6 are undo and redo; 7 is a separator; 8-9 are find and find next;
				// 10 is a separator. That makes 11, 12 and 13 the add-JAR, add-classes and
				// edit-classpath buttons.
				toolbar1.Buttons[12].ToolTipText = "Add classes from classpath";
				toolbar1.Buttons[13].ToolTipText = "Edit classpath";
			}
			else
			{
				this.addClassesFromJarFileMenuItem.Text = "Add Classes from Assembly File ...";
 				this.addClassesFromClasspathMenuItem.Text = "Add Classes from Assembly List ...";
				this.editClasspathMenuItem.Text = "Edit Assembly List ...";
				this.strongNamingMenuItem.Enabled = false;
				this.referenceValueMenuItem.Enabled = true;
				// Deal with the toolbar button labels
				toolbar1.Buttons[11].ToolTipText = "Add classes from assembly file";
				toolbar1.Buttons[12].ToolTipText = "Add classes from assembly list";
				toolbar1.Buttons[13].ToolTipText = "Edit assembly list";
			}
		}

		/// <summary>
		/// Builds the controls, redirects standard I/O to the output box, then subscribes to the
		/// panel's events. Events the panel raises before these subscriptions reach no handler
		/// here.
		/// </summary>
		public MainForm()
		{
			// InvalidLicenseException can surface while the controls are built. In that case
			// whatever was built is torn down and the process ends with exit code -1 without
			// showing the form.
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
			}
			catch(com.renrador.jnbcore.InvalidLicenseException)
			{

				// editorPanel and outputBox may still be null if construction failed before they
				// were assigned, hence the null checks.
				if(editorPanel != null)
					editorPanel.terminate();

				JavaStarter.Instance.killPollingThreads();
				try
				{
					if(outputBox != null) outputBox.Dispose();
				}
				catch(Exception){}
				System.Environment.Exit(-1); 
				return;
			}
			// The proxy manager is queried right after the controls exist, so the Java-to-.NET
			// entry points can be disabled before the form is shown.
			ProxyManager pm = ProxyMFactory.getInstance("PProxyManager");

			// the express edition can't create Java -> .NET projects
			if(pm.isExpress())
			{
				newJavaDotNetMenuItem.Enabled = false;
				newJavaDotNetProjectButton.Enabled = false;
			}
			// Both streams write to the same box, so errors and normal output interleave there.
			// outputMessage depends on this assignment.
			StandardIO.Out = new TextBoxWriter(outputBox);
			StandardIO.Error = new TextBoxWriter(outputBox);
			jnbproxyOptions = new BELTATRAProxyOptions();
			// Each subscription lets the panel drive part of this window. restoreSavedGUISettings
			// reads the snapshot taken by the SaveGUISettingsSnapshot handler, so the panel has to
			// raise that event before RestoreSavedGUISettings.
			editorPanel.StatusBarUpdate += new EditorPanel.StatusBarUpdateEventHandler(updateStatusBar);
			editorPanel.UpdateBuildMenuItemAndButton += new EditorPanel.UpdateBuildMenuItemAndButtonEventHandler(updateBuildMenuItemAndButton);
			editorPanel.UpdateReferenceValueMenuItem += new EditorPanel.UpdateReferenceValueMenuItemEventHandler(updateReferenceValueMenuItem);
			editorPanel.UpdateExportClassListMenuItem += new EditorPanel.UpdateExportClassListMenuItemEventHandler(updateExportClassListMenuItem);
			editorPanel.UpdateGenerateCommandLineScriptMenuItem += new EditorPanel.UpdateGenerateCommandLineScriptMenuItemEventHandler(updateGenerateCommandLineScriptMenuItem);
			editorPanel.UndoRedoUpdate += new EditorPanel.UndoRedoUpdateEventHandler(undoRedoUpdate);
			editorPanel.UpdateProjectModified += new EditorPanel.UpdateProjectModifiedEventHandler(updateProjectModified);
			editorPanel.ModifyCursor += new EditorPanel.ModifyCursorEventHandler(modifyCursor);
			editorPanel.AddMRUFile += new EditorPanel.AddMRUFileEventHandler(addMRUFile);
			editorPanel.FindNextEnabled += new EditorPanel.FindNextEnabledEventHandler(findNextEnabled);
			editorPanel.SaveGUISettingsSnapshot += new EditorPanel.SaveGUISettingsSnapshotEventHandler(getGUISettings);
			editorPanel.DisableGUISettings += new EditorPanel.DisableGUISettingsEventHandler(disableGUISettings);
			editorPanel.RestoreSavedGUISettings += new EditorPanel.RestoreSavedGUISettingsEventHandler(restoreSavedGUISettings);
            editorPanel.OutputMessage += new EditorPanel.OutputMessageEventHandler(outputMessage);
		}

		/// <summary>
		/// Writes through whatever StandardIO.Out holds, which after construction is the
		/// TextBoxWriter on outputBox.
		/// </summary>
		internal void outputMessage(string message)
		{
			StandardIO.Out.WriteLine(message);
		}

		internal void updateStatusBar(string statusMessage)
		{
			this.statusbar.Text = statusMessage;
		}

		/// <summary>
		/// Keeps the Build menu item and the Build toolbar button in the same enabled state.
		/// </summary>
		internal void updateBuildMenuItemAndButton(bool enabled)
		{
			this.buildMenuItem.Enabled=enabled;
			this.buildButton.Enabled=enabled;
		}

		internal void updateReferenceValueMenuItem(bool enabled)
		{
			this.referenceValueMenuItem.Enabled=enabled;
		}

		internal void updateExportClassListMenuItem(bool enabled)
		{
			exportClasslistMenuItem.Enabled = enabled;
		}

        internal void updateGenerateCommandLineScriptMenuItem(bool enabled)
        {
            generateCommandLineScriptMenuItem.Enabled = enabled;
        }

		/// <summary>
		/// Listener registered with the EditorPanel. The EditorPanel uses this function to 
		/// communicate changes in the undo list to the MainForm.
		/// </summary>	
		internal void undoRedoUpdate(EditorPanel.UndoRedoEventHandlerArgs args)
		{
			// Each action's menu item and toolbar button share one enabled flag and one caption,
			// so after the first update the tooltip text matches the menu text.
			this.redoButton.Enabled=args.redoMenuItemAndButtonEnabled;
			this.redoMenuItem.Enabled=args.redoMenuItemAndButtonEnabled;
			this.redoButton.ToolTipText=args.redoMenuItemAndButtonText;
			this.redoMenuItem.Text=args.redoMenuItemAndButtonText;

			this.undoButton.Enabled=args.undoMenuItemAndButtonEnabled;
			this.undoMenuItem.Enabled=args.undoMenuItemAndButtonEnabled;
			this.undoButton.ToolTipText=args.undoMenuItemAndButtonText;
			this.undoMenuItem.Text=args.undoMenuItemAndButtonText;

			// Repaints the toolbar so the new enabled states and tooltips show at once.
			this.toolbar1.Refresh();
		}

                /// <summary>
                /// Listener registered with the EditorPanel. The EditorPanel uses this function to 
                /// tell for the MainForm to add a new entry to the most-recently-used files list.
                /// </summary>
		///
                /// <param name="fileName">the name of the file to be added.</param>
		internal void addMRUFile(string fileName)
		{
			// Delegates to the MRUFiles object, which Load constructed with recentProjectsMenu.
			this.mruFiles.add(fileName);
		}

		internal void modifyCursor(Cursor cursor, string message)
		{
			// Sets the cursor for the whole form and writes the message to the status bar in the
			// same step.
			Cursor = cursor;
			statusbar.Text = message;
		}

		internal void findNextEnabled()
		{
			// Only turns Find Next on. It starts disabled, and in this class it is otherwise
			// changed only by disableGUISettings and restoreSavedGUISettings.
			findNextMenuItem.Enabled = true;
			findNextButton.Enabled = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Each step has its own try, so a failure while disposing components still lets
			// base.Dispose run. Exceptions from both steps are discarded.
			try
			{
				if( disposing && components != null )
					components.Dispose();
			}
			catch(Exception){}
			try
			{
				base.Dispose( disposing );
			}
			catch(Exception){}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
            this.fileMenu = new System.Windows.Forms.MenuItem();
            this.newProjectMenuItem = new System.Windows.Forms.MenuItem();
			this.newJavaDotNetMenuItem = new System.Windows.Forms.MenuItem();
			this.openProjectMenuItem = new System.Windows.Forms.MenuItem();
			this.saveProjectMenuItem = new System.Windows.Forms.MenuItem();
			this.saveProjectAsMenuItem = new System.Windows.Forms.MenuItem();
			this.fileMenuSplitter1 = new System.Windows.Forms.MenuItem();
			this.exportClasslistMenuItem = new System.Windows.Forms.MenuItem();
            this.fileMenuSplitter2 = new System.Windows.Forms.MenuItem();
            this.recentProjectsMenu = new System.Windows.Forms.MenuItem();
            this.recentProjectsListMenu = new System.Windows.Forms.MenuItem();
						this.fileMenuSplitter3 = new System.Windows.Forms.MenuItem();
			this.exitMenuItem = new System.Windows.Forms.MenuItem();
			this.editMenu = new System.Windows.Forms.MenuItem();
			this.undoMenuItem = new System.Windows.Forms.MenuItem();
			this.redoMenuItem = new System.Windows.Forms.MenuItem();
			this.editMenuSplitter1 = new System.Windows.Forms.MenuItem();
			this.findMenuItem = new System.Windows.Forms.MenuItem();
			this.findNextMenuItem = new System.Windows.Forms.MenuItem();
			this.editMenuSplitter2 = new System.Windows.Forms.MenuItem();
			this.checkAllInEnvMenuItem = new System.Windows.Forms.MenuItem();
			this.clearAllInEnvMenuItem = new System.Windows.Forms.MenuItem();
			this.editMenuSplitter3 = new System.Windows.Forms.MenuItem();
			this.checkAllInExpProxiesMenuItem = new System.Windows.Forms.MenuItem();
			this.clearAllInExpProxiesMenuItem = new System.Windows.Forms.MenuItem();
			this.viewMenu = new System.Windows.Forms.MenuItem();
			this.refreshMenuItem = new System.Windows.Forms.MenuItem();
			this.viewMenuSplitter = new System.Windows.Forms.MenuItem();
			this.treeViewMenuItem = new System.Windows.Forms.MenuItem();
			this.projectMenu = new System.Windows.Forms.MenuItem();
			this.addClassesFromJarFileMenuItem = new System.Windows.Forms.MenuItem();
			this.addClassesFromClasspathMenuItem = new System.Windows.Forms.MenuItem();
			this.projectMenuSplitter = new System.Windows.Forms.MenuItem();
			this.editClasspathMenuItem = new System.Windows.Forms.MenuItem();
			this.referenceValueMenuItem = new System.Windows.Forms.MenuItem();
			this.buildMenuItem = new System.Windows.Forms.MenuItem();
			this.javaOptionsMenuItem = new System.Windows.Forms.MenuItem();
			this.jnbproxyOptionsMenuItem = new System.Windows.Forms.MenuItem();
			this.strongNamingMenuItem = new System.Windows.Forms.MenuItem();
			this.helpMenu = new System.Windows.Forms.MenuItem();
			this.helpContentsMenuItem = new System.Windows.Forms.MenuItem();
			this.helpIndexMenuItem = new System.Windows.Forms.MenuItem();
			this.helpMenuSplitter1 = new System.Windows.Forms.MenuItem();
			this.registerRenraDorProMenuItem = new System.Windows.Forms.MenuItem();
			this.helpMenuSplitter2 = new System.Windows.Forms.MenuItem();
			this.aboutBELTATRAProxyMenuItem = new System.Windows.Forms.MenuItem();
			this.toolbar1 = new System.Windows.Forms.ToolBar();
			this.newProjectButton = new System.Windows.Forms.ToolBarButton();
			this.newJavaDotNetProjectButton = new System.Windows.Forms.ToolBarButton();
			this.openProjectButton = new System.Windows.Forms.ToolBarButton();
			this.saveProjectButton = new System.Windows.Forms.ToolBarButton();
			this.separator1 = new System.Windows.Forms.ToolBarButton();
			this.undoButton = new System.Windows.Forms.ToolBarButton();
			this.redoButton = new System.Windows.Forms.ToolBarButton();
			this.separator2 = new System.Windows.Forms.ToolBarButton();
			this.findButton = new System.Windows.Forms.ToolBarButton();
			this.findNextButton = new System.Windows.Forms.ToolBarButton();
			this.separator3 = new System.Windows.Forms.ToolBarButton();
			this.addJarButton = new System.Windows.Forms.ToolBarButton();
			this.addClassesButton = new System.Windows.Forms.ToolBarButton();
			this.editClasspathButton = new System.Windows.Forms.ToolBarButton();
			this.buildButton = new System.Windows.Forms.ToolBarButton();
			this.separator4 = new System.Windows.Forms.ToolBarButton();
			this.stopButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarIcons = new System.Windows.Forms.ImageList(this.components);
			this.topBottomSplitter = new System.Windows.Forms.Splitter();
			this.outputPane = new System.Windows.Forms.Panel();
			this.outputBox = new System.Windows.Forms.TextBox();
			this.outputLabel = new System.Windows.Forms.Label();
			this.statusbar = new System.Windows.Forms.StatusBar();
			this.generateCommandLineScriptMenuItem = new System.Windows.Forms.MenuItem();
            this.editorPanel = new com.renrador.alvaDex.EditorPanel();
			this.outputPane.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.fileMenu,
																					 this.editMenu,
																					 this.viewMenu,
																					 this.projectMenu,
																					 this.helpMenu});
			// 
			// fileMenu
			// 
			this.fileMenu.Index = 0;
			this.fileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.newProjectMenuItem,
																					 this.newJavaDotNetMenuItem,
																					 this.openProjectMenuItem,
																					 this.saveProjectMenuItem,
																					 this.saveProjectAsMenuItem,
																					 this.fileMenuSplitter1,
																					 this.exportClasslistMenuItem,
																					 this.generateCommandLineScriptMenuItem, 
																					 this.fileMenuSplitter2,
																					 this.recentProjectsMenu,
																					 this.fileMenuSplitter3,
																					 this.exitMenuItem});
			this.fileMenu.Text = "&File";
			// 
			// newProjectMenuItem
			// 
			this.newProjectMenuItem.Index = 0;
			this.newProjectMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.newProjectMenuItem.Text = "&New .NET -> Java Project ...";
			this.newProjectMenuItem.Click += new System.EventHandler(this.newProjectMenuItem_Click);
			// 
			// newJavaDotNetMenuItem
			// 
			this.newJavaDotNetMenuItem.Index = 1;
			this.newJavaDotNetMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftN;
			this.newJavaDotNetMenuItem.Text = "New &Java -> .NET Project ...";
			this.newJavaDotNetMenuItem.Click += new System.EventHandler(this.newJavaDotNetMenuItem_Click);
			// 
			// openProjectMenuItem
			// 
			this.openProjectMenuItem.Index = 2;
			this.openProjectMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.openProjectMenuItem.Text = "&Open Project ...";
			this.openProjectMenuItem.Click += new System.EventHandler(this.openProjectMenuItem_Click);
			// 
			// saveProjectMenuItem
			// 
			this.saveProjectMenuItem.Index = 3;
			this.saveProjectMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.saveProjectMenuItem.Text = "&Save Project ...";
			this.saveProjectMenuItem.Click += new System.EventHandler(this.saveProjectMenuItem_Click);
			// 
			// saveProjectAsMenuItem
			// 
			this.saveProjectAsMenuItem.Index = 4;
			this.saveProjectAsMenuItem.Text = "Save Project &As ...";
			this.saveProjectAsMenuItem.Click += new System.EventHandler(this.saveProjectAsMenuItem_Click);
			// 
			// fileMenuSplitter1
			// 
			this.fileMenuSplitter1.Index = 5;
			this.fileMenuSplitter1.Text = "-";
			// 
			// exportClasslistMenuItem
			// 
			this.exportClasslistMenuItem.Enabled = false;
			this.exportClasslistMenuItem.Index = 6;
			this.exportClasslistMenuItem.Text = "Export class list ...";
			this.exportClasslistMenuItem.Click += new System.EventHandler(this.exportClasslistMenuItem_Click);
			// 
			// fileMenuSplitter2
			// 
			this.fileMenuSplitter2.Index = 8;
			this.fileMenuSplitter2.Text = "-";
			// 
			// recentProjectsMenu
			// 
			this.recentProjectsMenu.Index = 9;
			this.recentProjectsMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								this.recentProjectsListMenu});
			this.recentProjectsMenu.Text = "Recent Projects";
			// 
			// recentProjectsListMenu
			// 
			this.recentProjectsListMenu.Enabled = false;
			this.recentProjectsListMenu.Index = 0;
			this.recentProjectsListMenu.Text = "None";
			this.recentProjectsListMenu.Click += new System.EventHandler(this.recentProjectsListMenu_Click);
			// 
			// fileMenuSplitter3
			// 
			this.fileMenuSplitter3.Index = 10;
			this.fileMenuSplitter3.Text = "-";
			// 
			// exitMenuItem
			// 
			this.exitMenuItem.Index = 11;
			this.exitMenuItem.Text = "E&xit";
			this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
			// 
			// editMenu
			// 
			this.editMenu.Index = 1;
			this.editMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.undoMenuItem,
																					 this.redoMenuItem,
																					 this.editMenuSplitter1,
																					 this.findMenuItem,
																					 this.findNextMenuItem,
																					 this.editMenuSplitter2,
																					 this.checkAllInEnvMenuItem,
																					 this.clearAllInEnvMenuItem,
																					 this.editMenuSplitter3,
																					 this.checkAllInExpProxiesMenuItem,
																					 this.clearAllInExpProxiesMenuItem});
			this.editMenu.Text = "&Edit";
			// 
			// undoMenuItem
			// 
			this.undoMenuItem.Enabled = false;
			this.undoMenuItem.Index = 0;
			this.undoMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.undoMenuItem.Text = "Can't Undo";
			this.undoMenuItem.Click += new System.EventHandler(this.undoMenuItem_Click);
			// 
			// redoMenuItem
			// 
			this.redoMenuItem.Enabled = false;
			this.redoMenuItem.Index = 1;
			this.redoMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
			this.redoMenuItem.Text = "Can't Redo";
			this.redoMenuItem.Click += new System.EventHandler(this.redoMenuItem_Click);
			// 
			// editMenuSplitter1
			// 
			this.editMenuSplitter1.Index = 2;
			this.editMenuSplitter1.Text = "-";
			// 
			// findMenuItem
			// 
			this.findMenuItem.Index = 3;
			this.findMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.findMenuItem.Text = "&Find";
			this.findMenuItem.Click += new System.EventHandler(this.findMenuItem_Click);
			// 
			// findNextMenuItem
			// 
			this.findNextMenuItem.Enabled = false;
			this.findNextMenuItem.Index = 4;
			this.findNextMenuItem.Shortcut = System.Windows.Forms.Shortcut.F3;
			this.findNextMenuItem.Text = "Find &Next";
			this.findNextMenuItem.Click += new System.EventHandler(this.findNextMenuItem_Click);
			// 
			// editMenuSplitter2
			// 
			this.editMenuSplitter2.Index = 5;
			this.editMenuSplitter2.Text = "-";
			// 
			// checkAllInEnvMenuItem
			// 
			this.checkAllInEnvMenuItem.Index = 6;
			this.checkAllInEnvMenuItem.Text = "C&heck All in Environment";
			this.checkAllInEnvMenuItem.Click += new System.EventHandler(this.checkAllInEnvMenuItem_Click);
			// 
			// clearAllInEnvMenuItem
			// 
			this.clearAllInEnvMenuItem.Index = 7;
			this.clearAllInEnvMenuItem.Text = "&Clear All in Environment";
			this.clearAllInEnvMenuItem.Click += new System.EventHandler(this.clearAllInEnvMenuItem_Click);
			// 
			// editMenuSplitter3
			// 
			this.editMenuSplitter3.Index = 8;
			this.editMenuSplitter3.Text = "-";
			// 
			// checkAllInExpProxiesMenuItem
			// 
			this.checkAllInExpProxiesMenuItem.Index = 9;
			this.checkAllInExpProxiesMenuItem.Text = "Check All in Exposed Proxies";
			this.checkAllInExpProxiesMenuItem.Click += new System.EventHandler(this.checkAllInExpProxiesMenuItem_Click);
			// 
			// clearAllInExpProxiesMenuItem
			// 
			this.clearAllInExpProxiesMenuItem.Index = 10;
			this.clearAllInExpProxiesMenuItem.Text = "Clear All in Exposed Proxies";
			this.clearAllInExpProxiesMenuItem.Click += new System.EventHandler(this.clearAllInExpProxiesMenuItem_Click);
			// 
			// viewMenu
			// 
			this.viewMenu.Index = 2;
			this.viewMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.refreshMenuItem,
																					 this.viewMenuSplitter,
																					 this.treeViewMenuItem});
			this.viewMenu.Text = "&View";
			// 
			// refreshMenuItem
			// 
			this.refreshMenuItem.Index = 0;
			this.refreshMenuItem.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.refreshMenuItem.Text = "&Refresh";
			this.refreshMenuItem.Click += new System.EventHandler(this.refreshMenuItem_Click);
			// 
			// viewMenuSplitter
			// 
			this.viewMenuSplitter.Index = 1;
			this.viewMenuSplitter.Text = "-";
			// 
			// treeViewMenuItem
			// 
			this.treeViewMenuItem.Index = 2;
			this.treeViewMenuItem.Text = "&Tree View ...";
			this.treeViewMenuItem.Click += new System.EventHandler(this.treeViewMenuItem_Click);
			// 
			// projectMenu
			// 
			this.projectMenu.Index = 3;
			this.projectMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.addClassesFromJarFileMenuItem,
																						this.addClassesFromClasspathMenuItem,
																						this.projectMenuSplitter,
																						this.editClasspathMenuItem,
																						this.referenceValueMenuItem,
																						this.buildMenuItem,
																						this.javaOptionsMenuItem,
																						this.jnbproxyOptionsMenuItem,
																						this.strongNamingMenuItem});
			this.projectMenu.Text = "&Project";
			// 
			// addClassesFromJarFileMenuItem
			// 
			this.addClassesFromJarFileMenuItem.Index = 0;
			this.addClassesFromJarFileMenuItem.Text = "Add Classes from JAR File ...";
			this.addClassesFromJarFileMenuItem.Click += new System.EventHandler(this.addClassesFromJarFileMenuItem_Click);
			// 
			// addClassesFromClasspathMenuItem
			// 
			this.addClassesFromClasspathMenuItem.Index = 1;
			this.addClassesFromClasspathMenuItem.Text = "Add Classes from Classpath ...";
			this.addClassesFromClasspathMenuItem.Click += new System.EventHandler(this.addClassesFromClasspathMenuItem_Click);
			// 
			// projectMenuSplitter
			// 
			this.projectMenuSplitter.Index = 2;
			this.projectMenuSplitter.Text = "-";
			// 
			// editClasspathMenuItem
			// 
			this.editClasspathMenuItem.Index = 3;
			this.editClasspathMenuItem.Text = "&Edit Classpath ...";
			this.editClasspathMenuItem.Click += new System.EventHandler(this.editClasspathMenuItem_Click);
			// 
			// referenceValueMenuItem
			// 
			this.referenceValueMenuItem.Enabled = false;
			this.referenceValueMenuItem.Index = 4;
			this.referenceValueMenuItem.Text = "Pass by Reference / Value ...";
			this.referenceValueMenuItem.Click += new System.EventHandler(this.referenceValueMenuItem_Click);
			// 
			// buildMenuItem
			// 
			this.buildMenuItem.Enabled = false;
			this.buildMenuItem.Index = 5;
			this.buildMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlB;
			this.buildMenuItem.Text = "&Build ...";
			this.buildMenuItem.Click += new System.EventHandler(this.buildMenuItem_Click);
			// 
			// javaOptionsMenuItem
			// 
			this.javaOptionsMenuItem.Index = 6;
			this.javaOptionsMenuItem.Text = "Java Options ...";
			this.javaOptionsMenuItem.Click += new System.EventHandler(this.javaOptionsMenuItem_Click);
			// 
			// jnbproxyOptionsMenuItem
			// 
			this.jnbproxyOptionsMenuItem.Index = 7;
			this.jnbproxyOptionsMenuItem.Text = "BELTATRAProxy Options ...";
			this.jnbproxyOptionsMenuItem.Click += new System.EventHandler(this.jnbproxyOptionsMenuItem_Click);
			// 
			// strongNamingMenuItem
			// 
			this.strongNamingMenuItem.Index = 8;
			this.strongNamingMenuItem.Text = "Strong Naming ...";
			this.strongNamingMenuItem.Click += new System.EventHandler(this.strongNamingMenuItem_Click);
			// 
			// helpMenu
			// 
			this.helpMenu.Index = 4;
			this.helpMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.helpContentsMenuItem,
																					 this.helpIndexMenuItem,
																					 this.helpMenuSplitter1,
																					 this.registerRenraDorProMenuItem,
																					 this.helpMenuSplitter2,
																					 this.aboutBELTATRAProxyMenuItem});
			this.helpMenu.Text = "&Help";
			// 
			// helpContentsMenuItem
			// 
			this.helpContentsMenuItem.Index = 0;
			this.helpContentsMenuItem.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.helpContentsMenuItem.Text = "&Contents ...";
			this.helpContentsMenuItem.Click += new System.EventHandler(this.helpContentsMenuItem_Click);
			// 
			// helpIndexMenuItem
			// 
			this.helpIndexMenuItem.Index = 1;
			this.helpIndexMenuItem.Text = "&Index ...";
			this.helpIndexMenuItem.Click += new System.EventHandler(this.helpIndexMenuItem_Click);
			// 
			// helpMenuSplitter1
			// 
			this.helpMenuSplitter1.Index = 2;
			this.helpMenuSplitter1.Text = "-";
			// 
			// registerRenraDorProMenuItem
			// 
			this.registerRenraDorProMenuItem.Index = 3;
			this.registerRenraDorProMenuItem.Text = "Register RenraDorPro ...";
			this.registerRenraDorProMenuItem.Click += new System.EventHandler(this.registerRenraDorProMenuItem_Click);
			// 
			// helpMenuSplitter2
			// 
			this.helpMenuSplitter2.Index = 4;
			this.helpMenuSplitter2.Text = "-";
			// 
			// aboutBELTATRAProxyMenuItem
			// 
			this.aboutBELTATRAProxyMenuItem.Index = 5;
			this.aboutBELTATRAProxyMenuItem.Text = "About BELTATRAProxy ...";
			this.aboutBELTATRAProxyMenuItem.Click += new System.EventHandler(this.aboutBELTATRAProxyMenuItem_Click);
			// 
			// toolbar1
			// 
			this.toolbar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.newProjectButton,
																						this.newJavaDotNetProjectButton,
																						this.openProjectButton,
																						this.saveProjectButton,
																						this.separator1,
																						this.undoButton,
																						this.redoButton,
																						this.separator2,
																						this.findButton,
																						this.findNextButton,
																						this.separator3,
																						this.addJarButton,
																						this.addClassesButton,
																						this.editClasspathButton,
																						this.buildButton,
																						this.separator4,
																						this.stopButton});
			this.toolbar1.DropDownArrows = true;
			this.toolbar1.ImageList = this.toolBarIcons;
			this.toolbar1.Location = new System.Drawing.Point(0, 0);
			this.toolbar1.Name = "toolbar1";
			this.toolbar1.ShowToolTips = true;
			this.toolbar1.Size = new System.Drawing.Size(776, 28);
			this.toolbar1.TabIndex = 3;
			this.toolbar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolbar1_ButtonClick);
			// 
			// newProjectButton
			// 
			this.newProjectButton.ImageIndex = 0;
			this.newProjectButton.Name = "newProjectButton";
			this.newProjectButton.Tag = "New";
			this.newProjectButton.ToolTipText = "Create a new .NET->Java  project";
			// 
			// newJavaDotNetProjectButton
			// 
			this.newJavaDotNetProjectButton.ImageIndex = 12;
			this.newJavaDotNetProjectButton.Name = "newJavaDotNetProjectButton";
			this.newJavaDotNetProjectButton.Tag = "NewJava";
			this.newJavaDotNetProjectButton.ToolTipText = "Create a new Java->.NET project";
			// 
			// openProjectButton
			// 
			this.openProjectButton.ImageIndex = 1;
			this.openProjectButton.Name = "openProjectButton";
			this.openProjectButton.Tag = "Open";
			this.openProjectButton.ToolTipText = "Open an existing project";
			// 
			// saveProjectButton
			// 
			this.saveProjectButton.ImageIndex = 2;
			this.saveProjectButton.Name = "saveProjectButton";
			this.saveProjectButton.Tag = "Save";
			this.saveProjectButton.ToolTipText = "Save the current project";
			// 
			// separator1
			// 
			this.separator1.Name = "separator1";
			this.separator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// undoButton
			// 
			this.undoButton.Enabled = false;
			this.undoButton.ImageIndex = 3;
			this.undoButton.Name = "undoButton";
			this.undoButton.Tag = "Undo";
			this.undoButton.ToolTipText = "Can't undo";
			// 
			// redoButton
			// 
			this.redoButton.Enabled = false;
			this.redoButton.ImageIndex = 4;
			this.redoButton.Name = "redoButton";
			this.redoButton.Tag = "Redo";
			this.redoButton.ToolTipText = "Can't redo";
			// 
			// separator2
			// 
			this.separator2.Name = "separator2";
			this.separator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// findButton
			// 
			this.findButton.ImageIndex = 5;
			this.findButton.Name = "findButton";
			this.findButton.Tag = "Find";
			this.findButton.ToolTipText = "Find";
			// 
			// findNextButton
			// 
			this.findNextButton.Enabled = false;
			this.findNextButton.ImageIndex = 6;
			this.findNextButton.Name = "findNextButton";
			this.findNextButton.Tag = "FindNext";
			this.findNextButton.ToolTipText = "Find next";
			// 
			// separator3
			// 
			this.separator3.Name = "separator3";
			this.separator3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// addJarButton
			// 
			this.addJarButton.ImageIndex = 7;
			this.addJarButton.Name = "addJarButton";
			this.addJarButton.Tag = "AddJar";
			this.addJarButton.ToolTipText = "Add classes from Jar file/assembly";
			// 
			// addClassesButton
			// 
			this.addClassesButton.ImageIndex = 8;
			this.addClassesButton.Name = "addClassesButton";
			this.addClassesButton.Tag = "AddClasses";
			this.addClassesButton.ToolTipText = "Add classes from classpath/assembly list";
			// 
			// editClasspathButton
			// 
			this.editClasspathButton.ImageIndex = 9;
			this.editClasspathButton.Name = "editClasspathButton";
			this.editClasspathButton.Tag = "EditClasspath";
			this.editClasspathButton.ToolTipText = "Edit classpath/assembly list";
			// 
			// buildButton
			// 
			this.buildButton.Enabled = false;
			this.buildButton.ImageIndex = 10;
			this.buildButton.Name = "buildButton";
			this.buildButton.Tag = "Build";
			this.buildButton.ToolTipText = "Build";
			// 
			// separator4
			// 
			this.separator4.Name = "separator4";
			this.separator4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// stopButton
			// 
			this.stopButton.Enabled = false;
			this.stopButton.ImageIndex = 11;
			this.stopButton.Name = "stopButton";
			this.stopButton.Tag = "Stop";
			this.stopButton.ToolTipText = "Stop current action";
			// 
			// toolBarIcons
			// 
			this.toolBarIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolBarIcons.ImageStream")));
			this.toolBarIcons.TransparentColor = System.Drawing.Color.Magenta;
			this.toolBarIcons.Images.SetKeyName(0, "newDotNet16M.bmp");
			this.toolBarIcons.Images.SetKeyName(1, "open16M.bmp");
			this.toolBarIcons.Images.SetKeyName(2, "save16M.bmp");
			this.toolBarIcons.Images.SetKeyName(3, "undo16M.bmp");
			this.toolBarIcons.Images.SetKeyName(4, "redo16M.bmp");
			this.toolBarIcons.Images.SetKeyName(5, "find16M.bmp");
			this.toolBarIcons.Images.SetKeyName(6, "findnext16M.bmp");
			this.toolBarIcons.Images.SetKeyName(7, "addJar16M.bmp");
			this.toolBarIcons.Images.SetKeyName(8, "addClass16M.bmp");
			this.toolBarIcons.Images.SetKeyName(9, "editClass16M.bmp");
			this.toolBarIcons.Images.SetKeyName(10, "build16M.bmp");
			this.toolBarIcons.Images.SetKeyName(11, "stop16M.bmp");
			this.toolBarIcons.Images.SetKeyName(12, "newJava16M.bmp");
			// 
			// topBottomSplitter
			// 
			this.topBottomSplitter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.topBottomSplitter.Dock = System.Windows.Forms.DockStyle.Top;
			this.topBottomSplitter.Location = new System.Drawing.Point(0, 212);
			this.topBottomSplitter.Name = "topBottomSplitter";
			this.topBottomSplitter.Size = new System.Drawing.Size(776, 8);
			this.topBottomSplitter.TabIndex = 1;
			this.topBottomSplitter.TabStop = false;
			// 
			// outputPane
			// 
			this.outputPane.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.outputBox,
																					 this.outputLabel});
			this.outputPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.outputPane.Location = new System.Drawing.Point(0, 220);
			this.outputPane.Name = "outputPane";
			this.outputPane.Size = new System.Drawing.Size(776, 128);
			this.outputPane.TabIndex = 2;
			// 
			// outputBox
			// 
			this.outputBox.BackColor = System.Drawing.Color.White;
			this.outputBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.outputBox.Location = new System.Drawing.Point(0, 23);
			this.outputBox.Multiline = true;
			this.outputBox.Name = "outputBox";
			this.outputBox.ReadOnly = true;
			this.outputBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.outputBox.Size = new System.Drawing.Size(776, 105);
			this.outputBox.TabIndex = 1;
			this.outputBox.WordWrap = false;
			// 
			// outputLabel
			// 
			this.outputLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.outputLabel.Location = new System.Drawing.Point(0, 0);
			this.outputLabel.Name = "outputLabel";
			this.outputLabel.Size = new System.Drawing.Size(776, 23);
			this.outputLabel.TabIndex = 0;
			this.outputLabel.Text = "Output";
			this.outputLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// statusbar
			// 
			this.statusbar.Location = new System.Drawing.Point(0, 348);
			this.statusbar.Name = "statusbar";
			this.statusbar.Size = new System.Drawing.Size(776, 22);
			this.statusbar.TabIndex = 4;
			// 
			// generateCommandLineScriptMenuItem
			// 
			this.generateCommandLineScriptMenuItem.Enabled = false;
			this.generateCommandLineScriptMenuItem.Index = 7;
			this.generateCommandLineScriptMenuItem.Text = "Generate command-line script ...";
			this.generateCommandLineScriptMenuItem.Click += new System.EventHandler(this.generateCommandLineScriptMenuItem_Click);
			// 
			// editorPanel
			// 
			this.editorPanel.AutoSize = true;
			this.editorPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.editorPanel.Location = new System.Drawing.Point(0, 28);
			this.editorPanel.Name = "editorPanel";
			this.editorPanel.Size = new System.Drawing.Size(776, 184);
			this.editorPanel.TabIndex = 0;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(776, 370);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.outputPane,
																		  this.topBottomSplitter,
																		  this.editorPanel,
																		  this.toolbar1,
																		  this.statusbar});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "BELTATRAProxy";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.outputPane.ResumeLayout(false);
			this.outputPane.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// disable the new project option until we do our checks
			newProjectMenuItem.Enabled = false;
			toolbar1.Buttons[0].Enabled = false;

			// Retries JavaOptions construction until it succeeds or the user answers No. Answering
			// Yes re-runs the constructor.
			bool loopAgain = true;
			while(loopAgain)
			{
			    try
			    {
				    javaOptions = new JavaOptions();
				    loopAgain = false;
			    }
			    catch(InvalidJavaOptionsException)
				{
					DialogResult result = MessageBox.Show(
						"You must fill in all the required Java options to run BELTATRAProxy.\n" +
						"Do you wish to try again?\n\n" +
						"YES to enter Java options again,\n" +
						"NO to terminate application.",
						"Invalid Java options",
						MessageBoxButtons.YesNo
						);
					if(result == DialogResult.Yes)
					{
						loopAgain = true;
					}
					else
					{
						loopAgain = false;
						// Teardown order is panel first, then polling threads, then the output
						// box, and only then the request to exit. The return stops the rest of
						// Load.
						editorPanel.terminate();
						// kill off polling threads
						JavaStarter.Instance.killPollingThreads();
						try
						{
							outputBox.Dispose();
						}catch(Exception){}
						Application.Exit();
						return;
					}
				}
			}

			// check our licensing and give an early warning if there's no license
			try 
			{
			    // An InvalidLicenseException from checkLicensing aborts start-up with the same
			    // teardown as declining the Java options.
			    editorPanel.checkLicensing();
			}
			catch(com.renrador.jnbcore.InvalidLicenseException)
			{
				editorPanel.terminate();
				// kill off polling threads
			    JavaStarter.Instance.killPollingThreads();
			    try
			    {
				    outputBox.Dispose();
			    }catch(Exception){}
				Application.Exit();
				return;
			}

			mruFiles = new MRUFiles(this, recentProjectsMenu);

			// GetCommandLineArgs puts the executable at index 0, so a length of 2 means exactly
			// one argument, which is treated as a project file path.
			string[] parms = Environment.GetCommandLineArgs();

			// see if we've been opened from the Visual Studio addin trying to 
			// launch the old jnbproj application
			if(parms.Length == 2)
			{
				FileInfo fi = new FileInfo(parms[1]);
				// Extension keeps the dot and is compared case-sensitively. So "a.jnbproj" is
				// refused here, while "a.JNBPROJ" falls through to openRecentProject.
				if(fi.Extension == ".jnbproj")
				{
					MessageBox.Show("This jnbproj file is a RenraDorPro Visual Studio project file.  Please launch Visual Studio 2005 or 2008, and open the file there", "RenraDorPro Visual Studio project file");
					Application.Exit();
					return;
				}
			}
				
			if(parms.Length == 2)
			{
                // If opening the argument leaves no current project, a fresh one is created so
                // later code that reads CurrentProject has an object to work on.
                editorPanel.openRecentProject(parms[1]);

                if (editorPanel.CurrentProject == null)
                {
                    editorPanel.createNewProject(ProjectType.DotNetToJava);
                    editorPanel.CurrentProject.ProjType = ProjectType.JavaToDotNet;
                    updateTitle();
                    adjustMenus();
                    editorPanel.resetDotNetAppDomain();
                }
			}
			else 
			{
                // Without an argument a project is created before the welcome dialog, because the
                // remoting setup below reads CurrentProject.Classpath.
                editorPanel.createNewProject(ProjectType.DotNetToJava);
                editorPanel.CurrentProject.ProjType = ProjectType.JavaToDotNet;
                updateTitle();
                adjustMenus();
				editorPanel.resetDotNetAppDomain();
			}
			// Whatever was opened or created starts clean, so the title shows no asterisk.
			setUnmodified();

			// reconfigure remoting as specified by the user if necessary
			try
			{
				// Shared-memory mode passes the JVM DLL, core and BCEL paths plus the project
				// classpath. Any other protocol passes only the remote host and port.
				if(javaOptions.Protocol == JavaScheme.SHAREDMEM)
				{
					ClassPath cp = editorPanel.CurrentProject.Classpath;
					string cpString;
					// A null classpath is passed as an empty string rather than as null.
					if(cp == null)
						cpString = "";
					else
						cpString = cp.ToString();
					// An unset or empty heap size leaves the JVM option out. For example, JavaMem
					// "512m" adds "-Xmx512m".
					if (javaOptions.JavaMem == null || "".Equals(javaOptions.JavaMem))
					{
					  BELTATRARemotingConfiguration.specifyRemotingConfiguration(JavaScheme.SHAREDMEM, javaOptions.JvmDll, 
						javaOptions.JnbcoreFile, javaOptions.BcelFile, cpString);
					}
					else
					{
					  BELTATRARemotingConfiguration.specifyRemotingConfiguration(JavaScheme.SHAREDMEM, javaOptions.JvmDll, 
						javaOptions.JnbcoreFile, javaOptions.BcelFile, cpString, "-Xmx" + javaOptions.JavaMem);
					}
				}
				else
				{
					BELTATRARemotingConfiguration.specifyRemotingConfiguration(javaOptions.Protocol, javaOptions.RemoteHost, javaOptions.RemotePort);
				}

			}
			catch(System.Runtime.Remoting.RemotingException)
			{
				// A RemotingException here is reported to the user as needing a restart, and
				// start-up continues.
				MessageBox.Show("The proxy generation tool must be stopped and restarted before the requested changes will take effect", 
          "Changing configuration");
			}

			// show the welcome screen
			if(parms.Length != 2)
			{
				// Only launches without a command-line project show the welcome dialog. Cancel
				// exits, and the chosen launch type decides whether to open an existing project,
				// reopen a recent one or create a new one.
				LaunchForm lf = new LaunchForm();
				if(lf.ShowDialog() == DialogResult.Cancel)
				{
					Application.Exit();
					return;
				}
				LaunchType choice = lf.launchType;
				if(choice == LaunchType.OpenExisting)
				{	
					editorPanel.openExistingProject();
					updateTitle();
				}
				else if(choice == LaunchType.OpenRecent)
				{
					editorPanel.openRecentProject(lf.SelectedProject);
					updateTitle();
				}
				else if(choice == LaunchType.NewJavaNet)
				{
                    editorPanel.CurrentProject.ProjType = ProjectType.JavaToDotNet;
                    editorPanel.createNewProject(ProjectType.JavaToDotNet);
                    updateTitle();
                    adjustMenus();
				}
				else
				{
					editorPanel.CurrentProject.ProjType = ProjectType.DotNetToJava;
					editorPanel.createNewProject(ProjectType.DotNetToJava);
					updateTitle();
					adjustMenus();
				}
			}
		}

		private void editClasspathMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.editClasspath();
		}

		private void javaOptionsMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				// ChangeJavaOptionsFailedException is treated as fatal: the panel, polling threads
				// and output box are torn down and the application exits.
				editorPanel.changeJavaOptions();
			}
			catch(ChangeJavaOptionsFailedException)
			{
				editorPanel.terminate();
				// kill off polling threads
				JavaStarter.Instance.killPollingThreads();
				try
				{
					outputBox.Dispose();
				}catch(Exception){}
				Application.Exit();
			}
		}

		private void exitMenuItem_Click(object sender, System.EventArgs e)
		{
			// A normal exit calls terminate, then saveIfModified, then stops the Java process,
			// steps the failure paths above leave out.
			editorPanel.terminate();
			editorPanel.saveIfModified();

			// now stop the process
			JavaStarter.Instance.javaStop();
			// kill off polling threads
			JavaStarter.Instance.killPollingThreads();
			try
			{
				outputBox.Dispose();
			}catch(Exception){}
			this.Closing -= new System.ComponentModel.CancelEventHandler(this.MainForm_Closing); // done above; Mono's Application.Exit raises Closing
			Application.Exit();
		}

		private void addClassesFromClasspathMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.addClassesFromClasspath();
		}

		private void checkAllInEnvMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.checkAllInEnvironment();
		}

		private void clearAllInEnvMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.clearAllInEnvironment();
		}

		private void checkAllInExpProxiesMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.checkAllInExposedProxies();
		}

		private void clearAllInExpProxiesMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.clearAllInExposedProxies();
		}

		private void buildMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.build();
		}

		/// <summary>
		/// Creates a .NET-to-Java project, the same as the New toolbar button.
		/// </summary>
		private void newProjectMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.createNewProject(ProjectType.DotNetToJava);
		}

		private void addClassesFromJarFileMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.addClassesFromJarFile();
		}

		private void findMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.find();
		}

		private void findNextMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.findNext();
		}

		private void refreshMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.refreshViews();
		}

		private void treeViewMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.updateTreeViewOptions();
		}

		private void openProjectMenuItem_Click(object sender, System.EventArgs e)
		{
			// updateTitle runs after opening because the project name and direction may have
			// changed.
			editorPanel.openExistingProject();
			updateTitle();
		}

		private void undoMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.undo();
		}

		private void redoMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.redo();
		}

		private void saveProjectMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.saveProject();
		}

		private void saveProjectAsMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.saveProjectAs();
		}

		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.Closing -= new System.ComponentModel.CancelEventHandler(this.MainForm_Closing); // Mono's Application.Exit raises Closing again
			// The remaining steps mirror exitMenuItem_Click: terminate, save if modified, stop
			// Java, stop polling threads, dispose the output box, exit. e.Cancel is never set, so
			// closing always goes ahead.
			editorPanel.terminate();

			editorPanel.saveIfModified();
			// now stop the process
			JavaStarter.Instance.javaStop();
			// kill off polling threads
			JavaStarter.Instance.killPollingThreads();
			try
			{
				outputBox.Dispose();
			}catch(Exception){}
			Application.Exit();
		}

		private void registerRenraDorProMenuItem_Click(object sender, System.EventArgs e)
		{
			// Shown modally, and its dialog result is ignored.
			RegistrationForm regForm = new RegistrationForm();
			regForm.ShowDialog();
		}

		private void aboutBELTATRAProxyMenuItem_Click(object sender, System.EventArgs e)
		{
			AboutBox ab = new AboutBox();
			ab.ShowDialog();
		}

		private string getFolder()
		{
			// Returns the executable's folder with its trailing backslash. For "C:\Tools\app.exe"
			// it returns "C:\Tools\". With no backslash, LastIndexOf gives -1 and the result is an
			// empty string.
			string pathAndExe = Application.ExecutablePath;
			int backSlashPos = pathAndExe.LastIndexOf('\\');
			return pathAndExe.Substring(0,backSlashPos+1);
							
		}

		private void helpContentsMenuItem_Click(object sender, System.EventArgs e)
		{
			// The help file is looked up next to the executable, for example
			// "C:\Tools\jnbproxy.chm".
			Help.ShowHelp(this, getFolder()+"jnbproxy.chm",HelpNavigator.TableOfContents);
		}

		private void helpIndexMenuItem_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, getFolder()+"jnbproxy.chm",HelpNavigator.Index);
		}

		private void jnbproxyOptionsMenuItem_Click(object sender, System.EventArgs e)
		{
			jnbproxyOptions.update();
		}

		private void toolbar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Dispatch uses the Tag strings set in InitializeComponent, so a renamed Tag must
			// change in both places. A Tag that matches no branch does nothing.
			if(e.Button.Tag.ToString() == "New")
			{
				editorPanel.createNewProject(ProjectType.DotNetToJava);
			}
			else if(e.Button.Tag.ToString() == "NewJava")
			{
				editorPanel.createNewProject(ProjectType.JavaToDotNet);
			}
			else if(e.Button.Tag.ToString() == "Open")
			{
				editorPanel.openExistingProject();
				updateTitle();
			}
			else if(e.Button.Tag.ToString() == "Save")
			{
				editorPanel.saveProject();
			}
			else if(e.Button.Tag.ToString() == "Undo")
			{
				editorPanel.undo();
			}
			else if(e.Button.Tag.ToString() == "Redo")
			{
				editorPanel.redo();
			}
			else if(e.Button.Tag.ToString() == "Find")
			{
				editorPanel.find();
			}
			else if(e.Button.Tag.ToString() == "FindNext")
			{
				editorPanel.findNext();
			}
			else if(e.Button.Tag.ToString() == "AddJar")
			{
				editorPanel.addClassesFromJarFile();
			}
			else if(e.Button.Tag.ToString() == "AddClasses")
			{
				editorPanel.addClassesFromClasspath();
			}
			else if(e.Button.Tag.ToString() == "EditClasspath")
			{
				editorPanel.editClasspath();
			}
			else if(e.Button.Tag.ToString() == "Build")
			{
				editorPanel.build();
			}
			else if(e.Button.Tag.ToString() == "Stop")
			{
				// Stop asks for confirmation first; answering No leaves the current action
				// running.
				if(MessageBox.Show("Do you really want to terminate the current action?", "Terminate action", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					editorPanel.stop();
				}
			}
		}

                /// <summary>
                /// Collect the state of  the GUI buttons and menus, such that we can restore them
		/// at some later point in time.
                /// </summary>
		internal void getGUISettings()
		{
			// Each call replaces the previous snapshot. Buttons are keyed by their Tag and menus
			// by fixed names, and separators are left out.
			guiSettings = new GUISettings();
			guiSettings.setToolbarButton(newProjectButton.Tag.ToString(), newProjectButton.Enabled);
			guiSettings.setToolbarButton(newJavaDotNetProjectButton.Tag.ToString(), newJavaDotNetProjectButton.Enabled);
			guiSettings.setToolbarButton(openProjectButton.Tag.ToString(), openProjectButton.Enabled);
			guiSettings.setToolbarButton(saveProjectButton.Tag.ToString(), saveProjectButton.Enabled);
			guiSettings.setToolbarButton(undoButton.Tag.ToString(), undoButton.Enabled);
			guiSettings.setToolbarButton(redoButton.Tag.ToString(), redoButton.Enabled);
			guiSettings.setToolbarButton(findButton.Tag.ToString(), findButton.Enabled);
			guiSettings.setToolbarButton(findNextButton.Tag.ToString(), findNextButton.Enabled);
			guiSettings.setToolbarButton(addJarButton.Tag.ToString(), addJarButton.Enabled);
			guiSettings.setToolbarButton(addClassesButton.Tag.ToString(), addClassesButton.Enabled);
			guiSettings.setToolbarButton(editClasspathButton.Tag.ToString(), editClasspathButton.Enabled);
			guiSettings.setToolbarButton(buildButton.Tag.ToString(), buildButton.Enabled);
			guiSettings.setToolbarButton(stopButton.Tag.ToString(), stopButton.Enabled);

			guiSettings.setMenu("fileMenu", fileMenu.Enabled);
			guiSettings.setMenu("editMenu", editMenu.Enabled);
			guiSettings.setMenu("viewMenu", viewMenu.Enabled);
			guiSettings.setMenu("projectMenu", projectMenu.Enabled);
			guiSettings.setMenu("helpMenu", helpMenu.Enabled);
		}

                /// <summary>
                /// Disable all of the GUI buttons and menus.
                /// </summary>
		internal void disableGUISettings()
		{
			// Everything is disabled except Stop, which is enabled so the running action can still
			// be ended through editorPanel.stop.
			newProjectButton.Enabled = false;
			newJavaDotNetProjectButton.Enabled = false;
			openProjectButton.Enabled = false;
			saveProjectButton.Enabled = false;
			undoButton.Enabled = false;
			redoButton.Enabled = false;
			findButton.Enabled = false;
			findNextButton.Enabled = false;
			addJarButton.Enabled = false;
			addClassesButton.Enabled = false;
			editClasspathButton.Enabled = false;
			buildButton.Enabled = false;
			stopButton.Enabled = true;

			fileMenu.Enabled = false;
			editMenu.Enabled = false;
			viewMenu.Enabled = false;
			projectMenu.Enabled = false;
			helpMenu.Enabled = false;
		}

                /// <summary>
                /// Restore the GUI menu and button settings that have been previously saved.
                /// </summary>
		internal void restoreSavedGUISettings()
		{
			// Reads back with the same Tag and menu-name keys that getGUISettings wrote. A key
			// changed on only one side would restore the wrong state.
			newProjectButton.Enabled = guiSettings.getToolbarButton(newProjectButton.Tag.ToString());
			newJavaDotNetProjectButton.Enabled = guiSettings.getToolbarButton(newJavaDotNetProjectButton.Tag.ToString());
			openProjectButton.Enabled = guiSettings.getToolbarButton(openProjectButton.Tag.ToString());
			saveProjectButton.Enabled = guiSettings.getToolbarButton(saveProjectButton.Tag.ToString());
			undoButton.Enabled = guiSettings.getToolbarButton(undoButton.Tag.ToString());
			redoButton.Enabled = guiSettings.getToolbarButton(redoButton.Tag.ToString());
			findButton.Enabled = guiSettings.getToolbarButton(findButton.Tag.ToString());
			findNextButton.Enabled = guiSettings.getToolbarButton(findNextButton.Tag.ToString());
			addJarButton.Enabled = guiSettings.getToolbarButton(addJarButton.Tag.ToString());
			addClassesButton.Enabled = guiSettings.getToolbarButton(addClassesButton.Tag.ToString());
			editClasspathButton.Enabled = guiSettings.getToolbarButton(editClasspathButton.Tag.ToString());
			buildButton.Enabled = guiSettings.getToolbarButton(buildButton.Tag.ToString());
			stopButton.Enabled = guiSettings.getToolbarButton(stopButton.Tag.ToString());

			fileMenu.Enabled = guiSettings.getMenu("fileMenu");
			editMenu.Enabled = guiSettings.getMenu("editMenu");
			viewMenu.Enabled = guiSettings.getMenu("viewMenu");
			projectMenu.Enabled = guiSettings.getMenu("projectMenu");
			helpMenu.Enabled = guiSettings.getMenu("helpMenu");
		}

		private void strongNamingMenuItem_Click(object sender, System.EventArgs e)
		{
			// Forwards to the panel. adjustMenus enables this item only for .NET-to-Java projects.
			editorPanel.changeStrongNamingSettings();
		}

		internal void recentProjectsListMenu_Click(object sender, EventArgs e)
		{
			// The item text is split at the first tab and everything after it is opened; for
			// example, "x<tab>C:\p\a.proj" gives "C:\p\a.proj". With no tab, IndexOf returns -1
			// and the whole text is used.
			MenuItem menuItem = (MenuItem)sender;
			string menuPath = menuItem.Text;
			int tabPos = menuPath.IndexOf('\t');
			string projectFile = menuPath.Substring(tabPos+1);
			editorPanel.openRecentProject(projectFile);
			updateTitle();
		}

		private void referenceValueMenuItem_Click(object sender, System.EventArgs e)
		{
			editorPanel.changeReferenceValueSettings();
		}

		private void newJavaDotNetMenuItem_Click(object sender, System.EventArgs e)
		{
			// Same action as the NewJava toolbar button. The constructor disables this item in the
			// express edition.
			editorPanel.createNewProject(ProjectType.JavaToDotNet);
		}

		private void exportClasslistMenuItem_Click(object sender, System.EventArgs e)
		{
			// This item starts disabled and is enabled only when the panel raises
			// UpdateExportClassListMenuItem(true).
			editorPanel.exportClassList();
		}

        private void generateCommandLineScriptMenuItem_Click(object sender, EventArgs e)
        {
            // Like export, this item starts disabled and depends on the panel's
            // UpdateGenerateCommandLineScriptMenuItem event to be enabled.
            editorPanel.generateCommandLineScript();
        }
	}
}
