using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using com.renrador.alvaDex;
using com.renrador.jnbproxy;
using com.renrador.jnbproxy.proxym;
using Microsoft.Win32;
using Xunit;

// G6-G16 in a .NET->Java project: the Java classes of a small jar through MainForm and EditorPanel, with the Java side
// that JavaStarter starts.
public class DotNetToJavaTests : IClassFixture<DotNetToJavaTests.Jar>
{
	// demo.jar: a superclass, a subclass with a field constant, an interface, an exception, a class that another one uses
	public class Jar : IDisposable
	{
		/// <summary>
		/// A new folder per fixture, so runs do not share files. Dispose removes it with the jars
		/// and the dlls the tests build.
		/// </summary>
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "n2j-" + Guid.NewGuid().ToString("N"));
		public readonly int Port;

		public Jar()
		{
			string src = Path.Combine(Dir, "demo");
			Directory.CreateDirectory(src);
			foreach (string type in new[] {
				"interface Named { String name(); }",
				"class Base { public int id; public Base() {} public int getId() { return id; } }",
				"class Part { public Part() {} }",
				"class WidgetException extends Exception { public WidgetException(String m) { super(m); } }",
				"class Widget extends Base implements Named { public static final int LIMIT = 10; public Widget() {} public String name() { return \"w\"; }"
					+ " public Part part() { return null; } public void check(Part p) throws WidgetException {} public static class Kind {} }" })
				File.WriteAllText(Path.Combine(src, type.Split(' ')[1] + ".java"), "package demo; public " + type);
			Tool("javac", "-d " + Dir + " " + src + "/*.java");
			// -C makes the entries start at demo/, matching the package.
			Tool("jar", "cf " + JarFile + " -C " + Dir + " demo");
			File.WriteAllText(NotAJar, "not a jar");
			// broken.jar: demo.jar and a class that uses a class left out of it
			File.WriteAllText(Path.Combine(Dir, "Ghost.java"), "package demo; public class Ghost {}");
			File.WriteAllText(Path.Combine(Dir, "Order.java"), "package demo; public class Order { public Ghost ghost() { return null; } }");
			// Ghost is compiled only so that Order compiles. Its class file is then deleted,
			// leaving broken.jar with an Order that refers to a class it lacks.
			Tool("javac", "-d " + Dir + "/o " + Dir + "/Order.java " + Dir + "/Ghost.java");
			File.Delete(Path.Combine(Dir, "o/demo/Ghost.class"));
			// A copy of demo.jar, so broken.jar holds every demo class as well as Order.
			File.Copy(JarFile, BrokenJar);
			Tool("jar", "uf " + BrokenJar + " -C " + Dir + "/o demo");
			// Port 0 makes the system pick a free loopback port. The listener is stopped at once
			// so the Java side can bind that port.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
		}

		public string JarFile { get { return Path.Combine(Dir, "demo.jar"); } }
		public string NotAJar { get { return Path.Combine(Dir, "text.jar"); } }
		public string BrokenJar { get { return Path.Combine(Dir, "broken.jar"); } }

		internal static void Tool(string tool, string args)
		{
			// Run through sh, so the *.java glob expands. A nonzero exit fails the fixture, and
			// with it every test.
			using (Process p = Process.Start(new ProcessStartInfo("/bin/sh", "-c '" + tool + " " + args + "'")))
			{
				p.WaitForExit();
				Assert.Equal(0, p.ExitCode);
			}
		}

