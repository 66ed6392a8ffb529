using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Threading;
using System.Diagnostics;
using com.renrador.jnbproxy.proxym;
using LicenseUtility;

namespace com.renrador.alvaDex
{
    public class RegistrationForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// prodType picks the store page and the product name in the license-manager message.
        /// </summary>
        enum productType { JNBP, BizTalk, DotNet }

        /// <summary>
        /// This is the export template. The export drops the directory attribute and overwrites the
        /// host and port placeholders, so the XPath used there must match this layout.
        /// </summary>
        const string configXML = @"<configuration><configSections><sectionGroup name=""renrador""><section name=""licenseLocation"" type=""System.Configuration.SingleTagSectionHandler""/></sectionGroup></configSections><renrador><licenseLocation directory=""[absolute or relative path to directory]"" host=""[license manager machine]"" port=""[license manager port]""/></renrador></configuration>";

        private RLMProductionLicenseManager rlmPLM;
        /// <summary>
        /// Starts true so that picking the online tab says "checking" until the ping thread sets it
        /// false.
        /// </summary>
        private bool checkingActivationServer = true;
        private productType prodType;
        /// <summary>
        /// Null until the proxy dialog is used. Cancelling the dialog sets it to an empty string.
        /// </summary>
        private string proxyServerURL;

        // designer generated fields

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TextBox messageDisplayTextBox;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage onlineTab;
        private System.Windows.Forms.TabPage requestTab;
        private System.Windows.Forms.TabPage licenseRequests;
        private System.Windows.Forms.Label activationKeyLabel;
        private System.Windows.Forms.TextBox activationKeyTextBox;
        private System.Windows.Forms.TabPage licenseManagerTab;
        private System.Windows.Forms.TextBox registrationKeyTextBox;
        private System.Windows.Forms.Button sendActivationKeyButton;
        private System.Windows.Forms.Label registrationKeyLable;
        private System.Windows.Forms.Button copyToClipBoardButton;
        private System.Windows.Forms.Button requestLicenseButton;
        private System.Windows.Forms.Label hostNameLabel;
        private System.Windows.Forms.TextBox lmPortNumberTextBox;
        private System.Windows.Forms.TextBox lmHostnameTextBox;
        private System.Windows.Forms.Button loadLicenseButton;
        private System.Windows.Forms.Label portNumberLabel;
        private System.Windows.Forms.Button outputConfig;
        private System.Windows.Forms.Button closeDialogButton;
        private System.Windows.Forms.Button modifyCurrentLicenseButton;
        private System.Windows.Forms.Button purchaseLicenseButton;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatus;
        private System.Windows.Forms.Button proxyServerURL_Button;

        /// <summary>
        /// constructor
        /// </summary>
        public RegistrationForm()
        {
            InitializeComponent();
            // Clears the designer's placeholder text "toolStripStatus".
            toolStripStatus.Text = "";

            try
            {
                // A load failure only shows its message; the form still opens.
                rlmPLM = new RLMProductionLicenseManager(true);
                rlmPLM.loadLicense();
            }
            catch (Exception exc)
            {
                writeLine(exc.Message);
            }

            // The ping runs on its own thread so a slow server does not hold up the form.
            // IsBackground lets the process exit while the request is still pending.
            Thread thr = new Thread(new ThreadStart(pingActivationServer));
            thr.IsBackground = true;
            try
            {
                checkingActivationServer = true;
                // The status is set before Start so that the thread's clearing at the end comes
                // after it.
                toolStripStatus.Text = RegistrationTool.REGTOOL_CHECK_ACTSRV;
                thr.Start();
            }
            catch
            {
            }
            writeBoilerPlate();

            registrationKeyTextBox.Text = rlmPLM.getRegistrationKey();
        }

        /// <summary>
        /// write boilerplate about license (if available)
        /// </summary>
        private void writeBoilerPlate()
        {
            writeLine(rlmPLM.getInfo());
            // An unknown license describes the environment, an evaluation license shows only
            // getInfo, and any other license also names its type.
            if (rlmPLM.CurrentLicenseType.Equals(RLMProductionLicenseManager.licenseType.UNKNOWN))
                writeLine(addAdditionalInfo(false));
            else
            {
                if (!rlmPLM.CurrentLicenseType.Equals(RLMProductionLicenseManager.licenseType.EVALUATION))
                {
                    writeLine(addAdditionalInfo(true));
                }
            }

        }

        /// <summary>
        /// ping activation server, enalbeOnline tab is response is OK
        /// </summary>
        private void pingActivationServer()
        {
            bool enableOnline = false;
            Uri activationURI = new Uri(RLMProductionLicenseManager.activationURL);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(activationURI);
            request.Credentials = CredentialCache.DefaultCredentials;
            // HEAD fetches only the headers, so the check does not download the page body.
            request.Method = "HEAD"; // Getting only the headers

            try
            {
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // Only a 200 enables the online tab. Error statuses surface as a WebException and
                // leave it disabled.
                if (response.StatusCode == HttpStatusCode.OK) enableOnline = true;
                response.Close();
            }
            catch (WebException) { /* cannot ping activation server */ }
               onlineTab.Enabled = enableOnline;
               // Once this is false, a disabled online tab reports that the server cannot be
               // reached instead of "checking".
               checkingActivationServer = false;
               toolStripStatus.Text = "";
        }

