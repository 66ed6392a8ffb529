using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using com.renrador.alvaDex;
using com.renrador.jnbcore;
using com.renrador.jnbproxy;
using com.renrador.jnbproxy.proxym;
using Microsoft.Win32;
using Xunit;

// BELTATRAProxy's projects, options, help and exit (G1-G5, G17-G23) through MainForm and EditorPanel, behind the licence check.
public class GuiProjectTests : IDisposable
{
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
	const string Settings = @"SOFTWARE\RenraDor\RenraDorPro\V4.1\";
	/// <summary>
	/// saved and emptied for each test, put back after it: the Java options, the recent projects
	/// and the key AskDoLongOp is kept under
	/// </summary>
	static readonly string[] keys = { Settings + "JavaOptions", Settings + "RecentProjects", @"SOFTWARE\RENRADOR\JNBRIDGEPRO\V4.1" };
	static readonly FieldInfo gate = typeof(ProxyMFactory).GetField("manager", All);
	static readonly MethodInfo programMain = typeof(MainForm).Assembly.GetType("AlvaDex32.Program").GetMethod("Main", All);
	/// <summary>
	/// the program's error log; logged returns only what a test adds to it
	/// </summary>
	static readonly string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BELTATRAProxy.log");
	/// <summary>
	/// not the 6085 SetJavaOptions takes by default
	/// </summary>
	const int Port = 6417; // a Java side of its own
	/// <summary>
	/// with the two spaces the message box shows
	/// </summary>
	const string Modified = "The current project has been modified.  Do you want to save it?";

