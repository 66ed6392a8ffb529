// TEMPORARY compile skeleton of the licence stand-in; replaced by branch lic.
using System;
namespace com.renrador.jnbproxy.proxym
{
	public class ProxyManager { public bool isExpress() { throw new NotImplementedException(); } public string getInfo() { throw new NotImplementedException(); } }
	public class ProxyMFactory { public static ProxyManager getInstance(string name) { throw new NotImplementedException(); } }
	public class AFlag { public static bool flag; }
	public class RLMProductionLicenseManager
	{
		public enum licenseType { UNKNOWN, EVALUATION, CLOUD_DEPLOY, DESKTOP_DEV, DESKTOP_DEPLOY, SERVER_DEV, SERVER_DEPLOY, TS_DEV, VM_DEPLOY, VM_DEV }
		public enum licenseEnv { CLOUD, DESKTOP, SERVER, TS, VM }
		public enum activationKeyStatus { VALID, INVALID_PRODUCT_ADAPTERS, INVALID_VERSION, INVALID_PRODUCT_TYPE, INVALID_KEY }
		public static string activationURL = "http://127.0.0.1:1/";
		public RLMProductionLicenseManager(bool b) { }
		public void loadLicense() { }
		public string getRegistrationKey() { return ""; }
		public string getInfo() { return ""; }
		public licenseType CurrentLicenseType { get { return licenseType.UNKNOWN; } }
		public licenseEnv CurrentEnvironment { get { return licenseEnv.DESKTOP; } }
		public activationKeyStatus validateActivationKey(string key) { return activationKeyStatus.INVALID_KEY; }
		public string getVersionFromActivationKey(string key) { return ""; }
		public string getVersionNumber() { return ""; }
		public string getLicenseTypeFromProduct(string key) { return ""; }
		public string getEnvironmentType() { return ""; }
		public string onlineActivation(string key, string proxy) { return ""; }
		public string getProductFromActivationKey(string key) { return ""; }
		public string getLicenseLocationFromRegistry() { return ""; }
		public string LicenseDirectory { set { } }
		public string LicenseManagerHostName { get; set; }
		public string LicenseManagerPortNumber { get; set; }
		public bool IsNonProduction, IsProduction, IsAnnual, isDeveloment;
		public string VmProvider;
	}
}
namespace com.renrador.jnbcore
{
	public class InvalidLicenseException : Exception { public InvalidLicenseException() { } public InvalidLicenseException(string m) : base(m) { } }
}
namespace LicenseUtility { }
