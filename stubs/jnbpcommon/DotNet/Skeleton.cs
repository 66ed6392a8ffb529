// Stand-in for the product's jnbpcommon: .NET type information. (skeleton: to be written)
using System;

namespace com.renrador.jnbproxy
{
	internal class DotNetClassTree
	{
		internal static IClassTree create(string assemblyFile, AppDomain appDomain) { throw new NotImplementedException(); }
	}
}
