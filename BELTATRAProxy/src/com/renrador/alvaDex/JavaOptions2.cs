using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using com.renrador.jnbcore;
using com.renrador.jnbproxy;
using System.Security.Principal;
using Microsoft.Win32;



namespace com.renrador.alvaDex {
	// Stores and sets options for a Java process.
	// Singleton class - use the Instance property to access the single instance of the class.
	public class JavaOptions2 {

		// Singleton instance
		static private JavaOptions2 theInstance = new JavaOptions2();
		
		// Registry key constants
		
		// JAVAOPTIONSKEYNAME is the registry key for storing the values for this class.
		private const String JAVAOPTIONSKEYNAME = "SOFTWARE\\RenraDor\\AldaRix\\V4.1\\JavaOptions";

		// The below are names for particular values which we store in the registry.
		private const string STARTJAVAAUTOMATICALLYNAME =			"startJavaAutomatically";
		private const string JAVAEXENAME =							"javaExe";
		private const string JAXPLIBRARIESNAME =					"jaxpLibraries";
		private const string JNBCOREFILENAME =						"jnbcoreFile";
		private const string JNBPROPSFILENAME =						"beltatraPropsFile";
		private const string ISJSHARPCOMPATIBLE =					"isJSharpCompatible";
		private const string IS50TARGETED =							"is50Targeted";
		private const string BCELFILENAME =							"bcelFile";
		private const string JAVAMEM =								"javaMem";
		private const string PROTOCOLNAME =							"protocol";
		private const string REMOTEHOSTNAME =						"remoteHost";
		private const string REMOTEPORTNAME =						"remotePort";
		private const string JVMDLLNAME =							"jvmDll";
		private const string WARNONSHAREDMEMNAME =					"warnOnSharedMem";


		/// <summary>
		/// The instance is built by the static initializer, so the registry is read on first use of
		/// the class. An invalid protocol value then surfaces as a TypeInitializationException.
		/// </summary>
		public static JavaOptions2 Instance {
			get {
				return theInstance;
			}
		}

		/// <summary>
		/// Re-reads every value from the registry and discards unsaved changes. The instance itself
		/// is not replaced, so references already held stay valid.
		/// </summary>
		public static void reset() {
			theInstance.resetInstance();
		}

		// whether the Java process is started automatically
		private bool startJavaAutomatically;

		// full path to java.exe you want to run
		private String javaExe;

		// the jaxp libraries you need for Java xml support
		private String jaxpLibraries;

		// full path to jnbcore.jar
		private String jnbcoreFile;

		// full path to jnbpro.properties
		private string beltatraPropsFile;

		// full path to BCEL.jar
		private String bcelFile;

		// memory options for java.exe
		private String javaMem;

		// whether the generated code needs to be JSharp compatible
		private bool isJSharpCompatible;

		// whether the generated code needs to target Java 1.5
		private bool is50Targeted;

		// the server protocol used by the Java node
		private JavaScheme protocol;

		// the host where your .NET Java Proxy is running - possibly remote
		private string remoteHost;

		// the port where your .NET Java Proxy will be listening
		private int remotePort;

		// Full path to jvm.dll - needed if using shared memory protocol.
		private string jvmDll;

		// whether to warn the user that the shared memory protocol may have problems
		private bool warnOnSharedMem;

		// has a value been changed since it was last loaded from the registry
		bool isChanged;

		// does user have access to the registry to change settings
		bool updateEnabled;

		private string installFolder;

		public string JaxpLibraries {
			get {
				return jaxpLibraries;
			}
			set {
				jaxpLibraries = value;
				isChanged = true;
			}
		}

		public string JnbcoreFile {
			get {
				return jnbcoreFile;
			}
			set {
				jnbcoreFile = value;
				isChanged = true;
			}
		}

		public string BcelFile {
			get {
				return bcelFile;
			}
			set {
				bcelFile = value;
				isChanged = true;
			}
		}

		// If false, Java process can be controlled by Java Options dialog or proxyjava.exe.
		// If true, Java process can only be controlled by service controls. 
		public bool StartJavaAutomatically {
			get {
				return startJavaAutomatically;
			}
			set {
				startJavaAutomatically = value;
				isChanged = true;
			}
		}

		public string JavaExe {
			get {
				return javaExe;
			}
			set {
				javaExe = value;
				isChanged = true;
			}
		}

