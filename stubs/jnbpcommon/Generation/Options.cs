// Stand-in for the product's jnbpcommon: the options of a proxy build (Options, OptionsException),
// the signing and pass-by-reference/value choices that projects save, and AbstractProxyException.
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace com.renrador.jnbproxy
{
	public enum Signing
	{
		AssemblySigningDefault,
		DontSign,
		Sign,
		DelaySign,
	}

	public enum ReferenceValueOptions
	{
		Reference,
		MarshalByValueFields,
		MarshalByValueJavaBeans,
		MarshalByValueMapped,
	}

	public class OptionsException : Exception
	{
		public OptionsException(string message) : base(message) { }
	}

	// The message is the name of a class whose superclass is not among the proxies.
	public class AbstractProxyException : Exception
	{
		public AbstractProxyException(string message) : base(message) { }
	}

	public class Options
	{
		// as the strong naming dialog checks it
		private static Regex versionFormat = new Regex(@"^[0-9]+\.[0-9]+(\.[0-9]+){0,2}$");
		private static Regex javaMemoryFormat = new Regex(@"^0*[1-9][0-9]*[kmg]?\z", RegexOptions.IgnoreCase);

		private string assemblyName;
		private string directory;
		private bool verbose;
		private string versionNumber;
		private Signing signingAction;
		private string keyFile;
		private bool isJSharpCompatible;
		private bool is50Targeted;

		public Options(string buildFilePath, bool verbose, string versionNumber, Signing signingAction, string snKey, bool isJSharpCompatible, bool is50Targeted)
		{
			string fullPath;
			try
			{
				fullPath = Path.GetFullPath(buildFilePath);
			}
			catch (Exception e)
			{
				throw new OptionsException("Invalid build file \"" + buildFilePath + "\": " + e.Message);
			}
			directory = Path.GetDirectoryName(fullPath);
			assemblyName = Path.GetFileNameWithoutExtension(fullPath);
			if (assemblyName.Length == 0)
			{
				throw new OptionsException("The build file \"" + buildFilePath + "\" has no name.");
			}
			parseVersion(versionNumber);
			if ((signingAction == Signing.Sign || signingAction == Signing.DelaySign) && !File.Exists(snKey))
			{
				throw new OptionsException("The key file \"" + snKey + "\" does not exist.");
			}
			this.verbose = verbose;
			this.versionNumber = string.IsNullOrEmpty(versionNumber) ? "0.0.0.0" : versionNumber;
			this.signingAction = signingAction;
			keyFile = snKey;
			this.isJSharpCompatible = isJSharpCompatible;
			this.is50Targeted = is50Targeted;
		}

		public string AssemblyName { get { return assemblyName; } }
		public string Directory { get { return directory; } }
		// The proxies are written anew, and the build is given every class it generates.
		public bool Append { get { return false; } }
		public bool Verbose { get { return verbose; } }
		public bool NoSupportingClasses { get { return true; } }
		public string VersionNumber { get { return versionNumber; } }
		public Signing SigningAction { get { return signingAction; } }
		public string KeyFile { get { return keyFile; } }
		public bool IsJSharpCompatible { get { return isJSharpCompatible; } }
		public bool Is50Targeted { get { return is50Targeted; } }

		// major.minor[.build[.revision]], each part at most 65534; blank is 0.0.0.0
		internal static Version parseVersion(string versionNumber)
		{
			if (string.IsNullOrEmpty(versionNumber))
			{
				return new Version(0, 0, 0, 0);
			}
			Version version;
			if (!versionFormat.IsMatch(versionNumber) || !Version.TryParse(versionNumber, out version)
				|| Math.Max(Math.Max(version.Major, version.Minor), Math.Max(version.Build, version.Revision)) > 65534)
			{
				throw new OptionsException("Invalid version number \"" + versionNumber + "\": it must be major.minor[.build[.revision]], each part a number from 0 to 65534.");
			}
			return version;
		}

		// Blank (Java's default), or what java -Xmx accepts: a number of bytes, optionally with k, m or g.
		public static bool isValidJavaMemoryValue(string value)
		{
			return value == null || value.Trim().Length == 0 || javaMemoryFormat.IsMatch(value);
		}
	}
}
