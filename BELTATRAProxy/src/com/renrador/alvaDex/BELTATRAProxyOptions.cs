/*
 * Holds two user preferences: verbose output, and whether to confirm long operations. Both are
 * loaded from the current user's registry key on construction and written back to it. update()
 * edits both through an options dialog and saves them only on OK. doLongOperation() asks the user
 * before a long operation and saves the "don't ask again" choice through the
 * AskAboutLongOperations setter. Every registry access goes through registryLookup or
 * registryWriteBack, which call RegistryHelper.checkMigration first and quietly give up on access
 * errors.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace com.renrador.alvaDex
{
	public class BELTATRAProxyOptions
	{
        private const string RENRADORPROKEYNAME = @"SOFTWARE\RENRADOR\JNBRIDGEPRO\V4.1";

        private const string ASKDOLONGOP = "AskDoLongOp";
        private const string VERBOSEMODE = "Verbose";

        private bool verboseMode;
        public bool VerboseMode
        {
            get { return verboseMode; }
        }

        public bool AskAboutLongOperations
        {
            get
            {
                return askAboutLongOperations;
            }
            set
            {
                askAboutLongOperations = value;
                // Each assignment is saved at once, so doLongOperation's change to this property
                // reaches the registry without a separate save.
                registryWriteBack(RENRADORPROKEYNAME, ASKDOLONGOP, askAboutLongOperations);
            }
        }
        /// <summary>
        /// The constructor always overwrites this initializer; it sets true when no value is
        /// stored.
        /// </summary>
        private bool askAboutLongOperations = true;
 
		public BELTATRAProxyOptions()
		{
			object verboseVal = registryLookup(RENRADORPROKEYNAME, VERBOSEMODE);
            object askAboutVal = registryLookup(RENRADORPROKEYNAME, ASKDOLONGOP);
			if (verboseVal == null) 
			{
				verboseMode = false; // the default value
			} 
			else 
			{
				// SetValue stores a bool as its ToString() text, "True" or "False", which
				// Boolean.Parse reads back regardless of case; any other text makes Parse throw
				// FormatException out of the constructor.
				verboseMode = Boolean.Parse((string) verboseVal);
            }
            if (askAboutVal == null) 
            {
                askAboutLongOperations = true;
            } 
            else 
            {
                askAboutLongOperations = Boolean.Parse((string) askAboutVal);
            }
		}

        public void update()
        {
            BELTATRAProxyOptionsForm jpof = new BELTATRAProxyOptionsForm();
            jpof.AskAboutLong = askAboutLongOperations;
            // Values are copied back and saved only when the dialog ends with OK; any other result
            // leaves both settings unchanged.
            if (jpof.ShowDialog() == DialogResult.OK)
            {
                verboseMode = jpof.VerboseMode;
                askAboutLongOperations = jpof.AskAboutLong;
                registryWriteBack(RENRADORPROKEYNAME, VERBOSEMODE, verboseMode);
                registryWriteBack(RENRADORPROKEYNAME, ASKDOLONGOP, askAboutLongOperations);
            }
            jpof.Dispose();
        }

		/// <summary>
		/// Returns the named value, or null when the value or key is absent or the key can't be
		/// opened, so the constructor falls back to its defaults.
		/// </summary>
		private object registryLookup(string keyName, string valueName)
		{
			RegistryKey tempKey = null;
			try 
			{
                com.renrador.jnbcore.RegistryHelper.checkMigration();
				tempKey = Registry.CurrentUser.CreateSubKey(keyName);
            }
            catch (System.UnauthorizedAccessException)
            {
                // user's an administrator but doesn't want to run as an admin
                try
                {
                    // Read-only fallback; OpenSubKey returns null for a missing key, which the
                    // null-conditional calls below turn into a null result.
                    tempKey = Registry.CurrentUser.OpenSubKey(keyName);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch (System.Security.SecurityException) 
			{
				return null;
			}
			object retVal = tempKey?.GetValue(valueName);
			tempKey?.Close();
			return retVal;
		}

		private void registryWriteBack( string keyName, string valueName, object theValue)
		{
			RegistryKey tempKey = null;
			try 
			{
                com.renrador.jnbcore.RegistryHelper.checkMigration();
                tempKey = Registry.CurrentUser.CreateSubKey(keyName);
			} 
            catch (System.UnauthorizedAccessException)
            {
                // user's an administrator but doesn't want to run as an admin
                try
                {
                    // Opens the existing key as writable; if it is missing, tempKey stays null and
                    // the write is skipped.
                    tempKey = Registry.CurrentUser.OpenSubKey(keyName, true);
                }
                catch (Exception)
                {
                    return;
                }            
            }
            catch (System.Security.SecurityException)
            {
                return;
            }
			tempKey?.SetValue(valueName, theValue);
			tempKey?.Close();
		}


        /// <summary>
        /// Returns true to go ahead. With asking on, only a Yes answer goes ahead. The checkbox is
        /// saved whatever the answer, so ticking it and answering No skips this one operation and
        /// lets every later one run without a prompt.
        /// </summary>
        internal bool doLongOperation() {
            bool retVal;
            if (this.AskAboutLongOperations) {
                LongOperation lo = new LongOperation();
                DialogResult response = lo.ShowDialog();
                if (response == DialogResult.Yes) {
                    retVal = true;
                }
                else {
                    retVal = false;
                }
                this.AskAboutLongOperations = !lo.DontAskAgain;
            }
            else {
                retVal = true;
            }
            return retVal;
        }
    }
}
