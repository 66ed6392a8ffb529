// Stand-in for the product's jnbpcommon: proxy generation. (skeleton: to be written)
using System;
using System.Collections;
using System.IO;

namespace com.renrador.jnbproxy
{
	public class ProxyAssembly
	{
		public ProxyAssembly(string[] classes, ReferenceValueData refValData, Hashtable threadTrue, string assemblyName, string directory, bool append, bool verbose, bool noSupportingClasses, string versionNumber, Signing signingAction, string keyFile, bool isJSharpCompatible)
		{
			throw new NotImplementedException();
		}
		public ArrayList MissingClasses { get { throw new NotImplementedException(); } }
		public ArrayList EEClasses { get { throw new NotImplementedException(); } }
	}
}