	readonly Dictionary<string, Dictionary<string, object>> saved = new Dictionary<string, Dictionary<string, object>>();
	/// <summary>
	/// read before the constructor replaces it, so Dispose can put it back
	/// </summary>
	readonly object savedGate = gate.GetValue(null);
	/// <summary>
	/// a folder of its own for each test, deleted with all it holds in Dispose
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "GuiProjectTests" + Guid.NewGuid().ToString("N"));

	public GuiProjectTests()
	{
		Directory.CreateDirectory(dir);
		// each key's values saved, then deleted: a test starts with no options and no recent
		// projects
		foreach (string name in keys)
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(name))
			{
				saved[name] = new Dictionary<string, object>();
				foreach (string value in key.GetValueNames())
					saved[name][value] = key.GetValue(value);
				foreach (string value in key.GetValueNames())
					key.DeleteValue(value);
			}
		newProcess();
		Gui.PassLicenceGate();
		Gui.SetJavaOptions(port: Port);
		// Seen is static: what earlier tests saw is dropped
		Gui.Seen.Clear();
	}

	public void Dispose()
	{
		// before the remoting is reset, so no Java side outlives the test
		JavaStarter.Instance.killJavaSide();
		newProcess();
		gate.SetValue(null, savedGate);
		foreach (string name in keys)
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(name))
			{
				// values the test added go first; only the saved ones come back
				foreach (string value in key.GetValueNames())
					key.DeleteValue(value);
				foreach (KeyValuePair<string, object> value in saved[name])
					key.SetValue(value.Key, value.Value);
			}
		Directory.Delete(dir, true);
	}

	// as in a new process, remoting is not configured yet (the tests' Java options differ)
	static void newProcess()
	{
		typeof(BELTATRARemotingConfiguration).GetField("configuration", All).SetValue(null, null);
	}

	// Starts BELTATRAProxy, answers the launch dialog with choose, and runs body on the main window.
	static void run(Action<LaunchForm> choose, Action<MainForm, EditorPanel> body)
	{
		Gui.Run(() =>
		{
			// queued before the main window exists: the launch dialog is the first dialog it opens
			Gui.Expect<LaunchForm>(f => { choose(f); Gui.Click(f, "okButton"); });
			// disposed when body returns, inside the same Run
			using (MainForm main = new MainForm())
			{
				main.Show();
				body(main, (EditorPanel)Gui.Get(main, "editorPanel"));
			}
		});
	}

	static Action<LaunchForm> pick(string radio, Action then = null)
	{
		// then runs inside the launch dialog's answer, before its OK, so a choice can queue the
		// dialog it leads to
		return f => { ((RadioButton)Gui.Get(f, radio)).Checked = true; if (then != null) then(); };
	}

	static readonly Action<LaunchForm> newJavaNet = pick("newJavaNetRadioButton1");

	// The next dialog is a file dialog (seen gets it as shown): path chosen (null: cancelled).
	static void expectFile(string path, Action<FileDialog> seen = null)
	{
		// any modal form: the file dialog's form is not the FileDialog, which is reached through
		// its owner field
		Gui.Expect<Form>(f =>
		{
			FileDialog d = (FileDialog)Gui.Get(f, "owner");
			// let it list its folder first: Mono's lister fails when the dialog has gone
			for (Thread lister = (Thread)Gui.Get(Gui.Get(Gui.Get(d, "mwfFileView"), "vfs"), "worker"); lister != null && lister.IsAlive; )
				Application.DoEvents();
			if (seen != null)
				seen(d);
			if (path == null)
				Gui.Click(d, "cancelButton");
			else
			{
				d.FileName = path;
				Gui.Call(d, "CleanupOnClose"); // as the dialog's Open/Save button does for a name it accepts
				f.DialogResult = DialogResult.OK;
			}
		});
	}

	static ToolBarButton button(MainForm main, string tag)
	{
		// First throws when no button has that tag
		return ((ToolBar)Gui.Get(main, "toolbar1")).Buttons.Cast<ToolBarButton>().First(b => (string)b.Tag == tag);
	}

	static void toolbar(MainForm main, string tag)
	{
		// a toolbar button has no PerformClick: the toolbar's click handler is called with the
		// button, as a click raises it
		Gui.Call(Gui.Get(main, "toolbar1"), "OnButtonClick", new ToolBarButtonClickEventArgs(button(main, tag)));
	}

	// A saved Java->.NET (or .NET->Java) project in the recent list.
	string project(string name, ProjectType type = ProjectType.JavaToDotNet)
	{
		string file = Path.Combine(dir, name + ".beltatra");
		ProjectDocument p = new ProjectDocument();
		p.ProjType = type;
		p.saveAs(file);
		// the last added comes first: a then b lists b, a
		new MRUFiles().add(file);
		return file;
	}

	// A small assembly of two classes, demo.Alpha and demo.Beta.
	string assembly()
	{
		string dll = Path.Combine(dir, "lib", "demo.dll");
		Directory.CreateDirectory(Path.GetDirectoryName(dll));
		// in lib/, beside the projects: G3 moves lib and the project folder together
		CompilerResults r = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
			new CompilerParameters { OutputAssembly = dll }, "namespace demo { public class Alpha { } public class Beta : Alpha { } }");
		Assert.Empty(r.Errors);
		return dll;
	}

	// Edit Assembly List: dll in the list.
	static void assemblyList(MainForm main, string dll)
	{
		Gui.Expect<EditClasspathForm>(f => { f.addClasspathItemChecked(dll); Gui.Click(f, "okButton"); });
		Gui.Click(main, "editClasspathMenuItem");
	}

	// The classes of dll in the exposed proxies: assembly list, Add Classes from Assembly File, Check All, Add.
	static void exposeClasses(MainForm main, EditorPanel panel, string dll)
	{
		assemblyList(main, dll);
		expectFile(dll);
		Gui.Click(main, "addClassesFromJarFileMenuItem");
		// pumped while the loader runs: it reports to this thread
		for (Thread t = (Thread)Gui.Get(panel, "jarLoaderThread"); t != null && t.IsAlive; )
			Application.DoEvents();
		Gui.Click(main, "checkAllInEnvMenuItem");
		Gui.Click(panel, "addButton");
	}

	static string registry(string name, string value)
	{
		using (RegistryKey key = Registry.CurrentUser.OpenSubKey(name))
			return key.GetValue(value) as string;
	}

	// runs act and returns what it wrote to the error log (and takes it out again)
	static string logged(Action act)
	{
		// only what act appends is returned; the log is cut back to its old length, so the tests
		// do not see each other's entries
		long before = File.Exists(log) ? new FileInfo(log).Length : 0;
		act();
		string entry = File.Exists(log) ? File.ReadAllText(log).Substring((int)before) : "";
		using (FileStream s = File.OpenWrite(log))
			s.SetLength(before);
		return entry;
	}

	class ExpressManager : ProxyManager
	{
		public override bool isExpress() { return true; }
	}

	[Fact]
	public void G1_StartEndsAtTheLicenceCheck()
	{
		// no manager: the licence check runs and, with no licence, fails in the type initializer
		gate.SetValue(null, null);
		TypeInitializationException e = null;
		// Run unwraps the reflection exception, so the type initializer's exception is what comes
		// out
		string entry = logged(() => e = Assert.Throws<TypeInitializationException>(() => Gui.Run(() => programMain.Invoke(null, null))));
		Assert.Equal("com.renrador.jnbproxy.proxym.ProxyMFactory", e.TypeName);
		Assert.IsType<InvalidLicenseException>(e.InnerException);
		Assert.Contains("System.TypeInitializationException", entry);
		Assert.Contains("InvalidLicenseException: No license found.", entry);
		// the start ends before any dialog opens
		Assert.Empty(Gui.Seen);
	}

	[Fact]
	public void G1_JavaOptionsReadAtStart()
	{
		// one value missing makes the options incomplete
		using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keys[0]))
			key.DeleteValue("javaExe");
		// incomplete and cancelled: the start says so, logs it and ends
		Gui.Expect<JavaOptionsForm>(f => Gui.Click(f, "cancelButton"));
		Gui.ExpectMessage();
		string entry = logged(() => Gui.Run(() => programMain.Invoke(null, null)));
		Assert.Equal(new[] { "JavaOptionsForm", "You must fill in or confirm the Java options before you can use this tool to generate proxies." }, Gui.Seen);
		Assert.Contains("InvalidJavaOptionsException", entry);
		// incomplete and filled in: saved, and the start goes on to the launch dialog
		Gui.Seen.Clear();
		// queued before run queues the launch dialog, which comes after the options
		Gui.Expect<JavaOptionsForm>(f => { f.JavaExe = "/usr/bin/java"; Gui.Click(f, "okButton"); });
		run(newJavaNet, (main, panel) => Assert.Equal(ProjectType.JavaToDotNet, panel.CurrentProject.ProjType));
		Assert.Equal(new[] { "JavaOptionsForm", "LaunchForm" }, Gui.Seen);
		Assert.Equal("/usr/bin/java", registry(keys[0], "javaExe"));
	}

	[Fact]
	public void G1_LaunchChoices()
	{
		string a = project("a"), b = project("b");
		run(newJavaNet, (main, panel) =>
		{
			Assert.Equal("BELTATRAProxy (Java --> .NET) - [untitled]", main.Text);
			Assert.Equal("Add Classes from Assembly File ...", ((MenuItem)Gui.Get(main, "addClassesFromJarFileMenuItem")).Text);
		});
		run(f =>
		{
			ListBox recent = (ListBox)Gui.Get(f, "recentProjectListBox");
			// the later project first; with recent projects the launch dialog starts on Open
			// Recent
			Assert.Equal(new object[] { b, a }, recent.Items.Cast<object>());
			Assert.Equal(LaunchType.OpenRecent, f.launchType);
			// index 1 is a
			recent.SelectedIndex = 1;
		}, (main, panel) => Assert.Equal("BELTATRAProxy (Java --> .NET) - a", main.Text));
		run(pick("openProjectRadioButton1", () => expectFile(b)), (main, panel) => Assert.Equal(b, panel.CurrentProject.FilePath));
		// DialogForm is the type of the file dialog's form
		Assert.Equal(new[] { "LaunchForm", "LaunchForm", "LaunchForm", "DialogForm" }, Gui.Seen);
	}

	[Fact]
	public void G2_NewProjectOfEachKind()
	{
		run(newJavaNet, (main, panel) =>
		{
			// this edition leaves new .NET->Java projects disabled; Java->.NET ones enabled
			Assert.False(((MenuItem)Gui.Get(main, "newProjectMenuItem")).Enabled);
			Assert.False(button(main, "New").Enabled);
			Assert.True(((MenuItem)Gui.Get(main, "newJavaDotNetMenuItem")).Enabled);
			Assert.True(button(main, "NewJava").Enabled);
			// PerformClick goes through even on a disabled item
			Gui.Click(main, "newProjectMenuItem");
			Assert.Equal(ProjectType.DotNetToJava, panel.CurrentProject.ProjType);
			Assert.Equal("BELTATRAProxy (.NET --> Java) - [untitled]", main.Text);
			Assert.True(((MenuItem)Gui.Get(main, "strongNamingMenuItem")).Enabled);
			int java = ((Process)Gui.Get(JavaStarter.Instance, "javaSide")).Id;
			Assert.False(Process.GetProcessById(java).HasExited);
			toolbar(main, "NewJava");
			Assert.Equal(ProjectType.JavaToDotNet, panel.CurrentProject.ProjType);
			Assert.Equal("BELTATRAProxy (Java --> .NET) - [untitled]", main.Text);
			Assert.False(((MenuItem)Gui.Get(main, "strongNamingMenuItem")).Enabled);
			// GetProcessById throws for a process that has ended: a Java->.NET project stops the
			// Java side
			Assert.Throws<ArgumentException>(() => Process.GetProcessById(java)); // ended
			toolbar(main, "New");
			Assert.Equal(ProjectType.DotNetToJava, panel.CurrentProject.ProjType);
			// a modified project is offered for saving first
			assemblyList(main, "/nowhere.jar");
			// No: not saved, and the new project starts with no assembly list
			Gui.ExpectMessage(DialogResult.No);
			Gui.Click(main, "newJavaDotNetMenuItem");
			Assert.Equal(ProjectType.JavaToDotNet, panel.CurrentProject.ProjType);
			Assert.Null(panel.CurrentProject.Classpath);
			// the projects before were unmodified: switching asked nothing
			Assert.Equal(new[] { "LaunchForm", "EditClasspathForm", Modified }, Gui.Seen);
		});
	}

	[Fact]
	public void G3_SaveThenOpen()
	{
		// the project in p/: p and lib are moved side by side, so the way from one to the other
		// stays the same
		string dll = assembly(), file = Path.Combine(dir, "p", "one.beltatra"), moved = Path.Combine(dir, "moved");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		string netJava = project("netjava", ProjectType.DotNetToJava), javaNet = project("javanet"), bad = Path.Combine(dir, "bad.beltatra");
		File.WriteAllText(bad, "not a project");
		run(newJavaNet, (main, panel) =>
		{
			exposeClasses(main, panel, dll);
			// and a share path, kept as it is
			Gui.Expect<EditClasspathForm>(f => { f.addClasspathItemChecked(@"\\server"); Gui.Click(f, "okButton"); });
			Gui.ExpectMessage();
			Gui.Click(main, "editClasspathMenuItem");
			expectFile(file);
			Gui.Click(main, "saveProjectAsMenuItem");
			// a new project, so the open below is not of the current one
			toolbar(main, "NewJava");
			// the project and its assemblies moved elsewhere: the assembly list follows
			Directory.CreateDirectory(moved);
			Directory.Move(Path.Combine(dir, "p"), Path.Combine(moved, "p"));
			Directory.Move(Path.Combine(dir, "lib"), Path.Combine(moved, "lib"));
			file = Path.Combine(moved, "p", "one.beltatra");
			expectFile(file);
			Gui.Click(main, "openProjectMenuItem");
			Assert.Equal("BELTATRAProxy (Java --> .NET) - one", main.Text);
			// the share path is not moved with the rest
			Assert.Equal(Path.Combine(moved, "lib", "demo.dll") + @";\\server", panel.CurrentProject.Classpath.ToString());
			TreeView proxies = (TreeView)Gui.Get(panel, "proxyTreeView");
			Assert.Equal("demo", proxies.Nodes[0].Text);
			Assert.Equal(new[] { "Alpha", "Beta" }, new[] { proxies.Nodes[0].Nodes[0].Text, proxies.Nodes[0].Nodes[1].Text });
			Gui.Seen.Clear();
			// refused: a .NET->Java project; a file of another format
			expectFile(netJava);
			Gui.ExpectMessage();
			Gui.Click(main, "openProjectMenuItem");
			expectFile(bad);
			Gui.ExpectMessage();
			Gui.Click(main, "openProjectMenuItem");
			// under an Express licence, Java->.NET projects: the file dialog comes back
			gate.SetValue(null, new ExpressManager());
			expectFile(javaNet);
			Gui.ExpectMessage();
			expectFile(null);
			Gui.Click(main, "openProjectMenuItem");
			Assert.Equal(new[] { "DialogForm",
				"The version of RenraDorPro distributed with ColdFusion can only be used for Java-to-.NET projects.  It cannot be used for .NET-to-Java projects.  If you want to create a .NET-to-Java project, please see www.proxytool.example for information on how to purchase a full-featured copy of RenraDorPro.",
				"DialogForm", "The requested file has an incorrect format",
				"DialogForm", "Sorry, RenraDorPro Express does not allow you to open a Java-to-.NET project.", "DialogForm" }, Gui.Seen);
			Assert.Equal(file, panel.CurrentProject.FilePath);
			Assert.Equal("BELTATRAProxy (Java --> .NET) - one", main.Text);
		});
	}

	[Fact]
	public void G4_SaveAndSaveAs()
	{
		string dll = assembly(), first = Path.Combine(dir, "first"), second = Path.Combine(dir, "second.beltatra"), offered = null;
		run(newJavaNet, (main, panel) =>
		{
			// an untitled project: Save asks for the file and adds the extension
			expectFile(first);
			Gui.Click(main, "saveProjectMenuItem");
			first += ".beltatra";
			Assert.Equal("BELTATRAProxy (Java --> .NET) - first", main.Text);
			// changed, then saved to its file without asking
			assemblyList(main, dll);
			// the asterisk marks a modified project
			Assert.Equal("BELTATRAProxy (Java --> .NET) - first*", main.Text);
			toolbar(main, "Save");
			Assert.Equal("BELTATRAProxy (Java --> .NET) - first", main.Text);
			// read back from the file, not from the open project
			Assert.Equal(dll, ProjectDocument.restore(first).Classpath.ToString());
			// Save As offers the current file and goes on with the new one
			expectFile(null, d => offered = d.FileName);
			expectFile(second);
			Gui.Click(main, "saveProjectAsMenuItem");
			Gui.Click(main, "saveProjectAsMenuItem");
			Assert.Equal("BELTATRAProxy (Java --> .NET) - second", main.Text);
			Assert.Equal(second, panel.CurrentProject.FilePath);
		});
		Assert.Equal(first, offered);
		Assert.Equal(dll, ProjectDocument.restore(second).Classpath.ToString());
		// one file dialog for Save, one for each Save As
		Assert.Equal(new[] { "LaunchForm", "DialogForm", "EditClasspathForm", "DialogForm", "DialogForm" }, Gui.Seen);
		MRUFiles recent = new MRUFiles();
		Assert.Equal(new[] { second, first }, new[] { recent[0], recent[1] });
	}

	static string[] texts(Menu.MenuItemCollection items)
	{
		return items.Cast<MenuItem>().Select(item => item.Text).ToArray();
	}

	[Fact]
	public void G5_RecentProjectsMenu()
	{
		// gone is in the recent list, but its file is deleted
		string a = project("a"), b = project("b"), gone = project("gone");
		File.Delete(gone);
		run(pick("openRecentProjectRadioButton1"), (main, panel) =>
		{
			Menu.MenuItemCollection items = ((MenuItem)Gui.Get(main, "recentProjectsMenu")).MenuItems;
			// the access key number, the name, then a tab and the full path
			Assert.Equal(new[] { "&1 b\t" + b, "&2 gone\t" + gone, "&3 a\t" + a }, texts(items));
			// a is third: opening it moves it to the top
			items[2].PerformClick();
			Assert.Equal("BELTATRAProxy (Java --> .NET) - a", main.Text);
			Assert.Equal(new[] { "&1 a\t" + a, "&2 b\t" + b, "&3 gone\t" + gone }, texts(items));
			// gone's file is missing: a message, the list keeps its order and the current project
			// stays a
			Gui.ExpectMessage();
			items[2].PerformClick();
			Assert.Equal(a, panel.CurrentProject.FilePath);
			Assert.Equal("BELTATRAProxy (Java --> .NET) - a", main.Text);
		});
		// the launch dialog and the message for gone
		Assert.Equal(2, Gui.Seen.Count);
		Assert.StartsWith("Could not find file", Gui.Seen[1]);
		MRUFiles recent = new MRUFiles();
		Assert.Equal(new[] { a, b, gone }, new[] { recent[0], recent[1], recent[2] });
	}

	[Fact]
	public void G17_ExportClassList()
	{
		string dll = assembly(), list = Path.Combine(dir, "classes.txt");
		run(newJavaNet, (main, panel) =>
		{
			exposeClasses(main, panel, dll);
			Assert.True(((MenuItem)Gui.Get(main, "exportClasslistMenuItem")).Enabled);
			expectFile(list);
			Gui.Click(main, "exportClasslistMenuItem");
		});
		Assert.Equal(new[] { "demo.Alpha r", "demo.Beta r" }, File.ReadAllLines(list));
	}

	[Fact]
	public void G18_GenerateCommandLineScript()
	{
		// the class list takes its name from the script's: gen.bat gives gen_classList.txt
		string dll = assembly(), bat = Path.Combine(dir, "gen.bat"), list = Path.Combine(dir, "gen_classList.txt"), other = Path.Combine(dir, "other.txt");
		run(newJavaNet, (main, panel) =>
		{
			exposeClasses(main, panel, dll);
			expectFile(bat);
			Gui.Click(main, "generateCommandLineScriptMenuItem");
			// again: the class list is there; not overwritten, another file is asked for
			expectFile(bat);
			Gui.ExpectMessage(DialogResult.No);
			expectFile(other);
			Gui.Click(main, "generateCommandLineScriptMenuItem");
		});
		// the last dialog seen is the file dialog for other
		Assert.Equal("Class list file gen_classList.txt already exists.  Overwrite it?", Gui.Seen[Gui.Seen.Count - 2]);
		Assert.Equal(new[] { "@REM echo off", "SETLOCAL", "", "set RENRADOR=", "",
			"\"%RENRADOR%2.0-targeted\\jnbproxy.exe\" /ns /pd j2n /al \"" + dll + "\" /f \"" + other + "\" /d . /n proxies"
			+ " /jp \"%RENRADOR%jnbcore\\jnbcore.jar\" /bp \"%RENRADOR%jnbcore\\bcel-5.1-renrador.jar\" /pro b /host localhost /port " + Port + " /java \"/usr/bin/java\"" },
			File.ReadAllLines(bat));
		Assert.Equal(new[] { "demo.Alpha r", "demo.Beta r" }, File.ReadAllLines(list));
		Assert.Equal(File.ReadAllLines(list), File.ReadAllLines(other));
	}

	[Fact]
	public void G19_JavaOptionsSavedAndReadBack()
	{
		// shared memory twice: its warning, turned off the first time, is not shown the second
		string[] radios = { "sharedMemoryRadioButton", "SOAPRadioButton", "sharedMemoryRadioButton", "BinaryRadioButton" };
		string[] names = { "sharedmem", "http", "sharedmem", "binary" };
		JavaScheme[] schemes = { JavaScheme.SHAREDMEM, JavaScheme.HTTP, JavaScheme.SHAREDMEM, JavaScheme.BINARY };
		run(newJavaNet, (main, panel) =>
		{
			for (int i = 0; i < radios.Length; i++)
			{
				string radio = radios[i];
				// after this answer: the warning it may open is a dialog of its own to answer
				Gui.Expect<JavaOptionsForm>(f => f.BeginInvoke((Action)(() => { ((RadioButton)Gui.Get(f, radio)).Checked = true; Gui.Click(f, "okButton"); })));
				if (i == 0)
					Gui.Expect<SharedMemWarning>(f => { ((CheckBox)Gui.Get(f, "dontTellAgain")).Checked = true; Gui.Click(f, "okButton"); });
				// a restart notice after each change but the last, which goes back to binary, the
				// protocol the test started with
				if (i < 3)
					Gui.ExpectMessage();
				Gui.Click(main, "javaOptionsMenuItem");
				Assert.Equal(names[i], registry(keys[0], "protocol"));
				// read back from the registry by a new JavaOptions
				Assert.Equal(schemes[i], new JavaOptions().Protocol);
			}
		});
		string restart = "The proxy generation tool must be stopped and restarted before the requested changes will take effect";
		Assert.Equal(new[] { "LaunchForm", "JavaOptionsForm", "SharedMemWarning", restart, "JavaOptionsForm", restart, "JavaOptionsForm", restart, "JavaOptionsForm" }, Gui.Seen);
		// set by the warning's check box
		Assert.Equal("False", registry(keys[0], "warnOnSharedMem"));
	}

	[Fact]
	public void G20_BELTATRAProxyOptions()
	{
		List<bool> shown = new List<bool>();
		run(newJavaNet, (main, panel) =>
		{
			Gui.Expect<BELTATRAProxyOptionsForm>(f =>
			{
				// the defaults: not verbose, ask about long operations
				shown.AddRange(new[] { f.VerboseMode, f.AskAboutLong });
				((CheckBox)Gui.Get(f, "verboseCheckBox")).Checked = true;
				f.AskAboutLong = false;
				Gui.Click(f, "okButton");
			});
			Gui.Click(main, "jnbproxyOptionsMenuItem");
			Gui.Expect<BELTATRAProxyOptionsForm>(f =>
			{
				shown.AddRange(new[] { f.VerboseMode, f.AskAboutLong });
				((CheckBox)Gui.Get(f, "verboseCheckBox")).Checked = false;
				Gui.Click(f, "cancelButton");
			});
			Gui.Click(main, "jnbproxyOptionsMenuItem");
		});
		Assert.Equal(new[] { false, true, true, false }, shown);
		BELTATRAProxyOptions saved = new BELTATRAProxyOptions();
		Assert.True(saved.VerboseMode);
		Assert.False(saved.AskAboutLongOperations);
	}

	[Fact]
	public void G21_StrongNaming()
	{
		string bat = Path.Combine(dir, "sn.bat");
		List<object> shown = new List<object>();
		run(pick("newNetJavaRadioButton1"), (main, panel) =>
		{
			Gui.Expect<StrongNamingForm>(f =>
			{
				shown.AddRange(new object[] { f.DoStrongNaming, f.VersionNumber });
				f.DoStrongNaming = true;
				f.SignOptions = Signing.DelaySign;
				f.SnKeyName = "key.snk";
				// a version that is not four numbers disables OK
				f.VersionNumber = "1.x";
				shown.Add(((Button)Gui.Get(f, "okButton")).Enabled);
				f.VersionNumber = "1.2.3.4";
				Gui.Click(f, "okButton");
			});
			Gui.Click(main, "strongNamingMenuItem");
			// the asterisk: strong naming modifies the project
			Assert.Equal("BELTATRAProxy (.NET --> Java) - [untitled]*", main.Text);
			// shown again as set; Cancel changes nothing
			Gui.Expect<StrongNamingForm>(f =>
			{
				shown.AddRange(new object[] { f.DoStrongNaming, f.VersionNumber, f.SignOptions, f.SnKeyName });
				f.SignOptions = Signing.Sign;
				// Cancel keeps DelaySign
				Gui.Click(f, "cancelButton");
			});
			Gui.Click(main, "strongNamingMenuItem");
			StrongNamingOptions sn = panel.CurrentProject.SNOptions;
			Assert.Equal(new object[] { true, "1.2.3.4", Signing.DelaySign, "key.snk" }, new object[] { sn.DoStrongNaming, sn.VersionNumber, sn.SignOptions, sn.SnKey });
			// the command-line script carries them
			expectFile(bat);
			Gui.Click(main, "generateCommandLineScriptMenuItem");
		});
		Assert.Equal(new object[] { false, "0.0.0.0", false, true, "1.2.3.4", Signing.DelaySign, "key.snk" }, shown);
		Assert.Contains(" /pd n2j /cp \"\" /f ", File.ReadAllLines(bat)[5]);
		Assert.EndsWith(" /vn 1.2.3.4 /snd \"key.snk\"", File.ReadAllLines(bat)[5]);
	}

	[Fact]
	public void G22_Help()
	{
		run(newJavaNet, (main, panel) =>
		{
			// Mono's Help.ShowHelp shows nothing (and fails on nothing)
			Gui.Click(main, "helpContentsMenuItem");
			Gui.Click(main, "helpIndexMenuItem");
			Gui.Expect<AboutBox>(f => Gui.Click(f, "okButton"));
			Gui.Click(main, "aboutBELTATRAProxyMenuItem");
			// closed by the window, not a button
			Gui.Expect<RegistrationForm>(f => f.Close());
			Gui.Click(main, "registerRenraDorProMenuItem");
		});
		Assert.Equal(new[] { "LaunchForm", "AboutBox", "RegistrationForm" }, Gui.Seen);
	}

	[Fact]
	public void G23_ExitWithAModifiedProject()
	{
		string file = Path.Combine(dir, "exit.beltatra");
		// set inside Run, checked after it
		int java = 0;
		MainForm main = null;
		// a .NET->Java project (its Java side running), modified; then leave the way given, answering the save question
		Action<DialogResult, Action> exit = (answer, leave) => Gui.Run(() =>
		{
			Gui.Expect<LaunchForm>(f => { pick("newNetJavaRadioButton1")(f); Gui.Click(f, "okButton"); });
			main = new MainForm();
			main.Show();
			java = ((Process)Gui.Get(JavaStarter.Instance, "javaSide")).Id;
			Assert.False(Process.GetProcessById(java).HasExited);
			// strong naming modifies the project, so leaving asks to save it
			Gui.Expect<StrongNamingForm>(f => { f.DoStrongNaming = true; Gui.Click(f, "okButton"); });
			Gui.Click(main, "strongNamingMenuItem");
			// queued before leave, which brings the question
			Gui.ExpectMessage(answer);
			leave();
		});
		// File -> Exit: asked once, saved
		exit(DialogResult.Yes, () => { expectFile(file); Gui.Click(main, "exitMenuItem"); });
		Assert.True(main.IsDisposed);
		// leaving ends the Java side too
		Assert.Throws<ArgumentException>(() => Process.GetProcessById(java));
		Assert.Equal(new[] { "LaunchForm", "StrongNamingForm", Modified, "DialogForm" }, Gui.Seen);
		Assert.True(ProjectDocument.restore(file).SNOptions.DoStrongNaming);
		// closing the window: asked once
		Gui.Seen.Clear();
		// No: nothing is saved, and no file dialog opens
		exit(DialogResult.No, () => main.Close());
		Assert.True(main.IsDisposed);
		Assert.Throws<ArgumentException>(() => Process.GetProcessById(java));
		Assert.Equal(new[] { "LaunchForm", "StrongNamingForm", Modified }, Gui.Seen);
	}
}