        /// <summary>
        /// activate online license
        /// </summary>
        private void onlineActivateLicense_Click(object sender, System.EventArgs e)
        {
            string activationKey = activationKeyTextBox.Text;
            string license = "";

            // assume jnbpro
            string licenseFile = "jnbp.lic";

            writeLine("Verifying activation key.");
 
            // Only null or empty is caught here. A whitespace-only key goes on to
            // validateActivationKey.
            if (string.IsNullOrEmpty(activationKey))
            {
                writeLine(RegistrationTool.REGTOOL_EMPTY_ACTKEY);
                return;
            }
            string errorMessage;
            RLMProductionLicenseManager.activationKeyStatus status = rlmPLM.validateActivationKey(activationKey);
            // Each rejected status writes its own message and returns. Any other status goes on to
            // online activation.
            switch (status)
            {
                case RLMProductionLicenseManager.activationKeyStatus.INVALID_PRODUCT_ADAPTERS:
                    writeLine(RegistrationTool.REGTOOL_ACTON_LMONLY);
                    return;
                case RLMProductionLicenseManager.activationKeyStatus.INVALID_VERSION:
                    errorMessage = string.Format(RegistrationTool.REGTOOL_VERSION_MISMATCH, rlmPLM.getVersionFromActivationKey(activationKey), rlmPLM.getVersionNumber());
                    writeLine(errorMessage);
                    return;
                case RLMProductionLicenseManager.activationKeyStatus.INVALID_PRODUCT_TYPE:
                    errorMessage = string.Format(RegistrationTool.REGTOOL_PRODUCT_MISMATCH, rlmPLM.getLicenseTypeFromProduct(activationKey), rlmPLM.getEnvironmentType());
                    writeLine(errorMessage);
                    return;
                case RLMProductionLicenseManager.activationKeyStatus.INVALID_KEY:
                    errorMessage = RegistrationTool.REGTOOL_INVALID_FORMAT;
                    writeLine(errorMessage);
                    return;
                default:
                    writeLine("Connecting to activation server.");
                    try
                    {
                        // proxyServerURL is null or empty when no proxy was entered.
                        license = rlmPLM.onlineActivation(activationKey, proxyServerURL);
                    }
                    catch (Exception exc)
                    {
                        writeLine(exc.Message);
                        return;
                    }

                    licenseFile = rlmPLM.getProductFromActivationKey(activationKey) + ".lic";
                    // This uses the registry location if set, otherwise the working directory. For
                    // example, product "jnbp" in C:\work gives "C:\work\\jnbp.lic", and Windows
                    // accepts the doubled separator.
                    string licenseLocation = (rlmPLM.getLicenseLocationFromRegistry() == null) ? Directory.GetCurrentDirectory() + "\\" : rlmPLM.getLicenseLocationFromRegistry();
                    licenseFile = licenseLocation + "\\" + licenseFile;

                    // first, write the file in the appropriate location
                    try
                    {
                        // The license text is written as ASCII, so any non-ASCII character would
                        // become '?'.
                        ASCIIEncoding en = new ASCIIEncoding();
                        StreamWriter sw = new StreamWriter(licenseFile, false, en);
                        sw.Write(license);
                        sw.Close();
                    }
                    catch (Exception exc)
                    {
                        writeLine(exc.Message);
                        // write to user-specified location
                        try
                        {
                            // The message for the failed write stays visible while the user picks
                            // another place.
                            writeLicense(license, licenseFile);
                        }
                        catch (Exception exc2)
                        {
                            writeLine(exc2.Message);
                            return;
                        }
                    }

                    // Clears the log so the refreshed license info below stands alone.
                    clearTextBox();
                    // refresh existing license
                    try
                    {
                        // The directory must be set before loadLicense so the reload reads the
                        // file just written.
                        rlmPLM.LicenseDirectory = Path.GetDirectoryName(licenseFile);
                        rlmPLM.loadLicense();
                    }
                    catch (Exception exc)
                    {
                        writeLine(exc.Message);
                    }
                    writeLine(rlmPLM.getInfo());
                    return;
            }
        }

        /// <summary>
        /// write license to a user-specified location
        /// </summary>
        private void writeLicense(string license, string fileName)
        {
            SaveFileDialog fileDlg = new SaveFileDialog();
            // The dialog starts from the full path that could not be written. OverwritePrompt asks
            // before replacing a file.
            fileDlg.FileName = fileName;
            fileDlg.InitialDirectory = Directory.GetCurrentDirectory();
            fileDlg.Filter = "license files (*.lic)|*.lic";
            fileDlg.OverwritePrompt = true;
            if (fileDlg.ShowDialog() == DialogResult.OK)
            {
                Stream fileStrm = fileDlg.OpenFile();
                if (fileStrm != null)
                {
                    StreamWriter sw2 = new StreamWriter(fileStrm);
                    sw2.Write(license);
                    sw2.Close();
                }
            }
        }

