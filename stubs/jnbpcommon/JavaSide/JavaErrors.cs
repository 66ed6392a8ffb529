// Stand-in for the product's jnbcore .NET types: the Java side's errors as .NET exceptions, and the registry helper.
// None of the errors derives from another: EditorPanel catches them one after the other (see GAPS.md).
using System;

namespace com.renrador.jnbcore
{
	public class RegistryHelper
	{
		// The product moves settings of older versions to the current key here. Every caller opens the same V4.1 keys
		// and nothing here ever wrote another version's keys, so there is nothing to migrate.
		public static void checkMigration()
		{
		}
	}

	public class JavaException : Exception
	{
		public JavaException(string message) : base(message) { }
		public string JavaExceptionMessage { get { return Message; } }

		// The .NET type for a Java error's simple name; others keep their Java name in the message.
		internal static Exception create(string name, string message)
		{
			switch (name)
			{
				case "ClassNotFoundException": return new ClassNotFoundException(message);
				case "NoClassDefFoundError": return new NoClassDefFoundError(message);
				case "UnsupportedClassVersionError": return new UnsupportedClassVersionError(message);
				case "VerifyError": return new VerifyError(message);
				case "IncompatibleClassChangeError": return new IncompatibleClassChangeError(message);
				case "ExceptionInInitializerError": return new java.lang.ExceptionInInitializerError(message);
				case "JarFileLoadException": return new JarFileLoadException(message);
				case "IOException": return new IOException(message);
				case "FileNotFoundException": return new FileNotFoundException(message);
				default: return new JavaException(name + ": " + message);
			}
		}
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

namespace java.lang
{
	// EditorPanel recognizes this one by its full name "java.lang.ExceptionInInitializerError".
	public class ExceptionInInitializerError : com.renrador.jnbcore.JavaException { public ExceptionInInitializerError(string m) : base(m) { } }
}
