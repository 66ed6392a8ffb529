// TEMPORARY compile skeleton of the program's own missing classes; replaced by branch gui.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using com.renrador.jnbproxy;

namespace com.renrador.alvaDex
{
	public class BELTATRAProxyOptionsForm : Form { public bool AskAboutLong { get; set; } public bool VerboseMode { get; set; } }
	public class LongOperation : Form { public bool DontAskAgain { get; set; } }
	public class EditClasspathForm : Form { public EditClasspathForm(ProjectType p) { } public void addClasspathItemChecked(string s) { } public ArrayList getClasspath() { return null; } }
	public class EditClassListItemForm : Form { public EditClassListItemForm(string c, string g) { } public string ClassName { get; set; } public string GetSupportingClasses { get; set; } }
	public class FindForm : Form { public string FindText { get; set; } public bool ScanEnvironment { get; set; } public bool ScanDown { get; set; } public bool WholeWord { get; set; } public bool MatchCase { get; set; } public bool ScanProxies { set { } } public bool FindPending { set { } } }
	public class AboutBox : Form { }
	public class ProxyServerInputDialog : Form { public ProxyServerInputDialog(string u) { } public string getProxyServerURL() { return null; } }
}
namespace LicenseUtility
{
	public class RegistrationTool { public static string REGTOOL_CHECK_ACTSRV, REGTOOL_EMPTY_ACTKEY, REGTOOL_ACTON_LMONLY, REGTOOL_VERSION_MISMATCH, REGTOOL_PRODUCT_MISMATCH, REGTOOL_INVALID_FORMAT, REGTOOL_EMPTY_LMNAME, REGTOOL_EMPTY_LMPORT, REGTOOL_INVALID_PORT, REGTOOL_USELM_FAILED, REGTOOL_CONFIGFILE_FAIL, REGTOOL_CANT_PING, REGTOOL_CANT_REQUEST, REGTOOL_CANT_USELM, REGTOOL_MH_PRCH_LIC_BTTN, REGTOOL_MH_MODLIC_BTTN, REGTOOL_MH_ACTKEY_TB, REGTOOL_MH_ACTKEY_BTTN, REGTOOL_MH_COPYCP_BTTN, REGTOOL_MH_REQLIC_BTTN, REGTOOL_MH_LM_HOST, REGTOOL_MH_LM_PORT, REGTOOL_MH_LOADLIC_BTTN, REGTOOL_MH_OUTPUT_CFG; }
}