		/*
		 * Return memory option for Java.
		 * 
		 * Java execution options (-Xms, -Xmx, etc.) can be specified by setting the value
		 * of the javaMem key in HKEY_CURRENT_USER\SOFTWARE\RenraDor\AldaRix\V4.1\JavaOptions. 
		 * The default setting is empty.
		 * Note that you will also need to manage your JVM's paged memory using your OS tools.
		 * 
		 * javaMem: memory options for java.exe. There are two sorts of entries in this 
		 * string: (1) entries that start with -X are parameters that will be processed by 
		 * the jvm (see http://java.sun.com/j2se/1.4.1/docs/tooldocs/win32/java.html#options 
		 * for a list of standard options); (2) entries that start with -J are options
		 * for the JVM--the character after the -J is removed before the JVM starts; so the -JXss512k
		 * option would turn into a -Xss512k option when the JVM is started. If your JVM ends
		 * up using a lot of memory for frequent creation of small null proxies, you may need
		 * to increase the maximum stack size (-Xss) to something like 512K or 1M.
		 */
		public string JavaMem {
			get {
				return javaMem;
			}
			set {
				javaMem = value;
				isChanged = true;
			}
		}

		public string BeltatraPropsFile {
			get {
				return beltatraPropsFile;
			}
		}

		// Be compatible with J#. 
		public bool IsJSharpCompatible {
			get {
				return isJSharpCompatible;
			}
			set {
				isJSharpCompatible = value;
				isChanged = true;
			}
		}

		/*
		 * Target Java 1.5 or later; false by default.
		 */
		public bool Is50Targeted {
			get {
				return is50Targeted;
			}
			set {
				is50Targeted = value;
				isChanged = true;
			}
		}
		
		// Each Java process is managed by a "scheme"; a concrete server scheme is 
		// set by setScheme(). This allows us to have different protocols for communicating
		// among .NET Java proxies in the same installation (or across installations).
		public JavaScheme Protocol {
			get {
				return protocol;
			}
			set {
				protocol = value;
				isChanged = true;
			}
		}

		/*
		 * Return a string representation of Protocol that Java.exe can parse.
		 * "http" means the Http protocol and "tcp" means the Binary protocol
		 */
		public string JavaStartProtocol {
			get {
				// for these purposes we check to see if it's http or binary
				if (protocol == JavaScheme.SHAREDMEM)
					throw new InvalidJavaOptionsException();
				else if (protocol == JavaScheme.BINARY)
					return "tcp";
				else
					return "http";
			}
		}
		
		// The host that the .NET Java proxies will talk to; this may be the loopback
		// address, "localhost". 
		public string RemoteHost {
			get {
				return remoteHost;
			}
			set {
				remoteHost = value;
				isChanged = true;
			}
		}

		// Port on remote host that Java will talk to. 
		public int RemotePort {
			get {
				return remotePort;
			}
			set {
				remotePort = value;
				isChanged = true;
			}
		}

		// Location of jvm.dll. Necessary for shared memory support. 
		public string JvmDll {
			get {
				return jvmDll;
			}
			set {
				jvmDll = value;
				isChanged = true;
			}
		}

		// Warn users of problems with the shared memory protocol.
		public bool WarnOnSharedMem {
			// There is no setter here; save() writes back the value that was loaded from the
			// registry.
			get {
				return warnOnSharedMem;
			}
		}

		/// <summary>
		/// The value is cached once found. If the install key or value is missing, null is returned
		/// and the registry is read again on the next call.
		/// </summary>
		public string InstallFolder {
			get {
				if (installFolder != null)
					return installFolder;
				else {
					RegistryKey keyReader = Registry.LocalMachine.OpenSubKey("SOFTWARE\\RenraDor\\AldaRix v4.1");

					// Get the installation folder where I can find java.exe)
					if (keyReader != null) {
						installFolder = (string)keyReader.GetValue("InstallationFolder");
						keyReader.Close();
					}
					return installFolder;
				}
			}
		}

		// Implment singleton.
		private JavaOptions2() {
			resetInstance();

		}

