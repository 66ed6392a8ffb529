using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using com.renrador.jnbproxy;

namespace com.renrador.alvaDex
{
	/// <summary>
	/// Starts and stops the Java side (jnbcore), with the Java options and the project's
	/// classpath, and forwards its output to the output pane.
	/// </summary>
	public class JavaStarter
	{
		private const int ANSWERTIMEOUT = 20000;	// milliseconds the Java side has to answer

		public static readonly JavaStarter Instance = new JavaStarter();

		private Process javaSide;
		private Thread outputPoller;
		private Thread errorPoller;

		private JavaStarter()
		{
		}

		/// <summary>
		/// Ends the running Java side and, when the project needs one, starts it with the project's classpath.
		/// </summary>
		public void javaRestart(ProjectDocument project, EditorPanel panel)
		{
			// The old Java side and its output pollers are always ended first, even when nothing
			// new is started.
			killJavaSide();
			if (project != null && project.needJavaSide())
			{
				JavaOptions options = readOptions();
				// Nothing is started for shared memory, where the Java side runs inside the
				// remoting layer, or when the user starts the Java side.
				if (options != null && options.StartJavaAutomatically && options.Protocol != JavaScheme.SHAREDMEM)
				{
					start(project, options);
				}
			}
		}

		/// <summary>
		/// Makes sure the Java side that it starts is up and answering; false, with the reason in the output pane, when it is not.
		/// A Java side that the user starts is not waited for: when it does not answer, EditorPanel asks whether it was started.
		/// </summary>
		public bool checkJavaStart(ProjectDocument project, EditorPanel panel)
		{
			JavaOptions options = readOptions();
			if (options == null)
			{
				return false;
			}
			if (options.Protocol == JavaScheme.SHAREDMEM || !options.StartJavaAutomatically)
			{
				return true;		// the Java side runs inside the remoting layer, or the user runs it
			}
			// A Java side that has already exited is started again; start disposes the old Process
			// before replacing it.
			if (javaSide == null || javaSide.HasExited)
			{
				if (!start(project, options))
				{
					return false;
				}
			}
			// Only the local host is probed, because start always launches the Java side on this
			// machine.
			string host = "127.0.0.1";
			DateTime deadline = DateTime.Now.AddMilliseconds(ANSWERTIMEOUT);
			// Polls every 250 ms, and each probe waits up to 1000 ms. The loop can therefore
			// overrun the 20000 ms deadline by about a second.
			while (!answers(host, options.RemotePort))
			{
				// A process that exits while being waited for is reported at once instead of at
				// the deadline.
				if (javaSide != null && javaSide.HasExited)
				{
					output("The Java side has ended (exit code " + javaSide.ExitCode + ").");
					return false;
				}
				if (DateTime.Now > deadline)
				{
					output("The Java side does not answer on " + host + ":" + options.RemotePort + ".");
					return false;
				}
				Thread.Sleep(250);
			}
			return true;
		}

		public void javaStop()
		{
			if (javaSide != null)
			{
				try
				{
					if (!javaSide.HasExited)
					{
						javaSide.Kill();
						// Waits at most 5000 ms; the Process is disposed afterwards even if the
						// process has not exited by then.
						javaSide.WaitForExit(5000);
					}
				}
				catch (InvalidOperationException)
				{
					// it has ended meanwhile
				}
				javaSide.Dispose();
				javaSide = null;
			}
		}

		public void killJavaSide()
		{
			javaStop();
			killPollingThreads();
		}

		public void killPollingThreads()
		{
			abort(outputPoller);
			abort(errorPoller);
			outputPoller = null;
			errorPoller = null;
		}

		// <JavaExe> [-Xmx<JavaMem>] -cp <JnbcoreFile>:<BcelFile> com.renrador.jnbcore.JavaSide <RemotePort> "<classpath>"
		private bool start(ProjectDocument project, JavaOptions options)
		{
			string classpath = project == null || project.Classpath == null ? "" : project.Classpath.ToString();
			ProcessStartInfo info = new ProcessStartInfo(options.JavaExe);
			// With JavaMem "512m" and RemotePort 8085 this gives -Xmx512m -cp
			// "<jnbcore><sep><bcel>" com.renrador.jnbcore.JavaSide 8085 "<classpath>".
			// Path.PathSeparator is ';' on Windows and ':' elsewhere.
			info.Arguments = (String.IsNullOrEmpty(options.JavaMem) ? "" : "-Xmx" + options.JavaMem + " ")
				+ "-cp \"" + options.JnbcoreFile + Path.PathSeparator + options.BcelFile + "\""
				+ " com.renrador.jnbcore.JavaSide " + options.RemotePort + " \"" + classpath + "\"";
			// Output and error can only be redirected when UseShellExecute is false.
			info.UseShellExecute = false;
			info.CreateNoWindow = true;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			if (javaSide != null)
			{
				javaSide.Dispose();		// it has ended on its own
			}
			try
			{
				javaSide = Process.Start(info);
			}
			catch (Exception e)
			{
				output("The Java side could not be started (" + options.JavaExe + "): " + e.Message);
				return false;
			}
			// Each redirected stream is drained on its own thread, so a full pipe cannot stall the
			// Java side.
			outputPoller = poll(javaSide.StandardOutput);
			errorPoller = poll(javaSide.StandardError);
			return true;
		}

		private static Thread poll(StreamReader reader)
		{
			Thread poller = new Thread(delegate()
			{
				try
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						output(line);
					}
				}
				catch (Exception)
				{
					// the Java side or the output pane has gone
				}
			});
			// Background threads do not keep the process alive after the main form has closed.
			poller.IsBackground = true;
			poller.Start();
			return poller;
		}

		private static bool answers(string host, int port)
		{
			using (TcpClient client = new TcpClient())
			{
				try
				{
					IAsyncResult connecting = client.BeginConnect(host, port, null, null);
					if (!connecting.AsyncWaitHandle.WaitOne(1000))
					{
						return false;
					}
					client.EndConnect(connecting);
					return true;
				}
				catch (SocketException)
				{
					return false;
				}
			}
		}

		private static JavaOptions readOptions()
		{
			try
			{
				// The constructor reads the saved Java options and throws
				// InvalidJavaOptionsException when required ones are missing.
				return new JavaOptions();
			}
			catch (InvalidJavaOptionsException)
			{
				output("The Java options are incomplete: the Java side cannot be started.");
				return null;
			}
		}

		private static void abort(Thread thread)
		{
			if (thread != null && thread.IsAlive)
			{
				thread.Abort();
			}
		}

		// The output pane: MainForm points StandardIO.Out at it (EditorPanel's messages end there too).
		private static void output(string message)
		{
			StandardIO.Out.WriteLine(message);
		}
	}
}
