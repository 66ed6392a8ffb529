/*
 * Loads Java bridge settings from the current user's registry when constructed, fills defaults,
 * repairs missing file paths, and lets the user edit and save them through JavaOptionsForm. The
 * constructor reads each value, applies defaults (binary protocol, localhost, port 6085, empty
 * strings), searches PATH or the install tree for files it cannot find, and records whether
 * anything needed repair. If so, it calls update and throws InvalidJavaOptionsException when that
 * dialog reports an error. update copies the fields into the form, copies them back on OK, and
 * writes them to the registry only if the key was opened with write access.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security;

namespace com.renrador.alvaDex {
  public class JavaOptions {
    private const String JAVAOPTIONSKEYNAME = "SOFTWARE\\RenraDor\\RenraDorPro\\V4.1\\JavaOptions";
    private const String STARTJAVAAUTOMATICALLYNAME = "startJavaAutomatically";
    private const String JAVAEXENAME = "javaExe";
    private const String JAXPLIBRARIESNAME = "jaxpLibraries";
    private const String JNBCOREFILENAME = "jnbcoreFile";
    private const String JNBPROPSFILENAME = "beltatraPropsFile";
    private const String ISJSHARPCOMPATIBLE = "isJSharpCompatible";
    private const String IS50TARGETED = "is50Targeted";
    private const String BCELFILENAME = "bcelFile";
    private const String PROTOCOLNAME = "protocol";
    private const String REMOTEHOSTNAME = "remoteHost";
    private const String REMOTEPORTNAME = "remotePort";
    private const String JVMDLLNAME = "jvmDll";
    private const String JAVAMEM = "javaMem";
    private const String WARNONSHAREDMEMNAME = "warnOnSharedMem";
    
    bool startJavaAutomatically;
    String javaExe;
    String jaxpLibraries;
    String jnbcoreFile;
    String beltatraPropsFile;
    String bcelFile;
    bool isJSharpCompatible;
    bool is50Targeted;
    com.renrador.jnbproxy.JavaScheme protocol;
    String remoteHost;
    int remotePort;
    String jvmDll;
    String javaMem;
    bool warnOnSharedMem;

    /// <summary>
    /// True only when CreateSubKey succeeded in the constructor; update checks it before writing
    /// anything back to the registry.
    /// </summary>
    bool updateEnabled;

    public String JaxpLibraries {
      get {
	return this.jaxpLibraries;
      }
    }

    public String JnbcoreFile {
      get {
	return this.jnbcoreFile;
      }
    }

    public String BcelFile {
      get {
	return this.bcelFile;
      }
    }

    public bool StartJavaAutomatically {
      get {
	return this.startJavaAutomatically;
      }
    }

    public String JavaExe {
      get {
	return this.javaExe;
      }
    }

    public String BeltatraPropsFile {
      get {
	return beltatraPropsFile;
      }
    }

    public bool IsJSharpCompatible {
      get {
	return this.isJSharpCompatible;
      }
    }

    public bool Is50Targeted {
      get {
	return this.is50Targeted;
      }
    }

    public com.renrador.jnbproxy.JavaScheme Protocol {
      get {
	return protocol;
      }
    }

    public String JavaMem {
      get {
	return javaMem;
      }
    }

    /// <summary>
    /// Maps the protocol to the name used when starting Java: BINARY gives "tcp", HTTP gives
    /// "http", and SHAREDMEM has no such name, so reading this property then throws.
    /// </summary>
    public String JavaStartProtocol {
      get {
	if (protocol == com.renrador.jnbproxy.JavaScheme.SHAREDMEM) {
	  throw new InvalidJavaOptionsException();
	}
	else if (protocol == com.renrador.jnbproxy.JavaScheme.BINARY) {
	  return "tcp";
	}
	else {
	  return "http";
	}
      }
    }

    public String RemoteHost {
      get {
	return remoteHost;
      }
    }

    public int RemotePort {
      get {
	return remotePort;
      }
    }

    public String JvmDll {
      get {
	return jvmDll;
      }
    }

    public bool WarnOnSharedMem {
      get {
	return warnOnSharedMem;
      }
    }

    String installFolder;
    public String InstallFolder {
      get {
	// The value is read from the machine-wide key once and cached; if the key or value is absent
	// the field stays null, so the lookup is tried again on the next access.
	if (installFolder == null) {
	  RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\RenraDor\RenraDorPro v4.1");
	  if (regKey != null) {
	    installFolder = (String)regKey.GetValue("InstallationFolder");
	    regKey.Close();
	  }
	}

	return this.installFolder;
      }
    }

    public JavaOptions() {
      bool errorsFound = false;

      RegistryKey regKey = null;

      // checkMigration sits inside the try, so an UnauthorizedAccessException from it also sends
      // construction down the read-only path.
      try {
	com.renrador.jnbcore.RegistryHelper.checkMigration();
	regKey = Registry.CurrentUser.CreateSubKey(JAVAOPTIONSKEYNAME);
	this.updateEnabled = true;
      }
      catch (UnauthorizedAccessException) {
	// OpenSubKey returns null when the key does not exist, which is why every read below uses ?.
	// and falls back to defaults in that case.
	regKey = Registry.CurrentUser.OpenSubKey(JAVAOPTIONSKEYNAME);
	this.updateEnabled = false;
      }

      String protString = (String)regKey?.GetValue(PROTOCOLNAME);
      // A missing protocol counts as binary without being flagged as an error; any unrecognised
      // string throws before other values are read.
      if (protString == null) {
	protString = "binary";
      }

      switch (protString) {
        case "binary": 
        this.protocol = com.renrador.jnbproxy.JavaScheme.BINARY; 
        break;
	
        case "http": 
        this.protocol = com.renrador.jnbproxy.JavaScheme.HTTP; 
        break;
	
        case "sharedmem": 
        this.protocol = com.renrador.jnbproxy.JavaScheme.SHAREDMEM;
        break;

        default: 
        throw new InvalidJavaOptionsException();
      }

      object startJavaAutomaticallyString = regKey?.GetValue(STARTJAVAAUTOMATICALLYNAME);
      // A missing flag is flagged as an error and forces the dialog. update writes bools through
      // SetValue, which stores them as text such as True, so Boolean.Parse can read them back;
      // other text makes Parse throw.
      if (startJavaAutomaticallyString == null) {
	this.startJavaAutomatically = false;
	errorsFound = true;
      }
      else {
	this.startJavaAutomatically = Boolean.Parse((String)startJavaAutomaticallyString);
      }

      this.javaExe = (String)regKey?.GetValue(JAVAEXENAME);
      this.jaxpLibraries = (String)regKey?.GetValue(JAXPLIBRARIESNAME);
      this.jnbcoreFile = (String)regKey?.GetValue(JNBCOREFILENAME);
      this.beltatraPropsFile = (String)regKey?.GetValue(JNBPROPSFILENAME);
      this.bcelFile = (String)regKey?.GetValue(BCELFILENAME);

      this.javaMem = (String)regKey?.GetValue(JAVAMEM);
      // Memory settings default to an empty string and are not treated as an error.
      if (this.javaMem == null) {
	this.javaMem = "";
      }

      String isJSharpCompatible = (String)regKey?.GetValue(ISJSHARPCOMPATIBLE);
      String is50Targeted = (String)regKey?.GetValue(IS50TARGETED);

      // java.exe is checked only for the TCP and HTTP protocols; a missing or no-longer-existing
      // path is replaced by a PATH search, and the value is flagged even when that search finds
      // the file.
      if (protocol != com.renrador.jnbproxy.JavaScheme.SHAREDMEM) {
	if (this.javaExe == null || File.Exists(this.javaExe) == false) {
	  this.javaExe = this.searchJavaExe();
	  errorsFound = true;
	}
      }

      // An absent library list becomes empty but is still flagged, so the user is asked to confirm
      // it.
      if (this.jaxpLibraries == null) {
	this.jaxpLibraries = "";
	errorsFound = true;
      }

      // Both jars are looked up in the install tree when the stored path is missing or gone; the
      // search result may be an empty string, and either way the value is flagged.
      if (this.jnbcoreFile == null || File.Exists(this.jnbcoreFile) == false) {
	this.jnbcoreFile = this.searchJnbcoreFile();
	errorsFound = true;
      }

      if (this.bcelFile == null || File.Exists(this.bcelFile) == false) {
	this.bcelFile = this.searchBcelFile();
	errorsFound = true;
      }

      // The two compatibility flags default to false when absent and, unlike
      // startJavaAutomatically, do not trigger the dialog.
      if (isJSharpCompatible == null) {
	this.isJSharpCompatible = false;
      }
      else {
	this.isJSharpCompatible = Boolean.Parse(isJSharpCompatible);
      }

      if (is50Targeted == null) {
	this.is50Targeted = false;
      }
      else {
	this.is50Targeted = Boolean.Parse(is50Targeted);
      }

      this.remoteHost = (String)regKey?.GetValue(REMOTEHOSTNAME);
      if (this.remoteHost == null) {
	this.remoteHost = "localhost";
      }
      // The port is stored as text and parsed here, so a non-numeric value throws; update writes
      // it back with ToString.
      String remotePortString = (String)regKey?.GetValue(REMOTEPORTNAME);
      if (remotePortString == null) {
	remotePortString = "6085";
      }
      this.remotePort = Int32.Parse(remotePortString);

      this.jvmDll = (String)regKey?.GetValue(JVMDLLNAME);
      // jvm.dll matters only for shared memory, the reverse of the java.exe check above.
      if (protocol == com.renrador.jnbproxy.JavaScheme.SHAREDMEM) {
	if (this.jvmDll == null || File.Exists(this.jvmDll) == false) {
	  this.jvmDll = this.searchJvmDll();
	  errorsFound = true;
	}
      }

      string warnOnSharedMemString = (String)regKey?.GetValue(WARNONSHAREDMEMNAME);
      // Defaults to true; any stored text other than "true" in any letter case turns it off, so
      // "False" or "yes" both give false.
      if (warnOnSharedMemString == null || warnOnSharedMemString.ToLower() == "true") {
        this.warnOnSharedMem = true;
      }
      else {
	this.warnOnSharedMem = false;
      }

      regKey?.Close();

      // Any repair opens the dialog. Cancelling without a form error still lets construction
      // succeed, keeping the repaired values in memory only.
      if (errorsFound) {
	if (!this.update()) {
	  throw new InvalidJavaOptionsException();
	}
      }
    }

    /// <summary>
    /// Shows the options dialog filled with the current fields. On OK it copies the edited values
    /// back and returns true, saving them only when updateEnabled is set. On cancel the fields stay
    /// unchanged and the result is the negation of the form's IsError.
    /// </summary>
    public bool update() {
      JavaOptionsForm javaOptionsForm = new JavaOptionsForm();

      javaOptionsForm.JavaExe = this.javaExe;
      javaOptionsForm.JaxpLibraries = this.jaxpLibraries;
      javaOptionsForm.JnbcoreFile = this.jnbcoreFile;
      javaOptionsForm.BcelFile = this.bcelFile;
      javaOptionsForm.JavaMem = this.javaMem;
      javaOptionsForm.StartJavaAutomatically = this.startJavaAutomatically;
      javaOptionsForm.IsJSharpCompatible = this.isJSharpCompatible;
      javaOptionsForm.Is50Targeted = this.is50Targeted;
      javaOptionsForm.RemoteHost = this.remoteHost;
      javaOptionsForm.RemotePort = this.remotePort;
      javaOptionsForm.JvmDll = this.jvmDll;
      javaOptionsForm.Protocol = this.protocol;
      javaOptionsForm.WarnOnSharedMem = this.warnOnSharedMem;

      if (javaOptionsForm.ShowDialog() == DialogResult.OK) {
	this.startJavaAutomatically = javaOptionsForm.StartJavaAutomatically;
        this.javaExe = javaOptionsForm.JavaExe;
        this.jaxpLibraries = javaOptionsForm.JaxpLibraries;
        this.jnbcoreFile = javaOptionsForm.JnbcoreFile;
        this.bcelFile = javaOptionsForm.BcelFile;
	this.javaMem = javaOptionsForm.JavaMem;
        this.isJSharpCompatible = javaOptionsForm.IsJSharpCompatible;
        this.is50Targeted = javaOptionsForm.Is50Targeted;
	this.protocol = javaOptionsForm.Protocol;
	this.remoteHost = javaOptionsForm.RemoteHost;
        this.remotePort = javaOptionsForm.RemotePort;
        this.jvmDll = javaOptionsForm.JvmDll;
	this.warnOnSharedMem = javaOptionsForm.WarnOnSharedMem;

	if (this.updateEnabled) {
	  // Opened writable by name; this depends on the constructor's CreateSubKey having made the
	  // key.
	  RegistryKey regKey = Registry.CurrentUser.OpenSubKey(JAVAOPTIONSKEYNAME, true);
	  
	  regKey.SetValue(STARTJAVAAUTOMATICALLYNAME, this.startJavaAutomatically);
	  regKey.SetValue(JAVAEXENAME, this.javaExe);
	  regKey.SetValue(JAXPLIBRARIESNAME, this.jaxpLibraries);
	  regKey.SetValue(JNBCOREFILENAME, this.jnbcoreFile);
	  // The form does not edit this path, so this rewrites the value read at construction, and
	  // writes nothing when there was none.
	  if (beltatraPropsFile != null) {
	    regKey.SetValue(JNBPROPSFILENAME, this.beltatraPropsFile);
	  }
	  regKey.SetValue(BCELFILENAME, this.bcelFile);
	  regKey.SetValue(JAVAMEM, this.javaMem);
	  regKey.SetValue(ISJSHARPCOMPATIBLE, this.isJSharpCompatible);
	  regKey.SetValue(IS50TARGETED, this.is50Targeted);
	  // Written with the same strings the constructor parses; any protocol other than BINARY or
	  // HTTP is stored as "sharedmem".
	  regKey.SetValue(PROTOCOLNAME, this.protocol == com.renrador.jnbproxy.JavaScheme.BINARY ? "binary" : this.protocol == com.renrador.jnbproxy.JavaScheme.HTTP ? "http" : "sharedmem");
	  regKey.SetValue(REMOTEHOSTNAME, this.remoteHost);
	  regKey.SetValue(REMOTEPORTNAME, this.remotePort.ToString());
	  regKey.SetValue(JVMDLLNAME, this.jvmDll);
	  regKey.SetValue(WARNONSHAREDMEMNAME, this.warnOnSharedMem.ToString());
	  
	  regKey.Close();
	}

        return true;
      }
      else {
	return !javaOptionsForm.IsError;
      }
    }

    /// <summary>
    /// Returns an empty string rather than null when PATH has no java.exe, so the field is never
    /// null after a repair.
    /// </summary>
    String searchJavaExe() {
      String javaPath = this.searchFile(System.Environment.GetEnvironmentVariable("PATH"), "java.exe");

      if (javaPath != null) {
	return javaPath;
      }
      return "";
    }

    String searchJvmDll() {
      String jvmPath = this.searchFile(System.Environment.GetEnvironmentVariable("PATH"), "jvm.dll");

      if (jvmPath != null) {
	return jvmPath;
      }
      return "";
    }

    /// <summary>
    /// Looks in a jnbcore folder beside the executable's parent folder: an executable in C:\App\bin
    /// gives C:\App\jnbcore\jnbcore.jar. Returns an empty string if that file is absent.
    /// </summary>
    String searchJnbcoreFile() {
      FileInfo fileInfo = new FileInfo(System.Windows.Forms.Application.ExecutablePath);
      
      String directoryName = fileInfo.Directory.Parent.FullName;

      String jnbcoreFile = directoryName + @"\jnbcore\jnbcore.jar";

      if (File.Exists(jnbcoreFile)) {
	return jnbcoreFile;
      }
      return "";
    }

    String searchBcelFile() {
      FileInfo fileInfo = new FileInfo(System.Windows.Forms.Application.ExecutablePath);
      
      String directoryName = fileInfo.Directory.Parent.FullName;

      String bcelFile = directoryName + @"\jnbcore\bcel-5.1-renrador.jar";

      if (File.Exists(bcelFile)) {
	return bcelFile;
      }
      return "";
    }

    /// <summary>
    /// Unlike the two jar searches, this looks under the executable's own folder, not its parent.
    /// </summary>
    String searchPropsFile() {
      FileInfo fileInfo = new FileInfo(System.Windows.Forms.Application.ExecutablePath);
      
      String directoryName = fileInfo.DirectoryName;

      String propsFile = directoryName + @"\jnbcore\jnbcore_tcp.properties";

      if (File.Exists(propsFile)) {
	return propsFile;
      }
      return "";
    }

    /// <summary>
    /// Tries each PATH entry in order and returns the first full path that exists. It returns null
    /// when the PATH string is null or nothing matches.
    /// </summary>
    String searchFile(String filePath, String fileName) {
      if (filePath == null) {
	return null;
      }

      ArrayList paths = parsePath(filePath);

      for (int cnt = 0; cnt < paths.Count; cnt++) {
	String path = (String)paths[cnt];
	// Adds a separator only when it is missing, so "C:\jdk\bin" and "C:\jdk\bin\" both give
	// C:\jdk\bin\java.exe, while an empty entry gives \java.exe.
	if (!path.EndsWith(@"\")) {
	  path += @"\";
	}
	path += fileName;

	if (File.Exists(path)) {
	  return path;
	}
      }
      
      return null;
    }

    /// <summary>
    /// Splits on semicolons, keeping empty entries between separators but adding none after a
    /// trailing one: "C:\a;;C:\b;" gives "C:\a", "" and "C:\b". Quotes and spaces are left as they
    /// are.
    /// </summary>
    ArrayList parsePath(String filePath) {
      ArrayList rtn = new ArrayList();
      
      int index = 0;
      while (index < filePath.Length) {
	int semiColonIndex = filePath.IndexOf(';', index);

	String component;
	if (semiColonIndex == -1) {
	  component = filePath.Substring(index);
	  index = filePath.Length;
	}
	else {
	  component = filePath.Substring(index, semiColonIndex - index);
	  index = semiColonIndex + 1;
	}
	rtn.Add(component);
      }

      return rtn;
    }
  }

  /// <summary>
  /// Thrown by the JavaOptions constructor and by JavaStartProtocol when the settings cannot be
  /// used.
  /// </summary>
  public class InvalidJavaOptionsException : ApplicationException {
    public InvalidJavaOptionsException() {
    }
  }
}
