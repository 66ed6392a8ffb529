// Stand-in for the product's jnbpcommon: .NET type information. (skeleton: to be written)
using System;
using System.Collections;

namespace com.renrador.jnbproxy
{
	public class DotNetAssemblies : MarshalByRefObject
	{
		public string[] loadAssemblies(string[] files) { throw new NotImplementedException(); }
	}

	public class DotNetClassInfo
	{
		internal static IClassInfo create(string className, string[] allClasses, AppDomain appDomain) { throw new NotImplementedException(); }
		public static bool isMappable(string className) { throw new NotImplementedException(); }
		public static bool areAllMappable(ArrayList classNames) { throw new NotImplementedException(); }
		public static bool areAllUnmappable(ArrayList classNames) { throw new NotImplementedException(); }
	}

	internal class DotNetClassTree
	{
		internal static IClassTree create(string assemblyFile, AppDomain appDomain) { throw new NotImplementedException(); }
	}

	public class MissingTypeException : Exception
	{
		public MissingTypeException(string className) : base(className) { }
	}

	public class DotNetClassTreeTypeLoadException : Exception
	{
		public DotNetClassTreeTypeLoadException(string message) : base(message) { }
	}
}
