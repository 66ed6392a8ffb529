using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using com.renrador.jnbproxy;
using com.renrador.jnbproxy.proxym;
using Microsoft.Win32;
using Xunit;

// the forms, the registry and the Java side are shared by all tests: one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives BELTATRAProxy's forms as a user does: on one UI thread, answering each modal dialog in turn.
static class Gui
{
	/// <summary>
	/// private and static members too: the tests reach into the forms by name
	/// </summary>
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
	/// <summary>
	/// answers in the order the dialogs open; one that does not match its dialog is used up all the
	/// same
	/// </summary>
	static readonly Queue<Func<Form, bool>> answers = new Queue<Func<Form, bool>>();
	/// <summary>
	/// the timer sees a dialog on every tick until it has closed: each dialog takes only one answer
	/// </summary>
	static readonly HashSet<Form> answered = new HashSet<Form>();
	// the texts of the message boxes and the types of the unexpected dialogs seen, in order
	public static readonly List<string> Seen = new List<string>();

	// The licence server stand-in always refuses: the test puts the gate's cached ProxyManager in place.
	public static void PassLicenceGate()
	{
		typeof(ProxyMFactory).GetField("manager", All).SetValue(null, new ProxyManager());
	}

	// Java options as JavaOptions reads them: the Java side of stubs/ started automatically.
	public static void SetJavaOptions(string protocol = "binary", int port = 6085)
	{
		// as at a fresh start of the program: remoting is configured once per process
		typeof(BELTATRARemotingConfiguration).GetField("configuration", All).SetValue(null, null);
		using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\RenraDor\RenraDorPro\V4.1\JavaOptions"))
		{
			key.SetValue("startJavaAutomatically", "True");
			key.SetValue("javaExe", "/usr/bin/java");
			key.SetValue("jaxpLibraries", "");
			key.SetValue("jnbcoreFile", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "jnbcore.jar")));
			key.SetValue("bcelFile", "/usr/share/java/bcel.jar");
			key.SetValue("protocol", protocol);
			key.SetValue("remotePort", port.ToString());
			key.SetValue("jvmDll", "/usr/bin/java");
		}
	}

	// Runs body on its own UI thread; each modal dialog that opens meanwhile goes to the next answer.
	public static void Run(Action body)
	{
		Exception error = null;
		Thread thread = new Thread(() =>
		{
			// a Windows Forms timer ticks on this thread's message loop, which goes on inside
			// ShowDialog: that is how a blocked dialog gets its answer
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += (s, e) => answerDialogs();
			timer.Start();
			// the finally clears what is left, so it does not carry into the next Run
			try { body(); }
			catch (Exception exc) { error = exc; }
			finally { timer.Dispose(); answers.Clear(); answered.Clear(); }
		});
		// Windows Forms dialogs need a single-threaded apartment
		thread.SetApartmentState(ApartmentState.STA);
		thread.IsBackground = true; // a UI that hangs does not keep the runner
		thread.Start();
		if (!thread.Join(TimeSpan.FromMinutes(2)))
			throw new TimeoutException("The UI did not finish; dialogs seen: " + string.Join(" | ", Seen));
		// a call through reflection wraps the exception: the inner one is rethrown with its stack
		// trace kept
		if (error != null)
			ExceptionDispatchInfo.Capture(error is TargetInvocationException ? error.InnerException : error).Throw();
	}

	// The next dialog is a T: act on it (and close it).
	public static void Expect<T>(Action<T> act) where T : Form
	{
		// a dialog of another type gets no answer and is cancelled
		answers.Enqueue(f => { if (!(f is T)) return false; act((T)f); return true; });
	}

	// The next dialog is a message box: answer it with result.
	public static void ExpectMessage(DialogResult result = DialogResult.OK)
	{
		answers.Enqueue(f => { if (!isMessageBox(f)) return false; f.DialogResult = result; return true; });
	}

	static bool isMessageBox(Form f)
	{
		return f.GetType().Name == "MessageBoxForm";
	}

	static void answerDialogs()
	{
		// a copy: answering a dialog closes it and changes OpenForms
		foreach (Form f in new ArrayList(Application.OpenForms))
		{
			if (!f.Modal || !f.Visible || answered.Contains(f))
				continue;
			answered.Add(f);
			f.VisibleChanged += forget; // once closed, a dialog shown again (file dialogs are) is answered anew
			// a message box by its text, any other dialog by its type name
			Seen.Add(isMessageBox(f) ? (string)Get(f, "msgbox_text") : f.GetType().Name);
			if (answers.Count == 0 || !answers.Dequeue()(f))
				f.DialogResult = DialogResult.Cancel; // unexpected: Seen tells
		}
	}

	static void forget(object sender, EventArgs e)
	{
		Form f = (Form)sender;
		if (!f.Visible && answered.Remove(f))
			f.VisibleChanged -= forget;
	}

	public static object Get(object o, string name)
	{
		// o may be a Type, for static members; base types are walked since their private members
		// are not found through a derived type
		for (Type t = o as Type ?? o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, All);
			if (f != null) return f.GetValue(o is Type ? null : o);
			PropertyInfo p = t.GetProperty(name, All);
			if (p != null) return p.GetValue(o is Type ? null : o);
		}
		throw new MissingMemberException(o.GetType().Name, name);
	}

	public static object Call(object o, string name, params object[] args)
	{
		for (Type t = o as Type ?? o.GetType(); t != null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(All))
				if (m.Name == name && m.GetParameters().Length == args.Length)
					return m.Invoke(o is Type ? null : o, args);
		throw new MissingMethodException(o.GetType().Name, name);
	}

	// Clicks the named menu item or button of form, as the user does.
	public static void Click(object form, string name)
	{
		object c = Get(form, name);
		// anything not a menu item is taken for a button
		if (c is MenuItem) ((MenuItem)c).PerformClick(); else ((Button)c).PerformClick();
	}
}
