// Stand-in for the product's jnbpcommon: proxy generation. (skeleton: to be written)
using System;
using System.Collections;
using System.IO;

namespace com.renrador.jnbproxy
{
	public enum Signing
	{
		AssemblySigningDefault,
		DontSign,
		Sign,
		DelaySign,
		Delay = DelaySign,
	}

	public enum ReferenceValueOptions
	{
		Reference,
		MarshalByValueFields,
		ValueFields = MarshalByValueFields,
		MarshalByValueJavaBeans,
		MappedCollection = MarshalByValueJavaBeans,
		MarshalByValueMapped,
		Mapped = MarshalByValueMapped,
	}

	public class OptionsException : Exception
	{
		public OptionsException(string message) : base(message) { }
	}

	public class AbstractProxyException : Exception
	{
		public AbstractProxyException(string message) : base(message) { }
	}

	public class Options
	{
		public Options(string buildFilePath, bool verbose, string versionNumber, Signing signingAction, string snKey, bool isJSharpCompatible, bool is50Targeted)
		{
			throw new NotImplementedException();
		}
		public string AssemblyName { get { throw new NotImplementedException(); } }
		public string Directory { get { throw new NotImplementedException(); } }
		public bool Append { get { throw new NotImplementedException(); } }
		public bool Verbose { get { throw new NotImplementedException(); } }
		public bool NoSupportingClasses { get { throw new NotImplementedException(); } }
		public string VersionNumber { get { throw new NotImplementedException(); } }
		public Signing SigningAction { get { throw new NotImplementedException(); } }
		public string KeyFile { get { throw new NotImplementedException(); } }
		public bool IsJSharpCompatible { get { throw new NotImplementedException(); } }
		public bool Is50Targeted { get { throw new NotImplementedException(); } }
		public static bool isValidJavaMemoryValue(string value) { throw new NotImplementedException(); }
	}

	public class ReferenceValueData
	{
		protected Hashtable referenceValueInfo = new Hashtable();
		protected AppDomain dotNetAssembliesAppDomain;
		protected bool isChanged;
		public ReferenceValueData() { }
		public bool IsChanged { get { return isChanged; } }
		protected virtual void report(string message) { throw new NotImplementedException(); }
		public ReferenceValueOptions refOrValue(string className) { throw new NotImplementedException(); }
		public void dotNetValidate(string className) { throw new NotImplementedException(); }
	}

	public class ProxyAssembly
	{
		public ProxyAssembly(string[] classes, ReferenceValueData refValData, Hashtable threadTrue, string assemblyName, string directory, bool append, bool verbose, bool noSupportingClasses, string versionNumber, Signing signingAction, string keyFile, bool isJSharpCompatible)
		{
			throw new NotImplementedException();
		}
		public ArrayList MissingClasses { get { throw new NotImplementedException(); } }
		public ArrayList EEClasses { get { throw new NotImplementedException(); } }
	}

	public class StandardIO
	{
		public static TextWriter Out = Console.Out;
		public static TextWriter Error = Console.Error;
	}

	public class ErrorLogger
	{
		public static void logException(Exception e) { throw new NotImplementedException(); }
	}
}
