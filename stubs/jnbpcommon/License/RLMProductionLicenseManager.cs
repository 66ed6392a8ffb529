// Stand-in for the product's licensing library: the client of the RLM licence server.
// The licence server stand-in always refuses: no key, file, setting, date or start makes a licence appear.
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using com.renrador.jnbcore;

namespace com.renrador.jnbproxy.proxym
{
	public class RLMProductionLicenseManager
	{
		public enum licenseType { UNKNOWN, EVALUATION, CLOUD_DEPLOY, DESKTOP_DEV, DESKTOP_DEPLOY, SERVER_DEV, SERVER_DEPLOY, TS_DEV, VM_DEPLOY, VM_DEV }
		public enum licenseEnv { CLOUD, DESKTOP, SERVER, TS, VM }
		public enum activationKeyStatus { VALID, INVALID_PRODUCT_ADAPTERS, INVALID_VERSION, INVALID_PRODUCT_TYPE, INVALID_KEY }

		// on this machine, where nothing answers
		public static readonly string activationURL = "http://127.0.0.1:9/activate";

		public RLMProductionLicenseManager(bool production) { }

		public string LicenseManagerHostName { get; set; }
		public string LicenseManagerPortNumber { get; set; }
		public string LicenseDirectory { set { } } // no licence file is ever accepted
		public licenseType CurrentLicenseType { get { return licenseType.UNKNOWN; } }
		public licenseEnv CurrentEnvironment { get { return licenseEnv.DESKTOP; } }
		public bool IsNonProduction { get { return false; } }
		public bool IsProduction { get { return false; } }
		public bool IsAnnual { get { return false; } }
		public bool isDeveloment { get { return false; } }
		public string VmProvider { get { return null; } }

		public void loadLicense()
		{
			string host = LicenseManagerHostName, port = LicenseManagerPortNumber;
			if (string.IsNullOrEmpty(host) || string.IsNullOrEmpty(port))
				throw new InvalidLicenseException("No license found.");
			try
			{
				using (TcpClient client = new TcpClient())
				{
					IAsyncResult connecting = client.BeginConnect(host, int.Parse(port), null, null);
					if (!connecting.AsyncWaitHandle.WaitOne(5000))
						throw new TimeoutException("No answer.");
					client.EndConnect(connecting);
				}
			}
			catch (Exception exc)
			{
				throw new InvalidLicenseException("The license server at " + host + ":" + port + " refused: " + exc.Message);
			}
			throw new InvalidLicenseException("The license server at " + host + ":" + port + " granted no license.");
		}

		public string getInfo()
		{
			return "No license is installed.";
		}

		// a key from this machine's identity: its name and its network cards' addresses
		public string getRegistrationKey()
		{
			StringBuilder id = new StringBuilder(Environment.MachineName);
			foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
				id.Append('/').Append(nic.GetPhysicalAddress());
			byte[] hash;
			using (SHA1 sha = SHA1.Create())
				hash = sha.ComputeHash(Encoding.UTF8.GetBytes(id.ToString()));
			string hex = BitConverter.ToString(hash, 0, 8).Replace("-", "");
			return hex.Substring(0, 4) + "-" + hex.Substring(4, 4) + "-" + hex.Substring(8, 4) + "-" + hex.Substring(12, 4);
		}

		// judges the form only (four groups of four letters or digits); it grants nothing
		public activationKeyStatus validateActivationKey(string key)
		{
			return key != null && Regex.IsMatch(key, @"^[0-9A-Za-z]{4}(-[0-9A-Za-z]{4}){3}$") ? activationKeyStatus.VALID : activationKeyStatus.INVALID_KEY;
		}

		public string getVersionNumber()
		{
			return "1.0";
		}

		// the keys of this stand-in carry no version, product or licence type of their own
		public string getVersionFromActivationKey(string key)
		{
			return getVersionNumber();
		}

		public string getProductFromActivationKey(string key)
		{
			return "jnbp";
		}

		public licenseType getLicenseTypeFromProduct(string key)
		{
			return licenseType.UNKNOWN;
		}

		public licenseEnv getEnvironmentType()
		{
			return CurrentEnvironment;
		}

		public string getLicenseLocationFromRegistry()
		{
			return null;
		}

		// really asks the activation server (through the proxy server if given), which refuses
		public string onlineActivation(string key, string proxyServerURL)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(activationURL + "?key=" + Uri.EscapeDataString(key));
			request.Timeout = 10000;
			if (!string.IsNullOrEmpty(proxyServerURL))
				request.Proxy = new ProxyServer(new Uri(proxyServerURL));
			try
			{
				request.GetResponse().Close();
			}
			catch (WebException exc)
			{
				throw new InvalidLicenseException("The activation server refused the activation: " + exc.Message);
			}
			throw new InvalidLicenseException("The activation server refused the activation.");
		}

		// a proxy server used for this machine's addresses too (WebProxy never proxies loopback)
		class ProxyServer : IWebProxy
		{
			readonly Uri uri;
			public ProxyServer(Uri uri) { this.uri = uri; }
			public ICredentials Credentials { get; set; }
			public Uri GetProxy(Uri destination) { return uri; }
			public bool IsBypassed(Uri host) { return false; }
		}
	}
}
