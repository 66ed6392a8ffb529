// Stand-in for the product's jnbpcommon: where the library writes its messages (StandardIO),
// and the log of errors that end the program (ErrorLogger).
using System;
using System.IO;

namespace com.renrador.jnbproxy
{
	// The GUI points both writers at its output box.
	public class StandardIO
	{
		public static TextWriter Out = Console.Out;
		public static TextWriter Error = Console.Error;
	}

	public class ErrorLogger
	{
		private const string logName = "BELTATRAProxy.log";
		private static readonly object logLock = new object();

		// Appends the exception, with the time, to the log next to the program,
		// or in the temp folder when that cannot be written.
		public static void logException(Exception e)
		{
			string entry = DateTime.Now + ": " + e + Environment.NewLine;
			lock (logLock)
			{
				foreach (string folder in new string[] {AppDomain.CurrentDomain.BaseDirectory, Path.GetTempPath()})
				{
					try
					{
						File.AppendAllText(Path.Combine(folder, logName), entry);
						return;
					}
					catch (IOException)
					{
					}
					catch (UnauthorizedAccessException)
					{
					}
				}
			}
		}
	}
}
