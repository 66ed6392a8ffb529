using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using com.renrador.alvaDex;
using com.renrador.jnbproxy;
using Microsoft.CSharp;
using Microsoft.Win32;
using Xunit;

// G6-G16 in a Java->.NET project: the assembly list, .NET types in the panes, the proxy JAR written by the Java side.
public class JavaToDotNetTests : IDisposable
{
	/// <summary>
	/// nine types: an interface, a struct, an enum, a delegate, an exception, a nested type, a
	/// constant, an event, a property and two overloads told apart only by uint
	/// </summary>
	const string Source = @"namespace Shapes
{
	public interface IShape { double Area(); }
	public struct Point { public int X, Y; }
	public enum Color { Red, Green, Blue }
	public delegate void ShapeHandler(Shape s);
	public class ShapeException : System.Exception { public ShapeException(string message) : base(message) {} }
	public class Shape : IShape
	{
		string name = """";
		public string Name { get { return name; } set { name = value; } }
		public virtual double Area() { return 0; }
		public void Move(Point to) {}
	}
	public class Square : Shape
	{
		public double Side;
		public override double Area() { return Side * Side; }
		public void Scale(int factor) {}
		public void Scale(uint factor) {}
	}
	public class Canvas
	{
		public class Layer {}
		public const int MaxShapes = 10;
		public event ShapeHandler Drawn;
		public Color Background { get; set; }
		public void Draw(Shape s) { if (Drawn != null) Drawn(s); }
	}
}";
	/// <summary>
	/// ordinal order, as Names sorts; '+' marks the nested type
	/// </summary>
	static readonly string[] ShapeTypes = { "Shapes.Canvas", "Shapes.Canvas+Layer", "Shapes.Color", "Shapes.IShape", "Shapes.Point", "Shapes.Shape", "Shapes.ShapeException", "Shapes.ShapeHandler", "Shapes.Square" };

	readonly string dir = Path.Combine(Path.GetTempPath(), "j2n-" + Guid.NewGuid().ToString("N"));
	readonly string shapes, notes;
	int port;
	MainForm main;
	EditorPanel panel;

	public JavaToDotNetTests()
	{
		Directory.CreateDirectory(dir);
		// compiled once for each test, in its own folder
		shapes = Compile("Shapes.dll", Source);
		notes = Path.Combine(dir, "notes.dll");
		// a .dll that is not an assembly
		File.WriteAllText(notes, "not an assembly");
	}

	// Remoting is configured once a process, with the Java options' port: as at a new start of the program, and after it.
	static void ResetRemoting()
	{
		typeof(BELTATRARemotingConfiguration).GetField("configuration", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}

	public void Dispose()
	{
		JavaStarter.Instance.killJavaSide();
		ResetRemoting();
		Directory.Delete(dir, true);
	}

	string Compile(string name, string source, params string[] references)
	{
		// references let App.dll compile against Base.dll
		CompilerResults r = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters(references, Path.Combine(dir, name)), source);
		Assert.False(r.Errors.HasErrors, string.Join("\n", r.Errors.Cast<CompilerError>()));
		return r.PathToAssembly;
	}

	// A new Java->.NET project from the launch dialog, as a user starts BELTATRAProxy; the Java side on a free port.
	void Session(Action body)
	{
		Gui.Seen.Clear();
		Gui.PassLicenceGate();
		// port 0: the system picks a free port; the listener is stopped so the Java side can take
		// it
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		Gui.SetJavaOptions("binary", port);
		// the long-operation question is asked, so the tests answer LongOperation
		using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\RENRADOR\JNBRIDGEPRO\V4.1"))
			key.SetValue("AskDoLongOp", "True");
		// after the options, so the remoting takes this port
		ResetRemoting();
		Gui.Run(() =>
		{
			Gui.Expect<LaunchForm>(f => { ((RadioButton)Gui.Get(f, "newJavaNetRadioButton1")).Checked = true; Gui.Click(f, "okButton"); });
			// in a field, so the helpers reach the window
			using (main = new MainForm())
			{
				main.Show();
				panel = (EditorPanel)Gui.Get(main, "editorPanel");
				Assert.Equal(ProjectType.JavaToDotNet, panel.CurrentProject.ProjType);
				body();
			}
		});
	}

	// pumps the UI thread, to which the EP worker threads report with Invoke, until the thread has ended
	void WaitForThread(string field)
	{
		// a thread not started yet counts as ended
		Func<bool> done = () => { Thread t = (Thread)Gui.Get(panel, field); return t == null || !t.IsAlive; };
		// at most 60 seconds, pumping meanwhile
		for (DateTime end = DateTime.Now.AddSeconds(60); !done() && DateTime.Now < end; Thread.Sleep(20))
			Application.DoEvents();
		Assert.True(done(), field + " did not end; dialogs seen: " + string.Join(" | ", Gui.Seen));
	}

	// Edit Assembly List: EditClasspathForm, each file through its Add button (NewClasspathElem), OK
	void EditAssemblyList(params string[] files)
	{
		Gui.Expect<EditClasspathForm>(f =>
		{
			Assert.Equal("Edit Assembly List", f.Text);
			// each Add opens a dialog of its own: after this answer
			f.BeginInvoke((Action)(() =>
			{
				foreach (string file in files)
					Gui.Click(f, "addButton");
				Gui.Click(f, "okButton");
			}));
		});
		// queued now, before the click, one for each file in the order added
		foreach (string file in files)
			Gui.Expect<NewClasspathElem>(d =>
			{
				Assert.Equal("New Assembly List Element", d.Text);
				((TextBox)Gui.Get(d, "fileNameText")).Text = file;
				Gui.Click(d, "okButton");
			});
		Gui.Click(main, "editClasspathMenuItem");
	}

	// Mono's file dialogs: they open in the folder they remember, which may be gone; go to the file's folder, then choose the file
	static Action<Form> FileDialog(string file)
	{
		return d =>
		{
			object dialog = Gui.Get(d, "owner");
			// two passes: the folder first, then the file in it
			foreach (string path in new[] { Path.GetDirectoryName(file), file })
			{
				// the folder is listed by a thread that reports to the dialog with Invoke
				for (Thread lister; (lister = (Thread)Gui.Get(Gui.Get(dialog, "vfs"), "worker")) != null && lister.IsAlive; )
					Application.DoEvents();
				((ComboBox)Gui.Get(dialog, "fileNameComboBox")).Text = path;
				// as the dialog's Open/Save button does, with sender and event arguments
				Gui.Call(dialog, "OnClickOpenSaveButton", null, EventArgs.Empty);
			}
		};
	}

	void AddAssemblyFile(string file)
	{
		Gui.Expect<Form>(FileDialog(file));
		Gui.Click(main, "addClassesFromJarFileMenuItem");
		WaitForThread("jarLoaderThread");
	}

	// Add Classes from Assembly List: a name typed into ClassListForm, without its supporting types
	void AddTypeByName(string name)
	{
		Gui.Expect<ClassListForm>(f =>
		{
			((TextBox)Gui.Get(f, "className")).Text = name;
			((CheckBox)Gui.Get(f, "supportingClassCheckBox")).Checked = false;
			Gui.Click(f, "addButton");
			Gui.Click(f, "okButton");
		});
		Gui.Click(main, "addClassesFromClasspathMenuItem");
		WaitForThread("addFromClasspathThread");
	}

	// the build's file dialog, then what follows
	void Build(string jar, Action expectThen = null)
	{
		Gui.Expect<Form>(FileDialog(jar));
		if (expectThen != null)
			expectThen();
		Gui.Click(main, "buildMenuItem");
		WaitForThread("buildThread");
	}

	TreeView Tree(string name) { return (TreeView)Gui.Get(panel, name); }

	// the "Namespace.Type" of each class node in a pane
	string[] Names(string tree)
	{
		// two levels: namespace nodes, then type nodes; ordinal order, as ShapeTypes
		return Tree(tree).Nodes.Cast<TreeNode>().SelectMany(p => p.Nodes.Cast<TreeNode>()).Select(n => n.FullPath).OrderBy(n => n, StringComparer.Ordinal).ToArray();
	}

	TreeNode Node(string tree, string fullName)
	{
		// Single throws unless exactly one node matches
		return Tree(tree).Nodes.Cast<TreeNode>().SelectMany(p => p.Nodes.Cast<TreeNode>()).Single(n => n.FullPath == fullName);
	}

	// a mouse click on the node's check box, or a right click on the node, as the tree view gets it
	void Click(string tree, string fullName, MouseButtons button = MouseButtons.Left)
	{
		TreeNode node = Node(tree, fullName);
		// Bounds are used below: the node is scrolled into view first
		node.EnsureVisible();
		// 3 pixels inside the check box for a left click, inside the node for a right click
		int x = button == MouseButtons.Left ? (int)Gui.Call(Tree(tree), "CheckBoxLeft", node) + 3 : node.Bounds.X + 3;
		// called directly, as the tree view gets a mouse press
		Gui.Call(Tree(tree), "OnMouseDown", new MouseEventArgs(button, 1, x, node.Bounds.Y + 3, 0));
	}

	string[] Checked(string tree)
	{
		return Names(tree).Where(n => Node(tree, n).Checked).ToArray();
	}

	string Output { get { return ((TextBox)Gui.Get(main, "outputBox")).Text; } }
	string Signature { get { return ((RichTextBox)Gui.Get(panel, "signatureTextBox")).Text; } }

	[Fact]
	public void G6_EditAssemblyListLoadsAssembliesAndReportsTheOthers()
	{
		Session(() =>
		{
			EditAssemblyList(shapes, notes);
			// both kept in the list, even the file that is not an assembly
			Assert.Equal(new[] { shapes, notes }, panel.CurrentProject.Classpath.toArray());
			Assert.Equal("The following files specified in the assembly list are not .NET assemblies.\nPlease make corrections and try again.\n\t" + notes, Gui.Seen.Last());
			// again: the list shows the elements checked; an unchecked one is left out
			Gui.Expect<EditClasspathForm>(f =>
			{
				CheckedListBox list = (CheckedListBox)Gui.Get(f, "classpathList");
				Assert.Equal(new[] { shapes, notes }, list.CheckedItems.Cast<string>());
				// index 1 is notes.dll
				list.SetItemChecked(1, false);
				Gui.Click(f, "okButton");
			});
			Gui.Seen.Clear();
			Gui.Click(main, "editClasspathMenuItem");
			Assert.Equal(new[] { "EditClasspathForm" }, Gui.Seen);
			Assert.Equal(new[] { shapes }, panel.CurrentProject.Classpath.toArray());
			AddTypeByName("Shapes.Point");
			// even without supporting types, the base type comes along
			Assert.Equal(new[] { "Shapes.Point", "System.ValueType" }, Names("environmentTree"));
		});
	}

	[Fact]
	public void G7_AddTheTypesOfAnAssemblyFile()
	{
		Session(() =>
		{
			EditAssemblyList(shapes);
			AddAssemblyFile(shapes);
			Assert.Equal(ShapeTypes, Names("environmentTree"));
			Assert.Equal("InterfaceNode", Node("environmentTree", "Shapes.IShape").GetType().Name);
			Assert.Equal("ExceptionNode", Node("environmentTree", "Shapes.ShapeException").GetType().Name);
			// a struct shows as a class node
			Assert.Equal("ClassNode", Node("environmentTree", "Shapes.Point").GetType().Name);
			Assert.Contains("getting from assembly: Shapes.Square", Output);
			Assert.Contains("OPERATION COMPLETED (" + shapes + ")", Output);
			// the output pane takes a long value from a worker thread too, as the other values
			bool check = Control.CheckForIllegalCrossThreadCalls;
			Control.CheckForIllegalCrossThreadCalls = true;
			Exception error = null;
			try
			{
				Tree("environmentTree").Focus();
				// 4294967296 is 2^32, one more than uint.MaxValue: too large for an int
				Thread writer = new Thread(() => { try { StandardIO.Out.WriteLine(4294967296L); } catch (Exception e) { error = e; } });
				writer.Start();
				// pumped while the writer runs, since it may report to this thread
				while (writer.IsAlive)
					Application.DoEvents();
			}
			finally { Control.CheckForIllegalCrossThreadCalls = check; }
			Assert.Null(error);
			Assert.Contains("4294967296", Output);
		});
	}

	[Fact]
	public void G8_AddTypesByNameWithAndWithoutSupportingTypes()
	{
		Session(() =>
		{
			EditAssemblyList(shapes);
			Gui.Expect<ClassListForm>(f =>
			{
				// the misspelt name with supporting types, System.Type without, and a type the
				// assembly lacks
				foreach (string name in new[] { "Shapes.Sqare", "System.Type", "Shapes.Circle" })
				{
					((TextBox)Gui.Get(f, "className")).Text = name;
					((CheckBox)Gui.Get(f, "supportingClassCheckBox")).Checked = name == "Shapes.Sqare";
					Gui.Click(f, "addButton");
				}
				// the misspelt name corrected in EditClassListItemForm, a dialog of its own: after this answer
				((ListView)Gui.Get(f, "classList")).Items[0].Selected = true;
				f.BeginInvoke((Action)(() => { Gui.Click(f, "editButton"); Gui.Click(f, "okButton"); }));
			});
			Gui.Expect<EditClassListItemForm>(f =>
			{
				// the supporting-types choice carried over from the list
				Assert.Equal("Yes", f.GetSupportingClasses);
				((TextBox)Gui.Get(f, "classNameBox")).Text = "Shapes.Square";
				Gui.Click(f, "okButton");
			});
			// supporting types make a long operation, asked about first
			Gui.Expect<LongOperation>(f => Gui.Click(f, "yesButton"));
			Gui.Expect<MissingClassesForm>(f =>
			{
				Assert.Contains("following .NET classes", ((Label)Gui.Get(f, "label1")).Text);
				Assert.Equal("Shapes.Circle\r\n", ((TextBox)Gui.Get(f, "missingClassesBox")).Text);
				Gui.Click(f, "okButton");
			});
			Gui.Click(main, "addClassesFromClasspathMenuItem");
			WaitForThread("addFromClasspathThread");
			string[] names = Names("environmentTree");
			// Square with what its signatures use; Type with its base types and interfaces only
			Assert.Equal(new[] { "Shapes.IShape", "Shapes.Point", "Shapes.Shape", "Shapes.Square" }, names.Where(n => n.StartsWith("Shapes.")));
			Assert.Contains("System.Type", names);
			Assert.Contains("System.Reflection.MemberInfo", names);
			// Type.Assembly uses Assembly in a signature, but it is neither a base type nor an
			// interface of Type: it comes only with supporting types
			Assert.DoesNotContain("System.Reflection.Assembly", names);
			Assert.Contains("The class Shapes.Circle was not found.", Output);
		});
	}

	[Fact]
	public void G9_SignatureOfADotNetTypeWithPropertiesAndEvents()
	{
		Session(() =>
		{
			EditAssemblyList(shapes);
			AddAssemblyFile(shapes);
			Tree("environmentTree").SelectedNode = Node("environmentTree", "Shapes.Canvas");
			Assert.Equal("public \r\nclass\r\nShapes.Canvas\r\nextends \r\n\tSystem.Object\r\n{\r\n\tpublic static final int MaxShapes;\r\n\r\n\tpublic Shapes.Canvas ();\r\n\r\n"
				+ "\tpublic Shapes.Color Background { get; set; };\r\n\r\n\tpublic event Shapes.ShapeHandler Drawn;\r\n\r\n\tpublic System.Void Draw (Shapes.Shape);\r\n}", Signature);
			Tree("environmentTree").SelectedNode = Node("environmentTree", "Shapes.Point");
			Assert.StartsWith("public final \r\nstruct\r\nShapes.Point\r\nextends \r\n\tSystem.ValueType\r\n{\r\n\tpublic int X;\r\n\tpublic int Y;", Signature);
		});
	}

	[Fact]
	public void G10_AddAddPlusAndDelete()
	{
		Session(() =>
		{
			// User.Get returns Loose: Loose is in the assembly list, but not yet in the
			// environment
			string loose = Compile("Loose.dll", "public class Loose {} public class User { public Loose Get() { return null; } }");
			EditAssemblyList(shapes, loose);
			AddAssemblyFile(shapes);
			// set directly, not through the mouse
			Node("environmentTree", "Shapes.Canvas").Checked = true;
			Gui.Click(panel, "addButton");
			Assert.Equal(new[] { "Shapes.Canvas" }, Names("proxyTreeView"));
			// Add+: Square with the types its members use; those not in the environment go there too
			Gui.Click(main, "clearAllInEnvMenuItem");
			Node("environmentTree", "Shapes.Square").Checked = true;
			Gui.Expect<LongOperation>(f => Gui.Click(f, "yesButton"));
			Gui.Click(panel, "addPlusButton");
			WaitForThread("addPlusThread");
			// Point brings System.ValueType
			Assert.Equal(new[] { "Shapes.Canvas", "Shapes.IShape", "Shapes.Point", "Shapes.Shape", "Shapes.Square", "System.ValueType" }, Names("proxyTreeView"));
			Assert.Equal(ShapeTypes.Concat(new[] { "System.ValueType" }), Names("environmentTree"));
			Node("proxyTreeView", "Shapes.Square").Checked = true;
			Node("proxyTreeView", "System.ValueType").Checked = true;
			Gui.Click(panel, "deleteButton");
			// Point stays, though its base type has gone
			Assert.Equal(new[] { "Shapes.Canvas", "Shapes.IShape", "Shapes.Point", "Shapes.Shape" }, Names("proxyTreeView"));
			// Add+ of a type of the default namespace, and a type it uses that is not in the environment yet
			AddTypeByName("User");
			Gui.Click(main, "clearAllInEnvMenuItem");
			Node("environmentTree", "<<default package>>.User").Checked = true;
			Gui.Expect<LongOperation>(f => Gui.Click(f, "yesButton"));
			Gui.Click(panel, "addPlusButton");
			WaitForThread("addPlusThread");
			// ordinally, '<' sorts before letters: the default namespace comes first
			Assert.Equal(new[] { "<<default package>>.Loose", "<<default package>>.User" }, Names("proxyTreeView").Take(2));
		});
	}

	[Fact]
	public void G11_CheckAllClearAllAndTheCheckRulesOfDotNetTypes()
	{
		Session(() =>
		{
			EditAssemblyList(shapes);
			AddAssemblyFile(shapes);
			AddTypeByName("System.Type");
			// System.Object and System.Type always go to the exposed proxies, and are never checked there
			Gui.Click(main, "clearAllInEnvMenuItem");
			// nothing checked, and Type still goes to the exposed proxies
			Gui.Click(panel, "addButton");
			Assert.Equal(new[] { "System.Type" }, Names("proxyTreeView"));
			Gui.Click(main, "checkAllInEnvMenuItem");
			Assert.Equal(Names("environmentTree"), Checked("environmentTree"));
			Gui.Click(panel, "addButton");
			Gui.Click(main, "checkAllInExpProxiesMenuItem");
			Assert.Equal(Names("proxyTreeView").Where(n => n != "System.Type"), Checked("proxyTreeView"));
			Gui.Click(main, "clearAllInExpProxiesMenuItem");
			Assert.Empty(Checked("proxyTreeView"));
			// Type's check box does not take a click
			Click("proxyTreeView", "System.Type");
			Assert.Empty(Checked("proxyTreeView"));
			// a nested type (Outer+Inner) by mouse: checking it checks its enclosing type, unchecking that unchecks it
			Gui.Click(main, "clearAllInEnvMenuItem");
			Click("environmentTree", "Shapes.Canvas+Layer");
			Assert.Equal(new[] { "Shapes.Canvas", "Shapes.Canvas+Layer" }, Checked("environmentTree"));
			Click("environmentTree", "Shapes.Canvas");
			Assert.Empty(Checked("environmentTree"));
			// in the exposed proxies too, checking the enclosing type checks the nested one
			Click("proxyTreeView", "Shapes.Canvas");
			Assert.Equal(new[] { "Shapes.Canvas", "Shapes.Canvas+Layer" }, Checked("proxyTreeView"));
		});
	}

	[Fact]
	public void G12_UndoAndRedoAddingAnAssemblyFile()
	{
		Session(() =>
		{
			EditAssemblyList(shapes);
			AddAssemblyFile(shapes);
			MenuItem undo = (MenuItem)Gui.Get(main, "undoMenuItem"), redo = (MenuItem)Gui.Get(main, "redoMenuItem");
			Assert.True(undo.Enabled);
			Assert.Equal("&Undo AddJar", undo.Text);
			Gui.Click(main, "undoMenuItem");
			Assert.Empty(Names("environmentTree"));
			Assert.EndsWith("*", main.Text); // the assembly list is still edited
			// Add is disabled while the environment is empty
			Assert.False(((Button)Gui.Get(panel, "addButton")).Enabled);
			Assert.True(redo.Enabled);
			Assert.Equal("&Redo AddJar", redo.Text);
			Gui.Click(main, "redoMenuItem");
			Assert.Equal(ShapeTypes, Names("environmentTree"));
			Assert.True(((Button)Gui.Get(panel, "addButton")).Enabled);
			Assert.Equal("&Undo AddJar", undo.Text);
		});
	}

	[Fact]
	public void G13_FindUpWholeWordMatchCaseThenFindNext()
	{
		Session(() =>
		{
			EditAssemblyList(shapes);
			AddAssemblyFile(shapes);
			Gui.Expect<FindForm>(f =>
			{
				((TextBox)Gui.Get(f, "findTextBox")).Text = "Shape";
				((RadioButton)Gui.Get(f, "environmentRadio")).Checked = true;
				((RadioButton)Gui.Get(f, "upRadio")).Checked = true;
				((CheckBox)Gui.Get(f, "wholeWordCheckBox")).Checked = true;
				((CheckBox)Gui.Get(f, "matchCaseCheckBox")).Checked = true;
				Gui.Click(f, "findButton");
			});
			Gui.Click(main, "findMenuItem");
			// whole word and match case find Shape, not Shapes, Square or ShapeException
			Assert.Equal("Shapes.Shape", Tree("environmentTree").SelectedNode.FullPath);
			Assert.StartsWith("public \r\nclass\r\nShapes.Shape\r\nextends \r\n\tSystem.Object\r\nimplements \r\n\tShapes.IShape\r\n", Signature);
			Gui.Seen.Clear();
			// the next one found upward wraps back to the start
			Gui.Click(main, "findNextMenuItem");
			Assert.Equal(new[] { "Search has returned to starting point" }, Gui.Seen);
			Assert.Equal("Shapes", Tree("environmentTree").SelectedNode.FullPath);
			// upwards in the empty exposed proxies
			Gui.Expect<FindForm>(f => { f.ScanProxies = true; Gui.Click(f, "findButton"); });
			Gui.ExpectMessage();
			Gui.Click(main, "findMenuItem");
			Assert.Equal("Nothing found", Gui.Seen.Last());
			// Find Next once the search's start and the class found have been deleted from the exposed proxies
			foreach (string type in new[] { "Canvas", "IShape", "Point", "Shape", "Square" })
				Node("environmentTree", "Shapes." + type).Checked = true;
			Gui.Click(panel, "addButton");
			// the search starts at Square
			Tree("proxyTreeView").SelectedNode = Node("proxyTreeView", "Shapes.Square");
			Gui.Expect<FindForm>(f => { f.FindText = "Canvas"; f.ScanProxies = true; Gui.Click(f, "findButton"); });
			Gui.Click(main, "findMenuItem");
			Assert.Same(Node("proxyTreeView", "Shapes.Canvas"), Tree("proxyTreeView").SelectedNode);
			// both the start and the one found deleted before Find Next
			Node("proxyTreeView", "Shapes.Canvas").Checked = Node("proxyTreeView", "Shapes.Square").Checked = true;
			Gui.Click(panel, "deleteButton");
			Gui.ExpectMessage();
			Gui.Click(main, "findNextMenuItem");
			Assert.Equal("Search has returned to starting point", Gui.Seen.Last());
		});
	}

	[Fact]
	public void G15_PassByReferenceOrValueDialogAndRightClickMenu()
	{
		Session(() =>
		{
			EditAssemblyList(shapes);
			AddAssemblyFile(shapes);
			Gui.Click(main, "checkAllInEnvMenuItem");
			Gui.Click(panel, "addButton");
			Gui.Expect<ReferenceValueForm>(f =>
			{
				ListView list = (ListView)Gui.Get(f, "classListView");
				Func<string, string> buttons = name =>
				{
					foreach (ListViewItem item in list.Items)
						item.Selected = item.Text == name;
					// a 1 for each enabled button: by reference, public fields, JavaBean, mapped
					return string.Concat(new[] { "byReferenceButton", "byValueFieldsButton", "byValueJavaBeansButton", "byValueMappedButton" }.Select(b => ((Button)Gui.Get(f, b)).Enabled ? "1" : "0"));
				};
				// an enum stays by reference; JavaBeans are for Java classes only
				Assert.Equal("0000", buttons("Shapes.Color"));
				// a struct: by reference or by public fields
				Assert.Equal("1100", buttons("Shapes.Point"));
				Gui.Click(f, "byValueFieldsButton");
				Gui.Click(f, "okButton");
			});
			Gui.Click(main, "referenceValueMenuItem");
			TreeNode point = Node("proxyTreeView", "Shapes.Point");
			Assert.Equal(ReferenceValueOptions.MarshalByValueFields, ((InternedClassInfo)point.Tag).referenceOrValue);
			Assert.Equal(Color.Blue, point.ForeColor);
			// the right-click menu pops up (and waits) on the node: look at it, close it, choose
			ContextMenu menu = (ContextMenu)Gui.Get(panel, "referenceValueMenu");
			string[] items = null;
			// the popup waits in a loop of its own; the queued action runs inside it, reads the
			// items and hides the menu
			menu.Popup += (s, e) => panel.BeginInvoke((Action)(() =>
			{
				// " -" marks a disabled item, " *" a checked one
				items = menu.MenuItems.Cast<MenuItem>().Select(m => m.Text + (m.Enabled ? "" : " -") + (m.Checked ? " *" : "")).ToArray();
				Gui.Call(menu, "Hide");
			}));
			Click("proxyTreeView", "Shapes.ShapeException", MouseButtons.Right);
			Assert.Equal(new[] { "Call by reference (black) *", "Call by value (public fields and properties) (blue)", "Call by value (JavaBean convention) (red) -",
				"Call by value (mapped) (green) -", "-", "Thread-true -" }, items);
			// acts on the node right-clicked
			Gui.Click(panel, "ValueFieldsMenuItem");
			TreeNode exception = Node("proxyTreeView", "Shapes.ShapeException");
			Assert.Equal(ReferenceValueOptions.MarshalByValueFields, ((InternedClassInfo)exception.Tag).referenceOrValue);
			Assert.Equal(Color.Blue, exception.ForeColor);
		});
	}

	static string Run(string exe, string args)
	{
		// output and error together, once the process has ended
		ProcessStartInfo info = new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
		using (Process p = Process.Start(info))
		{
			string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	[Fact]
	public void G16_BuildWritesTheProxyJarThroughTheJavaSide()
	{
		string jar = Path.Combine(dir, "ShapeProxies.jar");
		Session(() =>
		{
			EditAssemblyList(shapes);
			AddAssemblyFile(shapes);
			Gui.Click(main, "checkAllInEnvMenuItem");
			Gui.Click(panel, "addButton");
			// by value, but it has no constructor without parameters
			Gui.Expect<ReferenceValueForm>(f =>
			{
				foreach (ListViewItem item in ((ListView)Gui.Get(f, "classListView")).Items)
					item.Selected = item.Text == "Shapes.ShapeException";
				Gui.Click(f, "byValueFieldsButton");
				Gui.Click(f, "okButton");
			});
			Gui.Click(main, "referenceValueMenuItem");
			// queued after the build's file dialog, in the order they open
			Build(jar, () =>
			{
				// Scale(uint) is Scale(int) in Java
				Gui.Expect<NotGeneratedInfo>(f =>
				{
					Assert.Equal("method System.Void Scale(System.UInt32)\r\n", ((TextBox)Gui.Get(f, "membersBox")).Text);
					Gui.Click(f, "okButton");
				});
				Gui.Expect<RefValReportForm>(f =>
				{
					Assert.Equal("Shapes.ShapeException cannot be passed by value: it has no public constructor without parameters. It is passed by reference.\r\n",
						((TextBox)Gui.Get(f, "reportTextBox")).Text);
					Gui.Click(f, "okButton");
				});
			});
			// the dialogs before ReferenceValueForm are from the set-up
			Assert.Equal(new[] { "ReferenceValueForm", "DialogForm", "NotGeneratedInfo", "RefValReportForm" }, Gui.Seen.SkipWhile(s => s != "ReferenceValueForm"));
			// nine types, Square the ninth
			Assert.Contains("9/9: Shapes.Square...", Output);
			Assert.Contains("BUILD COMPLETED", Output);
			// the build falls back to by reference
			Assert.Equal(ReferenceValueOptions.Reference, ((InternedClassInfo)Node("proxyTreeView", "Shapes.ShapeException").Tag).referenceOrValue);
		});
		// jar entries use '/' for '.' and '$' for a nested type's '+'
		Assert.Equal(ShapeTypes.Select(t => t.Replace('.', '/').Replace('+', '$') + ".class").OrderBy(e => e, StringComparer.Ordinal), Run("jar", "tf " + jar).Split('\n').Where(e => e.EndsWith(".class")).OrderBy(e => e, StringComparer.Ordinal));
		// -constants prints a constant's value, MaxShapes = 10
		string javap = Run("javap", "-constants -cp " + jar + " Shapes.Canvas Shapes.Square Shapes.ShapeException Shapes.ShapeHandler");
		// a property as get_ and set_, an event as add_ and remove_, a delegate as an abstract
		// class with Invoke, and one Scale(int) for both overloads
		foreach (string member in new[] { "public static final int MaxShapes = 10;", "public Shapes.Color get_Background();", "public void set_Background(Shapes.Color);",
			"public void add_Drawn(Shapes.ShapeHandler);", "public void remove_Drawn(Shapes.ShapeHandler);", "public void Draw(Shapes.Shape);",
			"public class Shapes.Square extends Shapes.Shape", "public void Scale(int);", "public Shapes.ShapeException(java.lang.String);",
			"public abstract class Shapes.ShapeHandler", "public abstract void Invoke(Shapes.Shape);" })
			Assert.Contains(member, javap);
	}

	[Fact]
	public void Errors_MissingReferencesNonAssemblyAndNoJavaSideAtBuild()
	{
		Directory.CreateDirectory(Path.Combine(dir, "lib"));
		// Base.dll in lib/, which the assembly list does not hold; App.dll needs it
		string lib = Compile(Path.Combine("lib", "Base.dll"), "namespace Lib { public class Base {} }");
		string app = Compile("App.dll", "namespace App { public class Derived : Lib.Base {} }", lib);
		Session(() =>
		{
			EditAssemblyList(shapes, app, notes);
			Gui.Seen.Clear();
			AddAssemblyFile(app);
			// in the list, but not an assembly
			AddAssemblyFile(notes);
			Assert.Equal(new[] { "DialogForm", "At least one of the assemblies referenced by the requested assembly file was not found in the assembly list.  "
				+ "Please correct the problem before attempting to reload the assembly file. \n\nCould not load file or assembly 'Base, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null' or one of its dependencies.",
				"DialogForm", "The requested assembly file was not found in the assembly list.  Please correct the problem before attempting to reload the assembly file" }, Gui.Seen);
			// neither load adds a type
			Assert.Empty(Names("environmentTree"));
			AddAssemblyFile(shapes);
			Gui.Click(main, "checkAllInEnvMenuItem");
			Gui.Click(panel, "addButton");
			// a Java that ends at once
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\RenraDor\RenraDorPro\V4.1\JavaOptions"))
				key.SetValue("javaExe", "/bin/false");
			Gui.Seen.Clear();
			Build(Path.Combine(dir, "ShapeProxies.jar"));
			// put back at once for the rest of the session
			Gui.SetJavaOptions("binary", port);
			Assert.Equal(new[] { "DialogForm", "Unable to connect to Java side.  Please correct the problem and restart BELTATRAProxy.  See output window for more information." }, Gui.Seen);
			// the exit code of /bin/false
			Assert.Contains("The Java side has ended (exit code 1).", Output);
			Assert.DoesNotContain("BUILD COMPLETED", Output);
		});
	}
}