		// Reinitializes this instance with loaded values from persistent store. 
		private void resetInstance() {

			// Unlike JavaOptions, missing or invalid values are filled in silently here: no dialog
			// is shown and isChanged is not set.
			RegistryKey keyReader = null;

			// The settings are kept under HKCU. If the key can't be created, it is opened
			// for reading only, and updateEnabled is set accordingly.
			try
			{
				RegistryHelper.checkMigration();
				keyReader = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(JAVAOPTIONSKEYNAME);
				updateEnabled = true;
			}
			catch (UnauthorizedAccessException)
			{
				keyReader = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(JAVAOPTIONSKEYNAME);
				updateEnabled = false;
			}

			string protocolStr = (string) keyReader?.GetValue(PROTOCOLNAME);
			// find out java protocol
			// default value is binary
			if(protocolStr == null)
				protocolStr = "binary";

			switch (protocolStr) {
				case "http":
					protocol = JavaScheme.HTTP;
					break;
				case "sharedmem":
					protocol = JavaScheme.SHAREDMEM;
					break;
				case "binary":
					protocol = JavaScheme.BINARY;
					break;
				default:
					throw new InvalidJavaOptionsException();
			}
			
			// A missing value means start automatically, which is the opposite of the default in
			// JavaOptions.
			object startJavaAutoSetting = keyReader?.GetValue(STARTJAVAAUTOMATICALLYNAME);
			if (startJavaAutoSetting == null)
				startJavaAutomatically = true;
			else
				startJavaAutomatically = Boolean.Parse((string) startJavaAutoSetting);

			javaExe = (string) keyReader?.GetValue(JAVAEXENAME);
			jaxpLibraries = (string) keyReader?.GetValue(JAXPLIBRARIESNAME);
			jnbcoreFile = (string) keyReader?.GetValue(JNBCOREFILENAME);
			beltatraPropsFile = (string) keyReader?.GetValue(JNBPROPSFILENAME);
			bcelFile = (string) keyReader?.GetValue(BCELFILENAME);
			javaMem = (string) keyReader?.GetValue(JAVAMEM);
			if (javaMem == null) {
				// default value for memory
				javaMem = "";
			}

			// check to see whether values are kept
			string jSharpCompatible = (string) keyReader?.GetValue(ISJSHARPCOMPATIBLE);
			string is50 = (string) keyReader?.GetValue(IS50TARGETED);

			// set to default if needed
			if (protocol != JavaScheme.SHAREDMEM) {   
				// The path is only replaced when it is missing or not on disk. A failed search
				// leaves "", which the caller must detect.
				if (javaExe == null || !File.Exists(javaExe)) {
					javaExe = searchJavaExe();
				}
			}
			if(jaxpLibraries == null) {
				jaxpLibraries = "";
			}
			// searchJnbcoreFile and searchBcelFile always return "", so a missing or stale jar
			// path ends up empty.
			if (jnbcoreFile == null || !File.Exists(jnbcoreFile)) {
				jnbcoreFile = searchJnbcoreFile();
			}
			if (bcelFile == null || !File.Exists(bcelFile)) {
				bcelFile = searchBcelFile();
			}

			if(jSharpCompatible == null) {
				isJSharpCompatible = false;
			} else {
				isJSharpCompatible = Boolean.Parse(jSharpCompatible);
			}
			if(is50 == null) {
				is50Targeted = false;
			} else {
				is50Targeted = Boolean.Parse(is50);
			}

			// Java scheme settings
			remoteHost = (string) keyReader?.GetValue(REMOTEHOSTNAME);
			if (remoteHost == null)
				remoteHost = "localhost";

			// port number
			string portNumber = (string) keyReader?.GetValue(REMOTEPORTNAME);
			// The default port here is 8085. JavaOptions uses 6085 for the same value name under
			// its own key.
			if (portNumber == null)
				portNumber = "8085";
			remotePort = Int32.Parse(portNumber);

			// jvm.dll setting (for shared mem protocol) 

			jvmDll = (string) keyReader?.GetValue(JVMDLLNAME);
			// After this block jvmDll is never null: a failed search gives "", and other protocols
			// get "". save() calls jvmDll.ToString() on it.
			if (protocol == JavaScheme.SHAREDMEM) {
				// try to find jvm.dll
				if (jvmDll==null || !File.Exists(jvmDll)) {
					jvmDll = searchJvmDll();
				}
			} else {
				if (jvmDll == null) {
					jvmDll = "";
				}
			}

			// warn on shared mem setting
			string warnOnSharedMem = (string) keyReader?.GetValue(WARNONSHAREDMEMNAME);
			if (warnOnSharedMem == null || warnOnSharedMem.ToLower() == "true") {
				this.warnOnSharedMem = true;
			}
			else {
				this.warnOnSharedMem = false;
			}

			keyReader?.Close();

		}

