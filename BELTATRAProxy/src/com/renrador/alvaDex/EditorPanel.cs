/*
 * Hosts the editing pane of a proxy-generation project: a tree of classes loaded from a class
 * path, JAR or assembly, a tree of classes chosen as proxies, and a box showing the selected
 * class's signature. The host calls public methods for menu commands and hears back only through
 * the events, each checked for subscribers before it is raised. Loading classes, Add+ and building
 * run on worker threads that touch the UI only through Invoke on delegates made in the
 * constructor. initAction or saveGUISettings disables the buttons first, and
 * resetProgressBarAndRefresh restores them. Adds and deletes first copy the whole affected tree,
 * giving one level of undo.
 */
namespace com.renrador.alvaDex
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Microsoft.Win32;
	using System.Threading;
	using com.renrador.jnbcore;
	using com.renrador.jnbproxy;
	using com.renrador.jnbproxy.proxym;
	using System.Security.Policy;

	/// <summary>
	/// A user control that the host form drives through public methods and listens to through
	/// events; most state lives in instance fields near the end of the class, while ForceSharedMem
	/// and the info-string flag are static and shared by every instance.
	/// </summary>
	public class EditorPanel : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Static, so one setting applies to every panel; when true, changeJavaOptions configures
		/// the shared-memory scheme even when the chosen protocol is another one.
		/// </summary>
		public static bool ForceSharedMem
		{
			get { return forceSharedMem; }
			set { forceSharedMem = value; }
		}
		/// <summary>
		/// Static, so the ProxyManager info text is written to the output only once per process,
		/// even if several panels load.
		/// </summary>
		private static bool alreadyDisplayedInfoString = false;
		private static bool forceSharedMem = false;
		/// <summary>
		/// Separators between an enclosing class and a nested one in class names: '$' in Java names
		/// and '+' in .NET names, e.g. Map$Entry or Outer+Inner.
		/// </summary>
		private static char[] nestedDelims = new char[] {'$', '+'};

		/// <summary>
		/// Passes true for the about-box flag, which the other constructor only stores.
		/// </summary>
		public EditorPanel(): this(true) {}
		public EditorPanel(bool displayAboutBox)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			beltatraProxyOptions = new BELTATRAProxyOptions();
			javaOptions = new JavaOptions();
			this.displayAboutBox = displayAboutBox;

			// Each delegate below is created once, so the worker threads can hand it to Invoke and
			// have the matching ...Proc method run on the UI thread.
			resetProgressBarAndRefresh = new ResetProgressBarAndRefresh(resetProgressBarAndRefreshProc);
			initializeProgressBar = new InitializeProgressBar(initializeProgressBarProc);
			initAction = new InitAction(initActionProc);
			incrementProgressBar = new IncrementProgressBar(incrementProgressBarProc);
			setCursor = new SetCursor(setCursorProc);
			missingClassesReport = new MissingClassesReport(missingClassesReportProc);
			eeClassesReport = new EEClassesReport(eeClassesReportProc);
			showMessageBox = new ShowMessageBox(showMessageBoxProc);
			saveGUISettings = new SaveGUISettings(saveGUISettingsProc);
			// The panel subscribes to its own event, so every raise of UpdateProjectModified also
			// sets the modified field that saveIfModified checks.
			UpdateProjectModified += new UpdateProjectModifiedEventHandler(updateProjectModified);
		}

		/// <summary>
		/// Target of the eeClassesReport delegate, invoked from the build thread, or called
		/// directly when the panel has no window handle.
		/// </summary>
		private void eeClassesReportProc(ArrayList eeClasses)
		{
			reportEEClasses(eeClasses);
		}
		/// <summary>
		/// Shows the EE-class list in a MissingClassesForm after turning each JVM-style name into a
		/// dotted name; an empty list shows nothing.
		/// </summary>
		private void reportEEClasses(ArrayList eeClasses)
		{
			if (eeClasses.Count == 0)
			{
				return;
			}
			MissingClassesForm mcf = new MissingClassesForm(currentProject.ProjType, MissingClassesType.eeClasses);
			for (int i = 0; i < eeClasses.Count; i++)
			{
				string className;
				className = (string)eeClasses[i];
				// Example: "[[Lcom/x/Foo;" becomes "[[Lcom.x.Foo;", loses both '[' below to give
				// "Lcom.x.Foo;", and the L...; strip then yields "com.x.Foo".
				className = className.Replace('/', '.');
				// Now, take away stuff that formerly said "this is an array, and this is a class name"
				while (className[0] == '[')
				{
					className = className.Substring(1);
				}
				// Only names in the L...; form are unwrapped; plain names such as "com.x.Foo" pass
				// through unchanged.
				if (className.EndsWith(";") && className[0] == 'L')
				{
					className = className.Substring(1, className.Length - 2);
				}

				mcf.addClass(className);
			}
			mcf.ShowDialog();
		}

		/// <summary>
		/// Used by the build job, which needs the buttons snapshotted and disabled but, unlike
		/// initActionProc, takes no undo snapshot, because a build changes neither tree.
		/// </summary>
		private void saveGUISettingsProc()
		{
			savedGUISettings = getGUISettings();
			disableGUISettings();
		}

		/// <summary>
		/// Mirrors the last raised value; a false from a successful save or a fresh project lets
		/// saveIfModified skip its prompt.
		/// </summary>
		private void updateProjectModified(bool isModified)
		{
			if (isModified)
			{
				modified = true;
			}
			else
			{
				modified = false;
			}
		}

		/// <summary>
		/// Picks the test that says whether a class may use the mapped call-by-value option: Java
		/// names are tested for .NET-to-Java projects and .NET names otherwise. The right-click
		/// menu uses it to enable the mapped item.
		/// </summary>
		private MappableTest isMappable
		{
			get
			{
				if (currentProject.ProjType == ProjectType.DotNetToJava)
				{
					return javaMappable;
				}
				return dotNetMappable;
			}
		}

		/// <summary>
		/// Origin of the classes being inspected: a .NET-to-Java project reads Java classes, a
		/// Java-to-.NET project reads .NET types. It is passed to the class tree and class info
		/// factories and decides how type names are shown.
		/// </summary>
		private CIOrigination CiOrig
		{
			get
			{
				if (CurrentProject.ProjType == ProjectType.DotNetToJava)
				{
					return CIOrigination.Java;
				}
				return CIOrigination.DotNet;
			}
		}

		public ProjectDocument CurrentProject
		{
			get { return currentProject; }
		}

		/// <summary>
		/// Cancels running jobs: the add loops see stopThreads at their next class and stop, while
		/// the build thread is aborted outright. Each job clears stopThreads again in its finally
		/// block.
		/// </summary>
		public void stop()
		{
			stopThreads = true;
			if (buildThread != null && buildThread.IsAlive)
			{
				buildThread.Abort();
				buildThread = null;
			}
		}

		#region Events and delegates for communication with the main application

		/// <summary>
		/// The host subscribes to the events below; every raise in this class checks for null
		/// first, so a host may leave any of them unsubscribed.
		/// </summary>
		public delegate void StatusBarUpdateEventHandler(string text);
		public event StatusBarUpdateEventHandler StatusBarUpdate;

		public delegate void RestoreSavedGUISettingsEventHandler();
		public event RestoreSavedGUISettingsEventHandler RestoreSavedGUISettings;

		public delegate void DisableGUISettingsEventHandler();
		public event DisableGUISettingsEventHandler DisableGUISettings;

		public delegate void SaveGUISettingsSnapshotEventHandler();
		public event SaveGUISettingsSnapshotEventHandler SaveGUISettingsSnapshot;

		public delegate void UpdateBuildMenuItemAndButtonEventHandler(bool enable);
		public event UpdateBuildMenuItemAndButtonEventHandler UpdateBuildMenuItemAndButton;

		public delegate void UpdateReferenceValueMenuItemEventHandler(bool enable);
		public event UpdateReferenceValueMenuItemEventHandler UpdateReferenceValueMenuItem;

		public delegate void UpdateExportClassListMenuItemEventHandler(bool enable);
		public event UpdateExportClassListMenuItemEventHandler UpdateExportClassListMenuItem;

		public delegate void UpdateGenerateCommandLineScriptMenuItemEventHandler(bool enable);
		public event UpdateGenerateCommandLineScriptMenuItemEventHandler UpdateGenerateCommandLineScriptMenuItem;

		/// <summary>
		/// Carries the enabled state and caption of the host's undo and redo items; filled by
		/// initializeUndoRedo, canUndo and canRedo.
		/// </summary>
		public class UndoRedoEventHandlerArgs 
		{
			public bool undoMenuItemAndButtonEnabled;
			public bool redoMenuItemAndButtonEnabled;
			public string undoMenuItemAndButtonText;
			public string redoMenuItemAndButtonText;
			public UndoRedoEventHandlerArgs() {}
		}
		public delegate void UndoRedoUpdateEventHandler(UndoRedoEventHandlerArgs args);
		public event UndoRedoUpdateEventHandler UndoRedoUpdate;

		/// <summary>
		/// Raised with true after any edit, and with false after a new project, an open or a
		/// successful save; the panel itself is one subscriber (see the constructor).
		/// </summary>
		public delegate void UpdateProjectModifiedEventHandler(bool isModified);
		public event UpdateProjectModifiedEventHandler UpdateProjectModified;

		public delegate void ModifyCursorEventHandler(Cursor cursor, string message);
		public event ModifyCursorEventHandler ModifyCursor;

		public delegate void AddMRUFileEventHandler(string fileName);
		public event AddMRUFileEventHandler AddMRUFile;

		public delegate void FindNextEnabledEventHandler();
		public event FindNextEnabledEventHandler FindNextEnabled;

		public delegate void OutputMessageEventHandler(string message);
		public event OutputMessageEventHandler OutputMessage;

		/// <summary>
		/// Raised when the contents or settings of the proxy pane change, e.g. after Add, Delete,
		/// undo or a call-by-value change.
		/// </summary>
		public delegate void ExposedProxiesModifiedHandler();
		public event ExposedProxiesModifiedHandler ExposedProxiesModified;
		/// <summary>
		/// Forwards a line to the host's output window; with no subscriber the text is dropped.
		/// Worker threads call it as well as the UI thread, and the handler runs on whichever
		/// thread calls.
		/// </summary>
		private void sendOutputMessage(string message)
		{
			if (OutputMessage != null)
			{
				OutputMessage(message);
			}
		}
		#endregion
		#region miscellaneous utility procedures

		/// <summary>
		/// Unloads the previous domain and creates a fresh one whose base directory is the
		/// application's, then makes a DotNetAssemblies object inside it. Assemblies can only be
		/// unloaded together with their AppDomain, so this is how a changed assembly list takes
		/// effect. dotNetAssemblies is cleared before the unload because it refers into the old
		/// domain.
		/// </summary>
		internal void resetDotNetAppDomain()
		{
			if(dotNetAssembliesAppDomain != null)
			{
				dotNetAssemblies = null;
				AppDomain.Unload(dotNetAssembliesAppDomain);
			}
			AppDomainSetup asSetup = new AppDomainSetup();
			asSetup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
			dotNetAssembliesAppDomain = AppDomain.CreateDomain("dotNetAssemblies", null, asSetup);
			// Creates the named type from the jnbpcommon assembly inside the new domain; later
			// calls through dotNetAssemblies go to that object.
			dotNetAssemblies = (DotNetAssemblies)dotNetAssembliesAppDomain.CreateInstanceAndUnwrap("jnbpcommon", "com.renrador.jnbproxy.DotNetAssemblies");
		}
		/// <summary>
		/// Same reset, then loads each entry of the assembly list into the new domain; a null list
		/// leaves the domain without project assemblies.
		/// </summary>
		internal void resetDotNetAppDomain(ClassPath assemblyList)
		{
			resetDotNetAppDomain();
			if(assemblyList != null)
			{
				dotNetAssemblies.loadAssemblies(assemblyList.toArray());
			}
		}
		#endregion

		#region procedures that handle menu items
		/// <summary>
		/// Starts an empty project of the given direction. The old project is offered for saving
		/// first, because currentProject is replaced right after; then undo history, both trees,
		/// the environment lookup table and the signature box are cleared, and the buttons and menu
		/// items are recomputed for empty trees.
		/// </summary>
		public void createNewProject(ProjectType pt)
		{
			saveIfModified();
			initializeUndoRedo();
			resetDotNetAppDomain();

			currentProject = new ProjectDocument();
			currentProject.ProjType = pt;
			if (UpdateProjectModified != null)
			{
				UpdateProjectModified(false);
			}
			environmentTree.BeginUpdate();
			environmentTree.Nodes.Clear();
			environmentTree.EndUpdate();
			environmentTable.Clear();
			proxyTreeView.BeginUpdate();
			proxyTreeView.Nodes.Clear();
			proxyTreeView.EndUpdate();
			signatureTextBox.Clear();
			updateDeleteButton();
			updateBuildMenuItem();
			updateAddButtons();
			// A .NET-to-Java project needs the Java side restarted for the new project; the other
			// direction stops Java and gives the new project its own fresh assembly domain.
			if (pt == ProjectType.DotNetToJava)
			{
				JavaStarter.Instance.javaRestart(currentProject, this);
			}
			else
			{
				JavaStarter.Instance.javaStop();
				resetDotNetAppDomain();
			}
		}
		/// <summary>
		/// Prompts only when the modified flag is set. On Yes it copies both trees into the project
		/// in their distilled form, then saves to the known path or asks for one; cancelling the
		/// file dialog returns with the flag still set.
		/// </summary>
		public void saveIfModified()
		{
			if (modified)
			{
				if (MessageBox.Show("The current project has been modified.  Do you want to save it?",
					"Project modified",
					MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					currentProject.EnvironmentInfo = copyDistilledTreeNodes(environmentTree.Nodes);
					currentProject.ProxyInfo = copyDistilledTreeNodes(proxyTreeView.Nodes);
					if (currentProject.FilePath == null)
					{
						if (!chooseFileNameAndSave())
						{
							return;
						}
					}
					else
					{
						try
						{
							if (ModifyCursor != null)
							{
								ModifyCursor(Cursors.WaitCursor, "Saving project...");
							}
							currentProject.save();
						}
						catch (UnauthorizedAccessException)
						{
							// The cursor is reset here as well as in finally, because finally runs
							// only after the message box has closed; after the message the user
							// may pick another file.
							if (ModifyCursor != null)
							{
								ModifyCursor(Cursors.Default, "");
							}
							MessageBox.Show("Sorry, you either cannot save to this file, or cannot save to the folder in which it is located.", "Access denied");
							if (!chooseFileNameAndSave())
							{
								return;
							}
						}
						finally
						{
							if (ModifyCursor != null)
							{
								ModifyCursor(Cursors.Default, "");
							}
						}
					}
					// Reached after a direct save, and after an access-denied fallback whose
					// dialog save succeeded.
					if (UpdateProjectModified != null)
					{
						UpdateProjectModified(false);
					}
				}
			}
		}

		/// <summary>
		/// Shows the save dialog until a save succeeds (true) or the user cancels (false).
		/// Access-denied failures show a message and open the dialog again, so the loop can run
		/// many times.
		/// </summary>
		private bool chooseFileNameAndSave()
		{
			bool ok = false;
			while (!ok)
			{
				if (saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					try
					{
						string fileName = saveFileDialog.FileName;
						// Forces the project extension, e.g. "proj" becomes "proj.beltatra" while
						// "proj.beltatra" is kept as it is.
						if (!fileName.EndsWith(".beltatra"))
						{
							fileName += ".beltatra";
						}
						if (ModifyCursor != null)
						{
							ModifyCursor(Cursors.WaitCursor, "Saving project...");
						}
						currentProject.saveAs(fileName);
						if (AddMRUFile != null)
						{
							// The file joins the host's recent-files list only after saveAs
							// returned without throwing.
							AddMRUFile(fileName);
						}
						ok = true;
					}
					catch (UnauthorizedAccessException)
					{
						if (ModifyCursor != null)
						{
							ModifyCursor(Cursors.Default, "");
						}
						MessageBox.Show("Sorry, you either cannot save to this file, or cannot save to the folder in which it is located.", "Access denied");
					}
					finally
					{
						if (ModifyCursor != null)
						{
							ModifyCursor(Cursors.Default, "");
						}
					}
				}
				else
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Opens a project chosen in the file dialog. After a successful choice the modified flag
		/// is cleared, the undo history reset and the Java side restarted with the loaded project.
		/// </summary>
		public void openExistingProject()
		{
			doLicenseCheck();
			saveIfModified();
			bool success;	
			success = chooseFileNameAndOpen();
			if (success)
			{
				if (UpdateProjectModified != null)
				{
					UpdateProjectModified(false);
				}
				initializeUndoRedo();
				JavaStarter.Instance.javaRestart(currentProject, this);
			}
		}
		/// <summary>
		/// Loops so that unreadable files and Express-restricted projects send the user back to the
		/// dialog; returns false only when the dialog is cancelled. Other failures are reported
		/// inside openTheProject, which then returns normally.
		/// </summary>
		private bool chooseFileNameAndOpen()
		{
			bool success;
			while (true)
			{
				try
				{
					if (openFileDialog.ShowDialog() == DialogResult.OK)
					{
						openTheProject(openFileDialog.FileName);
						success = true;
					}
					else
					{
						success = false;
					}
				}
				catch (UnauthorizedAccessException)
				{
					MessageBox.Show("Sorry, you either cannot read the specified file, or cannot read the folder in which the file is located.", "Access denied");
					continue;
				}
				catch (ExpressRestrictionException)
				{
					MessageBox.Show("Sorry, RenraDorPro Express does not allow you to open a Java-to-.NET project.", "RenraDorPro express restriction");
					continue;
				}
				break;
			}

			return success;
		}
		/// <summary>
		/// Opens a file picked from the recent list. If it cannot be read or is Express-restricted,
		/// the open dialog is shown instead; cancelling it returns without touching the modified
		/// flag or the Java side.
		/// </summary>
		public void openRecentProject(string theFileName)
		{
			doLicenseCheck();
			saveIfModified();
			try
			{
				openTheProject(theFileName);
			}
			catch (UnauthorizedAccessException)
			{
				MessageBox.Show("Sorry, you either cannot read the specified file, or cannot read the folder in which the file is located.", "Access denied");
				if (!chooseFileNameAndOpen())
				{
					return;
				}
			}
			catch (ExpressRestrictionException)
			{
				MessageBox.Show("Sorry, RenraDorPro Express does not allow you to open a Java-to-.NET project.", "RenraDorPro express restriction");
				if (!chooseFileNameAndOpen())
				{
					return;
				}
			}
			if (UpdateProjectModified != null)
			{
				UpdateProjectModified(false);
			}
			initializeUndoRedo();
			JavaStarter.Instance.javaRestart(currentProject, this);
		}
		/// <summary>
		/// Restores the project file into currentProject and rebuilds both panes from it. A refused
		/// project puts the previous project back; an Express license refusing a Java-to-.NET
		/// project raises ExpressRestrictionException to the caller, while file, directory, format
		/// and load errors are shown here and swallowed.
		/// </summary>
		private void openTheProject(string theFileName)
		{
			try
			{
				if (ModifyCursor != null)
				{
					ModifyCursor(Cursors.WaitCursor, "Opening project...");
				}
				ProjectDocument oldProject = currentProject;
				currentProject = ProjectDocument.restore(theFileName);	
				// .NET-to-Java projects are refused here: a notice is shown and the method returns
				// normally with the old project restored, so the caller still treats the open as
				// done.
				if (currentProject.ProjType == ProjectType.DotNetToJava)
				{
					MessageBox.Show("The version of RenraDorPro distributed with ColdFusion can only be used for Java-to-.NET projects.  It cannot be used for .NET-to-Java projects.  If you want to create a .NET-to-Java project, please see www.proxytool.example for information on how to purchase a full-featured copy of RenraDorPro.", "Unavailable feature");
					currentProject = oldProject;
					return;
				}
				ProxyManager pm = ProxyMFactory.getInstance("PProxyManager");
				if (pm.isExpress() && currentProject.ProjType == ProjectType.JavaToDotNet)
				{
					currentProject = oldProject;
					throw new ExpressRestrictionException();
				}
				oldProject = null;
				if (AddMRUFile != null)
				{
					AddMRUFile(theFileName);
				}
				// The stored distilled nodes are turned back into tree nodes before either pane is
				// touched, so a failure here leaves both panes as they were.
				ArrayList environmentInfo = copyUndistilledTreeNodes(currentProject.EnvironmentInfo);
				ArrayList proxyInfo = copyUndistilledTreeNodes(currentProject.ProxyInfo);
				environmentTree.Nodes.Clear();
				environmentTable.Clear();
				environmentTree.BeginUpdate();
				for (int i = 0; i < environmentInfo.Count; i++)
				{
					TreeNode tn = (TreeNode)environmentInfo[i];
					environmentTree.Nodes.Add(tn);
					TreeNodeCollection tnc = tn.Nodes;
					for (int j = 0; j < tnc.Count; j++)
					{
						// Rebuilds the lookup table with the same keys insertIntoEnvironment uses,
						// e.g. "java.util.HashMap", or "<<default package>>.Foo" for a class
						// without a package.
						string className = tn.Text + "." + tnc[j].Text;
						environmentTable[className] = tnc[j];
					}
				}
				environmentTree.EndUpdate();
				proxyTreeView.Nodes.Clear();
				proxyTreeView.BeginUpdate();
				for (int i = 0; i < proxyInfo.Count; i++)
				{
					proxyTreeView.Nodes.Add((TreeNode)proxyInfo[i]);
					TreeNode tn = (TreeNode)proxyInfo[i];
					foreach (TreeNode node in tn.Nodes)
					{
						// Each class node's colour is set from its stored reference/value choice,
						// as the right-click menu does when that choice changes.
						InternedClassInfo ici = (InternedClassInfo)node.Tag;
						node.ForeColor = RVOHelper.color(ici.referenceOrValue);
					}
				}
				proxyTreeView.EndUpdate();
				// Java-to-.NET projects need their assembly list loaded into a fresh domain before
				// their classes can be inspected.
				if (currentProject.ProjType == ProjectType.JavaToDotNet)
				{
					resetDotNetAppDomain(currentProject.Classpath);
				}
				updateBuildMenuItem();
				updateDeleteButton();
				updateAddButtons();
			}
			catch (System.IO.FileNotFoundException fnfe)
			{
				if (ModifyCursor != null)
				{
					ModifyCursor(Cursors.Default, "");
				}
				MessageBox.Show(fnfe.Message, "Error");
			}
			catch (System.IO.DirectoryNotFoundException enfe)
			{
				if (ModifyCursor != null)
				{
					ModifyCursor(Cursors.Default, "");
				}
				MessageBox.Show(enfe.Message, "Error");
			}
			catch (System.Runtime.Serialization.SerializationException)
			{
				if (ModifyCursor != null)
				{
					ModifyCursor(Cursors.Default, "");
				}
				MessageBox.Show("The requested file has an incorrect format", "Error");
			}
			catch (System.IO.FileLoadException)
			{
				if (ModifyCursor != null)
				{
					ModifyCursor(Cursors.Default, "");
				}
				MessageBox.Show("Unable to load the requested file.  It may have been created with a different version of BELTATRAProxy", "Error");
			}
			finally
			{
				if (ModifyCursor != null)
				{
					ModifyCursor(Cursors.Default, "");
				}
			}
		}

		/// <summary>
		/// Copies both trees into the project, then saves to the known path or asks for one,
		/// prefilling the dialog with the build name if a build has set one. Cancelling leaves the
		/// modified flag set; any successful path clears it.
		/// </summary>
		public void saveProject()
		{
			doLicenseCheck();
			currentProject.EnvironmentInfo = copyDistilledTreeNodes(environmentTree.Nodes);
			currentProject.ProxyInfo = copyDistilledTreeNodes(proxyTreeView.Nodes);
			if (currentProject.FilePath == null)
			{
				if (currentProject.BuildName != null)
				{
					saveFileDialog.FileName = currentProject.BuildName;
				}
				if (!chooseFileNameAndSave())
				{
					return;
				}
			}
			else
			{
				try
				{
					if (ModifyCursor != null)
					{
						ModifyCursor(Cursors.WaitCursor, "Saving project...");
					}
					currentProject.save();
				}
				catch (UnauthorizedAccessException)
				{
					if (ModifyCursor != null)
					{
						ModifyCursor(Cursors.Default, "");
					}
					MessageBox.Show("Sorry, you either cannot write to this file, or cannot write to the folder in which it is located", "Access denied");
					if (!chooseFileNameAndSave())
					{
						return;
					}
				}
				finally
				{
					if (ModifyCursor != null)
					{
						ModifyCursor(Cursors.Default, "");
					}
				}
			}
			if (UpdateProjectModified != null)
			{
				UpdateProjectModified(false);
			}
		}
		/// <summary>
		/// Saves to the given path (the extension added if missing) and adds it to the recent list;
		/// on access denied it falls back to the save dialog.
		/// </summary>
		public void saveProjectAs(string filePath)
		{

			doLicenseCheck();
			currentProject.EnvironmentInfo = copyDistilledTreeNodes(environmentTree.Nodes);
			currentProject.ProxyInfo = copyDistilledTreeNodes(proxyTreeView.Nodes);
			if (!filePath.EndsWith(".beltatra"))
			{
				filePath += ".beltatra";
			}
			try
			{
				if (ModifyCursor != null)
				{
					ModifyCursor(Cursors.WaitCursor, "Saving project...");
				}
				currentProject.saveAs(filePath);
				if (AddMRUFile != null)
				{
					AddMRUFile(filePath);
				}
			}
			catch (UnauthorizedAccessException)
			{
				if (ModifyCursor != null)
				{
					ModifyCursor(Cursors.Default, "");
				}
				MessageBox.Show("Sorry, you either cannot write to the current file, or cannot write to the folder in which it is located.", "Access denied");
				if (!chooseFileNameAndSave())
				{
					return;
				}
			}
			finally
			{
				if (ModifyCursor != null)
				{
					ModifyCursor(Cursors.Default, "");
				}
			}
			if (UpdateProjectModified != null)
			{
				UpdateProjectModified(false);
			}
		}
		/// <summary>
		/// Prefills the dialog with the current path, else with the build name, and passes the
		/// chosen file to the overload above; Cancel does nothing.
		/// </summary>
		public void saveProjectAs()
		{
			doLicenseCheck();
			if (currentProject.FilePath != null)
			{
				saveFileDialog.FileName = currentProject.FilePath;
			}
			else if (currentProject.BuildName != null)
			{
				saveFileDialog.FileName = currentProject.BuildName;
			}

			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				string fileName = saveFileDialog.FileName;
				saveProjectAs(fileName);
			}
		}

		/// <summary>
		/// Creates the class path on first use, otherwise lets the user edit it, and acts only if
		/// it reports a change: the project is marked modified, then the Java side is restarted
		/// (.NET-to-Java) or the assembly list reloaded into a fresh domain (Java-to-.NET).
		/// </summary>
		public void editClasspath()
		{
			doLicenseCheck();
			if (currentProject.Classpath == null)
			{
				currentProject.Classpath = new ClassPath(currentProject.ProjType);
			}
			else
			{
				currentProject.Classpath.editClasspath();
			}
			if (currentProject.Classpath.IsChanged)
			{
				if (UpdateProjectModified != null)
				{
					UpdateProjectModified(true);
				}
				if (currentProject.ProjType == ProjectType.DotNetToJava)
				{
					JavaStarter.Instance.javaRestart(currentProject, this);
				}
				else
				{
					string[] tmp = currentProject.Classpath.toArray();
					resetDotNetAppDomain();
					// loadAssemblies returns the entries it could not load as assemblies; each one
					// is listed on its own indented line of the message.
					string[] offenders = dotNetAssemblies.loadAssemblies(tmp);
					if (offenders.Length > 0)
					{
						string msg = "The following files specified in the assembly list are not .NET assemblies.\nPlease make corrections and try again.";
						foreach (string s in offenders)
						{
							msg += "\n\t" + s;
						}
						MessageBox.Show(msg, "Error");
					}
				}
			}
		}

		#endregion

		#region Find and FindNext
		/// <summary>
		/// Find state that outlives one dialog: the options last used, and the node where the
		/// current round of searching started, so a search can tell when it has wrapped back to its
		/// start.
		/// </summary>
		private bool findPending = false;
		private bool wholeWord = false;
		private bool matchCase = false;
		/// <summary>
		/// Start position as a package index and a class index; a class index of -1 stands for the
		/// package node itself.
		/// </summary>
		private int packageSearchStart;
		private int classSearchStart;

		/// <summary>
		/// Shows the find dialog prefilled with the last options, aimed at whichever tree has
		/// focus. On OK the options are stored, the host is told Find Next may be enabled, and the
		/// first search runs with isFirstFind set, so the start position is taken from the current
		/// selection.
		/// </summary>
		public void find()
		{
			doLicenseCheck();
			FindForm ff = new FindForm();
			ff.FindText = findString;
			if (environmentTree.Focused)
			{
				ff.ScanEnvironment = true;
			}
			else if (proxyTreeView.Focused)
			{
				ff.ScanProxies = true;
			}
			ff.ScanDown = searchDown;
			ff.WholeWord = wholeWord;
			ff.MatchCase = matchCase;
			ff.FindPending = findPending;
			if (ff.ShowDialog() ==  DialogResult.OK)
			{
				findPending = true;
				findString = ff.FindText;
				searchEnvironment = ff.ScanEnvironment;
				searchDown = ff.ScanDown;
				wholeWord = ff.WholeWord;
				matchCase = ff.MatchCase;
				if (FindNextEnabled != null)
				{
					FindNextEnabled();
				}
				findNext(true);
			}
		}
		/// <summary>
		/// Repeats the last search from the current selection; the stored start point is kept, so a
		/// wrap back to it is detected across calls.
		/// </summary>
		public void findNext()
		{
			doLicenseCheck();
			findNext(false);
		}
		/// <summary>
		/// Chooses the tree and the direction from the options stored by find().
		/// </summary>
		private void findNext(bool isFirstFind)
		{
			TreeView view;
			if (searchEnvironment)
			{
				// search the environment pane
				view = environmentTree;
			}
			else
			{
				view = proxyTreeView;
			}
			if (searchDown)
			{
				findForward(view, isFirstFind);
			}
			else
			{
				findBackward(view, isFirstFind);
			}
		}
		/// <summary>
		/// Walks forward in tree order from just after the selected node: each package node is
		/// tested before its classes, and after the last package the walk wraps to the first. It
		/// stops at the first match and selects it, or stops when it comes back to the stored start
		/// point, which it then re-selects.
		/// </summary>
		private void findForward(TreeView view, bool isFirstFind)
		{
			StartPositionInfo spi = new StartPositionInfo(view);
			int pTreeStart = spi.PackageStartIndex;
			int cTreeStart = spi.ClassStartIndex;
			// The stored start point is reset on a new search, or when edits have shrunk the tree
			// so that the stored indexes no longer exist.
			if (isFirstFind || packageSearchStart >= view.Nodes.Count || classSearchStart >= view.Nodes[packageSearchStart].Nodes.Count)
			{
				packageSearchStart = pTreeStart;
				classSearchStart = cTreeStart;
			}
			// With nothing selected the walk begins at the first package node itself (class -1);
			// otherwise it begins at the node after the selection. Example: a selection at package
			// 1, class 2 starts the scan at package 1, class 3.
			if (pTreeStart == -1)
			{
				pTreeStart = 0;
				cTreeStart = -1;
			}
			else
			{
				cTreeStart++;
			}
			view.Focus();
			if (view.Nodes.Count == 0)
			{
				MessageBox.Show("Nothing found", "Find");
				return;
			}
			while (true)
			{
				TreeNode pTree = view.Nodes[pTreeStart];
				for (; cTreeStart < pTree.Nodes.Count; cTreeStart++)
				{
					// Checked before the match test, so the start node itself is never reported as
					// a match; reaching it ends the round.
					if (pTreeStart == packageSearchStart && cTreeStart == classSearchStart)
					{
						MessageBox.Show("Search has returned to starting point", "Find");
						resetSearchStart(view);
						return;
					}
					if (cTreeStart == -1)
					{
						if (stringMatch(pTree.Text, findString))
						{
							view.SelectedNode = pTree;
							return;
						}
					}
					else
					{
						TreeNode cTree = pTree.Nodes[cTreeStart];
						if (stringMatch(cTree.Text, findString))
						{
							view.SelectedNode = cTree;
							return;
						}
					}
				}
				// Next package, wrapping from the last to the first; class index -1 makes the next
				// round test the package node before its classes.
				pTreeStart++;
				if (pTreeStart >= view.Nodes.Count)
				{
					pTreeStart = 0;
				}
				cTreeStart = -1;
			}
		}
		/// <summary>
		/// Puts the selection back on the node where the search began: nothing, a package node, or
		/// a class node.
		/// </summary>
		private void resetSearchStart(TreeView view)
		{
			if (packageSearchStart == -1)
			{
				view.SelectedNode = null;
				return;
			}
			TreeNode pTree = view.Nodes[packageSearchStart];
			if (classSearchStart == -1)
			{
				view.SelectedNode = pTree;
				return;
			}
			TreeNode cTree = pTree.Nodes[classSearchStart];
			view.SelectedNode = cTree;
		}
		/// <summary>
		/// Case-insensitive unless matchCase is set. The whole-word option compares the whole node
		/// text rather than words: searching "List" matches "ArrayList" without it, but only "List"
		/// with it.
		/// </summary>
		private bool stringMatch(string target, string findString)
		{
			string ss1;
			string ss2;
			if (!matchCase)
			{
				ss1 = target.ToLower();
				ss2 = findString.ToLower();
			}
			else
			{
				ss1 = target;
				ss2 = findString;
			}
			if (wholeWord)
			{
				return ss1.Equals(ss2);
			}
			return ss1.IndexOf(ss2) != -1;
		}

		/// <summary>
		/// Mirror of findForward that walks backwards: classes are tested from the last down to the
		/// package node (-1), then the walk moves to the previous package, wrapping from the first
		/// to the last. Packages with no child nodes are passed over, their own node untested.
		/// </summary>
		private void findBackward(TreeView view, bool isFirstFind)
		{
			StartPositionInfo spi = new StartPositionInfo(view);
			int pTreeStart = spi.PackageStartIndex;
			int cTreeStart = spi.ClassStartIndex;
			if (isFirstFind || packageSearchStart >= view.Nodes.Count || classSearchStart >= view.Nodes[packageSearchStart].Nodes.Count)
			{
				packageSearchStart = pTreeStart;
				classSearchStart = cTreeStart;
			}
			if (view.Nodes.Count == 0)
			{
				MessageBox.Show("Nothing found", "Find");
				return;
			}
			// Starts one node before the selection. From a package node the walk moves to the
			// previous package and begins at its last class; e.g. a selection at package 0 with
			// three packages starts at package 2's last class.
			if (cTreeStart != -1)
			{
				cTreeStart--;
			}
			else
			{
				if (pTreeStart != 0)
				{
					pTreeStart--;
				}
				else
				{
					pTreeStart = view.Nodes.Count - 1;
				}
				cTreeStart = view.Nodes[pTreeStart].Nodes.Count - 1;
			}
			view.Focus();
			while (true)
			{
				TreeNode pTree = view.Nodes[pTreeStart];
				for (; cTreeStart >= -1 && pTree.Nodes.Count > 0; cTreeStart--)
				{
					if (pTreeStart == packageSearchStart && cTreeStart == classSearchStart)
					{
						MessageBox.Show("Search has returned to starting point", "Find");
						resetSearchStart(view);
						return;
					}
					if (cTreeStart == -1)
					{
						if (stringMatch(pTree.Text, findString))
						{
							view.SelectedNode = pTree;
							return;
						}
					}
					else
					{
						TreeNode cTree = pTree.Nodes[cTreeStart];
						if (stringMatch(cTree.Text, findString))
						{
							view.SelectedNode = cTree;
							return;
						}
					}
				}
				pTreeStart--;
				if (pTreeStart < 0)
				{
					pTreeStart = view.Nodes.Count - 1;
				}
				cTreeStart = view.Nodes[pTreeStart].Nodes.Count - 1;
			}
		}

		#endregion

		/// <summary>
		/// Asks for a target file and writes the class list there; Cancel writes nothing.
		/// </summary>
		public void exportClassList()
		{
			doLicenseCheck();
			if (saveClassListDialog.ShowDialog() == DialogResult.OK)
			{
				string classlistPath = saveClassListDialog.FileName;
				exportClassList(classlistPath);
			}
		}

		/// <summary>
		/// Writes one line per class in the proxy pane: the class name, a space, one letter for the
		/// reference/value choice (r reference, j JavaBean, m mapped, f fields, nothing for any
		/// other value), and a trailing t for thread-true classes, e.g. "com.x.Foo ft".
		/// generateCommandLineScript passes this file to the command-line tool with /f.
		/// </summary>
		private void exportClassList(string classlistPath)
		{
			System.IO.StreamWriter sw = System.IO.File.CreateText(classlistPath);
			UpdatableReferenceValueData referenceValueData = new UpdatableReferenceValueData(proxyTreeView, currentProject.ProjType, dotNetAssembliesAppDomain);
			Hashtable threadTrue = getThreadTrue(proxyTreeView);
			for (int i = 0; i < proxyTreeView.Nodes.Count; i++)
			{
				TreeNode tn = proxyTreeView.Nodes[i];
				for (int j = 0; j < tn.Nodes.Count; j++)
				{
					TreeNode childNode = tn.Nodes[j];
					InternedClassInfo icInfo = (InternedClassInfo)childNode.Tag;
					string className = icInfo.className;
					sw.Write(className);
					sw.Write(" ");
					ReferenceValueOptions refOrValue = referenceValueData.refOrValue(className);
					switch (refOrValue)
					{
						case ReferenceValueOptions.Reference:
							sw.Write("r");
							break;
						case ReferenceValueOptions.MarshalByValueJavaBeans:
							sw.Write("j");
							break;
						case ReferenceValueOptions.MarshalByValueMapped:
							sw.Write("m");
							break;
						case ReferenceValueOptions.MarshalByValueFields:
							sw.Write("f");
							break;
						default:
							break;
					}
					if ((bool)threadTrue[className])
					{
						sw.Write("t");
					}
					sw.WriteLine();
				}
			}
			sw.Close();
		}
		/// <summary>
		/// Maps each class in the proxy pane to its thread-true flag, keyed by the node's dotted
		/// path. The default-package prefix is dropped and, in J#-compatible mode, java. and javax.
		/// names get a beltatra prefix: "&lt;&lt;default package&gt;&gt;.Foo" becomes "Foo" and
		/// "java.util.Vector" becomes "beltatrajava.util.Vector".
		/// </summary>
		private Hashtable getThreadTrue(TreeView proxyTreeView)
		{
			Hashtable className2ThreadTrue = new Hashtable();
			TreeNodeCollection pTree = proxyTreeView.Nodes;
			foreach (TreeNode pNode in pTree)
			{
				TreeNodeCollection cTree = pNode.Nodes;
				foreach (TreeNode cNode in cTree)
				{
					string fullPath = cNode.FullPath;
					if (fullPath.StartsWith("<<default package>>."))
					{
						// The prefix "<<default package>>." is 20 characters long, so
						// Substring(20) leaves the bare class name.
						fullPath = fullPath.Substring(20);
					}
					if (javaOptions.IsJSharpCompatible)
					{
						if (fullPath.StartsWith("java.") || fullPath.StartsWith("javax."))
						{
							fullPath = "beltatra" + fullPath;
						}
					}
					className2ThreadTrue[fullPath] = ((InternedClassInfo)cNode.Tag).isThreadTrue;
				}
			}
			return className2ThreadTrue;
		}
		/// <summary>
		/// Opens the tree display options dialog over both trees and their shared image list.
		/// </summary>
		public void updateTreeViewOptions()
		{
			doLicenseCheck();
			TreeViewOptions tvo = new TreeViewOptions(environmentTree, proxyTreeView, javaIcons);
			tvo.ShowDialog();
		}

		public void refreshViews()
		{
			doLicenseCheck();
			environmentTree.Refresh();
			proxyTreeView.Refresh();
		}
		/// <summary>
		/// Checks every package and class node; these programmatic changes reach
		/// environmentTree_AfterCheck with a non-mouse action, so only the parent-state update
		/// there runs.
		/// </summary>
		public void checkAllInEnvironment()
		{
			doLicenseCheck();
			for (int i = 0; i < environmentTree.Nodes.Count; i++)
			{
				environmentTree.Nodes[i].Checked = true;
				TreeNodeCollection tnc = environmentTree.Nodes[i].Nodes;
				for (int j = 0; j < tnc.Count; j++)
				{
					tnc[j].Checked = true;
				}
			}
		}

		/// <summary>
		/// Unchecks every node; as with checking all, the mouse-only cascades in the AfterCheck
		/// handler do not run.
		/// </summary>
		public void clearAllInEnvironment()
		{
			doLicenseCheck();
			for (int i = 0; i < environmentTree.Nodes.Count; i++)
			{
				environmentTree.Nodes[i].Checked = false;
				TreeNodeCollection tnc = environmentTree.Nodes[i].Nodes;
				for (int j = 0; j < tnc.Count; j++)
				{
					tnc[j].Checked = false;
				}
			}
		}
		/// <summary>
		/// Checks everything in the proxy pane except the nodes that proxyTreeView_AfterCheck keeps
		/// unchecked: the java.lang package node, java.lang.Object and java.lang.Class in
		/// .NET-to-Java projects, and System.Object and System.Type in Java-to-.NET projects.
		/// </summary>
		public void checkAllInExposedProxies()
		{
			doLicenseCheck();
			for (int i = 0; i < proxyTreeView.Nodes.Count; i++)
			{
				if (proxyTreeView.Nodes[i].Text != "java.lang")
				{
					proxyTreeView.Nodes[i].Checked = true;
				}
				TreeNodeCollection tnc = proxyTreeView.Nodes[i].Nodes;
				for (int j = 0; j < tnc.Count; j++)
				{
					if (currentProject.ProjType == ProjectType.DotNetToJava &&
						tnc[j].FullPath != "java.lang.Object" &&
						tnc[j].FullPath != "java.lang.Class")
					{
						tnc[j].Checked = true;
					}
					else if (currentProject.ProjType == ProjectType.JavaToDotNet &&
						tnc[j].FullPath != "System.Object" &&
						tnc[j].FullPath != "System.Type")
					{
						tnc[j].Checked = true;
					}
				}
			}
		}
		/// <summary>
		/// Unchecks every package and class node in the proxy pane.
		/// </summary>
		public void clearAllInExposedProxies()
		{
			doLicenseCheck();
			for (int i = 0; i < proxyTreeView.Nodes.Count; i++)
			{
				proxyTreeView.Nodes[i].Checked = false;
				TreeNodeCollection tnc = proxyTreeView.Nodes[i].Nodes;
				for (int j = 0; j < tnc.Count; j++)
				{
					tnc[j].Checked = false;
				}
			}
		}
		/// <summary>
		/// Opens the reference/value editor over the proxy pane; the project is marked modified and
		/// the host notified only if the editor reports a change.
		/// </summary>
		public void changeReferenceValueSettings()
		{
			doLicenseCheck();
			UpdatableReferenceValueData referenceValueData = new UpdatableReferenceValueData(proxyTreeView, currentProject.ProjType, dotNetAssembliesAppDomain);
			referenceValueData.update();
			if (referenceValueData.IsChanged)
			{
				if (UpdateProjectModified != null)
				{
					UpdateProjectModified(true);
				}
				if (ExposedProxiesModified != null)
				{
					ExposedProxiesModified();
				}
			}
		}

		/// <summary>
		/// SNOptions.update returns true when the strong-naming settings changed; only then is the
		/// project marked modified.
		/// </summary>
		public void changeStrongNamingSettings()
		{
			doLicenseCheck();
			if (currentProject.SNOptions.update())
			{
				if (UpdateProjectModified != null)
				{
					UpdateProjectModified(true);
				}
			}
		}

		/// <summary>
		/// Shows the Java options until they are valid, then applies them to the remoting
		/// configuration. If the user declines to retry, ChangeJavaOptionsFailedException is thrown
		/// so the caller can end the application.
		/// </summary>
		public void changeJavaOptions()
		{
			doLicenseCheck();
			bool tryAgain = true;
			while (tryAgain)
			{
				if (javaOptions.update())
				{
					tryAgain = false;
					try
					{
						// Shared memory is used when chosen or forced through ForceSharedMem; it
						// needs the JVM DLL, the two support JARs and the class path, which is
						// empty when none is set.
						if (javaOptions.Protocol == JavaScheme.SHAREDMEM || forceSharedMem)
						{
							string classpath;
							if (currentProject.Classpath == null)
							{
								classpath = "";
							}
							else
							{
								classpath = currentProject.Classpath.ToString();
							}
							// A JavaMem value becomes a maximum-heap option, e.g. "512m" gives
							// "-Xmx512m"; null or empty passes no JVM options at all.
							if (javaOptions.JavaMem == null || string.Empty.Equals(javaOptions.JavaMem))
							{
								BELTATRARemotingConfiguration.specifyRemotingConfiguration(JavaScheme.SHAREDMEM,
									javaOptions.JvmDll,
									javaOptions.JnbcoreFile,
									javaOptions.BcelFile,
									classpath);
							}
							else
							{
								string[] jvmOptions = new string[] {"-Xmx" + javaOptions.JavaMem};
								BELTATRARemotingConfiguration.specifyRemotingConfiguration(JavaScheme.SHAREDMEM,
									javaOptions.JvmDll,
									javaOptions.JnbcoreFile,
									javaOptions.BcelFile,
									classpath,
									jvmOptions);
							}
						}
						else
						{
							BELTATRARemotingConfiguration.specifyRemotingConfiguration(javaOptions.Protocol,
								javaOptions.RemoteHost,
								javaOptions.RemotePort);
						}
					}
					catch (System.Runtime.Remoting.RemotingException)
					{
						// A RemotingException here is taken to mean a configuration is already in
						// place for this process, so the new settings apply only after a restart,
						// as the message tells the user.
						MessageBox.Show("The proxy generation tool must be stopped and restarted before the requested changes will take effect", "Changing configuration");
					}
				}
				else
				{
					if (MessageBox.Show("You must fill in all the required Java options to run BELTATRAProxy.\nDo you wish to try again?\n\nYES to enter Java options again,\nNO to terminate application.",
						"Invalid Java options",
						MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						tryAgain = true;
					}
					else
					{
						throw new ChangeJavaOptionsFailedException();
					}
				}
			}
		}

		ProxyManager lm;
		/// <summary>
		/// isChecked records that checkLicensing ran and isValid that it succeeded; doLicenseCheck
		/// uses both, so a failed check is not retried and later calls fail at once.
		/// </summary>
		private bool isChecked;
		private bool isValid;

		/// <summary>
		/// Install folder read lazily from the local-machine registry and cached after the first
		/// successful read; when the key is missing the property returns null and tries again on
		/// the next call.
		/// </summary>
		private string installFolder;
		private string InstallFolder
		{
			get
			{ 
				if (installFolder == null)
				{
					RegistryKey regkey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\RenraDor\\RenraDorPro v4.1");
					if (regkey != null)
					{
						installFolder = (string)regkey.GetValue("InstallationFolder");
						regkey.Close();
					}
				}
				return installFolder;
			}
		}

		/// <summary>
		/// Writes a batch script that reruns the current build from the command line, plus a class
		/// list file beside it. The class list name is the script path with its last four
		/// characters, the .bat extension, replaced: "run.bat" gives "run_classList.txt". If that
		/// file exists the user may overwrite it, pick another name, or cancel the whole step.
		/// </summary>
		public void generateCommandLineScript()
		{
			doLicenseCheck();
			if (saveCommandLineScriptDialog.ShowDialog() == DialogResult.OK)
			{
				string path = saveCommandLineScriptDialog.FileName;
				string classlistPath = path.Substring(0, path.Length-4) + "_classList.txt";
				if (System.IO.File.Exists(classlistPath))
				{
					if (MessageBox.Show("Class list file " + System.IO.Path.GetFileName(classlistPath) + " already exists.  Overwrite it?", "File already exists", MessageBoxButtons.YesNo) == DialogResult.No)
					{
						if (saveClassListDialog.ShowDialog() == DialogResult.OK)
						{
							classlistPath = saveClassListDialog.FileName;
						}
						else
						{
							return;
						}
					}
				}
				// Written first; the script's /f argument refers to this path.
				exportClassList(classlistPath);
				System.IO.StreamWriter sw = System.IO.File.CreateText(path);
				sw.WriteLine("@REM echo off");
				sw.WriteLine("SETLOCAL");
				sw.WriteLine();
				// The script stores the install folder from the Java options in an environment
				// variable, and the tool and JAR paths below are built on it.
				sw.WriteLine("set RENRADOR=" + javaOptions.InstallFolder);
				sw.WriteLine();
				sw.Write("\"%RENRADOR%2.0-targeted\\jnbproxy.exe\" /ns");
				sw.Write(" /pd");
				// .NET-to-Java scripts pass the class path with /cp and J# compatibility with /js;
				// Java-to-.NET scripts pass the assembly list with /al and 5.0 targeting with
				// /t50. A missing list is written as an empty quoted string.
				if (CurrentProject.ProjType == ProjectType.DotNetToJava)
				{
					sw.Write(" n2j");
					ClassPath cp = CurrentProject.Classpath;
					if (cp != null)
					{
						sw.Write(" /cp \"" + cp + "\"");
					}
					else
					{
						sw.Write(" /cp \"\"");
					}
					if (javaOptions.IsJSharpCompatible)
					{
						sw.Write(" /js");
					}
				}
				else
				{
					sw.Write(" j2n");
					ClassPath cp =  CurrentProject.Classpath;
					if (cp != null)
					{
						sw.Write(" /al \"" + cp + "\"");
					}
					else
					{
						sw.Write(" /al \"\"");
					}
					if (javaOptions.Is50Targeted)
					{
						sw.Write(" /t50");
					}
				}
				if (!javaOptions.StartJavaAutomatically)
				{
					sw.Write(" /nj");
				}
				// Output goes to the current directory under the name proxies, with the jnbcore
				// and BCEL JARs taken from the install folder.
				sw.Write(" /f \"" + classlistPath + "\"");
				sw.Write(" /d .");
				sw.Write(" /n proxies");
				sw.Write(" /jp \"%RENRADOR%jnbcore\\jnbcore.jar\"");
				sw.Write(" /bp \"%RENRADOR%jnbcore\\bcel-5.1-renrador.jar\"");
				JavaScheme protocol = javaOptions.Protocol;
				// Protocol switches: s passes the JVM DLL; b and h pass host and port, plus the
				// java executable when it is set, and h also passes the JAXP libraries when set.
				// Any other protocol writes no protocol switch.
				switch (protocol)
				{
					case JavaScheme.SHAREDMEM:
						sw.Write(" /pro s");
						sw.Write(" /jvm \"" + javaOptions.JvmDll + "\"");
						break;
					case JavaScheme.BINARY:
						sw.Write(" /pro b");
						sw.Write(" /host " + javaOptions.RemoteHost);
						sw.Write(" /port " + javaOptions.RemotePort);
						if (javaOptions.JavaExe != null)
						{
							sw.Write(" /java \"" + javaOptions.JavaExe + "\"");
						}
						break;
					case JavaScheme.HTTP:
						sw.Write(" /pro h");
						sw.Write(" /host " + javaOptions.RemoteHost);
						sw.Write(" /port " + javaOptions.RemotePort);
						if (javaOptions.JavaExe != null)
						{
							sw.Write(" /java \"" + javaOptions.JavaExe + "\"");
						}
						if (javaOptions.JaxpLibraries != null)
						{
							sw.Write(" /xp \"" + javaOptions.JaxpLibraries + "\"");
						}
						break;
					default:
						break;
				}
				StrongNamingOptions snOptions = this.CurrentProject.SNOptions;
				// With strong naming on, the version is always written, followed by /snd for delay
				// signing or /sn for any other signing choice, both naming the key file.
				if (snOptions.DoStrongNaming)
				{
					sw.Write(" /vn " + snOptions.VersionNumber);
					Signing sgn = snOptions.SignOptions;
					if (sgn == Signing.DelaySign)
					{
						sw.Write(" /snd \"" + snOptions.SnKey + "\"");
					}
					else
					{
						sw.Write(" /sn \"" + snOptions.SnKey + "\"");
					}
				}
				sw.Close();
			}
		}
		/// <summary>
		/// Aborts every worker thread still running and drops the references; abortThread passes
		/// over threads that are null or already finished.
		/// </summary>
		public void terminate()
		{
			abortThread(addFromClasspathThread);
			addFromClasspathThread = null;
			abortThread(addPlusThread);
			addPlusThread = null;
			abortThread(buildThread);
			buildThread = null;
			abortThread(jarLoaderThread);
			jarLoaderThread = null;
		}
		private void abortThread(Thread theThread)
		{
			if (theThread != null && theThread.IsAlive)
			{
				theThread.Abort();
			}
		}

		/// <summary>
		/// Marks the license as checked before trying, so a failure leaves isValid false for every
		/// later doLicenseCheck. Creating the ProxyManager is the check itself; key-store failures,
		/// bare or inside the factory's type initializer, and an invalid-license inner exception
		/// are shown and rethrown as InvalidLicenseException. Other type-initializer failures are
		/// rethrown unchanged.
		/// </summary>
		public void checkLicensing()
		{
			isChecked = true;
			try
			{
				lm = ProxyMFactory.getInstance("PProxyManager");
				AFlag.flag = true;
				isValid = true;
			}
			catch (System.Security.Cryptography.CryptographicException)
			{
				string winSysDir = System.Environment.SystemDirectory;
				string root = System.IO.Path.GetPathRoot(winSysDir);
				MessageBox.Show("The RenraDorPro licensing mechanism failed.  Please make sure that your user account has read and write access on the folder " + root + "Documents and Settings\\All Users\\Application Data\\Microsoft\\Crypto\\RSA\\MachineKeys", "Error");
				throw new InvalidLicenseException("The RenraDorPro licensing mechanism failed.  Please make sure that your user account has read and write access on the folder " + root + "Documents and Settings\\All Users\\Application Data\\Microsoft\\Crypto\\RSA\\MachineKeys");
			}
			catch (TypeInitializationException tie)
			{
				if (tie.TypeName == "com.renrador.jnbproxy.proxym.ProxyMFactory")
				{
					// The cryptographic failure sits two levels down: the type initializer wraps
					// an exception that in turn wraps it.
					if (tie.InnerException != null && tie.InnerException.InnerException is System.Security.Cryptography.CryptographicException)
					{
						string winSysDir = System.Environment.SystemDirectory;
						string root = System.IO.Path.GetPathRoot(winSysDir);
						MessageBox.Show("The RenraDorPro licensing mechanism failed.  Please make sure that your user account has read and write access on the folder " + root + "Documents and Settings\\All Users\\Application Data\\Microsoft\\Crypto\\RSA\\MachineKeys", "Error");
						throw new InvalidLicenseException("The RenraDorPro licensing mechanism failed.  Please make sure that your user account has read and write access on the folder " + root + "Documents and Settings\\All Users\\Application Data\\Microsoft\\Crypto\\RSA\\MachineKeys");
					}
					else if (tie.InnerException != null && tie.InnerException is InvalidLicenseException)
					{
						MessageBox.Show("You must first run the registration tool with adminstrative privileges in order to establish a valid 30-day trial license.", "Insufficient privilege");
						throw new InvalidLicenseException("You must first run the registration tool with adminstrative privileges in order to establish a valid 30-day trial license.");
					}
					else
					{
						throw tie;
					}
				}
				else
				{
					throw tie;
				}
			}
		}

		/// <summary>
		/// Called at the start of most public commands: runs the check once, then throws on every
		/// later call if that check failed.
		/// </summary>
		private void doLicenseCheck()
		{
			if (!isChecked)
			{
				checkLicensing();
			}
			else if (!isValid)
			{
				throw new InvalidLicenseException();
			}
		}

		#region Add Classes From Classpath Management

		/// <summary>
		/// Builds the class list to load, returning at once if it is empty, and starts the loader
		/// thread; classInfo is cleared first so it only ever holds the current run's results.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods")] 
		public void addClassesFromClasspath()
		{
			doLicenseCheck();
			classInfo = null;
			environmentTreeInserter = new TreeViewInserter(insertIntoEnvironment);
			cl = new ClassList();
			if (cl.Classes.Count == 0)
			{
				return;
			}
			addFromClasspathThread = new Thread(new ThreadStart(addFromClasspathThreadProc));
			addFromClasspathThread.Start();
		}
		/// <summary>
		/// Worker for adding classes from the class path. It asks before a long run only when some
		/// entry wants supporting classes, records the environment tree for undo and disables the
		/// buttons via initAction, resolves each requested class in a class tree, computes the set
		/// to load, then inserts each class into the environment on the UI thread. Each failing
		/// class is logged once and kept for the missing-classes report.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability","CA2002:DoNotLockOnObjectsWithWeakIdentity")]
		private void addFromClasspathThreadProc()
		{
			try
			{
			if (cl.HasGetSupporting == false || beltatraProxyOptions.doLongOperation())
			{
				// Each problem is recorded once, by class name or exception message, so a class
				// reached several times is reported once; this list feeds the final report.
				ArrayList reportedProblemClasses = new ArrayList();
				Invoke(initAction, new object[] {UndoRedoTarget.Environment, UndoRedoAction.AddClasses});
				try
				{
					// When the project needs the Java side it is started or checked first; on
					// failure nothing is loaded, though the finally block still restores the UI.
					if (currentProject.needJavaSide())
					{
						if (!JavaStarter.Instance.checkJavaStart(currentProject, this))
						{
							Invoke(showMessageBox, new object[] {"Unable to connect to Java side.  Please correct the problem and restart BELTATRAProxy.  See output window for more information.", "Error"});
							return;
						}
					}
					// The class tree takes the requested classes and, from printSupportingClasses,
					// returns them together with any supporting classes requested through
					// GetSupporting.
					IClassTree classTree = ClassTreeFactory.createClassTree(CiOrig, dotNetAssembliesAppDomain);
					ArrayList allClasses = cl.Classes;
					for (int i = 0; i < allClasses.Count; i++)
					{
						ClassListElement cle = (ClassListElement)allClasses[i];
						try
						{
							classTree.addClass(cle.ClassName, cle.GetSupporting);
						}
						catch (ClassNotFoundException)
						{
							// A resolution failure skips only that class; the loop goes on with
							// the next one.
							if (!reportedProblemClasses.Contains(cle.ClassName))
							{
								sendOutputMessage(string.Format("The class {0} was not found.", cle.ClassName));
								reportedProblemClasses.Add(cle.ClassName);
							}
							continue;
						}
						catch (NoClassDefFoundError ncdfe)
						{
							if (!reportedProblemClasses.Contains(ncdfe.JavaExceptionMessage))
							{
								sendOutputMessage(string.Format("The class {0} was not found.", ncdfe.JavaExceptionMessage));
								reportedProblemClasses.Add(ncdfe.JavaExceptionMessage);
							}
							continue;
						}
						catch (MissingTypeException mte)
						{
							if (!reportedProblemClasses.Contains(mte.Message))
							{
								sendOutputMessage(string.Format("The class {0} was not found.", mte.Message));
								reportedProblemClasses.Add(mte.Message);
							}
							continue;
						}
						catch (UnsupportedClassVersionError ucve)
						{
							if (!reportedProblemClasses.Contains(ucve.Message))
							{
								sendOutputMessage(string.Format("The class {0} could not be loaded because it is J2SE 5.0-targeted, and you are using a pre-J2SE 5.0 JVM", ucve.Message));
								reportedProblemClasses.Add(ucve.Message + " (J2SE 5.0-targeted binary is incompatible with current JVM)");
							}
							continue;
						}
						catch (VerifyError ve)
						{
							if (!reportedProblemClasses.Contains(ve.Message))
							{
								sendOutputMessage(string.Format("The class {0} could not be loaded because it failed the Java verifier", ve.Message));
								reportedProblemClasses.Add(ve.Message + " (failed Java class verification)");
							}
							continue;
						}
						catch (IncompatibleClassChangeError icce)
						{
							if (!reportedProblemClasses.Contains(cle.ClassName))
							{
								reportedProblemClasses.Add(cle.ClassName + " (incompatible with other class: " + icce.Message);
							}
							sendOutputMessage("***Unable to create class: " + cle.ClassName + ". Incompatible with another class: " + icce.Message);
							continue;
						}
						catch (System.IO.FileNotFoundException fnfe)
						{
							if (!reportedProblemClasses.Contains(cle.ClassName))
							{
								sendOutputMessage(string.Format("The class {0} could not be loaded because the assembly {1} on which it depends could not be found, or was missing from the assembly list.", cle.ClassName, fnfe.FileName));
								reportedProblemClasses.Add(cle.ClassName + " (depends on the missing assembly " + fnfe.FileName + ")");
							}

							continue;
						}
					}
					sendOutputMessage("Calculating supporting classes...");
					classInfo = classTree.printSupportingClasses();
					sendOutputMessage("completed");
					sendOutputMessage("Loading " + classInfo.Length +  " classes...");
					// The progress bar's maximum is the number of classes to insert; each
					// iteration steps it once, in the finally block, whether or not the insert
					// failed.
					Invoke(initializeProgressBar, new object[] {classInfo.Length});
					for (int i = 0; i < classInfo.Length; i++)
					{
						// A cancel from stop() is checked before each class, so a cancelled run
						// keeps the classes already inserted.
						if (stopThreads == true)
						{
							break;
						}
						try
						{
							sendOutputMessage("Loading class " + classInfo[i] + " (" + (i+1) + "/" + classInfo.Length + ")");
							// The insert runs on the UI thread; exceptions thrown there come back
							// out of this Invoke and are sorted by the catches below.
							Invoke(environmentTreeInserter, new object[] {classInfo[i]});
						}
						catch (ClassNotFoundException)
						{
							if (!reportedProblemClasses.Contains(classInfo[i]))
							{
								sendOutputMessage(string.Format("The class {0} was not found.", classInfo[i]));
								reportedProblemClasses.Add(classInfo[i]);
							}
							continue;
						}
						catch (NoClassDefFoundError ncdfe)
						{
							if (!reportedProblemClasses.Contains(ncdfe.JavaExceptionMessage))
							{
								sendOutputMessage(string.Format("The class {0} was not found.", ncdfe.JavaExceptionMessage));
								reportedProblemClasses.Add(ncdfe.JavaExceptionMessage);
							}
							continue;
						}
						catch (MissingTypeException mte)
						{
							if (!reportedProblemClasses.Contains(mte.Message))
							{
								sendOutputMessage(string.Format("The class {0} was not found.", mte.Message));
								reportedProblemClasses.Add(mte.Message);
							}
							continue;
						}
						catch (UnsupportedClassVersionError ucve)
						{
							if (!reportedProblemClasses.Contains(ucve.Message))
							{
								sendOutputMessage(string.Format("The class {0} could not be loaded because it is J2SE 5.0-targeted, and you are using a pre-J2SE 5.0 JVM", ucve.Message));
								reportedProblemClasses.Add(ucve.Message + " (J2SE 5.0-targeted binary is incompatible with current JVM)");
							}
							continue;
						}
						catch (VerifyError ve)
						{
							if (!reportedProblemClasses.Contains(ve.Message))
							{
								sendOutputMessage(string.Format("The class {0} could not be loaded because it failed the Java verifier", ve.Message));
								reportedProblemClasses.Add(ve.Message + " (failed Java class verification)");
							}
							continue;
						}
						catch (IncompatibleClassChangeError icce)
						{
							if (!reportedProblemClasses.Contains(classInfo[i]))
							{
								reportedProblemClasses.Add(classInfo[i] + " (incompatible with other class: " + icce.Message);
							}
							sendOutputMessage("***Unable to create class: " + classInfo[i] + ". Incompatible with another class: " + icce.Message);
							continue;
						}
						catch (System.IO.FileNotFoundException fnfe)
						{
							if (!reportedProblemClasses.Contains(classInfo[i]))
							{
								sendOutputMessage(string.Format("The class {0} could not be loaded it depends on another assembly which is not available", classInfo[i]));
								reportedProblemClasses.Add(classInfo[i] + " (depends on missing assembly " + fnfe.FileName + ")");
							}
							continue;
						}
						catch (Exception e)
						{
							// This error type is known only by its name, so it is matched through
							// its full type name; any other exception ends the loop and reaches
							// the outer handlers.
							if (e.GetType().FullName == "java.lang.ExceptionInInitializerError")
							{
								if (!reportedProblemClasses.Contains(classInfo[i]))
								{
									reportedProblemClasses.Add(classInfo[i]);
								}
								sendOutputMessage("***Unable to create class: " + classInfo[i] + ".  An exception was thrown in the class initializer.  It may be a licensing error.");
								continue;
							}
							throw;
						}
						finally
						{
							Invoke(incrementProgressBar);
						}
					}
				// The report is shown only when both phases finish; an exception caught below
				// skips it.
				Invoke(missingClassesReport, new object[] {reportedProblemClasses});
				}
				catch (System.TypeInitializationException e)
				{
					// Type initializers of the remoting or licensing types wrap the real failure,
					// possibly several times; a null result means there was no inner exception at
					// all.
					Exception realEx = unwindException(e);
					if (realEx != null && realEx is InvalidLicenseException)
					{
						Invoke(showMessageBox, new object[] {realEx.Message, "Invalid license"});
					}
					else if (realEx == null)
					{
						Invoke(showMessageBox, new object[] {"Unable to contact Java subsystem.  Communications configuration file probably missing.", "Error"});
					}
					else
					{
						Invoke(showMessageBox, new object[] {"Unable to contact Java subsystem. " + realEx.GetType().FullName + ": " + realEx.Message, "Error"});
					}
				}
				catch (System.Net.Sockets.SocketException)
				{
					Invoke(showMessageBox, new object[] {"Unable to contact Java subsystem.  Did you remember to start it?", "Error"});
				}
				catch (System.ComponentModel.Win32Exception)
				{
					Invoke(showMessageBox, new object[] {"Unable to start the Java subsystem.  Please select the Project->Java Options menu item and verify that the Java startup data is correct.", "Error"});
				}
				catch (System.Exception exc)
				{
					// Unexpected failures are written to the output window with type, message and
					// stack trace, plus the inner exception when it is a reflection wrapper; the
					// job then ends normally.
					sendOutputMessage("An error has occurred. Please contact support@proxytool.example with the following information: ");
					sendOutputMessage("Exception: " + exc.GetType());
					sendOutputMessage("Message: " + exc.Message);
					sendOutputMessage("Stack trace: " + exc.StackTrace);
					if (exc is System.Reflection.TargetInvocationException)
					{
						Exception ie = exc.InnerException;
						sendOutputMessage("Inner Exception: " + ie.GetType());
						sendOutputMessage("Inner Exception Message: " + ie.Message);
						sendOutputMessage("Inner Exception Stacktrace: " + ie.StackTrace);
					}
				}
				finally
				{
					// Runs on every path, including the early return: reports whether the run was
					// cancelled, clears the cancel flag for the next job, and restores the
					// buttons, progress bar and cursor saved by initAction.
					if (stopThreads)
					{
						sendOutputMessage("OPERATION TERMINATED");
					}
					else
					{
						sendOutputMessage("OPERATION COMPLETED");
					}
					stopThreads = false;
					Invoke(resetProgressBarAndRefresh);
					Invoke(setCursor, new object[] {Cursors.Default} );
				}
			}
			}
			catch (ThreadAbortException)
			{
			}

		}
		/// <summary>
		/// Strips any chain of TypeInitializationException wrappers: an initializer error wrapping
		/// another initializer error that wraps InvalidLicenseException returns the
		/// InvalidLicenseException, and a wrapper with no inner exception returns null.
		/// </summary>
		internal static Exception unwindException(TypeInitializationException ex)
		{
			Exception res = ex;
			while (res != null && res is TypeInitializationException)
			{
				res = ((TypeInitializationException)res).InnerException;
			}
			return res;
		}

		// what the delegate throws comes out of Invoke itself, as on .NET Framework (Mono's Control.Invoke wraps it)
		public new object Invoke(Delegate method, params object[] args)
		{
			// Declared new, not override, so only calls made through an EditorPanel reference come
			// here; the worker procedures rely on it to catch the delegate's own exception types.
			// base.Invoke blocks the worker until the UI thread has run the delegate.
			try
			{
				return base.Invoke(method, args);
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				// Rethrows the inner exception with its original stack trace kept.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				// Not reached, since the line above always throws; it lets this catch block end in
				// a throw, as the language requires in a method that returns a value.
				throw;
			}
		}

		/// <summary>
		/// Converts each top-level node to the distilled form stored in the project; the nodes must
		/// be DistillableTreeNode subclasses or the cast fails.
		/// </summary>
		private ArrayList copyDistilledTreeNodes(TreeNodeCollection nodes)
		{
			ArrayList res = new ArrayList();
			for (int i = 0; i < nodes.Count; i++)
			{
				res.Add(((DistillableTreeNode)nodes[i]).distill());
			}
			return res;
		}

		#endregion

		#region Undo/Redo
		/// <summary>
		/// Forgets both snapshots and tells the host to disable undo and redo; used when a project
		/// is created or opened, so snapshots of another project's trees are never restored.
		/// </summary>
		private void initializeUndoRedo()
		{
			undoRedoTarget = UndoRedoTarget.None;
			undoRedoAction = UndoRedoAction.None;
			undoResult = null;
			redoResult = null;
			UndoRedoEventHandlerArgs args = new UndoRedoEventHandlerArgs();
			args.undoMenuItemAndButtonEnabled = false;
			args.undoMenuItemAndButtonText = "Can't Undo";
			args.redoMenuItemAndButtonEnabled = false;
			args.redoMenuItemAndButtonText = "Can't Redo";
			if (UndoRedoUpdate != null)
			{
				UndoRedoUpdate(args);
			}
		}
		/// <summary>
		/// One level of undo: undoResult and redoResult hold whole-tree copies of the tree named by
		/// undoRedoTarget, and undoRedoAction names the step for the menu text.
		/// </summary>
		private ArrayList redoResult;
		private ArrayList undoResult;
		private UndoRedoTarget undoRedoTarget;
		private UndoRedoAction undoRedoAction;
		private bool modified;
		/// <summary>
		/// Tree that the next undo or redo applies to.
		/// </summary>
		private enum UndoRedoTarget {None, Environment, Proxies};
		/// <summary>
		/// Step names, shown in the menu text as e.g. "&amp;Undo AddPlus".
		/// </summary>
		private enum UndoRedoAction {None, Add, AddPlus, Delete, AddClasses, AddJar};
		#endregion
		#region Environment / Exposed Proxies stuff

		#region Tree handlers
		/// <summary>
		/// Keeps the environment tree's checks consistent. Mouse checks cascade to children and to
		/// the enclosing classes of a nested class; mouse unchecks cascade to children and to the
		/// classes nested in this one. After any check change, even one made by code, the parent
		/// package is checked exactly when all its children are.
		/// </summary>
		private void environmentTree_AfterCheck(object sender, TreeViewEventArgs e)
		{
			TreeNode thisNode = e.Node;
			if (e.Action == TreeViewAction.ByMouse)
			{
				if (thisNode.Checked)
				{
					// Check all child nodes
					for (int i = 0; i < thisNode.Nodes.Count; i++)
					{
						thisNode.Nodes[i].Checked = true;
					}
					// If this is a nested class, check the enclosing class(es)
					if (thisNode.Text.IndexOfAny(nestedDelims) != -1 && thisNode.Parent != null)
					{
						ArrayList enclosingClasses = new ArrayList();
						string nodeName = thisNode.Text;
						int lastIndexOf = nodeName.LastIndexOfAny(nestedDelims);
						while (lastIndexOf != -1)
						{
							nodeName = nodeName.Substring(0, lastIndexOf);
							enclosingClasses.Add(nodeName);
							lastIndexOf = nodeName.LastIndexOfAny(nestedDelims);
						}
						TreeNode parent = thisNode.Parent;
						foreach (TreeNode sibling in parent.Nodes)
						{
							if (enclosingClasses.Contains(sibling.Text))
							{
								sibling.Checked = true;
							}
						}
					}
				}
				else if (!thisNode.Checked)
					// If unchecking, uncheck all child nodes
				{
					for (int i = 0; i < thisNode.Nodes.Count; i++)
					{
						thisNode.Nodes[i].Checked = false;
					}
					// If this is an enclosing class, check off all the classes it encloses
					if (thisNode.Parent != null)
					{
						// Nested classes sit beside their enclosing class in the package, so they
						// are found by path prefix: unchecking "pkg.Outer" unchecks "pkg.Outer$A"
						// and "pkg.Outer+B".
						string nodeName = thisNode.FullPath + "$";
						string nodeName2 = thisNode.FullPath + "+";
						TreeNode parent = thisNode.Parent;
						foreach (TreeNode sibling in parent.Nodes)
						{
							if (sibling.FullPath.StartsWith(nodeName) || sibling.FullPath.StartsWith(nodeName2))
							{
								sibling.Checked = false;
							}
						}
					}
				}
			}
			// Setting parent.Checked raises AfterCheck again for the parent; a package node has no
			// parent, so the chain stops there.
			if (thisNode.Parent != null)
			{
				TreeNode parent = thisNode.Parent;
				if (siblingsAllChecked(thisNode))
				{
					parent.Checked = true;
				}
				else
				{
					parent.Checked = false;
				}
			}
		}

		/// <summary>
		/// Shows the signature of the selected class; package nodes carry no class info and clear
		/// the box.
		/// </summary>
		private void environmentTree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			InternedClassInfo ci = (InternedClassInfo)e.Node.Tag;
			if (ci != null)
			{
				displaySignature(ci);
				return;
			}
			clearSignature();
		}

		/// <summary>
		/// Redisplays the selected node's signature when focus returns, since the box may be
		/// showing the other tree's selection.
		/// </summary>
		private void environmentTree_Enter(object sender, EventArgs e)
		{
			TreeNode tn = environmentTree.SelectedNode;
			if (tn != null)
			{
				InternedClassInfo ci = (InternedClassInfo)tn.Tag;
				if (ci != null)
				{
					displaySignature(ci);
				}
				else
				{
					clearSignature();
				}
			}
		}

		/// <summary>
		/// Same consistency rules for the proxy pane, except that the root types (java.lang.Object
		/// and java.lang.Class, or System.Object and System.Type) can never be checked by mouse,
		/// and checking a class also checks the classes nested in it, so Delete removes them
		/// together.
		/// </summary>
		private void proxyTreeView_AfterCheck(object sender, TreeViewEventArgs e)
		{
			TreeNode ct = e.Node;
			string nodeName = ct.FullPath;
			if (e.Action == TreeViewAction.ByMouse)
			{
				if (currentProject.ProjType == ProjectType.DotNetToJava)
				{
					if (nodeName=="java.lang.Object" || nodeName=="java.lang.Class")
					{
						// Undone at once; the AfterCheck raised by this assignment carries a
						// non-mouse action and updates the parent state.
						ct.Checked = false;
						return;
					}
				}
				if (currentProject.ProjType == ProjectType.JavaToDotNet)
				{
					if (nodeName=="System.Object" || nodeName=="System.Type")
					{
						ct.Checked = false;
						return;
					}
				}
				if (ct.Checked)
					// Check all child nodes
				{
					for (int i = 0; i < ct.Nodes.Count; i++)
					{
						if (currentProject.ProjType == ProjectType.DotNetToJava)
						{
							if (ct.Nodes[i].FullPath == "java.lang.Object" || ct.Nodes[i].FullPath == "java.lang.Class")
							{
								ct.Nodes[i].Checked = false;
								continue;
							}
						}
						if (currentProject.ProjType == ProjectType.JavaToDotNet)
						{
							if (ct.Nodes[i].FullPath == "System.Object" || ct.Nodes[i].FullPath == "System.Type")
							{
								ct.Nodes[i].Checked = false;
								continue;
							}
						}
						ct.Nodes[i].Checked = true;
					}
					// If checking (on mouse), check all classes nested in this one which are present
					if (ct.Parent != null)
					{
						string subprefix = ct.FullPath + "$";
						string subprefix2 = ct.FullPath + "+";
						TreeNode pr = ct.Parent;
						foreach (TreeNode sibling in pr.Nodes)
						{
							if (sibling.FullPath.StartsWith(subprefix) || sibling.FullPath.StartsWith(subprefix2))
							{
								sibling.Checked = true;
							}
						}
					}
				}
				else if (!ct.Checked)
					// If unchecking (on mouse), uncheck all child nodes
				{
					for (int i = 0; i < ct.Nodes.Count; i++)
					{
						ct.Nodes[i].Checked = false;
					}
				}
			}
			if (ct.Parent != null)
			{
				TreeNode pr = ct.Parent;

				if (siblingsAllChecked(ct))
				{
					pr.Checked = true;
				}
				else
				{
					pr.Checked = false;
				}
			}
		}
		/// <summary>
		/// A proxy node is matched to the environment node of the same package and class, whose
		/// class info supplies the signature; with no match the box is cleared.
		/// </summary>
		private void proxyTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			TreeNode environmentNode;
			environmentNode = findEnvironmentNode(e.Node);
			if (environmentNode == null)
			{
				clearSignature();
				return;
			}

			InternedClassInfo ci = (InternedClassInfo)environmentNode.Tag;
			if (ci != null)
			{
				displaySignature(ci);
				return;
			}
			clearSignature();
		}

		/// <summary>
		/// Like environmentTree_Enter, but the selection is looked up in the environment tree
		/// first.
		/// </summary>
		private void proxyTreeView_Enter(object sender, EventArgs e)
		{
			TreeNode selectedNode = null;
			if (proxyTreeView.SelectedNode != null)
			{
				selectedNode = findEnvironmentNode(proxyTreeView.SelectedNode);
			}
			if (selectedNode != null)
			{
				InternedClassInfo ci = (InternedClassInfo)selectedNode.Tag;
				if (ci != null)
				{
					displaySignature(ci);
				}
				else
				{
					clearSignature();
				}
			}
		}
		#endregion
		#region proxyTreeView right-click stuff
		/// <summary>
		/// On a right click, selects the node under the pointer and, for class nodes only, sets up
		/// and shows the reference/value menu. Mappable classes allow reference or mapped value;
		/// enums allow no choice; other classes allow reference or public fields, plus JavaBean in
		/// .NET-to-Java projects. Thread-true is offered only in .NET-to-Java projects and never
		/// for enums.
		/// </summary>
		private void proxyTreeView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				proxyTreeView.SelectedNode = proxyTreeView.GetNodeAt(e.X, e.Y);
				if (proxyTreeView.SelectedNode != null && proxyTreeView.SelectedNode.Parent != null)
				{
					ReferenceMenuItem.Checked = false;
					ValueFieldsMenuItem.Checked = false;
					ValueJavaBeanMenuItem.Checked = false;
					ValueMappedCollectionMenuItem.Checked = false;
					InternedClassInfo ici = (InternedClassInfo)proxyTreeView.SelectedNode.Tag;
					if (isMappable(ici.className))
					{
						ReferenceMenuItem.Enabled = true;
						ValueMappedCollectionMenuItem.Enabled = true;
						ValueFieldsMenuItem.Enabled = false;
						ValueJavaBeanMenuItem.Enabled = false;
					}
					else if (ici.isEnum)
					{
						ReferenceMenuItem.Enabled = false;
						ValueMappedCollectionMenuItem.Enabled = false;
						ValueFieldsMenuItem.Enabled = false;
						ValueJavaBeanMenuItem.Enabled = false;
					}
					else
					{
						ReferenceMenuItem.Enabled = true;
						ValueMappedCollectionMenuItem.Enabled = false;
						ValueFieldsMenuItem.Enabled = true;
						if (currentProject.ProjType == ProjectType.DotNetToJava)
						{
							ValueJavaBeanMenuItem.Enabled = true;
						}
						else
						{
							ValueJavaBeanMenuItem.Enabled = false;
						}
					}
					if (currentProject.ProjType == ProjectType.DotNetToJava)
					{
						if (ici.isEnum)
						{
							threadTrueMenuItem.Enabled = false;
						}
						else
						{
							threadTrueMenuItem.Enabled = true;
						}
					}
					else
					{
						threadTrueMenuItem.Enabled = false;
					}
					// Check marks show the class's current choice; all four were cleared above, so
					// exactly one is set when the value matches a case.
					switch (ici.referenceOrValue)
					{
						case ReferenceValueOptions.Reference:
							ReferenceMenuItem.Checked = true;
							break;
						case ReferenceValueOptions.MarshalByValueFields:
							ValueFieldsMenuItem.Checked = true;
							break;
						case ReferenceValueOptions.MarshalByValueJavaBeans:
							ValueJavaBeanMenuItem.Checked = true;
							break;
						case ReferenceValueOptions.MarshalByValueMapped:
							ValueMappedCollectionMenuItem.Checked = true;
							break;
					}
					if (ici.isThreadTrue)
					{
						threadTrueMenuItem.Checked = true;
					}
					else
					{
						threadTrueMenuItem.Checked = false;
					}
					referenceValueMenu.Show(proxyTreeView, proxyTreeView.PointToClient(Cursor.Position));
				}
			}
		}
		#endregion
		#region Button stuff

		/// <summary>
		/// Copies every checked environment class into the proxy pane. The root types are copied
		/// even when unchecked, so every proxy set holds them; classes already in the pane are left
		/// as they are.
		/// </summary>
		private void addButton_Click(object sender, EventArgs e)
		{
			if (UpdateProjectModified != null)
			{
				UpdateProjectModified(true);
			}
			// The undo snapshot is taken before any node is copied; clearing redoResult means an
			// earlier undone step can no longer be redone.
			canUndo(UndoRedoTarget.Proxies, UndoRedoAction.Add);
			redoResult = null;
			for (int i = 0; i < environmentTree.Nodes.Count; i++)
			{
				TreeNode tn = environmentTree.Nodes[i];
				for (int j = 0; j < tn.Nodes.Count; j++)
				{
					TreeNode childNode = tn.Nodes[j];
					string fullName = childNode.FullPath;
					if (childNode.Checked)
					{
						insertIntoProxyView(childNode);
					}
					else
					{
						if (currentProject.ProjType == ProjectType.DotNetToJava)
						{
							if (fullName == "java.lang.Object" || fullName == "java.lang.Class")
							{
								insertIntoProxyView(childNode);
								continue;
							}
						}
						if (currentProject.ProjType == ProjectType.JavaToDotNet)
						{
							if (fullName == "System.Object" || fullName == "System.Type")
							{
								insertIntoProxyView(childNode);
								continue;
							}
						}
					}
				}
			}
			if (proxyTreeView.Nodes.Count > 0 && ExposedProxiesModified != null)
			{
				ExposedProxiesModified();
			}
		}
		private void addButton_MouseEnter(object sender, EventArgs e)
		{
			if (StatusBarUpdate != null)
			{
				StatusBarUpdate("Add checked classes in environment pane to exposed proxies pane.");
			}
		}
		private void addButton_MouseLeave(object sender, EventArgs e)
		{
			if (StatusBarUpdate != null)
			{
				StatusBarUpdate("");
			}
		}
		#endregion

		/// <summary>
		/// Runs a message box on the UI thread on behalf of the worker threads.
		/// </summary>
		private void showMessageBoxProc(string message, string title)
		{
			MessageBox.Show(message, title);
		}

		#region Delegates and control variables for add plus processing
		/// <summary>
		/// Ends a worker job on the UI thread: empties the progress bar, redraws both trees, puts
		/// the buttons back from the snapshot and drops it, so later button updates go to the
		/// buttons themselves again, then recomputes the build items.
		/// </summary>
		private void resetProgressBarAndRefreshProc()
		{
			progressBar.Value = 0;
			Cursor.Current = Cursors.Default;
			environmentTree.Refresh();
			proxyTreeView.Refresh();
			restoreSavedGUISettings(savedGUISettings);
			savedGUISettings = null;
			updateBuildMenuItem();
		}

		/// <summary>
		/// Prepares the bar for one step per class; maximum is the number of classes about to be
		/// processed.
		/// </summary>
		private void initializeProgressBarProc(int maximum)
		{
			progressBar.Value = 0;
			progressBar.Minimum = 0;
			progressBar.Maximum = maximum;
			progressBar.Step = 1;
		}

		/// <summary>
		/// Starts a worker job that changes a tree: marks the project modified, snapshots that tree
		/// for undo, clears redo, snapshots and disables the buttons, and shows the wait cursor.
		/// Refresh repaints the panel at once.
		/// </summary>
		private void initActionProc(UndoRedoTarget theTarget, UndoRedoAction theAction)
		{
			if (UpdateProjectModified != null)
			{
				UpdateProjectModified(true);
			}
			canUndo(theTarget, theAction);
			redoResult = null;
			savedGUISettings = getGUISettings();
			disableGUISettings();
			if (ModifyCursor != null)
			{
				ModifyCursor(Cursors.WaitCursor, "");
			}
			Refresh();
		}

		private void setCursorProc(Cursor theCursor)
		{
			if (ModifyCursor != null)
			{
				ModifyCursor(theCursor, "");
			}
		}

		private void incrementProgressBarProc()
		{
			progressBar.Value += 1;
		}

		#endregion

		#region Add Plus Processing

		/// <summary>
		/// Starts the Add+ worker after creating the two inserters it passes to Invoke.
		/// </summary>
		private void addPlusButton_Click(object sender, EventArgs e)
		{
			proxyTreeInserter = new TreeViewInserterNode(insertIntoProxyView);
			environmentTreeInserter = new TreeViewInserter(insertIntoEnvironment);
			addPlusThread = new Thread(new ThreadStart(addPlusThreadProc));
			addPlusThread.Start();
		}
		/// <summary>
		/// Worker for Add+: resolves every checked environment class with its supporting classes,
		/// then puts each resulting class into the proxy pane. Classes already in the environment
		/// are copied straight across; others are first loaded into the environment and then
		/// copied, so both panes end up holding them. Undo is recorded for the proxy pane only.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability","CA2002:DoNotLockOnObjectsWithWeakIdentity")]
		private void addPlusThreadProc()
		{
			try
			{
				if (beltatraProxyOptions.doLongOperation())
				{
					Invoke(initAction, new object[] {UndoRedoTarget.Proxies, UndoRedoAction.AddPlus});
					try
					{
						if (currentProject.needJavaSide())
						{
							if (!JavaStarter.Instance.checkJavaStart(currentProject, this))
							{
								Invoke(setCursor, new object[] {Cursors.Default} );
								Invoke(showMessageBox, new object[] {"Unable to connect to Java side.  Please correct the problem and restart BELTATRAProxy.  See output window for more information.", "Error"});
								return;
							}
						}
						ArrayList reportedProblemClasses = new ArrayList();
						IClassTree classTree = ClassTreeFactory.createClassTree(CiOrig, dotNetAssembliesAppDomain);
						for (int i = 0; i < environmentTree.Nodes.Count; i++)
						{
							TreeNode pr = environmentTree.Nodes[i];
							string prefix = pr.Text;
							// Builds qualified names from package and class text; default-package
							// classes get no prefix, so the name is "Foo" rather than "<<default
							// package>>.Foo".
							if (prefix == "<<default package>>")
							{
								prefix = "";
							}
							else
							{
								prefix += ".";
							}
							for (int j = 0; j < pr.Nodes.Count; j++)
							{
								TreeNode ct = pr.Nodes[j];
								string nodeName = ct.Text;
								if (ct.Checked)
								{
									try
									{
										// The true argument asks for this class's supporting
										// classes as well, as GetSupporting does in the class-path
										// job.
										classTree.addClass(prefix + nodeName, true);
									}
									catch (ClassNotFoundException)
									{
										string qualifiedName = prefix + nodeName;
										if (!reportedProblemClasses.Contains(qualifiedName))
										{
											sendOutputMessage(string.Format("The class {0} was not found.", qualifiedName));
											reportedProblemClasses.Add(qualifiedName);
										}
										continue;
									}
									catch (NoClassDefFoundError ncdfe)
									{
										if (!reportedProblemClasses.Contains(ncdfe.JavaExceptionMessage))
										{
											sendOutputMessage(string.Format("The class {0} was not found.", ncdfe.JavaExceptionMessage));
											reportedProblemClasses.Add(ncdfe.JavaExceptionMessage);
										}
										continue;
									}
									catch (UnsupportedClassVersionError ucve)
									{
										if (!reportedProblemClasses.Contains(ucve.Message))
										{
											sendOutputMessage(string.Format("The class {0} could not be loaded because it is J2SE 5.0-targeted, and you are using a pre-J2SE 5.0 JVM", ucve.Message));
											reportedProblemClasses.Add(ucve.Message + " (J2SE 5.0-targeted binary is incompatible with current JVM)");
										}
										continue;
									}
									catch (VerifyError ve)
									{
										if (!reportedProblemClasses.Contains(ve.Message))
										{
											sendOutputMessage(string.Format("The class {0} could not be loaded because it failed the Java verifier", ve.Message));
											reportedProblemClasses.Add(ve.Message + " (failed Java class verification)");
										}
										continue;
									}
									catch (IncompatibleClassChangeError icce)
									{
										string qualifiedName = prefix + nodeName;
										if (!reportedProblemClasses.Contains(qualifiedName))
										{
											reportedProblemClasses.Add(qualifiedName + " (incompatible with other class: " + icce.Message);
										}
										sendOutputMessage("***Unable to create class: " + qualifiedName + ". Incompatible with another class: " + icce.Message);
										continue;
									}
									catch (Exception e)
									{
										string qualifiedName = prefix + nodeName;
										if (e.GetType().FullName == "java.lang.ExceptionInInitializerError")
										{
											if (!reportedProblemClasses.Contains(qualifiedName))
											{
												reportedProblemClasses.Add(qualifiedName);
											}
											sendOutputMessage("***Unable to create class: " + qualifiedName + ".  An exception was thrown in the class initializer.  It may be a licensing error.");
											continue;
										}
										throw;
									}
								}
							}
						}
						sendOutputMessage("Calculating supporting classes...");
						string[] classInfo = classTree.printSupportingClasses();
						sendOutputMessage("completed");
						sendOutputMessage("Loading " + classInfo.Length +  " classes...");
						Invoke(initializeProgressBar, new object[] {classInfo.Length});
						for (int i = 0; i < classInfo.Length; i++)
						{
							if (stopThreads == true)
							{
								break;
							}

							sendOutputMessage("Loading class " + classInfo[i] + " (" + (i+1) + "/" + classInfo.Length + ")");

							// environmentTable keys use the package-qualified form, so a class
							// already loaded under a package is found here.
							TreeNode tn = (TreeNode)environmentTable[classInfo[i]];

							if (tn != null)
							{
								// The existing environment node is copied across; this path has no
								// finally, so its progress step is taken here.
								Invoke(proxyTreeInserter, new object[] {tn});
								Invoke(incrementProgressBar);
							}
							else
							{
								try
								{
									Invoke(environmentTreeInserter, new object[] {classInfo[i]});
									string className;
									// After the insert, the lookup key gets the default-package
									// prefix when the name has no dot, matching how
									// insertIntoEnvironment stores it: "Foo" becomes "<<default
									// package>>.Foo".
									if (classInfo[i].IndexOf(".") == -1)
									{
										className = "<<default package>>." + classInfo[i];
									}
									else
									{
										className = classInfo[i];
									}
									tn = (TreeNode)environmentTable[className];
									Invoke(proxyTreeInserter, new object[] {tn});
								}
								catch (ClassNotFoundException)
								{
									sendOutputMessage("missing class " + classInfo[i]);
									if (!reportedProblemClasses.Contains(classInfo[i]))
									{
										reportedProblemClasses.Add(classInfo[i]);
									}
									continue;
								}
								catch (NoClassDefFoundError ncdfe)
								{
									sendOutputMessage("missing class " + ncdfe.JavaExceptionMessage);
									if (!reportedProblemClasses.Contains(ncdfe.JavaExceptionMessage))
									{
										reportedProblemClasses.Add(ncdfe.JavaExceptionMessage);
									}
									continue;
								}
								catch (UnsupportedClassVersionError ucve)
								{
									if (!reportedProblemClasses.Contains(ucve.Message))
									{
										sendOutputMessage(string.Format("The class {0} could not be loaded because it is J2SE 5.0-targeted, and you are using a pre-J2SE 5.0 JVM", classInfo[i]));
										reportedProblemClasses.Add(ucve.Message + " (J2SE 5.0-targeted binary is incompatible with current JVM)");
									}
									continue;
								}
								catch (VerifyError ve)
								{
									if (!reportedProblemClasses.Contains(ve.Message))
									{
										sendOutputMessage(string.Format("The class {0} could not be loaded because it failed the Java verifier", ve.Message));
										reportedProblemClasses.Add(ve.Message + " (failed Java class verification)");
									}
									continue;
								}
								catch (IncompatibleClassChangeError icce)
								{
									if (!reportedProblemClasses.Contains(classInfo[i]))
									{
										reportedProblemClasses.Add(classInfo[i] + " (incompatible with other class: " + icce.Message);
									}
									sendOutputMessage("***Unable to create class: " + classInfo[i] + ". Incompatible with another class: " + icce.Message);
									continue;
								}
								catch (MissingTypeException mte)
								{
									sendOutputMessage("missing class " + mte.Message);
									if (!reportedProblemClasses.Contains(mte.Message))
									{
										reportedProblemClasses.Add(mte.Message);
									}
									continue;
								}
								catch (System.IO.FileNotFoundException fnfe)
								{
									if (!reportedProblemClasses.Contains(classInfo[i]))
									{
										sendOutputMessage(string.Format("The class {0} could not be loaded because the assembly {1} on which it depends could not be found, or was missing from the assembly list.", classInfo[i], fnfe.FileName));
										reportedProblemClasses.Add(classInfo[i] + " (depends on the missing assembly " + fnfe.FileName + ")");
									}

									continue;
								}
								finally
								{
									Invoke(incrementProgressBar);
								}
							}
						}
						Invoke(missingClassesReport, new object[] {reportedProblemClasses});
					}
					catch (System.TypeInitializationException e)
					{
						Exception realEx = unwindException(e);
						if (realEx != null && realEx is InvalidLicenseException)
						{
							Invoke(showMessageBox, new object[] {realEx.Message, "Invalid license"});
						}
						else if (realEx == null)
						{
							Invoke(showMessageBox, new object[] {"Unable to contact Java subsystem.  Communications configuration file probably missing.", "Error"});
						}
						else
						{
							Invoke(showMessageBox, new object[] {"Unable to contact Java subsystem. " + realEx.GetType().FullName + ": " + realEx.Message, "Error"});
						}
					}
					catch (System.Net.Sockets.SocketException)
					{
						Invoke(showMessageBox, new object[] {"Unable to contact Java subsystem.  Did you remember to start it?", "Error"});
					}
					catch (System.Exception exc)
					{
						sendOutputMessage("An error has occurred. Please contact support@proxytool.example with the following information: ");
						sendOutputMessage("Exception: " + exc.GetType());
						sendOutputMessage("Message: " + exc.Message);
						sendOutputMessage("Stack trace: " + exc.StackTrace);
						if (exc is System.Reflection.TargetInvocationException)
						{
							Exception ie = exc.InnerException;
							sendOutputMessage("Inner Exception: " + ie.GetType());
							sendOutputMessage("Inner Exception Message: " + ie.Message);
							sendOutputMessage("Inner Exception Stacktrace: " + ie.StackTrace);
						}
					}
					finally
					{
						if (stopThreads)
						{
							sendOutputMessage("OPERATION TERMINATED");
						}
						else
						{
							sendOutputMessage("OPERATION COMPLETED");
						}
						stopThreads = false;
						Invoke(resetProgressBarAndRefresh);
						Invoke(setCursor, new object[] {Cursors.Default} );
					}
				}
				// Raised after the job, or straight away if the user declined it, whenever the
				// proxy pane is not empty; it is raised on this worker thread.
				if (proxyTreeView.Nodes.Count > 0 && ExposedProxiesModified != null)
				{
					ExposedProxiesModified();
				}
			}
			catch (ThreadAbortException)
			{
			}
		}
		#endregion

		#region Add Classes from Jar file processing
		/// <summary>
		/// Sets the file dialog for the project direction (JAR files, or .dll and .exe assemblies),
		/// allows several files, and starts the loader thread when the user confirms; the thread
		/// reads the chosen names from the dialog.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability","CA2002:DoNotLockOnObjectsWithWeakIdentity")]
		public void addClassesFromJarFile()
		{
			doLicenseCheck();
			environmentTreeInserter = new TreeViewInserter(insertIntoEnvironment);
			if (currentProject.ProjType == ProjectType.DotNetToJava)
			{
				readJarFileDialog.Title = "Locate JAR file";
				readJarFileDialog.Filter = "JAR files  (*.jar)| *.jar";
				readJarFileDialog.DefaultExt = "jar";
			}
			else
			{
				readJarFileDialog.Title = "Locate assembly file";
				readJarFileDialog.Filter = "Assembly files  (*.dll;*.exe)| *.dll;*.exe|Executable files  (*.exe)| *.exe|DLL files  (*.dll)| *.dll";
				readJarFileDialog.DefaultExt = "dll";
			}		
			readJarFileDialog.Multiselect = true;
			if (readJarFileDialog.ShowDialog() == DialogResult.OK)
			{
				jarLoaderThread = new Thread(new ThreadStart(jarClassLoader));
				jarLoaderThread.Start();
			}
		}
		/// <summary>
		/// Loads every class of each chosen file into the environment, one file at a time. Each
		/// file starts its own job through initAction, so the undo snapshot is retaken per file and
		/// an undo after several files reverts only the last. Problems from all files go into one
		/// report shown after the last file.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability","CA2002:DoNotLockOnObjectsWithWeakIdentity")]
		private void jarClassLoader()
		{
			ArrayList reportedProblemClasses = new ArrayList();
			string[] jarFiles = readJarFileDialog.FileNames;
			foreach (string theFile in jarFiles)
			{
				try
				{
					Invoke(initAction, new object[] {UndoRedoTarget.Environment, UndoRedoAction.AddJar});
					try
					{
						// A failed Java start returns at once, so the remaining files and the
						// final report are skipped.
						if (currentProject.needJavaSide())
						{
							if (!JavaStarter.Instance.checkJavaStart(currentProject, this))
							{
								Invoke(setCursor, new object[] {Cursors.Default} );
								Invoke(showMessageBox, new object[] {"Unable to connect to Java side.  Please correct the problem and restart BELTATRAProxy.  See output window for more information.", "Error"});
								return;
							}
						}
						IClassTree classTree;
						try
						{
							// Builds the class tree from the file itself; not finding the assembly
							// in the list, or one of its references, ends the whole loader with a
							// message.
							classTree = ClassTreeFactory.createClassTree(CiOrig, theFile, true, dotNetAssembliesAppDomain);
						}
						catch (NullReferenceException)
						{
							Invoke(setCursor, new object[] {Cursors.Default} );
							Invoke(showMessageBox, new object[] {"The requested assembly file was not found in the assembly list.  Please correct the problem before attempting to reload the assembly file", "Error"});
							return;
						}
						catch (System.Reflection.TargetInvocationException exc)
						{
							// When the failure arrives wrapped in TargetInvocationException, the
							// inner exception decides the message; any other inner exception is
							// rethrown to the outer handlers.
							if (exc.InnerException is NullReferenceException)
							{
								Invoke(setCursor, new object[] {Cursors.Default} );
								Invoke(showMessageBox, new object[] {"The requested assembly file was not found in the assembly list.  Please correct the problem before attempting to reload the assembly file", "Error"});
								return;
							}
							else if (exc.InnerException is DotNetClassTreeTypeLoadException)
							{
								Invoke(setCursor, new object[] {Cursors.Default} );
								if (exc.InnerException.Message != null)
								{
									Invoke(showMessageBox, new object[] {"At least one of the assemblies referenced by the requested assembly file was not found in the assembly list.  Please correct the problem before attempting to reload the assembly file. \n\n" + exc.InnerException.Message, "Error"});
								}
								else
								{
									Invoke(showMessageBox, new object[] {"At least one of the assemblies referenced by the requested assembly file was not found in the assembly list.  Please correct the problem before attempting to reload the assembly file.", "Error"});
								}
								return;
							}
							throw;
						}
						catch (System.Reflection.ReflectionTypeLoadException rtle)
						{
							Exception[] innerExs = rtle.LoaderExceptions;
							Invoke(setCursor, new object[] {Cursors.Default} );
							if (innerExs.Length > 0)
							{
								// Shows the first non-null loader exception, since
								// LoaderExceptions can hold null entries.
								int i=0;
								for (; i < innerExs.Length; i++)
								{
									if (innerExs[i] != null)
										break;
								}
								Invoke(showMessageBox, new object[] {"At least one of the assemblies referenced by the requested assembly file was not found in the assembly list.  Please correct the problem before attempting to reload the assembly file.\n\n" + innerExs[i].GetType().FullName + ": " + innerExs[i].Message, "Error"});
							}
							else
							{
								Invoke(showMessageBox, new object[] {"At least one of the assemblies referenced by the requested assembly file was not found in the assembly list.  Please correct the problem before attempting to reload the assembly file", "Error"});
							}
							return;
						}
						sendOutputMessage("Computing supporting classes...");
						string[] classInfo = classTree.printSupportingClasses();
						sendOutputMessage("completed");
						sendOutputMessage("About to load " + classInfo.Length + " classes");
						Invoke(initializeProgressBar, new object[] {classInfo.Length});
						string message = null;
						// Only the label of the output lines depends on the class origin.
						if (CiOrig == CIOrigination.Java)
						{
							message = "getting from jar: ";
						}
						else
						{
							message = "getting from assembly: ";
						}
						for (int i = 0; i < classInfo.Length; i++)
						{
							if (stopThreads == true)
							{
								break;
							}
							sendOutputMessage(message + classInfo[i] + " (" + (i+1) + "/" + classInfo.Length + ")");
							try
							{
								Invoke(environmentTreeInserter, new object[] {classInfo[i]});
							}
							catch (ClassNotFoundException)
							{
								sendOutputMessage("missing class " + classInfo[i]);
								if (!reportedProblemClasses.Contains(classInfo[i]))
								{
									reportedProblemClasses.Add(classInfo[i]);
								}
								sendOutputMessage("***Unable to create class: " + classInfo[i] + ".  Could not find it.");
								continue;
							}
							catch (NoClassDefFoundError ncdfe)
							{
								if (!reportedProblemClasses.Contains(ncdfe.JavaExceptionMessage))
								{
									reportedProblemClasses.Add(ncdfe.JavaExceptionMessage);
								}
								sendOutputMessage("***Unable to create class: " + classInfo[i] + ".  Could not find supporting class " + ncdfe.JavaExceptionMessage + ".");
								continue;
							}
							catch (UnsupportedClassVersionError ucve)
							{
								if (!reportedProblemClasses.Contains(ucve.Message))
								{
									reportedProblemClasses.Add(ucve.Message + " (J2SE 5.0-targeted binary is incompatible with current JVM)");
								}
								sendOutputMessage("***Unable to create class: " + classInfo[i] + ".  Could not be loaded because it is J2SE 5.0-targeted, and you are using a pre-J2SE 5.0 JVM.");
								continue;
							}
							catch (VerifyError ve)
							{
								if (!reportedProblemClasses.Contains(ve.Message))
								{
									reportedProblemClasses.Add(ve.Message + " (failed Java class verification)");
								}
								sendOutputMessage("***Unable to create class: " + classInfo[i] + ".  Could not be loaded because it failed the Java verifier.");
								continue;
							}
							catch (IncompatibleClassChangeError icce)
							{
								if (!reportedProblemClasses.Contains(classInfo[i]))
								{
									reportedProblemClasses.Add(classInfo[i] + " (incompatible with other class: " + icce.Message);
								}
								sendOutputMessage("***Unable to create class: " + classInfo[i] + ". Incompatible with another class: " + icce.Message);
								continue;
							}
							catch (Exception e)
							{
								if (e.GetType().FullName == "java.lang.ExceptionInInitializerError")
								{
									if (!reportedProblemClasses.Contains(classInfo[i]))
									{
										reportedProblemClasses.Add(classInfo[i]);
									}
									sendOutputMessage("***Unable to create class: " + classInfo[i] + ".  An exception was thrown in the class initializer.  It may be a licensing error.");
									continue;
								}
								throw;
							}
							finally
							{
								Invoke(incrementProgressBar);
							}
						}
					}
					catch (System.TypeInitializationException e)
					{
						Exception realEx = unwindException(e);
						if (realEx != null && realEx is InvalidLicenseException)
						{
							Invoke(showMessageBox, new object[] {realEx.Message, "Invalid license"});
						}
						else if (realEx == null)
						{
							Invoke(showMessageBox, new object[] {"Unable to contact Java subsystem.  Communications configuration file probably missing.", "Error"});
						}
						else
						{
							Invoke(showMessageBox, new object[] {"Unable to contact Java subsystem. " + realEx.GetType().FullName + ": " + realEx.Message, "Error"});
						}
					}
					catch (System.Net.Sockets.SocketException)
					{
						Invoke(showMessageBox, new object[] {"Unable to contact Java subsystem.  Did you remember to start it?", "Error"});
					}
					catch (NoClassDefFoundError)
					{
						// These file-level errors end only the current file; the finally below
						// still restores the UI and the loop goes on with the next file.
						Invoke(showMessageBox, new object[] {"The JAR file is not in the classpath.  Please add it and start again.", "Error"});
					}
					catch (UnsupportedClassVersionError ucve)
					{
						Invoke(showMessageBox, new object[] {"The following J2SE 5.0-targeted class was encountered, but you are using a pre-J2SE 5.0 JVM:\n" + ucve.Message + "\nTo load this class, you must upgrade to a J2SE 5.0-compatible JVM.", "JVM versioning error"});
					}
					catch (VerifyError ve)
					{
						Invoke(showMessageBox, new object[] {"The following class could not be loaded because it failed the Java verification process:\n" + ve.Message, "Java verification error"});
					}
					catch (IncompatibleClassChangeError icce)
					{
						Invoke(showMessageBox, new object[] {"A class could not be loaded because it was incompatible with other Java classes:\n" + icce.Message, "Java incompatible class change error"});
					}
					catch (JarFileLoadException jfle)
					{
						Invoke(showMessageBox, new object[] {"A problem was encountered in loading the jar file.  It may be due to the jar file, or one of its class files, being corrupted: " + jfle.JavaExceptionMessage, "Error"});
					}
					catch (IOException ioe)
					{
						// IOException and FileNotFoundException here are not System.IO types:
						// System.IO is not imported, so they resolve to the imported Java-side
						// exception types, which carry JavaExceptionMessage.
						Invoke(showMessageBox, new object[] {"A problem (IOException) was encountered in loading the jar file: " + ioe.JavaExceptionMessage, "Error"});
					}
					catch (FileNotFoundException fnfe)
					{
						Invoke(showMessageBox, new object[] {"A problem (FileNotFoundException) was encountered in loading the jar file: " + fnfe.JavaExceptionMessage, "Error"});
					}
					catch (ThreadAbortException)
					{
						// Rethrown so the abort reaches the per-file handler below, which returns.
						throw;
					}
					catch (Exception exc)
					{
						sendOutputMessage("An error has occurred. Please contact support@proxytool.example with the following information: ");
						sendOutputMessage("Exception: " + exc.GetType());
						sendOutputMessage("Message: " + exc.Message);
						sendOutputMessage("Stack trace: " + exc.StackTrace);
						if (exc is System.Reflection.TargetInvocationException)
						{
							Exception ie = exc.InnerException;
							sendOutputMessage("Inner Exception: " + ie.GetType());
							sendOutputMessage("Inner Exception Message: " + ie.Message);
							sendOutputMessage("Inner Exception Stacktrace: " + ie.StackTrace);
						}
					}
					finally
					{
						if (stopThreads)
						{
							sendOutputMessage("OPERATION TERMINATED");
						}
						else
						{
							// Each file's completion line names the file it finished.
							sendOutputMessage("OPERATION COMPLETED" + " (" + theFile + ")");
						}
						stopThreads = false;
						Invoke(resetProgressBarAndRefresh);
						Invoke(setCursor, new object[] {Cursors.Default} );
					}
				}
				catch(ThreadAbortException)
				{
					return;
				}
			}
			Invoke(missingClassesReport, new object[] {reportedProblemClasses});
		}
		#endregion

		#region Build menu item handling

		/// <summary>
		/// Prompts for the output file (a DLL for .NET-to-Java, a JAR otherwise, prefilled with the
		/// project name) and starts the build thread. Opening with FileMode.Create checks that the
		/// file is writable, and also creates or empties it. Write errors reopen the dialog, and
		/// Cancel ends the loop.
		/// </summary>
		public void build()
		{
			doLicenseCheck();
			if (currentProject.ProjectName != null)
			{
				saveProxiesDialog.FileName = currentProject.ProjectName;
			}
			if (currentProject.ProjType == ProjectType.DotNetToJava)
			{
				saveProxiesDialog.DefaultExt = "dll";
				saveProxiesDialog.Filter = "DLL files (*.dll)| *.dll";
			}
			else
			{
				saveProxiesDialog.DefaultExt = "jar";
				saveProxiesDialog.Filter = "JAR files (*.jar)| *.jar";
			}
			while (true)
			{
				if (saveProxiesDialog.ShowDialog() == DialogResult.OK)
				{
					buildFilePath = saveProxiesDialog.FileName;
					try
					{
						System.IO.FileStream fs = System.IO.File.Open(buildFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
						fs.Close();
						buildThread = new Thread(new ThreadStart(buildThreadProc));
						buildThread.Start();
					}
					catch (UnauthorizedAccessException)
					{
						MessageBox.Show("Sorry, you either cannot write to the specified file, or cannot write to the folder in which the file is located.", "Access denied");
						continue;
					}
					catch (System.IO.IOException)
					{
						MessageBox.Show("Sorry, you either cannot write to the specified file, or cannot write to the folder in which the file is located.", "Access denied");
						continue;
					}
				}
				break;
			}
		}
				
		/// <summary>
		/// Builds to the given path on the calling thread without dialogs; buildThreadProc checks
		/// for a window handle and calls its delegates directly when there is none. Write errors
		/// are shown and the build is skipped.
		/// </summary>
		public virtual void build(string filePath)
		{
			buildFilePath = filePath;
			try
			{
				System.IO.FileStream fs = System.IO.File.Open(buildFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
				fs.Close();
				buildThreadProc();
			}
			catch (UnauthorizedAccessException) 
			{
				MessageBox.Show("Sorry, you either cannot write to the specified file, or cannot write to the folder in which the file is located.", "Access denied");
			}
			catch (System.IO.IOException)
			{
				MessageBox.Show("Sorry, you either cannot write to the specified file, or cannot write to the folder in which the file is located.", "Access denied");
			}
		}

		/// <summary>
		/// Pairs the missing-class and EE-class lists from one .NET-to-Java proxy build.
		/// </summary>
		internal class GenProxyResult
		{
			private ArrayList missingClasses;
			private ArrayList eeClasses;
			public GenProxyResult(ArrayList missingClasses, ArrayList eeClasses)
			{
				this.missingClasses = missingClasses;
				this.eeClasses = eeClasses;
			}
			public ArrayList MissingClasses
			{
				get { return missingClasses; }
			}
			public ArrayList EEClasses
			{
				get { return eeClasses; }
			}
		}

		/// <summary>
		/// Runs the build: derives a build name when the project has none, validates the options,
		/// snapshots and disables the UI, computes the full class list from the proxy pane,
		/// enforces the Express limit, then generates a proxy assembly (.NET-to-Java) or JAR
		/// (Java-to-.NET) and shows the reports. UI calls go through Invoke when the panel has a
		/// handle and are made directly otherwise.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability","CA2002:DoNotLockOnObjectsWithWeakIdentity")]
		private void buildThreadProc()
		{
			try
			{
				// Read once, so the whole run makes the same choice between Invoke and direct
				// calls; Invoke needs a window handle.
				bool isHandleCreated = this.IsHandleCreated;
				if (currentProject.ProjectName == null)
				{
					// Example: "C:\out\MyProxies.dll" gives "MyProxies.dll" after the last
					// backslash, then "MyProxies" once the four-character extension is dropped.
					int pos = buildFilePath.LastIndexOf('\\');
					string projName = buildFilePath.Substring(pos + 1);
					projName = projName.Substring(0, projName.Length - 4);
					currentProject.BuildName = projName;
				}
				Options options = null;
				try
				{
					options = new Options(buildFilePath, beltatraProxyOptions.VerboseMode,
						currentProject.SNOptions.VersionNumber,
						currentProject.SNOptions.SignOptions,
						currentProject.SNOptions.SnKey,
						javaOptions.IsJSharpCompatible,
						javaOptions.Is50Targeted);
				}
				catch (OptionsException oe)
				{
					sendOutputMessage("Error in options: " + oe.Message);
					if (isHandleCreated)
					{
						Invoke(resetProgressBarAndRefresh);
					}
					else
					{
						resetProgressBarAndRefresh();
					}
					return;
				}
				// The UI is snapshotted only after the options are valid; a failure before this
				// point returns without disabling anything.
				if (isHandleCreated)
				{
					Invoke(saveGUISettings);
					Invoke(setCursor, new object[] {Cursors.WaitCursor} );
				}
				else
				{
					saveGUISettings();
					setCursor(Cursors.WaitCursor);
				}
				try 
				{
					string[] classes = getProxies();
					// null means the Java side could not be reached; the message has already been
					// shown.
					if (classes == null)
					{
						return;
					}
					ProxyManager pm = ProxyMFactory.getInstance("PProxyManager");
					// An Express license refuses builds of more than 10 classes, counting the
					// supporting classes added by getProxies.
					if (pm.isExpress() && classes.Length > 10)
					{
						sendOutputMessage("You are trying to generate " + classes.Length + " proxies, but an Express license only allows generation of " + 10 + " proxies");
						sendOutputMessage("Please reduce the number of proxies to be generated and try again.");
						MessageBox.Show("You are trying to generate " + classes.Length + " proxies, but an Express license only allows generation of " + 10 + " proxies.\nPlease reduce the number of proxies to be generated and try again.", "Express license restriction");
						return;
					}
					UpdatableReferenceValueData refValData = new UpdatableReferenceValueData(proxyTreeView, currentProject.ProjType, dotNetAssembliesAppDomain);
					if (currentProject.ProjType == ProjectType.DotNetToJava)
					{
						Hashtable threadTrue = getThreadTrue(proxyTreeView);
						GenProxyResult gpr = generateProxies(classes, options, refValData, threadTrue);
						ArrayList missingClasses = gpr.MissingClasses;
						ArrayList proxyEEClasses = gpr.EEClasses;
						sendOutputMessage("BUILD COMPLETED");
						// EE classes are reported before missing classes; each report is shown
						// only if its list is not empty.
						if (proxyEEClasses.Count > 0)
						{
							if (isHandleCreated)
							{
								Invoke(eeClassesReport, new object[] {proxyEEClasses});
							}
							else
							{
								eeClassesReport(proxyEEClasses);
							}
						}
						if (missingClasses.Count > 0)
						{
							if (isHandleCreated)
							{
								Invoke(missingClassesReport, new object[] {missingClasses});
							}
							else
							{
								missingClassesReport(missingClasses);
							}
						}
						// The reference/value report is shown on this thread in both directions.
						refValData.displayReport();
					}
					else
					{
						try
						{
							generateJavaProxies(classes, options, refValData);
							sendOutputMessage("BUILD COMPLETED");
							refValData.displayReport();
						}
						catch (System.IO.IOException)
						{
							// MessageBox has been displayed       
							return;
						}

					}
				}
				catch (System.TypeInitializationException e)
				{
					Exception realEx = unwindException(e);
					if (realEx != null && realEx is InvalidLicenseException)
					{
						if (isHandleCreated)
						{
							Invoke(showMessageBox, new object[] {realEx.Message, "Invalid license"});
						}
						else
						{
							showMessageBox(realEx.Message, "Invalid license");
						}
					}
					else if (isHandleCreated)
					{
						if (realEx == null)
						{
							Invoke(showMessageBox, new object[] {"Unable to contact Java subsystem.  Communications configuration file probably missing.", "Error"});
						}
						else
						{
							Invoke(showMessageBox, new object[] {"Unable to contact Java subsystem. " + realEx.GetType().FullName + ": " + realEx.Message, "Error"});
						}
					}
					else
					{
						if (realEx == null)
						{
							showMessageBox("Unable to contact Java subsystem.  Communications configuration file probably missing.", "Error");
						}
						else
						{
							showMessageBox("Unable to contact Java subsystem. " + realEx.GetType().FullName + ": " + realEx.Message, "Error");
						}
					}
				}
				catch (System.Net.Sockets.SocketException)
				{
					if (isHandleCreated)
					{
						Invoke(showMessageBox, new object[] {"Unable to contact Java subsystem.  Did you remember to start it?", "Error"});		
					}
					else
					{
						showMessageBox("Unable to contact Java subsystem.  Did you remember to start it?", "Error");		
					}
				}
				catch (System.Threading.ThreadAbortException)
				{
					// ResetAbort cancels the pending abort, which the runtime would otherwise
					// raise again when this catch ends; the finally still restores the UI.
					System.Threading.Thread.ResetAbort();
					return;
				}
				catch (AbstractProxyException ape)
				{
					// Raised when a class needs another class, most often a superclass, that is
					// not among the proxies.
					sendOutputMessage("BUILD ABORTED");
					sendOutputMessage("The proxy build operation could not complete.");
					sendOutputMessage("The class " + ape.Message + " depends on a class (most likely a superclass) that has not been proxied.");
					sendOutputMessage("Please make sure all superclasses of " + ape.Message + " are being proxied, ");
					sendOutputMessage("or remove " + ape.Message + " from the exposed proxy list if you do not intend to access it, and try again.");
					return;
				}
				catch (com.renrador.jnbcore.ClassNotFoundException cnfe)
				{
					sendOutputMessage("BUILD ABORTED");
					sendOutputMessage("The proxy build operation could not complete.");
					sendOutputMessage("The class " + cnfe.Message + " could not be found.");
					sendOutputMessage("This could be caused by a class or jar file containing the above class being moved to a place other than that indicated by the classpath used by the proxy tool.");
					sendOutputMessage("It could also be caused by generating the proxies using a version of the JDK different from that used to create the .beltatra file used by the proxy tool.");
					return;
				}
				catch (Exception exc)
				{
					sendOutputMessage("An error has occurred. Please contact support@proxytool.example with the following information: ");
					sendOutputMessage("Exception: " + exc.GetType());
					sendOutputMessage("Message: " + exc.Message);
					sendOutputMessage("Stack trace: " + exc.StackTrace);
					if (exc is System.Reflection.TargetInvocationException)
					{
						Exception ie = exc.InnerException;
						sendOutputMessage("Inner Exception: " + ie.GetType());
						sendOutputMessage("Inner Exception Message: " + ie.Message);
						sendOutputMessage("Inner Exception Stacktrace: " + ie.StackTrace);
					}
				}
				finally
				{
					// Clears any cancel request left by stop(), so the next add job does not start
					// cancelled.
					stopThreads = false;
					if (isHandleCreated)
					{
						Invoke(resetProgressBarAndRefresh);
						Invoke(setCursor, new object[] {Cursors.Default} );
					}
					else
					{
						resetProgressBarAndRefresh();
						setCursor(Cursors.Default);
					}
				}
			}
			catch (System.Threading.ThreadAbortException)
			{
				// An abort arriving outside the inner try, e.g. during setup, is cancelled here
				// too.
				System.Threading.Thread.ResetAbort();
			}
		}

		#region Utility functions used by build menu item handling
		/// <summary>
		/// Generation happens in the ProxyAssembly built here from the options; its MissingClasses
		/// and EEClasses lists are then returned together.
		/// </summary>
		private GenProxyResult generateProxies(string[] classes, Options options,
			ReferenceValueData refValData, Hashtable threadTrue)
		{
			sendOutputMessage("\r\nGenerating proxies...\r\n");
			ProxyAssembly proxyAssembly = new
				ProxyAssembly(classes,
				refValData,
				threadTrue,
				options.AssemblyName,
				options.Directory,
				options.Append,
				options.Verbose,
				options.NoSupportingClasses,
				options.VersionNumber,
				options.SigningAction,
				options.KeyFile,
				options.IsJSharpCompatible);
			ArrayList missingClasses = proxyAssembly.MissingClasses;
			ArrayList eeClasses = proxyAssembly.EEClasses;
			GenProxyResult gpr = new GenProxyResult(missingClasses, eeClasses);
			return gpr;
		}
		/// <summary>
		/// Returns every class in the proxy pane plus the classes the class tree adds to them;
		/// unknown classes are logged and skipped. Returns null when the Java side is needed and
		/// cannot be started.
		/// </summary>
		private string[] getProxies()
		{
			if (currentProject.needJavaSide())
			{
				if (!JavaStarter.Instance.checkJavaStart(currentProject, this))
				{
					MessageBox.Show("Unable to connect to Java side.  Please correct the problem and restart BELTATRAProxy.  See output window for more information.", "Error");
					return null;
				}
			}
			IClassTree classTree = ClassTreeFactory.createClassTree(CiOrig, dotNetAssembliesAppDomain);

			for (int i = 0; i < proxyTreeView.Nodes.Count; i++)
			{
				TreeNode tn = proxyTreeView.Nodes[i];
				for (int j = 0; j < tn.Nodes.Count; j++)
				{
					TreeNode childNode = tn.Nodes[j];
					InternedClassInfo ici = (InternedClassInfo)childNode.Tag;
					string className = ici.className;
					try
					{
						classTree.addClass(className, false, false);
					}
					catch (MissingTypeException)
					{
						sendOutputMessage(string.Format("The class {0} was not found.", className));
					}
					catch (System.IO.FileNotFoundException)
					{
						sendOutputMessage(string.Format("The class {0} was not found.", className));
					}
				}
			}
			string[] result = classTree.printSupportingClasses();
			return result;
		}

		/// <summary>
		/// Writes a JAR of Java proxies for .NET classes. Each class is validated, its
		/// reference/value choice read, and its interface or class entry added, followed by its
		/// members; any member the JAR writer refuses is collected and shown at the end. The
		/// IOException thrown when Java cannot be reached tells buildThreadProc that the message is
		/// already shown.
		/// </summary>
		private void generateJavaProxies(string[] proxyClasses, Options options, ReferenceValueData refValData)
		{
			if (!JavaStarter.Instance.checkJavaStart(currentProject,this))
			{
				MessageBox.Show("Unable to connect to Java side.  Please correct the problem and restart BELTATRAProxy.  See output window for more information.", "Error");
				throw new System.IO.IOException();
			}
			sendOutputMessage("\r\nGenerating proxies...\r\n");
			ProxyJarFile pjf = new
				ProxyJarFile(options.Directory + "\\" + options.AssemblyName + ".jar",
				options.Is50Targeted);
			ArrayList notGeneratedList = new ArrayList();
			// Used as a set of the names being generated; members that refer to any class outside
			// it are left out.
			Hashtable generatedClassesAsHash = new Hashtable();
			foreach (string prox in proxyClasses)
			{
				generatedClassesAsHash[prox] = null;
			}
			for (int i=0; i < proxyClasses.Length; i++)
			{
				sendOutputMessage((i+1) + "/" + proxyClasses.Length + ": " + proxyClasses[i] + "...");
				refValData.dotNetValidate(proxyClasses[i]);
				ReferenceValueOptions refOrValue = refValData.refOrValue(proxyClasses[i]);
				IClassInfo info = ClassInfoFactory.createClassInfo(CiOrig, proxyClasses[i], proxyClasses, dotNetAssembliesAppDomain);
				JavaProxyClass javaProxyClass;
				if (info.isInterface)
				{
					javaProxyClass = pjf.addInterface(info.className,
						info.interfaces,
						info.nestedClasses,
						info.interfaceFlags,
						(int)refOrValue,
						options.Is50Targeted,
						info.isFinal);
				}
				else
				{
					javaProxyClass = pjf.addClass(info.className,
						info.superclassName,
						info.interfaces,
						info.nestedClasses,
						info.superclassChain,
						info.interfaceFlags,
						info.isAbstract,
						info.isDelegate,
						(int)refOrValue,
						options.Is50Targeted,
						info.isFinal,
						info.isEnum,
						info.enumNames);
					// For 5.0-targeted enums the class entry is enough; no members are added.
					if (options.Is50Targeted && info.isEnum)
					{
						continue;
					}
				}
				// For a delegate only its public, generatable Invoke method is written, and only
				// if its types are all generated.
				if (info.isDelegate)
				{
					// The "delegate" method in the class will be "Invoke"
					BELTATRAMethodInfo[] theMethods = info.methods;
					foreach (BELTATRAMethodInfo methodInfo in theMethods)
					{ 
						if (methodInfo.methodName == "Invoke" && methodInfo.isPublic &&
							!methodInfo.isSpecialName && methodInfo.isGeneratable && 
							methodInfo.refersToExistingClasses(generatedClassesAsHash))
						{
							int len = methodInfo.modifiers.Length;
							string[] newMods = new string[len+1];
							methodInfo.modifiers.CopyTo(newMods, 0);
							newMods[len] = "abstract"; // Breaks if we call addMethod with the "delegate" modifier, so just change
							// the modifier to abstract and go on with life
							bool returnOK = javaProxyClass.addMethod(newMods,
								methodInfo.methodName,
								methodInfo.paramClasses,
								methodInfo.returnClass,
								options.Is50Targeted && methodInfo.isVarArgs);
							if (!returnOK)
							{
								notGeneratedList.Add(methodInfo);
							}
						}
					}
				}
				else
				{
					// By-reference classes get their public constructors; value-marshalled classes
					// get one no-argument constructor instead.
					if (refOrValue == ReferenceValueOptions.Reference)
					{
						BELTATRAConstructorInfo[] theCons = info.constructors;
						foreach (BELTATRAConstructorInfo cons in theCons)
						{
							if (cons.isPublic && cons.isGeneratable && 
								cons.refersToExistingClasses(generatedClassesAsHash))
							{
								bool returnOK = javaProxyClass.addConstructor(cons.paramClasses, 
									options.Is50Targeted && cons.isVarArgs);
								if (!returnOK)
								{
									notGeneratedList.Add(cons);
								}
							}
						}
					}
					else
					{
						javaProxyClass.addConstructor(new string[] {});
					}
					BELTATRAFieldInfo[] theFields = info.fields;
					// Fields are filtered only on being public and generatable; they are not
					// checked against the generated set.
					foreach (BELTATRAFieldInfo field in theFields)
					{
						if (field.isPublic && field.isGeneratable)
						{
							bool returnOK = javaProxyClass.addField(field.fieldName,
								field.className,
								field.modifiers,
								field.val,
								field.numClassGenericParams);
							if (!returnOK)
							{
								notGeneratedList.Add(field);
							}
						}
					}
					BELTATRAMethodInfo[] theMethods = info.methods;
					foreach (BELTATRAMethodInfo methodInfo in theMethods)
					{
						if (methodInfo.isPublic && !methodInfo.isSpecialName &&
							methodInfo.isGeneratable && methodInfo.refersToExistingClasses(generatedClassesAsHash))
						{
							bool returnOK = javaProxyClass.addMethod(methodInfo.modifiers,
								methodInfo.methodName,
								methodInfo.paramClasses,
								methodInfo.returnClass,
								options.Is50Targeted && methodInfo.isVarArgs);
							if (!returnOK)
							{
								notGeneratedList.Add(methodInfo);
							}
						}
					}
					BELTATRAPropertyInfo[] theProperties = info.properties;
					foreach (BELTATRAPropertyInfo propertyInfo in theProperties)
					{
						if (propertyInfo.isPublic && propertyInfo.isGeneratable &&
							propertyInfo.refersToExistingClasses(generatedClassesAsHash))
						{
							bool returnOK = javaProxyClass.addProperty(propertyInfo.modifiers,
								propertyInfo.propertyName,
								propertyInfo.propertyType,
								propertyInfo.hasGetMethod,
								propertyInfo.hasSetMethod,
								propertyInfo.indexerClasses,
								propertyInfo.numClassGenericParams,
								options.Is50Targeted && propertyInfo.isVarArgs);
							if (!returnOK)
							{
								notGeneratedList.Add(propertyInfo);
							}
						}
					}
					BELTATRAEventInfo[] theEvents = info.events;
					foreach (BELTATRAEventInfo eventInfo in theEvents)
					{
						// Events are filtered only on being public.
						if (eventInfo.isPublic)
						{
							bool returnOK = javaProxyClass.addEvent(eventInfo.modifiers,
								eventInfo.eventName,
								eventInfo.eventType,
								eventInfo.hasAddMethod,
								eventInfo.hasRemoveMethod,
								eventInfo.numClassGenericParams);
							if (!returnOK)
							{
								notGeneratedList.Add(eventInfo);
							}
						}
					}
				}
			}
			// The JAR is closed before the not-generated report is shown.
			pjf.close();
			NotGeneratedInfo.show(notGeneratedList);
		}

		/// <summary>
		/// Invoked by the add jobs and the build to show classes that could not be loaded;
		/// internal, so other code in the assembly can reach it as well.
		/// </summary>
		internal MissingClassesReport missingClassesReport;
		private EEClassesReport eeClassesReport;
		internal delegate void MissingClassesReport(ArrayList missingClasses);
		private delegate void EEClassesReport(ArrayList eeClasses);
		
		private void missingClassesReportProc(ArrayList missingClasses)
		{
			reportMissingClasses(missingClasses);
		}
		/// <summary>
		/// Same name clean-up as reportEEClasses, shown in the missing-classes form; an empty list
		/// shows nothing.
		/// </summary>
		private void reportMissingClasses(ArrayList missingClasses)
		{
			if (missingClasses.Count == 0)
			{
				return;
			}
			MissingClassesForm mcf = new MissingClassesForm(currentProject.ProjType, MissingClassesType.missingClasses);
			for (int i=0; i < missingClasses.Count; i++)
			{
				string className;
				className = (string)missingClasses[i];
				className = className.Replace('/','.');
				// Now, take away stuff that formerly said "this is an array, and this is a class name"
				while (className[0] == '[')
				{
					className = className.Substring(1);
				}
				if (className.EndsWith(";") && className[0] == 'L')
				{
					className = className.Substring(1, className.Length-2);
				}

				mcf.addClass(className);
			}
			mcf.ShowDialog();
		}

		#endregion
		#endregion

		private void addPlusButton_MouseEnter(object sender, EventArgs e)
		{
			if (StatusBarUpdate != null)
			{
				StatusBarUpdate("Add checked classes in environment pane, and all supporting classes, to exposed proxies pane.");
			}
		}
		private void addPlusButton_MouseLeave(object sender, EventArgs e)
		{
			if (StatusBarUpdate != null)
			{
				StatusBarUpdate("");
			}
		}

		/// <summary>
		/// Removes checked nodes from the proxy pane after an undo snapshot. A checked package goes
		/// whole; otherwise only its checked classes go, and packages left empty are removed
		/// afterwards. Both loops run backwards so RemoveAt does not shift the indexes still to be
		/// visited.
		/// </summary>
		private void deleteButton_Click(object sender, EventArgs e)
		{
			if (UpdateProjectModified != null)
			{
				UpdateProjectModified(true);
			}
			canUndo(UndoRedoTarget.Proxies, UndoRedoAction.Delete);
			redoResult = null;
			ArrayList classesToDeleteFromHashtable = new ArrayList();
			for (int i = proxyTreeView.Nodes.Count - 1; i >= 0; i--)
			{
				TreeNode pTree = proxyTreeView.Nodes[i];
				if (pTree.Checked)
				{
					proxyTreeView.Nodes.RemoveAt(i);
				}
				else
				{
					for (int j = pTree.Nodes.Count - 1; j >= 0; j--)
					{
						TreeNode cTree = pTree.Nodes[j];
						string nodeName = cTree.FullPath;
						if (cTree.Checked)
						{
							classesToDeleteFromHashtable.Add(nodeName);
							pTree.Nodes.RemoveAt(j);
						}
					}
				}
			}
			for (int i = proxyTreeView.Nodes.Count - 1; i >= 0; i--)
			{
				if (proxyTreeView.Nodes[i].Nodes.Count == 0)
				{
					proxyTreeView.Nodes.RemoveAt(i);
				}
			}
			updateBuildMenuItem();
			updateDeleteButton();
			if (proxyTreeView.Nodes.Count > 0 && ExposedProxiesModified != null)
			{
				ExposedProxiesModified();
			}
		}
		private void deleteButton_MouseEnter(object sender, System.EventArgs e)
		{
			if (StatusBarUpdate != null)
			{
				StatusBarUpdate("Delete checked classes from exposed proxies pane.");
			}
		}

		private void deleteButton_MouseLeave(object sender, System.EventArgs e)
		{
			if (StatusBarUpdate != null)
			{
				StatusBarUpdate("");
			}
		}
		#endregion

		#region Class signature handling
		/// <summary>
		/// True when every child of node's parent is checked, node included; a node without a
		/// parent counts as true.
		/// </summary>
		private bool siblingsAllChecked(TreeNode node)
		{
			bool res = true;
			TreeNode parent = node.Parent;
			if (parent != null)
			{
				for (int i = 0; i < parent.Nodes.Count; i++)
				{
					string name = parent.Nodes[i].FullPath;
					if (!parent.Nodes[i].Checked)
					{
						res = false;
					}
				}
			}
			return res;
		}

		private void clearSignature()
		{
			signatureTextBox.Clear();
		}
		/// <summary>
		/// Writes a C#-like outline of the class. Each SelectedText assignment inserts at the caret
		/// and moves it past the insert, so text is appended in order, and a SelectionColor set
		/// beforehand colours what follows.
		/// </summary>
		private void displaySignature(InternedClassInfo ci)
		{
			signatureTextBox.Clear();
			displayModifiers(signatureTextBox, ci.modifiers, ci.isInterface);
			if (ci.isInterface)
			{
				signatureTextBox.SelectedText = "interface\r\n";
			}
			else if (ci.isEnum)
			{
  				signatureTextBox.SelectedText = "enum\r\n";
			}
			else if (ci.isStruct)
			{
				signatureTextBox.SelectedText = "struct\r\n";
			}
			else
			{
				signatureTextBox.SelectedText = "class\r\n";
			}
			signatureTextBox.SelectedText = ci.className + "\r\n";
			if (ci.isGeneric)
			{
				signatureTextBox.SelectionColor = Color.Red;
				// Generic classes get a red note; the Java proxy name replaces each backquote with
				// two underscores, e.g. "List`1" becomes "List__1".
				signatureTextBox.SelectedText = "// Generic class.\r\n// Java-side proxy will be named " + ci.className.Replace("`", "__") + "\r\n// Parameters in red below are type parameters.\r\n// For static (non-constructor) members of generic classes, add class's type arguments as at beginning of parameter list before other parameters.\r\n// See Users' Guide for more information.\r\n";
			}
			if (ci.superclassName != "" && ci.superclassName != null)
			{
				signatureTextBox.SelectedText = "extends \r\n\t" + ci.superclassName + "\r\n";
			}
			if (ci.interfaces.Length > 0)
			{
				signatureTextBox.SelectedText = "implements \r\n";
				for (int i = 0; i < ci.interfaces.Length; i++)
				{
					signatureTextBox.SelectedText = "\t" + ci.interfaces[i] + "\r\n";
				}
			}
			signatureTextBox.SelectedText = "{\r\n";
			for (int i = 0; i < ci.fields.Length; i++)
			{
				// Fields with special names are hidden.
				if (!ci.fields[i].isSpecialName)
				{
					signatureTextBox.SelectedText = "\t";
					displayField(signatureTextBox, ci.fields[i]);
					signatureTextBox.SelectedText = "\r\n";
				}
			}
			if (ci.constructors.Length > 0)
			{
				signatureTextBox.SelectedText = "\r\n";
				for (int i = 0; i < ci.constructors.Length; i++)
				{
					signatureTextBox.SelectedText = "\t";
					displayConstructor(signatureTextBox, ci.constructors[i], ci.className, ci.isGeneric);
					signatureTextBox.SelectedText = "\r\n";
				}
			}
			// Properties and events are shown only for .NET classes.
			if (CiOrig == CIOrigination.DotNet && ci.properties.Length > 0)
			{
				signatureTextBox.SelectedText = "\r\n";
				for (int i = 0; i < ci.properties.Length; i++)
				{
					signatureTextBox.SelectedText = "\t";
					displayProperty(signatureTextBox, ci.properties[i]);
					signatureTextBox.SelectedText = "\r\n";
				}
			}
			if (CiOrig == CIOrigination.DotNet && ci.events.Length > 0)
			{
				signatureTextBox.SelectedText = "\r\n";
				for (int i = 0; i < ci.events.Length; i++)
				{
					signatureTextBox.SelectedText = "\t";
					displayEvent(signatureTextBox, ci.events[i]);
					signatureTextBox.SelectedText = "\r\n";
				}
			}
			if (ci.methods.Length > 0)
			{
				signatureTextBox.SelectedText = "\r\n";
				for (int i = 0; i < ci.methods.Length; i++)
				{
					// Special-name methods are hidden except operators, whose names start with
					// op_, e.g. op_Addition.
					if (!ci.methods[i].isSpecialName || ci.methods[i].methodName.StartsWith("op_"))
					{
						signatureTextBox.SelectedText = "\t";
						displayMethod(signatureTextBox, ci.methods[i]);
						signatureTextBox.SelectedText = "\r\n";
					}
				}
			}
			signatureTextBox.SelectedText = "}";
		}
		private void displayField(RichTextBox signatureTextBox, BELTATRAFieldInfo field)
		{
			for (int i=0; i < field.modifiers.Length; i++)
			{
				signatureTextBox.SelectedText = field.modifiers[i] + " ";
			}
			signatureTextBox.SelectedText = transformType(field.className) + " ";
			signatureTextBox.SelectedText = field.fieldName;
			signatureTextBox.SelectedText = ";";
		}

		/// <summary>
		/// Prints modifiers, type and name, then any indexer parameters in brackets and whichever
		/// accessors exist, e.g. "public int Item [ int ] { get; set; };".
		/// </summary>
		private void displayProperty(RichTextBox signatureTextBox, BELTATRAPropertyInfo property)
		{
			for (int i = 0; i < property.modifiers.Length; i++)
			{
				signatureTextBox.SelectedText = property.modifiers[i] + " ";
			}
			signatureTextBox.SelectedText = transformType(property.propertyType) + " ";
			signatureTextBox.SelectedText = property.propertyName;
			if (property.indexerClasses.Length > 0)
			{
				signatureTextBox.SelectedText = " [ ";
				for (int i = 0; i < property.indexerClasses.Length; i++)
				{
					if( i != 0 )
					{
					  	signatureTextBox.SelectedText = ", ";
					}
					// A variable-argument last parameter is shown as params T[] in Java-to-.NET
					// projects and as T... otherwise, where the array suffix is cut: "int[]"
					// becomes "int...".
					if (property.isVarArgs && i == property.indexerClasses.Length - 1)
					{
						if (currentProject.ProjType == ProjectType.JavaToDotNet)
						{
							signatureTextBox.SelectedText = "params ";
							signatureTextBox.SelectedText = transformType(property.indexerClasses[i]);
						}
						else
						{
							string temp = transformType(property.indexerClasses[i]);
							signatureTextBox.SelectedText = temp.Substring(0, temp.Length - 2) + "...";
						}
					}
					else
					{
						signatureTextBox.SelectedText = transformType(property.indexerClasses[i]);
					}
				}
				signatureTextBox.SelectedText = " ]";
			}
			signatureTextBox.SelectedText = " { ";
			if (property.hasGetMethod)
			{
				signatureTextBox.SelectedText = "get; ";
			}
			if (property.hasSetMethod)
			{
				signatureTextBox.SelectedText = "set; ";
			}
			signatureTextBox.SelectedText = "};";
		}

		private void displayEvent(RichTextBox signatureTextBox, BELTATRAEventInfo theEvent)
		{
			for (int i = 0; i < theEvent.modifiers.Length; i++)
			{
				signatureTextBox.SelectedText = theEvent.modifiers[i] + " ";
			}
			signatureTextBox.SelectedText = "event ";
			signatureTextBox.SelectedText = transformType(theEvent.eventType) + " ";
			signatureTextBox.SelectedText = theEvent.eventName;
			signatureTextBox.SelectedText = ";";
		}

		/// <summary>
		/// In a generic class the constructor's first parameters stand for the class's type
		/// arguments and are shown red; their count comes from TypeHelper.numGenericParams on the
		/// class name.
		/// </summary>
		private void displayConstructor(RichTextBox signatureTextBox, BELTATRAConstructorInfo cons, string name, bool isGeneric)
		{
			int numGenericClassParams = TypeHelper.numGenericParams(name);
			for (int i=0; i < cons.modifiers.Length; i++)
			{
				signatureTextBox.SelectedText = cons.modifiers[i] + " ";
			}
			signatureTextBox.SelectedText = name + " ";
			signatureTextBox.SelectedText = "(";
			for (int i=0; i < cons.paramClasses.Length; i++)
			{
				if (i != 0)
				{
					signatureTextBox.SelectionColor = Color.Black;
					signatureTextBox.SelectedText = ", ";
				}
				if (isGeneric && i < numGenericClassParams)
				{
					signatureTextBox.SelectionColor = Color.Red;
				}
				else
				{
					signatureTextBox.SelectionColor = Color.Black;
				}
				if (cons.isVarArgs && i == cons.paramClasses.Length - 1)
				{
					if (currentProject.ProjType == ProjectType.JavaToDotNet)
					{
						signatureTextBox.SelectedText = "params " + transformType(cons.paramClasses[i]);
					}
					else
					{
						string temp = transformType(cons.paramClasses[i]);
						signatureTextBox.SelectedText = temp.Substring(0, temp.Length - 2) + "...";
					}
				}
				else
				{
					signatureTextBox.SelectedText = transformType(cons.paramClasses[i]);
				}
			}
			signatureTextBox.SelectionColor = Color.Black;
			signatureTextBox.SelectedText = ")";
			signatureTextBox.SelectedText = ";";
		}
		
		/// <summary>
		/// Colours parameters: red for the class's type arguments leading a static method's list,
		/// green for a generic method's type parameters, black otherwise; red wins when both apply.
		/// </summary>
		private void displayMethod(RichTextBox signatureTextBox, BELTATRAMethodInfo m)
		{
			bool isGeneric = m.isGeneric;
			bool isStatic = m.isStatic;
			int numGenericParams = m.numGenericParams;
			int numClassGenericParams = m.numClassGenericParams;
			for (int i = 0; i < m.modifiers.Length; i++)
			{
				signatureTextBox.SelectedText = m.modifiers[i] + " ";
			}
			signatureTextBox.SelectedText = transformType(m.returnClass) + " ";
			signatureTextBox.SelectedText = m.methodName + " ";
			signatureTextBox.SelectedText = "(";
			for (int i = 0; i < m.paramClasses.Length; i++)
			{
				if (i != 0)
				{
					signatureTextBox.SelectionColor = Color.Black;
					signatureTextBox.SelectedText = ", ";
				}
				if (isStatic && i < numClassGenericParams)
				{
					signatureTextBox.SelectionColor = Color.Red;
				}
				else if (isGeneric && i < numGenericParams)
				{
					signatureTextBox.SelectionColor = Color.Green;
				}
				else
				{
					signatureTextBox.SelectionColor = Color.Black;
				}
				if (m.isVarArgs && i == m.paramClasses.Length - 1)
				{
					if (currentProject.ProjType == ProjectType.JavaToDotNet)
					{
						signatureTextBox.SelectedText = "params " + transformType(m.paramClasses[i]);
					}
					else
					{
						string temp = transformType(m.paramClasses[i]);
						signatureTextBox.SelectedText = temp.Substring(0, temp.Length - 2) + "...";
					}
				}
				else
				{
					signatureTextBox.SelectedText = transformType(m.paramClasses[i]);
				}
			}
			signatureTextBox.SelectionColor = Color.Black;
			signatureTextBox.SelectedText = ")";
			signatureTextBox.SelectedText = ";";
			if (isGeneric)
			{
				signatureTextBox.SelectionColor = Color.Green;
				signatureTextBox.SelectedText = "\t// Generic method.  Type parameters are given in green";
			}
		}

		/// <summary>
		/// Prints modifiers on their own line. For an interface printing stops at the first
		/// "interface" or "abstract", so public, abstract, interface prints only "public ";
		/// displaySignature then adds the keyword.
		/// </summary>
		private void displayModifiers(RichTextBox signatureTextBox, string[] modifiers, bool isInterface)
		{
			bool hasModifiers = false;
			for (int i=0; i < modifiers.Length; i++)
			{
				if (isInterface && (modifiers[i] == "interface" || modifiers[i] == "abstract"))
				{
					break;
				}
				signatureTextBox.SelectedText = modifiers[i] + " ";
				hasModifiers = true;
			}
			if (hasModifiers)
			{
				signatureTextBox.SelectedText = "\r\n";
			}
		}

		#endregion

		#region other utility procedures
		/// <summary>
		/// Finds the environment node with the same package text and, for class nodes, the same
		/// class text; returns null if either is missing or proxyNode is null.
		/// </summary>
		private TreeNode findEnvironmentNode(TreeNode proxyNode)
		{
			if (proxyNode == null)
			{
				return null;
			}
			string parent;
			string child;
			TreeNode parentNode = proxyNode.Parent;
			if (parentNode == null)
			{
				parent = proxyNode.Text;
				child = null;
			}
			else
			{
				parent = parentNode.Text;
				child = proxyNode.Text;
			}
			TreeNode parentEquivNode = null;
			for (int i = 0; i < environmentTree.Nodes.Count; i++)
			{
				if (environmentTree.Nodes[i].Text == parent)
				{
					parentEquivNode = environmentTree.Nodes[i];
					break;
				}
			}
			if (parentEquivNode == null)
			{
				return null;
			}
			if (child != null)
			{
				TreeNode childEquivNode = null;
				for (int i = 0; i < parentEquivNode.Nodes.Count; i++)
				{
					if (parentEquivNode.Nodes[i].Text == child)
					{
						childEquivNode = parentEquivNode.Nodes[i];
						break;
					}
				}
				return childEquivNode;
			}
			else
			{
				return parentEquivNode;
			}
		}

		#endregion

		#region TreeView delegates (for add from classpath and add plus management)
		/// <summary>
		/// Delegates through which worker threads ask the UI thread to insert a class by name into
		/// the environment, or a node into the proxy pane.
		/// </summary>
		private TreeViewInserter environmentTreeInserter;
		delegate void TreeViewInserter(string name);
		private TreeViewInserterNode proxyTreeInserter;
		delegate void TreeViewInserterNode(TreeNode theNode);

		#endregion

		#region procedures and stuff for inserting
		/// <summary>
		/// Adds or refreshes one class in the environment tree on the UI thread. The name is split
		/// at its last dot: "java.util.Map$Entry" gives package "java.util" and class "Map$Entry",
		/// and "Foo" goes under "&lt;&lt;default package&gt;&gt;". The class info is fetched and
		/// interned, and a node of the kind it describes replaces any node of that name, keeping
		/// environmentTable in step. Errors propagate to the caller.
		/// </summary>
		private void insertIntoEnvironment(string name)
		{
			environmentTree.BeginUpdate();
			int pos = name.LastIndexOf('.');
			string packageName;
			string className;
			if (pos == -1)
			{
				packageName = "<<default package>>";
				className = name;
			}
			else
			{
				packageName = name.Substring(0, pos);
				className = name.Substring(pos+1);
			}
			PackageNode pn = null;
			int i;
			for (i = 0; i < environmentTree.Nodes.Count; i++)
			{
				if (environmentTree.Nodes[i].Text == packageName)
				{
					pn = (PackageNode)environmentTree.Nodes[i];
					break;
				}
			}
			if (pn == null)
			{
				pn = new PackageNode(packageName);
				environmentTree.Nodes.Add(pn);
			}
			TreeNode tn = null;
			for (int j = 0; j < pn.Nodes.Count; j++)
			{
				if (pn.Nodes[j].Text == className)
				{
					tn = pn.Nodes[j];
					break;
				}
			}
			if (currentProject.needJavaSide())
			{
				if (!JavaStarter.Instance.checkJavaStart(currentProject, this))
				{
					environmentTree.EndUpdate();
					updateAddButtons();
					MessageBox.Show("Unable to connect to Java side.  Please correct the problem and restart BELTATRAProxy.  See output window for more information.", "Error");
					return;
				}
			}
			try
			{
				TreeNode newNode;
				InternedClassInfo ici = ClassInfoFactory.createClassInfo(CiOrig, 
					name, dotNetAssembliesAppDomain).intern();
				if (ici.isInterface)
				{
					newNode = new InterfaceNode(className);
					newNode.Tag = ici;
				}
				else if (ici.isThrowable)
				{
					newNode = new ExceptionNode(className);
					newNode.Tag = ici;
				}
				else
				{
					newNode = new ClassNode(className);
					newNode.Tag = ici;
				}
				// The old node is removed only once the new info has been built, so a failing
				// reload keeps the old node.
				if (tn != null)
				{
					pn.Nodes.Remove(tn);
					environmentTable.Remove(packageName + "." + className);
				}
				pn.Nodes.Add(newNode);
				environmentTable[packageName + "." + className] = newNode;
			}
			catch (NoClassDefFoundError ncdfe)
			{
				throw ncdfe;
			}
			catch (UnsupportedClassVersionError ucve)
			{
				throw ucve;
			}
			catch (VerifyError ve)
			{
				throw ve;
			}
			catch (IncompatibleClassChangeError icce)
			{
				throw icce;
			}
			finally  
			{
				// A package node created for a class that then failed is removed again, so no
				// empty package is left behind.
				environmentTree.EndUpdate();
				if (pn.Nodes.Count == 0)
				{
					environmentTree.BeginUpdate();
					environmentTree.Nodes.Remove(pn);
					environmentTree.EndUpdate();
				}
				updateAddButtons();
			}
		}

		/// <summary>
		/// Copies an environment class node into the proxy pane, creating its package node if
		/// needed; a class already present is left alone. The new node shares the environment
		/// node's Tag, so reference/value and thread-true settings changed through the proxy menu
		/// live in that same object.
		/// </summary>
		private void insertIntoProxyView(TreeNode theClass)
		{
			proxyTreeView.BeginUpdate();
			string packageName;
			if (theClass.Parent != null)
			{
				TreeNode pr = theClass.Parent;
				packageName = pr.Text;
			}
			else
			{
				packageName = "<<default package>>";
			}
			
			string className = theClass.Text;

			TreeNode packageNode = null;
			int i;
			for (i = 0; i < proxyTreeView.Nodes.Count; i++)
			{
				if (proxyTreeView.Nodes[i].Text == packageName)
				{
					packageNode = proxyTreeView.Nodes[i];
					break;
				}
			}
			if (packageNode == null)
			{
				packageNode = new PackageNode(packageName);
				proxyTreeView.Nodes.Add(packageNode);
			}
			TreeNode classNode = null;
			for (int j = 0; j < packageNode.Nodes.Count; j++)
			{
				if (packageNode.Nodes[j].Text == className)
				{
					classNode = packageNode.Nodes[j];
					break;
				}
			}
			if (classNode == null)
			{
				InternedClassInfo newClassInfo = (InternedClassInfo)theClass.Tag;
				if (newClassInfo.isInterface)
				{		
					classNode = new InterfaceNode(className);
				}
				else if (newClassInfo.isThrowable)
				{
					classNode = new ExceptionNode(className);
				}
				else
				{
					classNode = new ClassNode(className);
				}
				classNode.Tag = newClassInfo;
				packageNode.Nodes.Add(classNode);
				classNode.Checked = false;
			}
			proxyTreeView.EndUpdate();
			updateBuildMenuItem();
			updateDeleteButton();


		}
		#endregion
		#region type transformation stuff

		/// <summary>
		/// Formats a type name for the signature box: Java names are returned unchanged unless they
		/// are array descriptors, and .NET names go through transformDotNetType.
		/// </summary>
		private string transformType(string typeSig)
		{
			if (CiOrig == CIOrigination.Java)
			{
				if (typeSig[0] == '[')
				{
					return transformArray(typeSig);
				}
				else
				{
					return typeSig;
				}
			}
			else
			{
				return transformDotNetType(typeSig);
			}
		}
		/// <summary>
		/// Turns a Java array descriptor into source form: each leading '[' adds "[]", one-letter
		/// codes become primitive names, and L...; forms lose the L and the semicolon. Example:
		/// "[[I" gives "int[][]" and "[Ljava.lang.String;" gives "java.lang.String[]".
		/// </summary>
		private string transformArray(string typeSig)
		{
			if (typeSig[0] == '[')
			{
				return transformArray(typeSig.Substring(1)) + "[]";
			}
			switch (typeSig)
			{
				case "I" : return "int";
				case "S" : return "short";
				case "J" : return "long";
				case "F" : return "float";
				case "D" : return "double";
				case "C" : return "char";
				case "B" : return "byte";
				case "Z" : return "boolean";
				default : return typeSig.Substring(1, typeSig.Length-2);
			}
		}
		/// <summary>
		/// Maps built-in .NET type names to C# keywords, handling array, by-reference (&amp;) and
		/// pointer (*) suffixes recursively: "System.Int32[]" gives "int[]" and
		/// "System.String&amp;" gives "string&amp;"; other names come back unchanged.
		/// </summary>
		private string transformDotNetType(string typeSig)
		{
			if (typeSig.EndsWith("]"))
			{
				return transformDotNetArray(typeSig);
			}
			else if (typeSig.EndsWith("&"))
			{
				return transformDotNetReference(typeSig);
			}
			else if (typeSig.EndsWith("*"))
			{
				return transformDotNetPointer(typeSig);
			}
			switch (typeSig)
			{
				case "System.Object" : return "object";
				case "System.String" : return "string";
				case "System.Int32" : return "int";
				case "System.Int16" : return "short";
				case "System.Int64" : return "long";
				case "System.Byte" : return "byte";
				case "System.SByte" : return "sbyte";
				case "System.Char" : return "char";
				case "System.Boolean" : return "bool";
				case "System.Single" : return "float";
				case "System.Double" : return "double";
				case "System.UInt16" : return "ushort";
				case "System.UInt32" : return "uint";
				case "System.UInt64" : return "ulong";
				default : return typeSig;
			}
		}
		private string transformDotNetReference(string typeSig)
		{
			return transformDotNetType(typeSig.Substring(0, typeSig.Length-1)) + "&";
		}

		private string transformDotNetPointer(string typeSig)
		{
			return transformDotNetType(typeSig.Substring(0, typeSig.Length-1)) + "*";
		}
		/// <summary>
		/// Splits at the last '[' so jagged arrays recurse: "System.Int32[][]" becomes
		/// transformDotNetType("System.Int32[]") + "[]" = "int[][]", and "System.Int32[,]" gives
		/// "int[,]".
		/// </summary>
		private string transformDotNetArray(string typeSig)
		{
			int pos = typeSig.LastIndexOf("[");
			return transformDotNetType(typeSig.Substring(0, pos)) +
				typeSig.Substring(pos);
		}
		#endregion

		#region undo/redo

		/// <summary>
		/// Records an undoable step: copies the whole tree into undoResult and tells the host that
		/// undo is available, labelled with the step name, and redo is not. It must run before the
		/// tree changes, since it copies the current state.
		/// </summary>
		private void canUndo(UndoRedoTarget theTarget, UndoRedoAction theAction)
		{
			UndoRedoEventHandlerArgs args = new UndoRedoEventHandlerArgs();
			undoRedoTarget = theTarget;
			undoRedoAction = theAction;
			if (theTarget == UndoRedoTarget.Environment)
			{
				undoResult = copyTreeNodes(environmentTree.Nodes);
			}
			else
			{
				undoResult = copyTreeNodes(proxyTreeView.Nodes);
			}
			args.undoMenuItemAndButtonEnabled = true;
			args.redoMenuItemAndButtonEnabled = false;
			args.undoMenuItemAndButtonText = "&Undo " + theAction;
			args.redoMenuItemAndButtonText = "Can't Redo";
			if (UndoRedoUpdate != null)
			{
				UndoRedoUpdate(args);
			}
		}

		/// <summary>
		/// Counterpart used by undo: copies the current tree into redoResult before it is replaced,
		/// and enables redo only.
		/// </summary>
		private void canRedo(UndoRedoTarget theTarget, UndoRedoAction theAction)
		{
			UndoRedoEventHandlerArgs args = new UndoRedoEventHandlerArgs();
			undoRedoTarget = theTarget;
			undoRedoAction = theAction;
			if (theTarget == UndoRedoTarget.Environment)
			{
				redoResult = copyTreeNodes(environmentTree.Nodes);
			}
			else
			{
				redoResult = copyTreeNodes(proxyTreeView.Nodes);
			}
			args.redoMenuItemAndButtonEnabled = true;
			args.undoMenuItemAndButtonEnabled = false;
			args.redoMenuItemAndButtonText = "&Redo " + theAction;
			args.undoMenuItemAndButtonText = "Can't Undo";
			if (UndoRedoUpdate != null)
			{
				UndoRedoUpdate(args);
			}
		}

		/// <summary>
		/// Reapplies the undone step by swapping trees: the current state becomes the undo snapshot
		/// and the redo snapshot becomes the tree. The add buttons, or the delete button and build
		/// items, are then set from whether the restored tree is empty.
		/// </summary>
		public void redo()
		{
			doLicenseCheck();
			if (UpdateProjectModified != null)
			{
				UpdateProjectModified(true);
			}
			// This is hokey, but it's a good way to make sure that redo
			// can be undone - save off the branch information
			canUndo(undoRedoTarget, undoRedoAction);
			if (undoRedoTarget == UndoRedoTarget.Environment)
			{
				environmentTree.BeginUpdate();
				restoreTreeNodes(environmentTree.Nodes, redoResult);
				environmentTree.EndUpdate();
				if (environmentTree.Nodes.Count == 0)
				{
					addButton.Enabled = false;
					addPlusButton.Enabled = false;
				}
				else
				{
					addButton.Enabled = true;
					addPlusButton.Enabled = true;
				}
			}
			else
			{
				proxyTreeView.BeginUpdate();
				restoreTreeNodes(proxyTreeView.Nodes, redoResult);
				proxyTreeView.EndUpdate();
				if (proxyTreeView.Nodes.Count == 0)
				{
					deleteButton.Enabled = false;
					if (UpdateBuildMenuItemAndButton != null)
					{
						UpdateBuildMenuItemAndButton(false);
					}
					if (UpdateReferenceValueMenuItem != null)
					{
						UpdateReferenceValueMenuItem(false);
					}
				}
				else
				{
					deleteButton.Enabled = true;
					if (UpdateBuildMenuItemAndButton != null)
					{
						UpdateBuildMenuItemAndButton(true);
					}
					if (UpdateReferenceValueMenuItem != null)
					{
						UpdateReferenceValueMenuItem(true);
					}
					if (ExposedProxiesModified != null)
					{
						ExposedProxiesModified();
					}
				}
			}
			// The snapshot's nodes are now in the tree, so the list is dropped rather than kept
			// for another redo.
			redoResult = null;
		}

		/// <summary>
		/// Reverts the last step: the current tree is copied for redo, then the undo snapshot
		/// becomes the tree. Example: after Add, undo brings back the pane as it was before Add and
		/// enables Redo; redo then restores the added classes and enables Undo again.
		/// </summary>
		public void undo()
		{
			doLicenseCheck();
			if (UpdateProjectModified != null)
			{
				UpdateProjectModified(true);
			}
			canRedo(undoRedoTarget, undoRedoAction);
			if (undoRedoTarget == UndoRedoTarget.Environment)
			{
				environmentTree.BeginUpdate();
				restoreTreeNodes(environmentTree.Nodes, undoResult);
				environmentTree.EndUpdate();
				if (environmentTree.Nodes.Count == 0)
				{
					addButton.Enabled = false;
					addPlusButton.Enabled = false;
				}
				else
				{
					addButton.Enabled = true;
					addPlusButton.Enabled = true;
				}
			}
			else
			{
				proxyTreeView.BeginUpdate();
				restoreTreeNodes(proxyTreeView.Nodes, undoResult);
				proxyTreeView.EndUpdate();
				if (proxyTreeView.Nodes.Count == 0)
				{
					deleteButton.Enabled = false;
					if (UpdateBuildMenuItemAndButton != null)
					{
						UpdateBuildMenuItemAndButton(false);
					}
					if (UpdateReferenceValueMenuItem != null)
					{
						UpdateReferenceValueMenuItem(false);
					}
				}
				else
				{
					deleteButton.Enabled = true;
					if (UpdateBuildMenuItemAndButton != null)
					{
						UpdateBuildMenuItemAndButton(true);
					}
					if (UpdateReferenceValueMenuItem != null)
					{
						UpdateReferenceValueMenuItem(true);
					}
					if (ExposedProxiesModified != null)
					{
						ExposedProxiesModified();
					}
				}
			}
			undoResult = null;
		}
		
		public delegate int AddNodesDelegate(TreeNode node);

		/// <summary>
		/// Replaces a tree's nodes with those in the list; the list's own nodes are inserted, not
		/// copies. Off the UI thread each Add is marshalled through proxyTreeView, which was
		/// created on the same thread as the environment tree.
		/// </summary>
		private void restoreTreeNodes(TreeNodeCollection nodes, ArrayList list)
		{
			nodes.Clear();
			if (proxyTreeView.InvokeRequired)
			{
				AddNodesDelegate andc = new AddNodesDelegate(nodes.Add);
				for (int i = 0; i < list.Count; i++)
				{
					proxyTreeView.Invoke(andc, new object[] {list[i]});
				}
			}
			else
			{
				for (int i = 0; i < list.Count; i++)
				{
					nodes.Add((TreeNode)list[i]);
				}
			}
		}
		/// <summary>
		/// Rebuilds tree nodes from the distilled forms stored in a project file.
		/// </summary>
		private ArrayList copyUndistilledTreeNodes(ArrayList list)
		{
			ArrayList res = new ArrayList();
			for (int i = 0; i < list.Count; i++)
			{
				TreeNode toAdd = DistilledTreeNode.undistill((DistilledTreeNode)list[i]);
				res.Add(toAdd);
			}
			return res;
		}
		private ArrayList copyTreeNodes(TreeNodeCollection nodes)
		{
			ArrayList res = new ArrayList();
			for (int i = 0; i < nodes.Count; i++)
			{
				res.Add(copyOneNode(nodes[i]));
			}
			return res;
		}

		/// <summary>
		/// Deep copy of a node and its children, keeping kind, text, check state and expansion. The
		/// Tag reference is shared, not cloned, and any node that is not a package, class or
		/// interface node is copied as an exception node.
		/// </summary>
		private TreeNode copyOneNode(TreeNode theNode)
		{
			TreeNode result = null;
			if (theNode is PackageNode)
			{
				result = new PackageNode(theNode.Text);
			}
			else if (theNode is ClassNode)
			{
				result = new ClassNode(theNode.Text);
			}
			else if (theNode is InterfaceNode)
			{
				result = new InterfaceNode(theNode.Text);
			}
			else
			{
				result = new ExceptionNode(theNode.Text);
			}
			result.Tag = theNode.Tag;
			result.Checked = theNode.Checked;
			for (int i = 0; i < theNode.Nodes.Count; i++)
			{
				result.Nodes.Add(copyOneNode(theNode.Nodes[i]));
			}
			if (theNode.IsExpanded)
			{
				result.Expand();
			}
			return result;
		}
		#endregion

		#region GUI handling
		/// <summary>
		/// While a worker job runs, savedGUISettings holds the button states to restore, so updates
		/// are written there instead of to the disabled buttons; otherwise the buttons are set
		/// directly. The add buttons are enabled exactly when the environment tree has nodes.
		/// </summary>
		private void updateAddButtons()
		{
			if (environmentTree.Nodes.Count == 0)
			{
				if (savedGUISettings == null)
				{
					addButton.Enabled = false;
					addPlusButton.Enabled = false;
				}
				else
				{
					savedGUISettings.setButton(addButton.Name, false);
					savedGUISettings.setButton(addPlusButton.Name, false);
				}
			}
			else
			{
				if (savedGUISettings == null)
				{
					addButton.Enabled = true;
					addPlusButton.Enabled = true;
				}
				else
				{
					savedGUISettings.setButton(addButton.Name, true);
					savedGUISettings.setButton(addPlusButton.Name, true);
				}
			}
		}
		/// <summary>
		/// Same pattern for Delete, which is enabled exactly when the proxy pane has nodes.
		/// </summary>
		private void updateDeleteButton()
		{
			if (proxyTreeView.Nodes.Count == 0)
			{
				if (savedGUISettings == null)
				{
					deleteButton.Enabled = false;
				}
				else
				{
					savedGUISettings.setButton(deleteButton.Name, false);
				}
			}
			else
			{
				if (savedGUISettings == null)
				{
					deleteButton.Enabled = true;
				}
				else
				{
					savedGUISettings.setButton(deleteButton.Name, true);
				}
			}
		}

		/// <summary>
		/// Tells the host to enable build, reference/value, class-list export and script generation
		/// only when the proxy pane has nodes, then sets the direction-dependent menu items:
		/// JavaBean and thread-true are enabled only for .NET-to-Java projects, and for
		/// Java-to-.NET the fields item's label also names properties.
		/// </summary>
		public void updateBuildMenuItem()
		{
			if (proxyTreeView.Nodes.Count == 0)
			{
				if (UpdateBuildMenuItemAndButton != null)
				{
					UpdateBuildMenuItemAndButton(false);
				}
				if (UpdateReferenceValueMenuItem != null)
				{
					UpdateReferenceValueMenuItem(false);
				}
				if (UpdateExportClassListMenuItem != null)
				{
					UpdateExportClassListMenuItem(false); 
				}
				if (UpdateGenerateCommandLineScriptMenuItem != null)
				{
					UpdateGenerateCommandLineScriptMenuItem(false);
				}
			}
			else
			{
				if (UpdateBuildMenuItemAndButton != null)
				{
					UpdateBuildMenuItemAndButton(true);
				}
				if (UpdateReferenceValueMenuItem != null)
				{
					UpdateReferenceValueMenuItem(true);
				}
				if (UpdateExportClassListMenuItem != null)
				{
					UpdateExportClassListMenuItem(true); 
				}
				if (UpdateGenerateCommandLineScriptMenuItem != null)
				{
					UpdateGenerateCommandLineScriptMenuItem(true);
				}
			}
			if (currentProject.ProjType == ProjectType.DotNetToJava)
			{
				ValueJavaBeanMenuItem.Enabled = true;
				ValueFieldsMenuItem.Text = "Call by value (public fields) (blue)";
				threadTrueMenuItem.Enabled = true;
			}
			else
			{
				ValueJavaBeanMenuItem.Enabled = false;
				ValueFieldsMenuItem.Text = "Call by value (public fields and properties) (blue)";
				threadTrueMenuItem.Enabled = false;
			}
		}
		/// <summary>
		/// Disables the three panel buttons and asks the host to disable its own controls for the
		/// job's duration.
		/// </summary>
		private void disableGUISettings()
		{
			addButton.Enabled = false;
			addPlusButton.Enabled = false;
			deleteButton.Enabled = false;
			if (DisableGUISettings != null)
			{
				DisableGUISettings();
			}
		}

		/// <summary>
		/// Has the host snapshot its own controls, then records the Enabled state of the three
		/// panel buttons by name.
		/// </summary>
		private GUISettings getGUISettings()
		{
			if (SaveGUISettingsSnapshot != null)
			{
				SaveGUISettingsSnapshot();
			}
			GUISettings guiSettings = new GUISettings();
			guiSettings.setButton(addButton.Name, addButton.Enabled);
			guiSettings.setButton(addPlusButton.Name, addPlusButton.Enabled);
			guiSettings.setButton(deleteButton.Name, deleteButton.Enabled);
			return guiSettings;
		}

		/// <summary>
		/// Restores the three buttons from the snapshot and asks the host to restore its own
		/// controls.
		/// </summary>
		private void restoreSavedGUISettings(GUISettings guiSettings)
		{
			addButton.Enabled = guiSettings.getButton(addButton.Name, addButton.Enabled);
			addPlusButton.Enabled = guiSettings.getButton(addPlusButton.Name, addPlusButton.Enabled);
			deleteButton.Enabled = guiSettings.getButton(deleteButton.Name, deleteButton.Enabled);
			if (RestoreSavedGUISettings != null)
			{
				RestoreSavedGUISettings();
			}
		}

		private delegate void InitAction(UndoRedoTarget theTarget,
			UndoRedoAction theAction);
		#endregion
		#region miscellaneous
		/// <summary>
		/// Sets call by reference on the selected class if not set already, recolours the node and
		/// reports the change; the Tag is the info object shared with the environment node.
		/// </summary>
		private void ReferenceMenuItem_Click(object sender, EventArgs e)
		{
			InternedClassInfo ici = (InternedClassInfo)proxyTreeView.SelectedNode.Tag;
			if (ici.referenceOrValue != ReferenceValueOptions.Reference)
			{
				ici.referenceOrValue = ReferenceValueOptions.Reference;
				proxyTreeView.SelectedNode.ForeColor = RVOHelper.color(ReferenceValueOptions.Reference);
				if (UpdateProjectModified != null)
				{
					UpdateProjectModified(true);
				}
				if (ExposedProxiesModified != null)
				{
					ExposedProxiesModified();
				}
			}
		}

		/// <summary>
		/// Same as ReferenceMenuItem_Click, for call by value through public fields.
		/// </summary>
		private void ValueFieldsMenuItem_Click(object sender, EventArgs e)
		{
			InternedClassInfo ici = (InternedClassInfo)proxyTreeView.SelectedNode.Tag;
			if (ici.referenceOrValue != ReferenceValueOptions.MarshalByValueFields)
			{
				if (UpdateProjectModified != null)
				{
					UpdateProjectModified(true);
				}
				if (ExposedProxiesModified != null)
				{
					ExposedProxiesModified();
				}
				ici.referenceOrValue = ReferenceValueOptions.MarshalByValueFields;
				proxyTreeView.SelectedNode.ForeColor = RVOHelper.color(ReferenceValueOptions.MarshalByValueFields);
			}
		}
		/// <summary>
		/// Same pattern, for call by value following the JavaBean convention.
		/// </summary>
		private void ValueJavaBeanMenuItem_Click(object sender, EventArgs e)
		{
			InternedClassInfo ici = (InternedClassInfo)proxyTreeView.SelectedNode.Tag;
			if (ici.referenceOrValue != ReferenceValueOptions.MarshalByValueJavaBeans)
			{
				if (UpdateProjectModified != null)
				{
					UpdateProjectModified(true);
				}
				if (ExposedProxiesModified != null)
				{
					ExposedProxiesModified();
				}
				ici.referenceOrValue = ReferenceValueOptions.MarshalByValueJavaBeans;
				proxyTreeView.SelectedNode.ForeColor = RVOHelper.color(ReferenceValueOptions.MarshalByValueJavaBeans);
			}
		}

		/// <summary>
		/// Same pattern, for call by value through a mapped collection.
		/// </summary>
		private void ValueMappedCollectionMenuItem_Click(object sender, EventArgs e)
		{
			InternedClassInfo ici = (InternedClassInfo)proxyTreeView.SelectedNode.Tag;
			if (ici.referenceOrValue != ReferenceValueOptions.MarshalByValueMapped)
			{
				if (UpdateProjectModified != null)
				{
					UpdateProjectModified(true);
				}
				if (ExposedProxiesModified != null)
				{
					ExposedProxiesModified();
				}
				ici.referenceOrValue = ReferenceValueOptions.MarshalByValueMapped;
				proxyTreeView.SelectedNode.ForeColor = RVOHelper.color(ReferenceValueOptions.MarshalByValueMapped);
			}
		}
		/// <summary>
		/// Toggles thread-true on the selected class's info and marks the project modified; the
		/// node's colour does not change.
		/// </summary>
		private void threadTrueMenuItem_Click(object sender, EventArgs e)
		{
			InternedClassInfo ici = (InternedClassInfo)proxyTreeView.SelectedNode.Tag;
			if (UpdateProjectModified != null)
			{
				UpdateProjectModified(true);
			}
			if (ici.isThreadTrue)
			{
				ici.isThreadTrue = false;
			}
			else
			{
				ici.isThreadTrue = true;
			}
		}
		#endregion

		/// <summary>
		/// Writes the ProxyManager info text to the output once per process; any failure, a license
		/// failure included, is ignored so the panel still loads.
		/// </summary>
		private void EditorPanel_Load(object sender, EventArgs e)
		{
			try
			{
				ProxyManager pm = ProxyMFactory.getInstance("PProxyManager");
				if (!alreadyDisplayedInfoString)
				{
					sendOutputMessage(pm.getInfo());
					alreadyDisplayedInfoString = true;
				}
			}
			catch (Exception)
			{}
		}

		/// <summary>
		/// triplePane is docked to the top, which sets its width, so assigning Size here makes its
		/// height follow the panel.
		/// </summary>
		private void EditorPanel_Resize(object sender, System.EventArgs e)
		{
			triplePane.Size = this.Size;
		}
		#region Generated stuff
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditorPanel));
			this.triplePane = new System.Windows.Forms.Panel();
			this.proxyPane = new System.Windows.Forms.Panel();
			this.proxyTreeView = new System.Windows.Forms.TreeView();
			this.javaIcons = new System.Windows.Forms.ImageList(this.components);
			this.proxyLabel = new System.Windows.Forms.Label();
			this.buttonPane = new System.Windows.Forms.Panel();
			this.deleteButton = new System.Windows.Forms.Button();
			this.addPlusButton = new System.Windows.Forms.Button();
			this.addButton = new System.Windows.Forms.Button();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.signatureSplitter = new System.Windows.Forms.Splitter();
			this.signaturePane = new System.Windows.Forms.Panel();
			this.signatureTextBox = new System.Windows.Forms.RichTextBox();
			this.signatureLabel = new System.Windows.Forms.Label();
			this.environmentSplitter = new System.Windows.Forms.Splitter();
			this.environmentPane = new System.Windows.Forms.Panel();
			this.environmentTree = new System.Windows.Forms.TreeView();
			this.environmentLabel = new System.Windows.Forms.Label();
			this.referenceValueMenu = new System.Windows.Forms.ContextMenu();
			this.ReferenceMenuItem = new System.Windows.Forms.MenuItem();
			this.ValueFieldsMenuItem = new System.Windows.Forms.MenuItem();
			this.ValueJavaBeanMenuItem = new System.Windows.Forms.MenuItem();
			this.ValueMappedCollectionMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.threadTrueMenuItem = new System.Windows.Forms.MenuItem();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveClassListDialog = new System.Windows.Forms.SaveFileDialog();
			this.readJarFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveProxiesDialog = new System.Windows.Forms.SaveFileDialog();
			this.saveCommandLineScriptDialog = new System.Windows.Forms.SaveFileDialog();
			this.triplePane.SuspendLayout();
			this.proxyPane.SuspendLayout();
			this.buttonPane.SuspendLayout();
			this.signaturePane.SuspendLayout();
			this.environmentPane.SuspendLayout();
			this.SuspendLayout();
			// 
			// triplePane
			// 
			this.triplePane.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.proxyPane,
																					 this.buttonPane,
																					 this.signatureSplitter,
																					 this.signaturePane,
																					 this.environmentSplitter,
																					 this.environmentPane});
			this.triplePane.Dock = System.Windows.Forms.DockStyle.Top;
			this.triplePane.Location = new System.Drawing.Point(0, 0);
			this.triplePane.Name = "triplePane";
			this.triplePane.Size = new System.Drawing.Size(776, 184);
			this.triplePane.TabIndex = 1;
			// 
			// proxyPane
			// 
			this.proxyPane.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.proxyTreeView,
																					this.proxyLabel});
			this.proxyPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.proxyPane.Location = new System.Drawing.Point(301, 0);
			this.proxyPane.Name = "proxyPane";
			this.proxyPane.Size = new System.Drawing.Size(267, 184);
			this.proxyPane.TabIndex = 5;
			// 
			// proxyTreeView
			// 
			this.proxyTreeView.CheckBoxes = true;
			this.proxyTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.proxyTreeView.ImageIndex = 0;
			this.proxyTreeView.ImageList = this.javaIcons;
			this.proxyTreeView.Location = new System.Drawing.Point(0, 23);
			this.proxyTreeView.Name = "proxyTreeView";
			this.proxyTreeView.PathSeparator = ".";
			this.proxyTreeView.SelectedImageIndex = 0;
			this.proxyTreeView.Size = new System.Drawing.Size(267, 161);
			this.proxyTreeView.Sorted = true;
			this.proxyTreeView.TabIndex = 1;
			this.proxyTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.proxyTreeView_AfterCheck);
			this.proxyTreeView.Enter += new System.EventHandler(this.proxyTreeView_Enter);
			this.proxyTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.proxyTreeView_AfterSelect);
			this.proxyTreeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.proxyTreeView_MouseDown);
			// 
			// javaIcons
			// 
			this.javaIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("javaIcons.ImageStream")));
			this.javaIcons.TransparentColor = System.Drawing.Color.Magenta;
			this.javaIcons.Images.SetKeyName(0, "package16M.bmp");
			this.javaIcons.Images.SetKeyName(1, "class16M.bmp");
			this.javaIcons.Images.SetKeyName(2, "interface16M.bmp");
			this.javaIcons.Images.SetKeyName(3, "exception16M.bmp");
			this.javaIcons.Images.SetKeyName(4, "");
			this.javaIcons.Images.SetKeyName(5, "");
			this.javaIcons.Images.SetKeyName(6, "");
			this.javaIcons.Images.SetKeyName(7, "");
			// 
			// proxyLabel
			// 
			this.proxyLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.proxyLabel.Location = new System.Drawing.Point(0, 0);
			this.proxyLabel.Name = "proxyLabel";
			this.proxyLabel.Size = new System.Drawing.Size(267, 23);
			this.proxyLabel.TabIndex = 0;
			this.proxyLabel.Text = "Exposed Proxies";
			this.proxyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonPane
			// 
			this.buttonPane.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.deleteButton,
																					 this.addPlusButton,
																					 this.addButton,
																					 this.progressBar});
			this.buttonPane.Dock = System.Windows.Forms.DockStyle.Left;
			this.buttonPane.Location = new System.Drawing.Point(208, 0);
			this.buttonPane.Name = "buttonPane";
			this.buttonPane.Size = new System.Drawing.Size(93, 184);
			this.buttonPane.TabIndex = 4;
			// 
			// deleteButton
			// 
			this.deleteButton.Enabled = false;
			this.deleteButton.Image = ((System.Drawing.Image)(resources.GetObject("deleteButton.Image")));
			this.deleteButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.deleteButton.Location = new System.Drawing.Point(8, 104);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(75, 23);
			this.deleteButton.TabIndex = 2;
			this.deleteButton.Text = "Delete";
			this.deleteButton.MouseLeave += new System.EventHandler(this.deleteButton_MouseLeave);
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			this.deleteButton.MouseEnter += new System.EventHandler(this.deleteButton_MouseEnter);
			// 
			// addPlusButton
			// 
			this.addPlusButton.Enabled = false;
			this.addPlusButton.Image = ((System.Drawing.Image)(resources.GetObject("addPlusButton.Image")));
			this.addPlusButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.addPlusButton.Location = new System.Drawing.Point(8, 64);
			this.addPlusButton.Name = "addPlusButton";
			this.addPlusButton.Size = new System.Drawing.Size(75, 23);
			this.addPlusButton.TabIndex = 1;
			this.addPlusButton.Text = "Add+";
			this.addPlusButton.MouseLeave += new System.EventHandler(this.addPlusButton_MouseLeave);
			this.addPlusButton.Click += new System.EventHandler(this.addPlusButton_Click);
			this.addPlusButton.MouseEnter += new System.EventHandler(this.addPlusButton_MouseEnter);
			// 
			// addButton
			// 
			this.addButton.Enabled = false;
			this.addButton.Image = ((System.Drawing.Image)(resources.GetObject("addButton.Image")));
			this.addButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.addButton.Location = new System.Drawing.Point(8, 24);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(75, 24);
			this.addButton.TabIndex = 0;
			this.addButton.Text = "Add";
			this.addButton.MouseLeave += new System.EventHandler(this.addButton_MouseLeave);
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			this.addButton.MouseEnter += new System.EventHandler(this.addButton_MouseEnter);
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(8, 144);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(80, 23);
			this.progressBar.TabIndex = 4;
			// 
			// signatureSplitter
			// 
			this.signatureSplitter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.signatureSplitter.Dock = System.Windows.Forms.DockStyle.Right;
			this.signatureSplitter.Location = new System.Drawing.Point(568, 0);
			this.signatureSplitter.Name = "signatureSplitter";
			this.signatureSplitter.Size = new System.Drawing.Size(8, 184);
			this.signatureSplitter.TabIndex = 3;
			this.signatureSplitter.TabStop = false;
			// 
			// signaturePane
			// 
			this.signaturePane.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.signatureTextBox,
																						this.signatureLabel});
			this.signaturePane.Dock = System.Windows.Forms.DockStyle.Right;
			this.signaturePane.Location = new System.Drawing.Point(576, 0);
			this.signaturePane.Name = "signaturePane";
			this.signaturePane.Size = new System.Drawing.Size(200, 184);
			this.signaturePane.TabIndex = 2;
			// 
			// signatureTextBox
			// 
			this.signatureTextBox.BackColor = System.Drawing.Color.White;
			this.signatureTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.signatureTextBox.Location = new System.Drawing.Point(0, 23);
			this.signatureTextBox.Name = "signatureTextBox";
			this.signatureTextBox.ReadOnly = true;
			this.signatureTextBox.Size = new System.Drawing.Size(200, 161);
			this.signatureTextBox.TabIndex = 1;
			this.signatureTextBox.Text = "";
			this.signatureTextBox.WordWrap = false;
			// 
			// signatureLabel
			// 
			this.signatureLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.signatureLabel.Location = new System.Drawing.Point(0, 0);
			this.signatureLabel.Name = "signatureLabel";
			this.signatureLabel.Size = new System.Drawing.Size(200, 23);
			this.signatureLabel.TabIndex = 0;
			this.signatureLabel.Text = "Signature";
			this.signatureLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// environmentSplitter
			// 
			this.environmentSplitter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.environmentSplitter.Location = new System.Drawing.Point(200, 0);
			this.environmentSplitter.Name = "environmentSplitter";
			this.environmentSplitter.Size = new System.Drawing.Size(8, 184);
			this.environmentSplitter.TabIndex = 1;
			this.environmentSplitter.TabStop = false;
			// 
			// environmentPane
			// 
			this.environmentPane.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.environmentTree,
																						  this.environmentLabel});
			this.environmentPane.Dock = System.Windows.Forms.DockStyle.Left;
			this.environmentPane.Location = new System.Drawing.Point(0, 0);
			this.environmentPane.Name = "environmentPane";
			this.environmentPane.Size = new System.Drawing.Size(200, 184);
			this.environmentPane.TabIndex = 0;
			// 
			// environmentTree
			// 
			this.environmentTree.CheckBoxes = true;
			this.environmentTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.environmentTree.ImageIndex = 0;
			this.environmentTree.ImageList = this.javaIcons;
			this.environmentTree.Location = new System.Drawing.Point(0, 23);
			this.environmentTree.Name = "environmentTree";
			this.environmentTree.PathSeparator = ".";
			this.environmentTree.SelectedImageIndex = 0;
			this.environmentTree.Size = new System.Drawing.Size(200, 161);
			this.environmentTree.Sorted = true;
			this.environmentTree.TabIndex = 1;
			this.environmentTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.environmentTree_AfterCheck);
			this.environmentTree.Enter += new System.EventHandler(this.environmentTree_Enter);
			this.environmentTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.environmentTree_AfterSelect);
			// 
			// environmentLabel
			// 
			this.environmentLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.environmentLabel.Location = new System.Drawing.Point(0, 0);
			this.environmentLabel.Name = "environmentLabel";
			this.environmentLabel.Size = new System.Drawing.Size(200, 23);
			this.environmentLabel.TabIndex = 0;
			this.environmentLabel.Text = "Environment";
			this.environmentLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// referenceValueMenu
			// 
			this.referenceValueMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								this.ReferenceMenuItem,
																								this.ValueFieldsMenuItem,
																								this.ValueJavaBeanMenuItem,
																								this.ValueMappedCollectionMenuItem,
																								this.menuItem1,
																								this.threadTrueMenuItem});
			// 
			// ReferenceMenuItem
			// 
			this.ReferenceMenuItem.Index = 0;
			this.ReferenceMenuItem.Text = "Call by reference (black)";
			this.ReferenceMenuItem.Click += new System.EventHandler(this.ReferenceMenuItem_Click);
			// 
			// ValueFieldsMenuItem
			// 
			this.ValueFieldsMenuItem.Index = 1;
			this.ValueFieldsMenuItem.Text = "Call by value (public fields) (blue)";
			this.ValueFieldsMenuItem.Click += new System.EventHandler(this.ValueFieldsMenuItem_Click);
			// 
			// ValueJavaBeanMenuItem
			// 
			this.ValueJavaBeanMenuItem.Index = 2;
			this.ValueJavaBeanMenuItem.Text = "Call by value (JavaBean convention) (red)";
			this.ValueJavaBeanMenuItem.Click += new System.EventHandler(this.ValueJavaBeanMenuItem_Click);
			// 
			// ValueMappedCollectionMenuItem
			// 
			this.ValueMappedCollectionMenuItem.Enabled = false;
			this.ValueMappedCollectionMenuItem.Index = 3;
			this.ValueMappedCollectionMenuItem.Text = "Call by value (mapped) (green)";
			this.ValueMappedCollectionMenuItem.Click += new System.EventHandler(this.ValueMappedCollectionMenuItem_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 4;
			this.menuItem1.Text = "-";
			// 
			// threadTrueMenuItem
			// 
			this.threadTrueMenuItem.Index = 5;
			this.threadTrueMenuItem.Text = "Thread-true";
			this.threadTrueMenuItem.Click += new System.EventHandler(this.threadTrueMenuItem_Click);
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "beltatra";
			this.saveFileDialog.Filter = "BELTATRAProxy Projects (*.beltatra)| *.beltatra";
			this.saveFileDialog.Title = "Save the current project";
			// 
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "beltatra";
			this.openFileDialog.Filter = "BELTATRAProxy Projects (*.beltatra)| *.beltatra";
			this.openFileDialog.Title = "Open a BELTATRAProxy Project";
			// 
			// saveClassListDialog
			// 
			this.saveClassListDialog.DefaultExt = "txt";
			this.saveClassListDialog.Filter = "Text files (*.txt)| *.txt";
			this.saveClassListDialog.Title = "Save exported class list";
			// 
			// readJarFileDialog
			// 
			this.readJarFileDialog.DefaultExt = "jar";
			this.readJarFileDialog.Filter = "JAR files  (*.jar)| *.jar";
			this.readJarFileDialog.Title = "Locate JAR file";
			// 
			// saveProxiesDialog
			// 
			this.saveProxiesDialog.DefaultExt = "dll";
			this.saveProxiesDialog.Filter = "DLL files (*.dll)| *.dll";
			this.saveProxiesDialog.Title = "Save generated proxies";
			// 
			// saveCommandLineScriptDialog
			// 
			this.saveCommandLineScriptDialog.DefaultExt = "bat";
			this.saveCommandLineScriptDialog.Filter = "Batch files (*.bat)| *.bat";
			this.saveCommandLineScriptDialog.Title = "Save command-line script file";
			// 
			// EditorPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.triplePane});
			this.Name = "EditorPanel";
			this.Size = new System.Drawing.Size(776, 184);
			this.Load += new System.EventHandler(this.EditorPanel_Load);
			this.Resize += new System.EventHandler(this.EditorPanel_Resize);
			this.triplePane.ResumeLayout(false);
			this.proxyPane.ResumeLayout(false);
			this.buttonPane.ResumeLayout(false);
			this.signaturePane.ResumeLayout(false);
			this.environmentPane.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		private System.Windows.Forms.Panel triplePane;
		private System.Windows.Forms.Panel proxyPane;
		/// <summary>
		/// Right-hand tree of classes chosen for generation; sorted, with check boxes and '.' as
		/// path separator, so FullPath gives names such as "java.util.HashMap".
		/// </summary>
		private System.Windows.Forms.TreeView proxyTreeView;
		private System.Windows.Forms.Label proxyLabel;
		private System.Windows.Forms.Panel buttonPane;
		private System.Windows.Forms.Button deleteButton;
		private System.Windows.Forms.Button addPlusButton;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Splitter signatureSplitter;
		private System.Windows.Forms.Panel signaturePane;
		private System.Windows.Forms.RichTextBox signatureTextBox;
		private System.Windows.Forms.Label signatureLabel;
		private System.Windows.Forms.Splitter environmentSplitter;
		private System.Windows.Forms.Panel environmentPane;
		/// <summary>
		/// Left-hand tree of loaded classes, laid out like proxyTreeView: package nodes with class
		/// nodes under them.
		/// </summary>
		private System.Windows.Forms.TreeView environmentTree;
		private System.Windows.Forms.Label environmentLabel;
		private System.Windows.Forms.ImageList javaIcons;
		/// <summary>
		/// Context menu shown by proxyTreeView_MouseDown for class nodes only.
		/// </summary>
		private System.Windows.Forms.ContextMenu referenceValueMenu;
		private System.Windows.Forms.MenuItem ReferenceMenuItem;
		private System.Windows.Forms.MenuItem ValueFieldsMenuItem;
		private System.Windows.Forms.MenuItem ValueJavaBeanMenuItem;
		private System.Windows.Forms.MenuItem ValueMappedCollectionMenuItem;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem threadTrueMenuItem;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SaveFileDialog saveClassListDialog;
		/// <summary>
		/// Its title and filter are set per project direction by addClassesFromJarFile, and
		/// jarClassLoader reads FileNames from it.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog readJarFileDialog;
		private System.Windows.Forms.SaveFileDialog saveProxiesDialog;
		private System.Windows.Forms.SaveFileDialog saveCommandLineScriptDialog;
		#endregion
		#endregion

		/// <summary>
		/// Source of the verbose flag for builds and of the prompt before long add jobs.
		/// </summary>
		private BELTATRAProxyOptions beltatraProxyOptions;
		/// <summary>
		/// Java connection and generation options; protected, so subclasses can read them.
		/// </summary>
		protected JavaOptions javaOptions;
		private bool displayAboutBox;
		/// <summary>
		/// The open project; replaced by createNewProject and openTheProject and read throughout
		/// the class.
		/// </summary>
		private ProjectDocument currentProject;
		/// <summary>
		/// Worker threads, one per kind of job; terminate aborts them all.
		/// </summary>
		private Thread addFromClasspathThread;
		private Thread addPlusThread;
		private Thread buildThread;
		private Thread jarLoaderThread;
		/// <summary>
		/// Cancel request set by stop(); the add loops poll it once per class and each job clears
		/// it when it ends.
		/// </summary>
		private bool stopThreads;
		/// <summary>
		/// Non-null while a worker job runs; holds the button states that
		/// resetProgressBarAndRefreshProc restores.
		/// </summary>
		private GUISettings savedGUISettings;
		#region Hashtable of environment classes
		/// <summary>
		/// Maps "package.Class" names ("&lt;&lt;default package&gt;&gt;.Class" for unpackaged
		/// classes) to environment class nodes; filled by insertIntoEnvironment and openTheProject,
		/// cleared for a new project, and read by Add+.
		/// </summary>
		System.Collections.Hashtable environmentTable = new System.Collections.Hashtable();
		#endregion

		#region Look in text boxes
		delegate bool MappableTest(string className);
		/// <summary>
		/// Both tests are bound once; isMappable picks between them by project direction.
		/// </summary>
		private MappableTest javaMappable = new MappableTest(ClassInfo.isMappable);
		private MappableTest dotNetMappable = new MappableTest(DotNetClassInfo.isMappable);
		/// <summary>
		/// Last search text and options, kept between find() calls; searchEnvironment picks the
		/// tree that findNext searches.
		/// </summary>
		private string findString = "";
		private bool searchEnvironment = true;
		private bool searchDown = true;
		#endregion

		#region BELTATRAProxy2 delegate boilerplate
		/// <summary>
		/// Delegate types and instances for the worker threads' UI work; the instances are created
		/// in the constructor.
		/// </summary>
		private ShowMessageBox showMessageBox;
		private delegate void ShowMessageBox(string message, string title);
		private ResetProgressBarAndRefresh resetProgressBarAndRefresh;
		delegate void ResetProgressBarAndRefresh();
		private SaveGUISettings saveGUISettings;
		delegate void SaveGUISettings();
		private InitializeProgressBar initializeProgressBar;
		delegate void InitializeProgressBar(int maximum);
		private delegate void IncrementProgressBar();
		private InitAction initAction;
		private SetCursor setCursor;
		private delegate void SetCursor(Cursor theCursor);
		#endregion

		private IncrementProgressBar incrementProgressBar;

		#region AppDomain stuff
		/// <summary>
		/// Separate domain holding the project's .NET assemblies, and the DotNetAssemblies object
		/// created in it; resetDotNetAppDomain replaces both.
		/// </summary>
		private AppDomain dotNetAssembliesAppDomain;
		private DotNetAssemblies dotNetAssemblies;
		#endregion 

		#region Build button stuff
		/// <summary>
		/// Output path set by both build overloads and read by buildThreadProc.
		/// </summary>
		string buildFilePath;
		#endregion

		ClassList cl;
		/// <summary>
		/// Supporting-class names from the latest add-from-class-path run; reset to null when a new
		/// run starts.
		/// </summary>
		string[] classInfo;

	}
}
