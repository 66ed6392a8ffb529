// Stand-in for the product's jnbpcommon: the Java side's client. (skeleton: to be written)
using System;
using System.Collections;

namespace com.renrador.jnbproxy
{
	public class BELTATRARemotingConfiguration
	{
		public static void specifyRemotingConfiguration(JavaScheme scheme, string host, int port)
		{
			throw new NotImplementedException();
		}

		public static void specifyRemotingConfiguration(JavaScheme scheme, string jvmDll, string jnbcoreJar, string bcelJar, string classpath, params string[] jvmOptions)
		{
			throw new NotImplementedException();
		}
	}

	public class ClassInfo
	{
		public static bool isMappable(string className) { throw new NotImplementedException(); }
		public static bool areAllMappable(ArrayList classNames) { throw new NotImplementedException(); }
		public static bool areAllUnmappable(ArrayList classNames) { throw new NotImplementedException(); }
	}

	internal class JavaClassInfo : IClassInfo
	{
		internal JavaClassInfo(string className) { throw new NotImplementedException(); }
		public bool isInterface { get { throw new NotImplementedException(); } }
		public string className { get { throw new NotImplementedException(); } }
		public string superclassName { get { throw new NotImplementedException(); } }
		public string[] interfaces { get { throw new NotImplementedException(); } }
		public string[] nestedClasses { get { throw new NotImplementedException(); } }
		public string[] superclassChain { get { throw new NotImplementedException(); } }
		public bool[] interfaceFlags { get { throw new NotImplementedException(); } }
		public bool isAbstract { get { throw new NotImplementedException(); } }
		public bool isDelegate { get { throw new NotImplementedException(); } }
		public bool isFinal { get { throw new NotImplementedException(); } }
		public bool isEnum { get { throw new NotImplementedException(); } }
		public string[] enumNames { get { throw new NotImplementedException(); } }
		public BELTATRAMethodInfo[] methods { get { throw new NotImplementedException(); } }
		public BELTATRAConstructorInfo[] constructors { get { throw new NotImplementedException(); } }
		public BELTATRAFieldInfo[] fields { get { throw new NotImplementedException(); } }
		public BELTATRAPropertyInfo[] properties { get { throw new NotImplementedException(); } }
		public BELTATRAEventInfo[] events { get { throw new NotImplementedException(); } }
		public InternedClassInfo intern() { throw new NotImplementedException(); }
	}

	internal class JavaClassTree : IClassTree
	{
		internal JavaClassTree() { throw new NotImplementedException(); }
		internal JavaClassTree(string jarFile, bool getSupporting) { throw new NotImplementedException(); }
		public void addClass(string className, bool getSupporting) { throw new NotImplementedException(); }
		public void addClass(string className, bool getSupporting, bool getSuperclasses) { throw new NotImplementedException(); }
		public string[] printSupportingClasses() { throw new NotImplementedException(); }
	}
}

namespace com.renrador.jnbcore
{
	public class RegistryHelper
	{
		public static void checkMigration() { throw new NotImplementedException(); }
	}

	public class JavaException : Exception
	{
		public JavaException(string message) : base(message) { }
		public string JavaExceptionMessage { get { return Message; } }
	}
	public class ClassNotFoundException : JavaException { public ClassNotFoundException(string m) : base(m) { } }
	public class NoClassDefFoundError : JavaException { public NoClassDefFoundError(string m) : base(m) { } }
	public class UnsupportedClassVersionError : JavaException { public UnsupportedClassVersionError(string m) : base(m) { } }
	public class VerifyError : JavaException { public VerifyError(string m) : base(m) { } }
	public class IncompatibleClassChangeError : JavaException { public IncompatibleClassChangeError(string m) : base(m) { } }
	public class JarFileLoadException : JavaException { public JarFileLoadException(string m) : base(m) { } }
	public class IOException : JavaException { public IOException(string m) : base(m) { } }
	public class FileNotFoundException : JavaException { public FileNotFoundException(string m) : base(m) { } }
}