        /// <summary>
        /// copy reg key to clipboard
        /// </summary>
        private void CopyRegKeyToClipB_Click(object sender, System.EventArgs e)
        {
            // TextBox.Copy copies only the selection, so everything is selected first and
            // deselected afterwards.
            registrationKeyTextBox.SelectAll();
            registrationKeyTextBox.Copy();
            registrationKeyTextBox.DeselectAll();
        }

        /// <summary>
        /// request license
        /// </summary>
        private void requestLicense_Click(object sender, System.EventArgs e)
        {
            // started registration website.
            try
            {
                System.Diagnostics.Process.Start("http://www.vendor.example/swreg.htm?");
            }
            catch (Exception exc)
            {
                // no URL handler on this machine
                writeLine(exc.Message);
            }
        }

        /// <summary>
        /// load license from the license manager
        /// </summary>
        private void loadLicenseFromLM_Click(object sender, System.EventArgs e)
        {
            // get and parse the license manager parameters
            rlmPLM.LicenseManagerHostName = lmHostnameTextBox.Text;
            // The host is stored on rlmPLM before the check, so a rejected value stays there.
            if (string.IsNullOrEmpty(rlmPLM.LicenseManagerHostName))
            {
                writeLine(RegistrationTool.REGTOOL_EMPTY_LMNAME);
                return;
            }

            rlmPLM.LicenseManagerPortNumber = lmPortNumberTextBox.Text;
            // Checks run in order (host, port present, port numeric), and the first failure ends
            // the click.
            if (string.IsNullOrEmpty(rlmPLM.LicenseManagerPortNumber))
            {
                writeLine(RegistrationTool.REGTOOL_EMPTY_LMPORT);
                return;
            }
            int tmp;
            // TryParse accepts any int, including negative numbers or values above 65535. Only
            // non-numeric text is rejected.
            bool valid = int.TryParse(rlmPLM.LicenseManagerPortNumber, out tmp);
            if (!valid)
            {
                writeLine(RegistrationTool.REGTOOL_INVALID_PORT);
                return;
            }
            try
            {
                rlmPLM.loadLicense();
            }
            catch (Exception exc)
            {
                string msg = string.Format(RegistrationTool.REGTOOL_USELM_FAILED, exc.Message);
                writeLine(msg);
                return;
            }
            writeBoilerPlate();
        }