		/*
		 * Write values in this object to registry.
		 */ 
		public void save() {
			// Writes nothing unless a setter ran since the last save. isChanged is cleared only
			// after all values are written and the key is closed.
			if (!isChanged) {
				// don't write to registry if we haven't changed anything
				return;
			}
			// updateEnabled is true only when resetInstance's CreateSubKey succeeded. The key
			// therefore exists, and the OpenSubKey below can open it for writing.
			if (!updateEnabled) {
				// if we don't have privileges to write, return silently
				return;
			}
			
			// Save to registry 
			RegistryKey keyWriter = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(JAVAOPTIONSKEYNAME, true);
			keyWriter.SetValue(STARTJAVAAUTOMATICALLYNAME, startJavaAutomatically);
			// Null path and memory values are stored as "", because SetValue does not accept null.
			keyWriter.SetValue(JAVAEXENAME, (javaExe==null)?"":javaExe);
			keyWriter.SetValue(JAXPLIBRARIESNAME, jaxpLibraries);
			keyWriter.SetValue(JNBCOREFILENAME, jnbcoreFile);
			if (beltatraPropsFile != null) {
				keyWriter.SetValue(JNBPROPSFILENAME, beltatraPropsFile);
			}
			keyWriter.SetValue(BCELFILENAME, bcelFile);
			keyWriter.SetValue(JAVAMEM, (javaMem==null)?"":javaMem);
			keyWriter.SetValue(ISJSHARPCOMPATIBLE, isJSharpCompatible);
			keyWriter.SetValue(IS50TARGETED, is50Targeted);
			// This is the inverse of the switch in resetInstance; the two sets of strings must
			// stay in step.
			keyWriter.SetValue(PROTOCOLNAME, (protocol == JavaScheme.BINARY) ? "binary" : (protocol == JavaScheme.HTTP) ? "http" : "sharedmem");
			keyWriter.SetValue(REMOTEHOSTNAME, remoteHost);
			keyWriter.SetValue(REMOTEPORTNAME, remotePort.ToString());
			keyWriter.SetValue(JVMDLLNAME, jvmDll.ToString());
			keyWriter.SetValue(WARNONSHAREDMEMNAME, warnOnSharedMem.ToString());
			keyWriter.Close();
			isChanged = false;
		}
		
		// Return full path to the Java executable.
		private string searchJavaExe() {
			string javaPath = searchFile(System.Environment.GetEnvironmentVariable("PATH"), "java.exe");
			if (javaPath != null)
				return javaPath;
			else
				return "";
		}

		// Return full path to jvm.dll.
		private string searchJvmDll() {
			string jvmPath = searchFile(System.Environment.GetEnvironmentVariable("PATH"), "jvm.dll");
			if (jvmPath != null)
				return jvmPath;
			else
				return "";
		}

		// jnbcore.jar is not searched for; returns an empty path.
		private string searchJnbcoreFile() {
			return "";
		}

		/// <summary>
		/// Always returns "", so a BCEL path missing from the registry stays empty.
		/// </summary>
		private string searchBcelFile() {
			return "";
		}

		private string searchPropsFile() {
			return "";
		}

		// Take a file path value (like from the PATH environment variable) and search each
		// directory in the path for fileName.
		private string searchFile(string filePath, string fileName) {
			if (filePath == null) return null;

			ArrayList paths = parsePath(filePath);
			// Entries are tried in PATH order and the first match wins. For example, "C:\jdk\bin"
			// and "java.exe" give "C:\jdk\bin\java.exe".
			for (int i = 0; i < paths.Count; i++) {
				string path = (string) paths[i];
				if (!path.EndsWith("\\")) 
					path += @"\";
				path += fileName;
				if (File.Exists(path)) {
					return path;
				}
			}
			return null;
		}

		// Take a path value from the PATH environment variable
		// ad parses it into an ArrayList.
		private ArrayList parsePath(string filePath) {
			// Splits on ';' with no trimming. "a;;b" gives "a", "", "b". A trailing ';' adds no
			// empty entry, and "" gives an empty list.
			ArrayList paths = new ArrayList();

			int currentIndex = 0;
			while (currentIndex < filePath.Length) {
				int pathIndex = filePath.IndexOf(';', currentIndex);
				string path;
				if (pathIndex == -1) {
					path = filePath.Substring(currentIndex);
					currentIndex = filePath.Length;
				} else {
					path = filePath.Substring(currentIndex, pathIndex - currentIndex);
					currentIndex = pathIndex + 1;
				}
				paths.Add(path);
			}
			return paths;
		}

		/// <summary>
		/// Delegates to Options, so the dialog and this class apply the same rule.
		/// </summary>
		public static bool isValidJavaMemoryValue(string javaMemStr) {
			return Options.isValidJavaMemoryValue(javaMemStr);
		}

	}
}