		public void Dispose()
		{
			Directory.Delete(Dir, true);
		}
	}

	readonly Jar jar;
	MainForm main;
	EditorPanel panel;
	// what goes to the output pane: read here, as Mono's TextBox there takes most of a second a line once it holds 200
	// (the pane itself is left out: StandardIO.Out, that MainForm points at it, is pointed here)
	readonly StringWriter output = new StringWriter();

	public DotNetToJavaTests(Jar jar)
	{
		this.jar = jar;
	}

	const BindingFlags Static = BindingFlags.NonPublic | BindingFlags.Static;
	/// <summary>
	/// Private statics read and restored by reflection around each test. A renamed field makes
	/// GetField return null here.
	/// </summary>
	static readonly FieldInfo gate = typeof(ProxyMFactory).GetField("manager", Static);
	static readonly FieldInfo remoting = typeof(BELTATRARemotingConfiguration).GetField("configuration", Static);
	const string Options = @"SOFTWARE\RenraDor\RenraDorPro\V4.1\JavaOptions";

	// MainForm behind the licence check, answering the launch dialog with a new .NET->Java project; afterwards
	// the Java options and the licence gate as they were, and remoting not configured (as in a new process)
	void Run(Action body, ProxyManager licence = null, Action setUp = null)
	{
		object savedGate = gate.GetValue(null);
		Dictionary<string, object> saved = new Dictionary<string, object>();
		using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Options))
			foreach (string name in key.GetValueNames())
				saved[name] = key.GetValue(name);
		// Cleared, so every test's dialog list starts with LaunchForm.
		Gui.Seen.Clear();
		gate.SetValue(null, licence ?? new ProxyManager());
		Gui.SetJavaOptions("binary", jar.Port);
		// Runs after SetJavaOptions, so it can override what that wrote.
		if (setUp != null) setUp();
		remoting.SetValue(null, null);
		try
		{
			Gui.Run(() =>
			{
				// Registered before MainForm is created, so it is waiting whenever LaunchForm
				// opens.
				Gui.Expect<LaunchForm>(f => { ((RadioButton)Gui.Get(f, "newNetJavaRadioButton1")).Checked = true; Gui.Click(f, "okButton"); });
				try
				{
					using (main = new MainForm())
					{
						main.Show();
						panel = (EditorPanel)Gui.Get(main, "editorPanel");
						// Synchronized because the loader and build threads write here while the
						// UI thread reads Output.
						StandardIO.Out = TextWriter.Synchronized(output);
						body();
					}
				}
				finally
				{
					// In finally, so a failing test leaves no Java side listening on the shared
					// port for the next one.
					JavaStarter.Instance.killJavaSide();
				}
			});
		}
		finally
		{
			gate.SetValue(null, savedGate);
			remoting.SetValue(null, null);
			// The key is deleted before the saved values are written back, so values a test added,
			// such as javaExe, do not outlive it.
			Registry.CurrentUser.DeleteSubKey(Options, false);
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Options))
				foreach (KeyValuePair<string, object> value in saved)
					key.SetValue(value.Key, value.Value);
		}
	}

	string Output { get { return output.ToString(); } }

	// pumps the UI until done
	static void WaitFor(Func<bool> done, int seconds = 60)
	{
		// DoEvents keeps the UI thread handling what worker threads post to it while the test
		// waits. Polls every 20 ms until the deadline.
		for (DateTime end = DateTime.Now.AddSeconds(seconds); !done(); Thread.Sleep(20))
		{
			if (DateTime.Now > end)
				throw new TimeoutException("dialogs seen: " + string.Join(" | ", Gui.Seen));
			Application.DoEvents();
		}
	}

	void WaitForThread(string name)
	{
		// A null thread counts as done: either it never started or it has been cleared.
		WaitFor(() => { Thread t = (Thread)Gui.Get(panel, name); return t == null || !t.IsAlive; }, 120);
		// One more pass handles what the thread posted just before it ended.
		Application.DoEvents();
	}

	// Edit Classpath: Add ... opens NewClasspathElem, where the entry is typed in
	void EditClasspath(string entry)
	{
		// Deferred until the form is showing. Add opens NewClasspathElem modally, which the next
		// expectation answers, and OK then closes this form.
		Gui.Expect<EditClasspathForm>(f => f.BeginInvoke((Action)(() => { Gui.Click(f, "addButton"); Gui.Click(f, "okButton"); })));
		Gui.Expect<NewClasspathElem>(f => { ((TextBox)Gui.Get(f, "fileNameText")).Text = entry; Gui.Click(f, "okButton"); });
		// The expectations come first because the click blocks while the dialogs are open.
		Gui.Click(main, "editClasspathMenuItem");
	}

	// Mono's file dialogs: the user goes to the file's folder (the last one may be gone), types its name and clicks Open/Save
	static void ExpectFileDialog(string file)
	{
		Gui.Expect<Form>(d =>
		{
			object dialog = Gui.Get(d, "owner"), vfs = Gui.Get(dialog, "vfs");
			Gui.Call(Gui.Get(dialog, "mwfFileView"), "ChangeDirectory", null, Path.GetDirectoryName(file));
			// The folder is listed on the vfs worker thread. This waits until that thread has
			// ended before the name is typed.
			for (Thread lister; (lister = (Thread)Gui.Get(vfs, "worker")) != null && lister.IsAlive; Thread.Sleep(10))
				Application.DoEvents();
			((ComboBox)Gui.Get(dialog, "fileNameComboBox")).Text = Path.GetFileName(file);
			Gui.Call(dialog, "OnClickOpenSaveButton", null, EventArgs.Empty);
		});
	}

	TreeView Environment { get { return (TreeView)Gui.Get(panel, "environmentTree"); } }
	TreeView Proxies { get { return (TreeView)Gui.Get(panel, "proxyTreeView"); } }

	// the node of a package, or of a class ("demo.Widget"); null when not there
	static TreeNode Node(TreeView view, string name)
	{
		// Searches two levels only: packages, then their children. Nested classes such as
		// Widget$Kind sit directly under the package.
		foreach (TreeNode p in view.Nodes)
		{
			if (p.Text == name) return p;
			foreach (TreeNode c in p.Nodes)
				if (c.FullPath == name) return c;
		}
		return null;
	}

	// the classes of a package as "Name:NodeType ..."
	static string Classes(TreeView view, string package)
	{
		TreeNode p = Node(view, package);
		if (p == null) return null;
		List<string> names = new List<string>();
		// The node's type name tells classes, interfaces and exceptions apart.
		foreach (TreeNode c in p.Nodes) names.Add(c.Text + ":" + c.GetType().Name);
		return string.Join(" ", names);
	}

	// a click in a node's box: one AfterCheck ByMouse, as on Windows (Mono's own click keeps ByMouse for the handler's changes too)
	static void MouseCheck(TreeNode node, bool check)
	{
		// Sets the private field so the Checked setter raises no event of its own. The single
		// AfterCheck raised next carries ByMouse.
		typeof(TreeNode).GetField("check", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(node, check);
		Gui.Call(node.TreeView, "OnAfterCheck", new TreeViewEventArgs(node, TreeViewAction.ByMouse));
	}

	static void Check(TreeView view, params string[] names)
	{
		foreach (string name in names)
			Node(view, name).Checked = true;
	}

	// checked in the environment and Add clicked
	void Add(params string[] classes)
	{
		Check(Environment, classes);
		Gui.Click(panel, "addButton");
	}

	// the classpath set to the jar and four of its classes added by name, without supporting classes
	void Load()
	{
		EditClasspath(jar.JarFile);
		AddClasses("demo.Widget", "demo.Widget$Kind", "demo.Part", "demo.WidgetException");
	}

	// Add Classes from Classpath: ClassListForm with the classes (without supporting classes), then the dialogs expectAfter expects
	void AddClasses(params string[] classes)
	{
		AddClasses(null, classes);
	}

	void AddClasses(Action expectAfter, params string[] classes)
	{
		Gui.Expect<ClassListForm>(f =>
		{
			foreach (string c in classes)
			{
				((TextBox)Gui.Get(f, "className")).Text = c;
				((CheckBox)Gui.Get(f, "supportingClassCheckBox")).Checked = false;
				Gui.Click(f, "addButton");
			}
			Gui.Click(f, "okButton");
		});
		if (expectAfter != null)
			expectAfter();
		Gui.Click(main, "addClassesFromClasspathMenuItem");
		WaitForThread("addFromClasspathThread");
	}

	static void JavaOption(string name, string value)
	{
		Registry.SetValue(@"HKEY_CURRENT_USER\" + Options, name, value);
	}

	/// <summary>
	/// A message box is recorded by its text.
	/// </summary>
	string Last { get { return Gui.Seen[Gui.Seen.Count - 1]; } }

	[Fact]
	public void G6_EditedClasspathRestartsTheJavaSideWithIt()
	{
		Run(() =>
		{
			Assert.True(JavaStarter.Instance.checkJavaStart(panel.CurrentProject, panel));
			Assert.Throws<com.renrador.jnbcore.ClassNotFoundException>(() => ClassInfoFactory.createClassInfo(CIOrigination.Java, "demo.Widget", null));
			EditClasspath(jar.JarFile);
			Assert.Equal(new[] { jar.JarFile }, panel.CurrentProject.Classpath.toArray());
			// A trailing "*" in the title marks unsaved project changes.
			Assert.EndsWith("*", main.Text);
			Assert.True(JavaStarter.Instance.checkJavaStart(panel.CurrentProject, panel));
			Assert.Equal("demo.Base", ClassInfoFactory.createClassInfo(CIOrigination.Java, "demo.Widget", null).superclassName);
			Assert.Equal(new[] { "LaunchForm", "EditClasspathForm", "NewClasspathElem" }, Gui.Seen);
		});
	}

	[Fact]
	public void G7_AddsTheClassesOfAJarFile()
	{
		Run(() =>
		{
			EditClasspath(jar.JarFile);
			ExpectFileDialog(jar.JarFile);
			Gui.Click(main, "addClassesFromJarFileMenuItem");
			WaitForThread("jarLoaderThread");
			Assert.Equal("Base:ClassNode Named:InterfaceNode Part:ClassNode Widget:ClassNode Widget$Kind:ClassNode WidgetException:ExceptionNode", Classes(Environment, "demo"));
			// and their supporting classes
			Assert.NotNull(Node(Environment, "java.lang.String"));
			Assert.Contains("OPERATION COMPLETED (" + jar.JarFile + ")", Output);
			// LaunchForm, EditClasspathForm, NewClasspathElem and the file dialog, with no
			// message.
			Assert.Equal(4, Gui.Seen.Count);
		});
	}

	[Fact]
	public void G8_AddsClassesByNameWithAndWithoutSupportingClasses()
	{
		Run(() =>
		{
			EditClasspath(jar.JarFile);
			AddClasses("demo.Widget");
			// Base and Named arrive without supporting classes because Widget extends and
			// implements them.
			Assert.Equal("Base:ClassNode Named:InterfaceNode Widget:ClassNode", Classes(Environment, "demo"));
			Assert.Equal("Object:ClassNode", Classes(Environment, "java.lang"));
			// the supporting classes asked for in EditClassListItemForm: LongOperation asks first
			Gui.Expect<ClassListForm>(f =>
			{
				((TextBox)Gui.Get(f, "className")).Text = "demo.Part";
				((CheckBox)Gui.Get(f, "supportingClassCheckBox")).Checked = false;
				Gui.Click(f, "addButton");
				((ListView)Gui.Get(f, "classList")).Items[0].Selected = true;
				// Deferred so the selection is in place when Edit opens EditClassListItemForm
				// modally. OK then closes the list.
				f.BeginInvoke((Action)(() => { Gui.Click(f, "editButton"); Gui.Click(f, "okButton"); }));
			});
			Gui.Expect<EditClassListItemForm>(f =>
			{
				Assert.Equal("No", f.GetSupportingClasses);
				((CheckBox)Gui.Get(f, "supportingClassCheckBox")).Checked = true;
				Gui.Click(f, "okButton");
			});
			Gui.Expect<LongOperation>(f => Gui.Click(f, "yesButton"));
			Gui.Click(main, "addClassesFromClasspathMenuItem");
			WaitForThread("addFromClasspathThread");
			Assert.Equal("Base:ClassNode Named:InterfaceNode Part:ClassNode Widget:ClassNode", Classes(Environment, "demo"));
			Assert.NotNull(Node(Environment, "java.lang.String"));
			Assert.NotNull(Node(Environment, "java.lang.Class"));
			Assert.Equal(new[] { "LaunchForm", "EditClasspathForm", "NewClasspathElem", "ClassListForm", "ClassListForm", "EditClassListItemForm", "LongOperation" }, Gui.Seen);
		});
	}

	[Fact]
	public void G9_ShowsTheSignatureOfTheSelectedClass()
	{
		Run(() =>
		{
			Load();
			Environment.SelectedNode = Node(Environment, "demo.Widget");
			string signature = ((RichTextBox)Gui.Get(panel, "signatureTextBox")).Text.Replace("\r", "");
			Assert.StartsWith("public \nclass\ndemo.Widget\nextends \n\tdemo.Base\nimplements \n\tdemo.Named\n{\n\tpublic static final int LIMIT;\n\n\tpublic demo.Widget ();\n", signature);
			Assert.Contains("\tpublic demo.Part part ();\n", signature);
			Assert.Contains("\tpublic void check (demo.Part);\n", signature);
			Assert.EndsWith("}", signature);
		});
	}

	[Fact]
	public void G10_AddAddPlusAndDeleteExposedProxies()
	{
		Run(() =>
		{
			Load();
			Add("demo.Widget", "demo.Base", "demo.Named");
			// java.lang.Object goes along unchecked
			Assert.Equal("Base:ClassNode Named:InterfaceNode Widget:ClassNode", Classes(Proxies, "demo"));
			Assert.Equal("Object:ClassNode", Classes(Proxies, "java.lang"));
			Gui.Call(panel, "clearAllInEnvironment");
			Check(Environment, "demo.Part");
			Gui.Expect<LongOperation>(f => Gui.Click(f, "yesButton"));
			Gui.Click(panel, "addPlusButton");
			WaitForThread("addPlusThread");
			Assert.Equal("Base:ClassNode Named:InterfaceNode Part:ClassNode Widget:ClassNode", Classes(Proxies, "demo"));
			Assert.NotNull(Node(Proxies, "java.lang.String"));
			Assert.NotNull(Node(Environment, "java.lang.String"));
			Check(Proxies, "demo.Widget", "java.lang");
			Gui.Click(panel, "deleteButton");
			Assert.Equal("Base:ClassNode Named:InterfaceNode Part:ClassNode", Classes(Proxies, "demo"));
			Assert.Null(Node(Proxies, "java.lang"));
		});
	}

	[Fact]
	public void G11_CheckAllClearAllAndTheTreeCheckRules()
	{
		Run(() =>
		{
			Load();
			Gui.Click(main, "checkAllInEnvMenuItem");
			// 13 is every node of the tree, packages included, as the count in G14 shows.
			Assert.Equal(13, Checked(Environment.Nodes));
			Gui.Click(panel, "addButton");
			Gui.Click(main, "clearAllInEnvMenuItem");
			Assert.Equal(0, Checked(Environment.Nodes));
			// java.lang.Object stays unchecked in the exposed proxies, and so does its package
			Gui.Click(main, "checkAllInExpProxiesMenuItem");
			// 11 is those 13 less java.lang.Object and java.lang, which stay unchecked.
			Assert.Equal(11, Checked(Proxies.Nodes));
			Assert.False(Node(Proxies, "java.lang.Object").Checked);
			Assert.False(Node(Proxies, "java.lang").Checked);
			Gui.Click(main, "clearAllInExpProxiesMenuItem");
			Assert.Equal(0, Checked(Proxies.Nodes));

			// a package checks its classes; the last class checked checks its package; a nested class checks its enclosing class
			MouseCheck(Node(Environment, "java.lang"), true);
			Assert.True(Node(Environment, "java.lang.Throwable").Checked);
			MouseCheck(Node(Environment, "demo.Widget$Kind"), true);
			Assert.True(Node(Environment, "demo.Widget").Checked);
			foreach (string c in new[] { "Base", "Named", "Part", "WidgetException" })
				MouseCheck(Node(Environment, "demo." + c), true);
			Assert.True(Node(Environment, "demo").Checked);
			// unchecking a class unchecks its package and the classes nested in it
			MouseCheck(Node(Environment, "demo.Widget"), false);
			Assert.False(Node(Environment, "demo.Widget$Kind").Checked);
			Assert.False(Node(Environment, "demo").Checked);
			Assert.True(Node(Environment, "demo.Base").Checked);

			// in the exposed proxies java.lang.Object cannot be checked; checking a class checks the classes nested in it
			MouseCheck(Node(Proxies, "java.lang.Object"), true);
			Assert.False(Node(Proxies, "java.lang.Object").Checked);
			MouseCheck(Node(Proxies, "java.lang"), true);
			Assert.False(Node(Proxies, "java.lang.Object").Checked);
			Assert.True(Node(Proxies, "java.lang.Exception").Checked);
			MouseCheck(Node(Proxies, "demo.Widget"), true);
			Assert.True(Node(Proxies, "demo.Widget$Kind").Checked);
			MouseCheck(Node(Proxies, "demo"), false);
			Assert.Equal(0, Checked(Node(Proxies, "demo").Nodes));
		});
	}

	[Fact]
	public void G12_UndoAndRedoAnAdd()
	{
		Run(() =>
		{
			Load();
			Add("demo.Widget");
			MenuItem undo = (MenuItem)Gui.Get(main, "undoMenuItem"), redo = (MenuItem)Gui.Get(main, "redoMenuItem");
			Assert.Equal("&Undo Add", undo.Text);
			Gui.Click(main, "undoMenuItem");
			Assert.Equal(0, Proxies.Nodes.Count);
			Assert.False(((MenuItem)Gui.Get(main, "buildMenuItem")).Enabled);
			Assert.False(undo.Enabled);
			Assert.Equal("&Redo Add", redo.Text);
			Gui.Click(main, "redoMenuItem");
			Assert.Equal("Widget:ClassNode", Classes(Proxies, "demo"));
			Assert.True(((MenuItem)Gui.Get(main, "buildMenuItem")).Enabled);
			Assert.Equal("&Undo Add", undo.Text);
		});
	}

	[Fact]
	public void G13_FindAndFindNext()
	{
		Run(() =>
		{
			Load();
			Gui.Expect<FindForm>(f => { f.FindText = "widget"; Gui.Click(f, "findButton"); });
			Gui.Click(main, "findMenuItem");
			Assert.Same(Node(Environment, "demo.Widget"), Environment.SelectedNode);
			Gui.Click(main, "findNextMenuItem");
			Assert.Same(Node(Environment, "demo.Widget$Kind"), Environment.SelectedNode);
			Gui.Click(main, "findNextMenuItem");
			Assert.Same(Node(Environment, "demo.WidgetException"), Environment.SelectedNode);
			Gui.ExpectMessage();
			Gui.Click(main, "findNextMenuItem");
			Assert.Equal("Search has returned to starting point", Last);
			// upwards, whole word and case
			Gui.Expect<FindForm>(f => { f.FindText = "Exception"; f.ScanDown = false; f.WholeWord = true; f.MatchCase = true; Gui.Click(f, "findButton"); });
			Gui.Click(main, "findMenuItem");
			Assert.Same(Node(Environment, "java.lang.Exception"), Environment.SelectedNode);
		});
	}

	[Fact]
	public void G14_RefreshAndTreeViewOptions()
	{
		Run(() =>
		{
			Load();
			Gui.Click(main, "refreshMenuItem");
			Assert.Equal(13, Environment.GetNodeCount(true));
			Gui.Expect<TreeViewOptions>(f =>
			{
				((RadioButton)Gui.Get(f, "envExpandAll")).Checked = true;
				((RadioButton)Gui.Get(f, "proHideIcons")).Checked = true;
				Gui.Click(f, "okButton");
			});
			Gui.Click(main, "treeViewMenuItem");
			Assert.True(Node(Environment, "demo").IsExpanded && Node(Environment, "java.lang").IsExpanded);
			Assert.NotNull(Environment.ImageList);
			Assert.Null(Proxies.ImageList);
			// kept for the next time
			Gui.Expect<TreeViewOptions>(f =>
			{
				Assert.True(((RadioButton)Gui.Get(f, "envExpandAll")).Checked && ((RadioButton)Gui.Get(f, "proHideIcons")).Checked);
				((RadioButton)Gui.Get(f, "envCollapseAll")).Checked = true;
				((RadioButton)Gui.Get(f, "proShowIcons")).Checked = true;
				Gui.Click(f, "okButton");
			});
			Gui.Click(main, "treeViewMenuItem");
			// Deleted so these options do not carry into other tests.
			Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\RenraDor\RenraDorPro\V4.1\TreeViewOptions", false);
			Assert.False(Node(Environment, "demo").IsExpanded);
			Assert.NotNull(Proxies.ImageList);
		});
	}

	// right-clicks a class of the exposed proxies and picks an item of the menu that opens (Mono's menu loop runs no timers)
	void RightClick(string className, string item, Action<ContextMenu> atMenu = null)
	{
		TreeNode node = Node(Proxies, className);
		// Expanded so the node has bounds on screen for the click.
		node.Parent.Expand();
		ContextMenu menu = (ContextMenu)Gui.Get(panel, "referenceValueMenu");
		bool picked = false;
		// Posted before the right-click because the context menu runs its own loop until it
		// closes. The posted action runs inside that loop, hides the menu and clicks the item.
		panel.BeginInvoke((Action)(() =>
		{
			if (atMenu != null) atMenu(menu);
			Gui.Call(menu, "Hide");
			((MenuItem)Gui.Get(panel, item)).PerformClick();
			picked = true;
		}));
		Gui.Call(Proxies, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, node.Bounds.X + 2, node.Bounds.Y + 2, 0));
		// Only true if the menu loop ran the posted action before OnMouseDown returned.
		Assert.True(picked);
	}

	InternedClassInfo Info(string className)
	{
		return (InternedClassInfo)Node(Proxies, className).Tag;
	}

	[Fact]
	public void G15_PassByReferenceOrValue()
	{
		Run(() =>
		{
			Load();
			Add("demo.Widget", "demo.Base", "demo.Named");
			Gui.Expect<ReferenceValueForm>(f =>
			{
				foreach (ListViewItem i in ((ListView)Gui.Get(f, "classListView")).Items)
					i.Selected = i.Text == "demo.Widget";
				Assert.False(((Button)Gui.Get(f, "byValueMappedButton")).Enabled);
				Gui.Click(f, "byValueJavaBeansButton");
				Gui.Click(f, "okButton");
			});
			Gui.Click(main, "referenceValueMenuItem");
			Assert.Equal(ReferenceValueOptions.MarshalByValueJavaBeans, Info("demo.Widget").referenceOrValue);
			Assert.Equal(Color.Red, Node(Proxies, "demo.Widget").ForeColor);
			Assert.EndsWith("*", main.Text);
			RightClick("demo.Base", "ValueFieldsMenuItem", m =>
			{
				Assert.True(m.MenuItems[0].Checked);
				Assert.False(m.MenuItems[3].Enabled);
				Assert.False(m.MenuItems[5].Checked);
			});
			Assert.Equal(ReferenceValueOptions.MarshalByValueFields, Info("demo.Base").referenceOrValue);
			Assert.Equal(Color.Blue, Node(Proxies, "demo.Base").ForeColor);
			RightClick("demo.Base", "threadTrueMenuItem", m => Assert.True(m.MenuItems[1].Checked));
			Assert.True(Info("demo.Base").isThreadTrue);
			Assert.False(Info("demo.Widget").isThreadTrue);
		});
	}

	[Fact]
	public void G16_BuildWritesTheProxyDllAndReportsMissingClassesAndValueProblems()
	{
		Run(() =>
		{
			Load();
			Add("demo.Widget", "demo.Base", "demo.Named");
			RightClick("demo.Named", "ValueFieldsMenuItem");
			// A fresh name each run, so no earlier dll is found.
			string dll = Path.Combine(jar.Dir, "proxies" + Guid.NewGuid().ToString("N") + ".dll"), missing = null, report = null;
			ExpectFileDialog(dll);
			Gui.Expect<MissingClassesForm>(f => { missing = ((TextBox)Gui.Get(f, "missingClassesBox")).Text; Gui.Click(f, "okButton"); });
			Gui.Expect<RefValReportForm>(f => { report = ((TextBox)Gui.Get(f, "reportTextBox")).Text; Gui.Click(f, "okButton"); });
			Gui.Click(main, "buildMenuItem");
			WaitForThread("buildThread");
			Assert.Contains("BUILD COMPLETED", Output);
			// Widget's part() and check(Part) use demo.Part, and Object's getClass() java.lang.Class: not among the proxies
			Assert.Equal("demo.Part\r\njava.lang.Class\r\n", missing);
			Assert.Contains("demo.Named cannot be passed by value: it is an interface", report);
			// The build turned the interface back to pass by reference.
			Assert.Equal(ReferenceValueOptions.Reference, Info("demo.Named").referenceOrValue);
			// Loaded from its bytes, so the assembly holds no handle on the file and Dispose can
			// still delete the folder it is in.
			Assembly proxies = Assembly.Load(File.ReadAllBytes(dll));
			Type widget = proxies.GetType("demo.Widget", true);
			Assert.Equal("demo.Base", widget.BaseType.FullName);
			Assert.Equal(proxies.GetType("demo.Named"), widget.GetInterfaces()[0]);
			Assert.True(widget.GetInterfaces()[0].IsInterface);
			FieldInfo limit = widget.GetField("LIMIT");
			Assert.True(limit.IsStatic && limit.FieldType == typeof(int));
			Assert.Equal(typeof(string), widget.GetMethod("name").ReturnType);
			// No proxy method, since part() returns demo.Part, which is not among the proxies.
			Assert.Null(widget.GetMethod("part"));
			Assert.NotNull(widget.GetConstructor(Type.EmptyTypes));
			Assert.NotNull(proxies.GetType("demo.Base").GetField("id"));
		});
	}

	class Express : ProxyManager
	{
		public override bool isExpress() { return true; }
	}

	[Fact]
	public void G16_AnExpressLicenceBuildsTenProxiesAtMost()
	{
		Run(() =>
		{
			Load();
			// Runnable makes the count 11, one more than the Express limit of 10.
			AddClasses("java.lang.Runnable");
			Gui.Click(main, "checkAllInEnvMenuItem");
			Gui.Click(panel, "addButton");
			string dll = Path.Combine(jar.Dir, "express.dll");
			ExpectFileDialog(dll);
			Gui.ExpectMessage();
			Gui.Click(main, "buildMenuItem");
			WaitForThread("buildThread");
			Assert.Equal("You are trying to generate 11 proxies, but an Express license only allows generation of 10 proxies.\nPlease reduce the number of proxies to be generated and try again.", Last);
			// FileInfo.Length throws for a missing file, so this passes only if the save left an
			// empty file behind, with nothing written to it.
			Assert.Equal(0, new FileInfo(dll).Length);
		}, new Express());
	}

	[Fact]
	public void G16_StopEndsARunningBuild()
	{
		Run(() =>
		{
			Load();
			Add("demo.Widget", "demo.Base", "demo.Named");
			// the Java side has ended; the one that the build starts takes a while
			JavaStarter.Instance.killJavaSide();
			string slowJava = Path.Combine(jar.Dir, "slowjava");
			// The sleep keeps the build busy long enough for Stop to be enabled and clicked. exec
			// replaces the shell with java, so the process that is ended is java itself.
			File.WriteAllText(slowJava, "#!/bin/sh\nsleep 3\nexec java \"$@\"\n");
			Jar.Tool("chmod", "+x " + slowJava);
			JavaOption("javaExe", slowJava);
			string dll = Path.Combine(jar.Dir, "stopped.dll");
			ExpectFileDialog(dll);
			Gui.Click(main, "buildMenuItem");
			Thread build = (Thread)Gui.Get(panel, "buildThread");
			ToolBarButton stop = (ToolBarButton)Gui.Get(main, "stopButton");
			WaitFor(() => stop.Enabled);
			Gui.ExpectMessage(DialogResult.Yes);
			Gui.Call(Gui.Get(main, "toolbar1"), "OnButtonClick", new ToolBarButtonClickEventArgs(stop));
			// Two seconds is less than the three-second sleep in slowjava, so the thread can only
			// have ended through Stop, not by finishing the build.
			WaitFor(() => !build.IsAlive, 2);
			Application.DoEvents();
			Assert.Equal("Do you really want to terminate the current action?", Last);
			Assert.False(stop.Enabled);
			Assert.True(((MenuItem)Gui.Get(main, "projectMenu")).Enabled);
			Assert.Equal(0, new FileInfo(dll).Length);
			// the next operation runs to its end
			AddClasses("java.lang.Runnable");
			Assert.NotNull(Node(Environment, "java.lang.Runnable"));
			// Stopped before generation began, so no proxy was generated.
			Assert.DoesNotContain("Generating proxies", Output);
		});
	}

	[Fact]
	public void Errors_TheJavaSideIsNotRunning()
	{
		Run(() =>
		{
			// started by hand: not yet
			EditClasspath(jar.JarFile);
			// ExpectMessage is registered after the ClassListForm expectation, matching the order
			// the dialogs appear.
			AddClasses(() => Gui.ExpectMessage(), "demo.Widget");
			Assert.Equal("Unable to contact Java subsystem.  Did you remember to start it?", Last);
			// started automatically: the Java executable cannot be started
			JavaOption("startJavaAutomatically", "True");
			// A text file given as the Java executable cannot be started.
			JavaOption("javaExe", jar.NotAJar);
			AddClasses(() => Gui.ExpectMessage(), "demo.Widget");
			Assert.Equal("Unable to connect to Java side.  Please correct the problem and restart BELTATRAProxy.  See output window for more information.", Last);
			Assert.Contains("The Java side could not be started (" + jar.NotAJar + ")", Output);
			Assert.Null(Node(Environment, "demo"));
		}, setUp: () => JavaOption("startJavaAutomatically", "False"));
	}

	[Fact]
	public void Errors_JarsAndClassesThatCannotBeLoaded()
	{
		Run(() =>
		{
			ExpectFileDialog(jar.BrokenJar);
			Gui.ExpectMessage();
			Gui.Click(main, "addClassesFromJarFileMenuItem");
			WaitForThread("jarLoaderThread");
			Assert.Equal("The JAR file is not in the classpath.  Please add it and start again.", Last);
			EditClasspath(jar.BrokenJar);
			// The corruption message comes although text.jar is not in the classpath.
			ExpectFileDialog(jar.NotAJar);
			Gui.ExpectMessage();
			Gui.Click(main, "addClassesFromJarFileMenuItem");
			WaitForThread("jarLoaderThread");
			Assert.StartsWith("A problem was encountered in loading the jar file.  It may be due to the jar file, or one of its class files, being corrupted: ", Last);
			// an unknown name and a class whose dependency is left out of the jar are reported, the good class added
			string missing = null;
			Action<MissingClassesForm> readMissing = f => { missing = ((TextBox)Gui.Get(f, "missingClassesBox")).Text; Gui.Click(f, "okButton"); };
			AddClasses(() => Gui.Expect(readMissing), "demo.Missing", "demo.Order", "demo.Part");
			Assert.Equal("demo.Missing\r\ndemo.Ghost\r\n", missing);
			Assert.Contains("The class demo.Missing was not found.", Output);
			// The Java side names the missing dependency with slashes.
			Assert.Contains("The class demo/Ghost was not found.", Output);
			Assert.Equal("Part:ClassNode", Classes(Environment, "demo"));
			// adding the jar file goes on past that class
			ExpectFileDialog(jar.BrokenJar);
			Gui.Expect(readMissing);
			Gui.Click(main, "addClassesFromJarFileMenuItem");
			WaitForThread("jarLoaderThread");
			Assert.Equal("demo.Ghost\r\n", missing);
			// Order is left out. The other classes of the jar are still added.
			Assert.Equal("Base:ClassNode Named:InterfaceNode Part:ClassNode Widget:ClassNode Widget$Kind:ClassNode WidgetException:ExceptionNode", Classes(Environment, "demo"));
		});
	}

	[Fact]
	public void Errors_ABuildPathThatCannotBeWritten()
	{
		Run(() =>
		{
			Load();
			Add("demo.Base");
			ExpectFileDialog("/sys/proxies.dll");
			Gui.ExpectMessage();
			// The file dialog opens again after the message and is cancelled here.
			Gui.Expect<Form>(d => d.DialogResult = DialogResult.Cancel);
			Gui.Click(main, "buildMenuItem");
			// Second to last, because the reopened dialog is seen last.
			Assert.Equal("Sorry, you either cannot write to the specified file, or cannot write to the folder in which the file is located.", Gui.Seen[Gui.Seen.Count - 2]);
			Assert.Null(Gui.Get(panel, "buildThread"));
		});
	}

	static int Checked(TreeNodeCollection nodes)
	{
		int n = 0;
		foreach (TreeNode node in nodes)
			n += (node.Checked ? 1 : 0) + Checked(node.Nodes);
		return n;
	}
}