        /// <summary>
        /// output config file for LM connection.
        /// </summary>
        private void exportConfigFile_Click(object sender, System.EventArgs e)
        {
            // output the configuration file to an appropriate file location that the user sets
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(configXML);
                XmlNode beltatra_node = doc.SelectSingleNode("/configuration/renrador/licenseLocation");
                XmlAttributeCollection xmlAttrColl = beltatra_node.Attributes;
                // remove directory attribute - directory default is the application directory
                xmlAttrColl.Remove(xmlAttrColl["directory"]);

                // add host, port from the text boxes
                xmlAttrColl["host"].Value = lmHostnameTextBox.Text;
                xmlAttrColl["port"].Value = lmPortNumberTextBox.Text;


                SaveFileDialog fileDlg = new SaveFileDialog();
                fileDlg.InitialDirectory = Directory.GetCurrentDirectory();
                fileDlg.Filter = "config files (*.config)|*.config";
                fileDlg.OverwritePrompt = true;

                if (fileDlg.ShowDialog() == DialogResult.OK)
                {
                    Stream fileStrm = fileDlg.OpenFile();
                    // A null encoding makes the writer use UTF-8.
                    XmlTextWriter wrt = new XmlTextWriter(fileStrm, null);
                    wrt.Formatting = Formatting.Indented;
                    doc.WriteTo(wrt);
                    wrt.Flush();
                    fileStrm.Close();
                }
            }
            catch (Exception exc)
            {
                string msg = string.Format(RegistrationTool.REGTOOL_CONFIGFILE_FAIL, exc.Message);
                writeLine(msg);
            }
        }

        internal void outputMessage(string message)
        {
        }
        private void closeButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        public string getVersionNumber(int mechanism)
        {
            // Only 1 and 2 select an assembly. Any other value, or a failed load, returns "0.0".
            Assembly tmp = null;
            string strVersion = "0.0";
            try
            {

                if (mechanism == 1)
                {
                    tmp = Assembly.Load("RenraDorBTS2006JMSAdapter, Version=*, Culture=neutral, PublicKeyToken=b18a44fb28aea122");
                }
                if (mechanism == 2)
                {
                    tmp = Assembly.Load("RenraDorDotNetJMSAdapter, Version=*, Culture=neutral, PublicKeyToken=b18a44fb28aea122");
                }

            }
            catch (Exception) { }
            if (tmp != null)
            {
                FileVersionInfo files = FileVersionInfo.GetVersionInfo(tmp.Location);
                strVersion = files.FileVersion;
            }
            return strVersion;
        }

        /// <summary>
        /// True gives, for example, "License found: Annual Production Server Deployment License";
        /// the prefixes are added inside out. False gives, for example, "Environment: Server
        /// Deployment".
        /// </summary>
        private string addAdditionalInfo(bool displayLicenseType)
        {
            string details = "";
            RLMProductionLicenseManager.licenseEnv env = rlmPLM.CurrentEnvironment;
            RLMProductionLicenseManager.licenseType type = rlmPLM.CurrentLicenseType;

            if (displayLicenseType)
            {
                switch (type)
                {
                    case RLMProductionLicenseManager.licenseType.CLOUD_DEPLOY:
                        details += "Cloud Deployment License";
                        break;
                    case RLMProductionLicenseManager.licenseType.DESKTOP_DEV:
                        details += "Desktop Development License";
                        break;
                    case RLMProductionLicenseManager.licenseType.DESKTOP_DEPLOY:
                        details += "Desktop Deployment License";
                        break;
                    case RLMProductionLicenseManager.licenseType.EVALUATION:
                        details += "Evaluation License";
                        break;
                    case RLMProductionLicenseManager.licenseType.SERVER_DEV:
                        details += "Server Development License";
                        break;
                    case RLMProductionLicenseManager.licenseType.SERVER_DEPLOY:
                        details += "Server Deployment License";
                        break;
                    case RLMProductionLicenseManager.licenseType.TS_DEV:
                        details += "Terminal Server Development License";
                        break;
                    case RLMProductionLicenseManager.licenseType.VM_DEPLOY:
                        details += "Virtual Machine Deployment License";
                        break;
                    case RLMProductionLicenseManager.licenseType.VM_DEV:
                        details += "Virtual Machine Development License";
                        break;
                }
                if (rlmPLM.IsNonProduction)
                    details = "Non-Production " + details;
                else if (rlmPLM.IsProduction)
                    details = "Production " + details;
                if (rlmPLM.IsAnnual)
                    details = "Annual " + details;
                details = "License found: " + details;
            }
            else
            {
                switch (env)
                {
                    case RLMProductionLicenseManager.licenseEnv.CLOUD:
                        details += "Environment: Cloud";
                        break;
                    case RLMProductionLicenseManager.licenseEnv.DESKTOP:
                        details += "Environment: Desktop";
                        break;
                    case RLMProductionLicenseManager.licenseEnv.SERVER:
                        details += "Environment: Server";
                        break;
                    case RLMProductionLicenseManager.licenseEnv.TS:
                        details += "Environment: Terminal Server";
                        break;
                    case RLMProductionLicenseManager.licenseEnv.VM:
                        details += "Environment: " + rlmPLM.VmProvider + " Virtual Machine";
                        break;
                }
                if (rlmPLM.isDeveloment)
                    details += " Development";
                else
                    details += " Deployment";
            }
            return details;
        }

        private void tabControl_Selecting(object sender, System.Windows.Forms.TabControlCancelEventArgs e)
        {
            // Cleared first so that a message from an earlier selection does not stay.
            toolStripStatus.Text = "";
            // Tabs are matched by their designer Name, so renaming a tab page breaks these checks.
            if (e.TabPage.Name == "onlineTab")
            {
                if (!e.TabPage.Enabled)
                {
                    if (!checkingActivationServer)
                    {
                       toolStripStatus.Text = RegistrationTool.REGTOOL_CANT_PING;
                    }
                    else
                    {
                        toolStripStatus.Text = RegistrationTool.REGTOOL_CHECK_ACTSRV;
                    }
                    // Only the online tab's selection is cancelled. The other two tabs show their
                    // message but still open.
                    e.Cancel = true;
                    return;
                }
            }
            else if (e.TabPage.Name == "requestTab")
            {
                if (!requestLicenseButton.Enabled)
                {
                    toolStripStatus.Text = RegistrationTool.REGTOOL_CANT_REQUEST;
                    return;
                }
            }
            else if (e.TabPage.Name == "licenseManagerTab")
            {
                if (!e.TabPage.Enabled)
                {
                    string msg = string.Format(RegistrationTool.REGTOOL_CANT_USELM, (prodType == productType.DotNet ? ".NET" : "BizTalk Server"));
                    toolStripStatus.Text = msg;
                }
            }
        }

        private void clearTextBox()
        {
            messageDisplayTextBox.Clear();
        }

        /// <summary>
        /// Each message gets a line break before and after, so consecutive messages are separated
        /// by a blank line.
        /// </summary>
        private void writeLine(string line)
        {
            messageDisplayTextBox.AppendText(System.Environment.NewLine);
            messageDisplayTextBox.AppendText(line);
            messageDisplayTextBox.AppendText(System.Environment.NewLine);
        }

        private void purchaseLicense_Click(object sender, System.EventArgs e)
        {
            string store_site = "";
            // launch the pro version of the store
            switch (prodType)
            {
                case productType.JNBP: store_site = "http://www.vendor.example/jnbpro-store.htm"; break;
                case productType.BizTalk: store_site = "http://www.vendor.example/jmsbts-store.htm"; break;
                case productType.DotNet: store_site = "http://www.vendor.example/jmsnet-store.htm"; break;
                default: store_site = "http://www.vendor.example"; break;
            }

            try
            {
                // Process.Start with a URL opens the default browser. If no handler exists, the
                // exception message is logged instead.
                System.Diagnostics.Process.Start(store_site);
            }
            catch (Exception exc)
            {
                // no URL handler on this machine
                writeLine(exc.Message);
            }
        }

        private void modifyCurrentLicense_Click(object sender, System.EventArgs e)
        {
            // started registration website.
            try
            {
                System.Diagnostics.Process.Start("http://www.vendor.example/swreg.htm?");
            }
            catch (Exception exc)
            {
                // no URL handler on this machine
                writeLine(exc.Message);
            }
        }

        private void purchaseLicense_MH(object sender, System.EventArgs e)
        {
            toolStripStatus.Text = RegistrationTool.REGTOOL_MH_PRCH_LIC_BTTN;
        }

        private void modifyCurrentLicense_MH(object sender, System.EventArgs e)
        {
            toolStripStatus.Text = RegistrationTool.REGTOOL_MH_MODLIC_BTTN;
        }

        private void enterActKey_MH(object sender, System.EventArgs e)
        {
            toolStripStatus.Text = RegistrationTool.REGTOOL_MH_ACTKEY_TB;
        }

        /// <summary>
        /// This overload serves MouseClick and the other serves MouseHover; both show the same
        /// hint.
        /// </summary>
        private void enterActKey_MH(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            toolStripStatus.Text = RegistrationTool.REGTOOL_MH_ACTKEY_TB;
        }

        private void activateKey_MH(object sender, System.EventArgs e)
        {
            toolStripStatus.Text = RegistrationTool.REGTOOL_MH_ACTKEY_BTTN;
        }

        private void copyToCP_MH(object sender, System.EventArgs e)
        {
            toolStripStatus.Text = RegistrationTool.REGTOOL_MH_COPYCP_BTTN;
        }

        private void requestLicenseButton_MouseHover(object sender, System.EventArgs e)
        {
            toolStripStatus.Text = RegistrationTool.REGTOOL_MH_REQLIC_BTTN;
        }

        private void lmHostnameTextBox_MouseHover(object sender, System.EventArgs e)
        {
            toolStripStatus.Text = RegistrationTool.REGTOOL_MH_LM_HOST;
        }

        private void lmPortNumberTextBox_MouseHover(object sender, System.EventArgs e)
        {
            toolStripStatus.Text = RegistrationTool.REGTOOL_MH_LM_PORT;
        }

        private void loadLicenseButton_MouseHover(object sender, System.EventArgs e)
        {
            toolStripStatus.Text = RegistrationTool.REGTOOL_MH_LOADLIC_BTTN;
        }

        private void outputConfig_MouseHover(object sender, System.EventArgs e)
        {
            toolStripStatus.Text = RegistrationTool.REGTOOL_MH_OUTPUT_CFG;
        }
        /// <summary>
        /// Hovering over a tab page clears any hint left by a control.
        /// </summary>
        private void clearToolTip_MouseHover(object sender, System.EventArgs e)
        {
            toolStripStatus.Text = "";
        }

        private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Index 1 is onlineTab only because of the order of Controls.Add in
            // InitializeComponent.
            if (tabControl.SelectedIndex == 1)
            {
                activationKeyTextBox.Focus();
            }
        }

        /// <summary>
        /// launches the proxy server URL input dialog
        /// </summary>
        private void click_ProxyServerURL_Button(object sender, System.EventArgs e)
        {
            ProxyServerInputDialog urlDialog = new ProxyServerInputDialog(proxyServerURL);
            // The dialog's StartPosition is Manual, so it opens at this form's position.
            urlDialog.DesktopLocation = DesktopLocation;
            DialogResult result = urlDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                proxyServerURL = urlDialog.getProxyServerURL();
            }
            else
            {
                // Cancelling clears the URL instead of keeping the previous one, so activation
                // then goes without a proxy.
                proxyServerURL = "";
            }
        }


        /// <summary>
        /// designer generated cleanup code
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistrationForm));
            this.messageDisplayTextBox = new System.Windows.Forms.TextBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.licenseRequests = new System.Windows.Forms.TabPage();
            this.modifyCurrentLicenseButton = new System.Windows.Forms.Button();
            this.purchaseLicenseButton = new System.Windows.Forms.Button();
            this.onlineTab = new System.Windows.Forms.TabPage();
            this.proxyServerURL_Button = new System.Windows.Forms.Button();
            this.sendActivationKeyButton = new System.Windows.Forms.Button();
            this.activationKeyLabel = new System.Windows.Forms.Label();
            this.activationKeyTextBox = new System.Windows.Forms.TextBox();
            this.requestTab = new System.Windows.Forms.TabPage();
            this.requestLicenseButton = new System.Windows.Forms.Button();
            this.copyToClipBoardButton = new System.Windows.Forms.Button();
            this.registrationKeyLable = new System.Windows.Forms.Label();
            this.registrationKeyTextBox = new System.Windows.Forms.TextBox();
            this.licenseManagerTab = new System.Windows.Forms.TabPage();
            this.outputConfig = new System.Windows.Forms.Button();
            this.loadLicenseButton = new System.Windows.Forms.Button();
            this.portNumberLabel = new System.Windows.Forms.Label();
            this.hostNameLabel = new System.Windows.Forms.Label();
            this.lmPortNumberTextBox = new System.Windows.Forms.TextBox();
            this.lmHostnameTextBox = new System.Windows.Forms.TextBox();
            this.closeDialogButton = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tabControl.SuspendLayout();
            this.licenseRequests.SuspendLayout();
            this.onlineTab.SuspendLayout();
            this.requestTab.SuspendLayout();
            this.licenseManagerTab.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // messageDisplayTextBox
            // 
            this.messageDisplayTextBox.Location = new System.Drawing.Point(13, 144);
            this.messageDisplayTextBox.Multiline = true;
            this.messageDisplayTextBox.Name = "messageDisplayTextBox";
            this.messageDisplayTextBox.ReadOnly = true;
            this.messageDisplayTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.messageDisplayTextBox.Size = new System.Drawing.Size(482, 143);
            this.messageDisplayTextBox.TabIndex = 0;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.licenseRequests);
            this.tabControl.Controls.Add(this.onlineTab);
            this.tabControl.Controls.Add(this.requestTab);
            this.tabControl.Controls.Add(this.licenseManagerTab);
            this.tabControl.Location = new System.Drawing.Point(13, 13);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.ShowToolTips = true;
            this.tabControl.Size = new System.Drawing.Size(482, 125);
            this.tabControl.TabIndex = 1;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            this.tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Selecting);
            // 
            // licenseRequests
            // 
            this.licenseRequests.Controls.Add(this.modifyCurrentLicenseButton);
            this.licenseRequests.Controls.Add(this.purchaseLicenseButton);
            this.licenseRequests.Location = new System.Drawing.Point(4, 22);
            this.licenseRequests.Name = "licenseRequests";
            this.licenseRequests.Size = new System.Drawing.Size(474, 99);
            this.licenseRequests.TabIndex = 2;
            this.licenseRequests.Text = "License Requests";
            this.licenseRequests.ToolTipText = "Purchase, move or extend  licenses";
            this.licenseRequests.UseVisualStyleBackColor = true;
            this.licenseRequests.MouseHover += new System.EventHandler(this.clearToolTip_MouseHover);
            // 
            // modifyCurrentLicenseButton
            // 
            this.modifyCurrentLicenseButton.Location = new System.Drawing.Point(167, 58);
            this.modifyCurrentLicenseButton.Name = "modifyCurrentLicenseButton";
            this.modifyCurrentLicenseButton.Size = new System.Drawing.Size(138, 23);
            this.modifyCurrentLicenseButton.TabIndex = 1;
            this.modifyCurrentLicenseButton.Text = "Modify Current License";
            this.modifyCurrentLicenseButton.UseVisualStyleBackColor = true;
            this.modifyCurrentLicenseButton.Click += new System.EventHandler(this.modifyCurrentLicense_Click);
            this.modifyCurrentLicenseButton.MouseHover += new System.EventHandler(this.modifyCurrentLicense_MH);
            // 
            // purchaseLicenseButton
            // 
            this.purchaseLicenseButton.Location = new System.Drawing.Point(181, 19);
            this.purchaseLicenseButton.Name = "purchaseLicenseButton";
            this.purchaseLicenseButton.Size = new System.Drawing.Size(113, 23);
            this.purchaseLicenseButton.TabIndex = 0;
            this.purchaseLicenseButton.Text = "Purchase License";
            this.purchaseLicenseButton.UseVisualStyleBackColor = true;
            this.purchaseLicenseButton.Click += new System.EventHandler(this.purchaseLicense_Click);
            this.purchaseLicenseButton.MouseHover += new System.EventHandler(this.purchaseLicense_MH);
            // 
            // onlineTab
            // 
            this.onlineTab.Controls.Add(this.proxyServerURL_Button);
            this.onlineTab.Controls.Add(this.sendActivationKeyButton);
            this.onlineTab.Controls.Add(this.activationKeyLabel);
            this.onlineTab.Controls.Add(this.activationKeyTextBox);
            this.onlineTab.Enabled = false;
            this.onlineTab.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.onlineTab.Location = new System.Drawing.Point(4, 22);
            this.onlineTab.Name = "onlineTab";
            this.onlineTab.Padding = new System.Windows.Forms.Padding(3);
            this.onlineTab.Size = new System.Drawing.Size(474, 99);
            this.onlineTab.TabIndex = 0;
            this.onlineTab.Text = "Online License Activation";
            this.onlineTab.ToolTipText = "Activate and download a license using an activation key.";
            this.onlineTab.UseVisualStyleBackColor = true;
            this.onlineTab.MouseHover += new System.EventHandler(this.clearToolTip_MouseHover);
            // 
            // proxyServerURL_Button
            // 
            this.proxyServerURL_Button.Location = new System.Drawing.Point(352, 53);
            this.proxyServerURL_Button.Name = "proxyServerURL_Button";
            this.proxyServerURL_Button.Size = new System.Drawing.Size(100, 23);
            this.proxyServerURL_Button.TabIndex = 3;
            this.proxyServerURL_Button.Text = "Proxy Server URL";
            this.proxyServerURL_Button.UseVisualStyleBackColor = true;
            this.proxyServerURL_Button.Click += new System.EventHandler(this.click_ProxyServerURL_Button);
            // 
            // sendActivationKeyButton
            // 
            this.sendActivationKeyButton.Location = new System.Drawing.Point(119, 53);
            this.sendActivationKeyButton.Name = "sendActivationKeyButton";
            this.sendActivationKeyButton.Size = new System.Drawing.Size(113, 23);
            this.sendActivationKeyButton.TabIndex = 2;
            this.sendActivationKeyButton.Text = "Activate License";
            this.sendActivationKeyButton.UseVisualStyleBackColor = true;
            this.sendActivationKeyButton.Click += new System.EventHandler(this.onlineActivateLicense_Click);
            this.sendActivationKeyButton.MouseHover += new System.EventHandler(this.activateKey_MH);
            // 
            // activationKeyLabel
            // 
            this.activationKeyLabel.AutoSize = true;
            this.activationKeyLabel.Location = new System.Drawing.Point(10, 19);
            this.activationKeyLabel.Name = "activationKeyLabel";
            this.activationKeyLabel.Size = new System.Drawing.Size(103, 13);
            this.activationKeyLabel.TabIndex = 1;
            this.activationKeyLabel.Text = "Enter Activation Key";
            // 
            // activationKeyTextBox
            // 
            this.activationKeyTextBox.Location = new System.Drawing.Point(119, 16);
            this.activationKeyTextBox.Name = "activationKeyTextBox";
            this.activationKeyTextBox.Size = new System.Drawing.Size(333, 20);
            this.activationKeyTextBox.TabIndex = 0;
            this.activationKeyTextBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.enterActKey_MH);
            this.activationKeyTextBox.MouseHover += new System.EventHandler(this.enterActKey_MH);
            // 
            // requestTab
            // 
            this.requestTab.Controls.Add(this.requestLicenseButton);
            this.requestTab.Controls.Add(this.copyToClipBoardButton);
            this.requestTab.Controls.Add(this.registrationKeyLable);
            this.requestTab.Controls.Add(this.registrationKeyTextBox);
            this.requestTab.Location = new System.Drawing.Point(4, 22);
            this.requestTab.Name = "requestTab";
            this.requestTab.Padding = new System.Windows.Forms.Padding(3);
            this.requestTab.Size = new System.Drawing.Size(474, 99);
            this.requestTab.TabIndex = 1;
            this.requestTab.Text = "Offline License Activation";
            this.requestTab.ToolTipText = "Send a registration key to RenraDor and receive a license";
            this.requestTab.UseVisualStyleBackColor = true;
            this.requestTab.MouseHover += new System.EventHandler(this.clearToolTip_MouseHover);
            // 
            // requestLicenseButton
            // 
            this.requestLicenseButton.Location = new System.Drawing.Point(119, 55);
            this.requestLicenseButton.Name = "requestLicenseButton";
            this.requestLicenseButton.Size = new System.Drawing.Size(113, 23);
            this.requestLicenseButton.TabIndex = 3;
            this.requestLicenseButton.Text = "Request License";
            this.requestLicenseButton.UseVisualStyleBackColor = true;
            this.requestLicenseButton.Click += new System.EventHandler(this.requestLicense_Click);
            this.requestLicenseButton.MouseHover += new System.EventHandler(this.requestLicenseButton_MouseHover);
            // 
            // copyToClipBoardButton
            // 
            this.copyToClipBoardButton.Location = new System.Drawing.Point(396, 14);
            this.copyToClipBoardButton.Name = "copyToClipBoardButton";
            this.copyToClipBoardButton.Size = new System.Drawing.Size(57, 23);
            this.copyToClipBoardButton.TabIndex = 2;
            this.copyToClipBoardButton.Text = "Copy";
            this.copyToClipBoardButton.UseVisualStyleBackColor = true;
            this.copyToClipBoardButton.Click += new System.EventHandler(this.CopyRegKeyToClipB_Click);
            this.copyToClipBoardButton.MouseHover += new System.EventHandler(this.copyToCP_MH);
            // 
            // registrationKeyLable
            // 
            this.registrationKeyLable.AutoSize = true;
            this.registrationKeyLable.Location = new System.Drawing.Point(19, 19);
            this.registrationKeyLable.Name = "registrationKeyLable";
            this.registrationKeyLable.Size = new System.Drawing.Size(84, 13);
            this.registrationKeyLable.TabIndex = 1;
            this.registrationKeyLable.Text = "Registration Key";
            // 
            // registrationKeyTextBox
            // 
            this.registrationKeyTextBox.Location = new System.Drawing.Point(119, 16);
            this.registrationKeyTextBox.Name = "registrationKeyTextBox";
            this.registrationKeyTextBox.ReadOnly = true;
            this.registrationKeyTextBox.Size = new System.Drawing.Size(262, 20);
            this.registrationKeyTextBox.TabIndex = 0;
            // 
            // licenseManagerTab
            // 
            this.licenseManagerTab.Controls.Add(this.outputConfig);
            this.licenseManagerTab.Controls.Add(this.loadLicenseButton);
            this.licenseManagerTab.Controls.Add(this.portNumberLabel);
            this.licenseManagerTab.Controls.Add(this.hostNameLabel);
            this.licenseManagerTab.Controls.Add(this.lmPortNumberTextBox);
            this.licenseManagerTab.Controls.Add(this.lmHostnameTextBox);
            this.licenseManagerTab.Location = new System.Drawing.Point(4, 22);
            this.licenseManagerTab.Name = "licenseManagerTab";
            this.licenseManagerTab.Size = new System.Drawing.Size(474, 99);
            this.licenseManagerTab.TabIndex = 4;
            this.licenseManagerTab.Text = "Use License Manager";
            this.licenseManagerTab.ToolTipText = "Connect to a local license manager to validate license";
            this.licenseManagerTab.UseVisualStyleBackColor = true;
            this.licenseManagerTab.MouseHover += new System.EventHandler(this.clearToolTip_MouseHover);
            // 
            // outputConfig
            // 
            this.outputConfig.Location = new System.Drawing.Point(346, 58);
            this.outputConfig.Name = "outputConfig";
            this.outputConfig.Size = new System.Drawing.Size(122, 23);
            this.outputConfig.TabIndex = 5;
            this.outputConfig.Text = "Export Config File";
            this.outputConfig.UseVisualStyleBackColor = true;
            this.outputConfig.Click += new System.EventHandler(this.exportConfigFile_Click);
            this.outputConfig.MouseHover += new System.EventHandler(this.outputConfig_MouseHover);
            // 
            // loadLicenseButton
            // 
            this.loadLicenseButton.Location = new System.Drawing.Point(346, 19);
            this.loadLicenseButton.Name = "loadLicenseButton";
            this.loadLicenseButton.Size = new System.Drawing.Size(122, 23);
            this.loadLicenseButton.TabIndex = 4;
            this.loadLicenseButton.Text = "Load License ";
            this.loadLicenseButton.UseVisualStyleBackColor = true;
            this.loadLicenseButton.Click += new System.EventHandler(this.loadLicenseFromLM_Click);
            this.loadLicenseButton.MouseHover += new System.EventHandler(this.loadLicenseButton_MouseHover);
            // 
            // portNumberLabel
            // 
            this.portNumberLabel.AutoSize = true;
            this.portNumberLabel.Location = new System.Drawing.Point(8, 64);
            this.portNumberLabel.Name = "portNumberLabel";
            this.portNumberLabel.Size = new System.Drawing.Size(142, 13);
            this.portNumberLabel.TabIndex = 3;
            this.portNumberLabel.Text = "Enter License Manager Port ";
            // 
            // hostNameLabel
            // 
            this.hostNameLabel.AutoSize = true;
            this.hostNameLabel.Location = new System.Drawing.Point(8, 24);
            this.hostNameLabel.Name = "hostNameLabel";
            this.hostNameLabel.Size = new System.Drawing.Size(168, 13);
            this.hostNameLabel.TabIndex = 2;
            this.hostNameLabel.Text = "Enter License Manager Hostname";
            // 
            // lmPortNumberTextBox
            // 
            this.lmPortNumberTextBox.Location = new System.Drawing.Point(180, 60);
            this.lmPortNumberTextBox.Name = "lmPortNumberTextBox";
            this.lmPortNumberTextBox.Size = new System.Drawing.Size(145, 20);
            this.lmPortNumberTextBox.TabIndex = 1;
            this.lmPortNumberTextBox.MouseHover += new System.EventHandler(this.lmPortNumberTextBox_MouseHover);
            // 
            // lmHostnameTextBox
            // 
            this.lmHostnameTextBox.Location = new System.Drawing.Point(180, 21);
            this.lmHostnameTextBox.Name = "lmHostnameTextBox";
            this.lmHostnameTextBox.Size = new System.Drawing.Size(145, 20);
            this.lmHostnameTextBox.TabIndex = 0;
            this.lmHostnameTextBox.MouseHover += new System.EventHandler(this.lmHostnameTextBox_MouseHover);
            // 
            // closeDialogButton
            // 
            this.closeDialogButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeDialogButton.Location = new System.Drawing.Point(216, 300);
            this.closeDialogButton.Name = "closeDialogButton";
            this.closeDialogButton.Size = new System.Drawing.Size(75, 23);
            this.closeDialogButton.TabIndex = 2;
            this.closeDialogButton.Text = "Close";
            this.closeDialogButton.UseVisualStyleBackColor = true;
            this.closeDialogButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatus});
            this.statusStrip.Location = new System.Drawing.Point(0, 328);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(509, 22);
            this.statusStrip.SizingGrip = false;
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatus
            // 
            this.toolStripStatus.Name = "toolStripStatus";
            this.toolStripStatus.Size = new System.Drawing.Size(84, 17);
            this.toolStripStatus.Text = "toolStripStatus";
            // 
            // RegistrationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.closeDialogButton;
            this.ClientSize = new System.Drawing.Size(509, 350);
            this.ControlBox = false;
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.closeDialogButton);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.messageDisplayTextBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "RegistrationForm";
            this.Text = "Register RenraDorPro";
            this.tabControl.ResumeLayout(false);
            this.licenseRequests.ResumeLayout(false);
            this.onlineTab.ResumeLayout(false);
            this.onlineTab.PerformLayout();
            this.requestTab.ResumeLayout(false);
            this.requestTab.PerformLayout();
            this.licenseManagerTab.ResumeLayout(false);
            this.licenseManagerTab.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
