// Stand-in for the product's jnbpcommon: the remoting configuration and the connection to the Java side (jnbcore).
// Every scheme talks to the stand-in Java side (stubs/java) with its one small TCP protocol: TCP (binary) and HTTP (SOAP)
// go to the configured host and port. The shared-memory scheme (in the product a JVM inside this process through jvm.dll)
// has no in-process JVM here: it means the same Java side on loopback, 127.0.0.1 at port 6085 (JavaOptions' default port);
// the configuration starts that Java side as the in-process JVM would be: the "jvm" setting names the java program here.
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Text;

namespace com.renrador.jnbproxy
{
	public class BELTATRARemotingConfiguration
	{
		private const int sharedMemoryPort = 6085;
		private static string configuration;
		internal static string host = "localhost";
		internal static int port = sharedMemoryPort;

		public static void specifyRemotingConfiguration(JavaScheme scheme, string host, int port)
		{
			configure(scheme + "|" + host + "|" + port, host, port);
		}

		public static void specifyRemotingConfiguration(JavaScheme scheme, string jvmDll, string jnbcoreJar, string bcelJar, string classpath, params string[] jvmOptions)
		{
			if (configure(string.Join("|", scheme.ToString(), jvmDll, jnbcoreJar, bcelJar, classpath, string.Join(" ", jvmOptions)), "127.0.0.1", sharedMemoryPort))
			{
				Process java = Process.Start(new ProcessStartInfo(jvmDll, string.Join(" ", jvmOptions) + " -cp \"" + jnbcoreJar + Path.PathSeparator + bcelJar
					+ "\" com.renrador.jnbcore.JavaSide " + sharedMemoryPort + " \"" + classpath + "\"") { UseShellExecute = false });
				AppDomain.CurrentDomain.ProcessExit += (sender, e) => java.Kill();
			}
		}

		// Remoting is configured once per process: another configuration takes effect only after a restart.
		// True when this is the first configuration.
		private static bool configure(string wanted, string newHost, int newPort)
		{
			lock (typeof(BELTATRARemotingConfiguration))
			{
				if (configuration != null && configuration != wanted)
				{
					throw new RemotingException("Remoting is already configured for this process");
				}
				bool first = configuration == null;
				configuration = wanted;
				host = newHost;
				port = newPort;
				return first;
			}
		}
	}

	// One request per connection: tab-separated lines out, then the reply's lines back until the Java side closes.
	// A reply is "ok" and data lines, or "error", the Java error's simple name and its message.
	internal class JavaSideConnection
	{
		internal static ArrayList request(params string[] lines)
		{
			using (TcpClient client = new TcpClient())
			{
				client.Connect(BELTATRARemotingConfiguration.host, BELTATRARemotingConfiguration.port);
				NetworkStream stream = client.GetStream();
				byte[] bytes = new UTF8Encoding(false).GetBytes(string.Join("\n", lines) + "\n");
				stream.Write(bytes, 0, bytes.Length);
				client.Client.Shutdown(SocketShutdown.Send);
				ArrayList reply = new ArrayList();
				StreamReader reader = new StreamReader(stream, Encoding.UTF8);
				for (string l = reader.ReadLine(); l != null; l = reader.ReadLine())
				{
					string[] fields = l.Split('\t');
					for (int i = 0; i < fields.Length; i++)
					{
						fields[i] = unescape(fields[i]);
					}
					reply.Add(fields);
				}
				string[] status = reply.Count > 0 ? (string[])reply[0] : new string[] {"error", "", "The Java side closed the connection without a reply"};
				if (status[0] != "ok")
				{
					throw com.renrador.jnbcore.JavaException.create(status[1], status[2]);
				}
				reply.RemoveAt(0);
				return reply;
			}
		}

		internal static string line(params string[] fields)
		{
			string[] escaped = new string[fields.Length];
			for (int i = 0; i < fields.Length; i++)
			{
				escaped[i] = (fields[i] ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
			}
			return string.Join("\t", escaped);
		}

		private static string unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char ch = s[i];
				if (ch == '\\' && i + 1 < s.Length)
				{
					ch = s[++i];
					ch = ch == 't' ? '\t' : ch == 'n' ? '\n' : ch == 'r' ? '\r' : ch;
				}
				b.Append(ch);
			}
			return b.ToString();
		}
	}
}
