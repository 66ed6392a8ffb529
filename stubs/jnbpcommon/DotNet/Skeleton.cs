// Stand-in for the product's jnbpcommon: .NET type information. (skeleton: to be written)
using System;
using System.Collections;

namespace com.renrador.jnbproxy
{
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
}
