namespace LicenseUtility
{
    /// <summary>
    /// messages of the registration tool
    /// </summary>
    public static class RegistrationTool
    {
        /// <summary>
        /// Shown while the ping thread runs, and again if the online tab is picked before it
        /// finishes.
        /// </summary>
        public const string REGTOOL_CHECK_ACTSRV = "Checking the activation server...";
        public const string REGTOOL_EMPTY_ACTKEY = "Please enter an activation key.";
        public const string REGTOOL_ACTON_LMONLY = "This activation key can only be used through a license manager.";
        /// <summary>
        /// {0} is the version read from the key and {1} is the product's own version.
        /// </summary>
        public const string REGTOOL_VERSION_MISMATCH = "The activation key is for version {0}, but this product is version {1}.";
        /// <summary>
        /// {0} is the license type named by the key and {1} is the current environment type.
        /// </summary>
        public const string REGTOOL_PRODUCT_MISMATCH = "The activation key is for a {0} license, which does not fit this {1} environment.";
        public const string REGTOOL_INVALID_FORMAT = "The activation key is not in the right format.";
        public const string REGTOOL_EMPTY_LMNAME = "Please enter the license manager's host name.";
        public const string REGTOOL_EMPTY_LMPORT = "Please enter the license manager's port number.";
        public const string REGTOOL_INVALID_PORT = "The license manager's port must be a number.";
        /// <summary>
        /// {0} is the message of the exception raised while loading the license.
        /// </summary>
        public const string REGTOOL_USELM_FAILED = "Could not load a license from the license manager: {0}";
        /// <summary>
        /// {0} is the exception message from building or saving the file.
        /// </summary>
        public const string REGTOOL_CONFIGFILE_FAIL = "Could not export the configuration file: {0}";
        public const string REGTOOL_CANT_PING = "The activation server cannot be reached. Use offline license activation.";
        public const string REGTOOL_CANT_REQUEST = "License requests are not available.";
        /// <summary>
        /// {0} is ".NET" or "BizTalk Server", chosen from the product type.
        /// </summary>
        public const string REGTOOL_CANT_USELM = "A license manager cannot be used for {0}.";
        /// <summary>
        /// The REGTOOL_MH_ texts appear in the status strip when the mouse rests on the matching
        /// control.
        /// </summary>
        public const string REGTOOL_MH_PRCH_LIC_BTTN = "Purchase a license in the online store.";
        public const string REGTOOL_MH_MODLIC_BTTN = "Move, extend or change the current license.";
        public const string REGTOOL_MH_ACTKEY_TB = "Enter the activation key you received.";
        public const string REGTOOL_MH_ACTKEY_BTTN = "Send the activation key to the activation server and install the license.";
        public const string REGTOOL_MH_COPYCP_BTTN = "Copy the registration key to the clipboard.";
        public const string REGTOOL_MH_REQLIC_BTTN = "Request a license for the registration key.";
        public const string REGTOOL_MH_LM_HOST = "The host name of the license manager.";
        public const string REGTOOL_MH_LM_PORT = "The port number of the license manager.";
        public const string REGTOOL_MH_LOADLIC_BTTN = "Load a license from the license manager.";
        public const string REGTOOL_MH_OUTPUT_CFG = "Save a configuration file that points to the license manager.";
    }
}
