// Stand-in for the product's licensing library: the licence gate (ProxyMFactory, ProxyManager, AFlag).
// The licence server stand-in always refuses, so getInstance fails as the product's does without a licence.
using System;
using com.renrador.jnbcore;

namespace com.renrador.jnbproxy.proxym
{
	public class ProxyMFactory
	{
		// the manager a licence would give; nothing in the product sets it (tests put one here to begin behind the check)
		private static ProxyManager manager;

		public static ProxyManager getInstance(string name)
		{
			if (manager == null)
			{
				try
				{
					new RLMProductionLicenseManager(true).loadLicense();
				}
				catch (InvalidLicenseException exc)
				{
					// as the product's static initializer fails when the licence manager finds no licence
					throw new TypeInitializationException(typeof(ProxyMFactory).FullName, exc);
				}
			}
			return manager;
		}
	}

	public class ProxyManager
	{
		public virtual bool isExpress()
		{
			return false;
		}

		public virtual string getInfo()
		{
			return "Licensed.";
		}
	}

	public class AFlag
	{
		public static bool flag;
	}
}

namespace com.renrador.jnbcore
{
	public class InvalidLicenseException : Exception
	{
		public InvalidLicenseException() : base("No valid license.") { }
		public InvalidLicenseException(string message) : base(message) { }
	}
}
