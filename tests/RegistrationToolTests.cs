extern alias RegistrationToolExe;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using RegistrationToolExe::com.renrador.alvaDex;
using com.renrador.jnbproxy.proxym;
using RegistrationToolExe::LicenseUtility;
using Xunit;

// The registration tool (R1-R7) through its RegistrationForm, under xvfb; the licence server stand-in refuses.
public class RegistrationToolTests : IDisposable
{
    /// <summary>
    /// Handlers and controls of the form are private instance members, so every reflective lookup
    /// uses these flags.
    /// </summary>
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
    readonly RegistrationForm form = new RegistrationForm();

    public void Dispose()
    {
        form.Dispose();
    }

    /// <summary>
    /// Private fields of a base class are not found through a derived type, so callers pass the
    /// declaring type (FileDialog below); a wrong name gives a NullReferenceException.
    /// </summary>
    static object Field(object o, Type type, string name)
    {
        return type.GetField(name, Private).GetValue(o);
    }

    T Get<T>(string field)
    {
        return (T)Field(form, typeof(RegistrationForm), field);
    }

    string Output { get { return Get<TextBox>("messageDisplayTextBox").Text; } }

    /// <summary>
    /// Clearing first makes the returned text only what this one handler wrote. Handlers get a null
    /// sender, so they must not depend on it.
    /// </summary>
    string Click(string handler)
    {
        Get<TextBox>("messageDisplayTextBox").Clear();
        typeof(RegistrationForm).GetMethod(handler, Private).Invoke(form, new object[] { null, EventArgs.Empty });
        return Output;
    }

    string Activate(string key)
    {
        Get<TextBox>("activationKeyTextBox").Text = key;
        return Click("onlineActivateLicense_Click");
    }

    string LoadFromLM(string host, string port)
    {
        Get<TextBox>("lmHostnameTextBox").Text = host;
        Get<TextBox>("lmPortNumberTextBox").Text = port;
        return Click("loadLicenseFromLM_Click");
    }

    // acts on the next modal dialog once the form's handler shows it
    static void WhenShown(Action<Form> act)
    {
        // This timer runs on the UI thread, so it still ticks inside the modal dialog's own
        // message loop while Click is blocked. That is why WhenShown must be called before the
        // Click that opens the dialog.
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            // Until a modal form is open, the tick returns and polling goes on.
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            if (dialog == null) return;
            // Disposed before acting so the action runs once, even if the dialog stays open across
            // further ticks.
            timer.Dispose();
            act(dialog);
        };
        timer.Start();
    }

    static int ClosedPort()
    {
        // Port 0 lets the OS choose a free port. Stopping the listener leaves nothing listening
        // there, so a connection to it is refused.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public void R1_StartShowsNoLicenceAndTheRefusingActivationServer()
    {
        // The start-up check of the activation server runs in the background. Poll it for up to 20
        // seconds before asserting.
        DateTime end = DateTime.Now.AddSeconds(20);
        while (Get<bool>("checkingActivationServer") && DateTime.Now < end)
            Thread.Sleep(50);
        Assert.False(Get<bool>("checkingActivationServer"));
        Assert.Contains("No license found.", Output);
        Assert.Contains("No license is installed.", Output);
        // Four groups of four uppercase hex digits, e.g. "0A1B-2C3D-4E5F-6071".
        Assert.Matches("^[0-9A-F]{4}(-[0-9A-F]{4}){3}$", Get<TextBox>("registrationKeyTextBox").Text);
        Assert.False(Get<TabPage>("onlineTab").Enabled);
    }

    [Fact]
    public void R2_ActivationOfEmptyBadAndWellFormedKeys()
    {
        Assert.Contains(RegistrationTool.REGTOOL_EMPTY_ACTKEY, Activate(""));
        Assert.Contains(RegistrationTool.REGTOOL_INVALID_FORMAT, Activate("not a key"));
        Assert.Contains("The activation server refused the activation", Activate("AB12-CD34-EF56-GH78"));
    }

    [Fact]
    public void R2_ProxyServerURLDialogSetsTheProxyOfActivation()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        string proxy = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
        // This local listener serves as the proxy. It reads only the request line and then closes
        // the connection, and activation still ends in a refusal.
        Task<string> request = Task.Run(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
                return new StreamReader(client.GetStream()).ReadLine();
        });
        WhenShown(d =>
        {
            d.Controls.Find("urlTextBox", false)[0].Text = proxy;
            ((Button)d.Controls.Find("okButton", false)[0]).PerformClick();
        });
        Click("click_ProxyServerURL_Button");
        Assert.Equal(proxy, Get<string>("proxyServerURL"));
        Assert.Contains("The activation server refused the activation", Activate("AB12-CD34-EF56-GH78"));
        // request.Result blocks until the accept task has read the line that activation sent
        // through the proxy.
        listener.Stop();
        // A request through an HTTP proxy names the full activation URL, with the key in the
        // query.
        Assert.Equal("GET " + RLMProductionLicenseManager.activationURL + "?key=AB12-CD34-EF56-GH78 HTTP/1.1", request.Result);
    }

    [Fact]
    public void R3_CopiesTheRegistrationKey()
    {
        Click("CopyRegKeyToClipB_Click");
        Assert.Equal(Get<TextBox>("registrationKeyTextBox").Text, Clipboard.GetText());
    }

    [Fact]
    public void R5_LicenceManagerHostAndPort()
    {
        Assert.Contains(RegistrationTool.REGTOOL_EMPTY_LMNAME, LoadFromLM("", "5053"));
        Assert.Contains(RegistrationTool.REGTOOL_EMPTY_LMPORT, LoadFromLM("localhost", ""));
        Assert.Contains(RegistrationTool.REGTOOL_INVALID_PORT, LoadFromLM("localhost", "port"));
        int port = ClosedPort();
        Assert.Contains("Could not load a license from the license manager: The license server at 127.0.0.1:" + port + " refused", LoadFromLM("127.0.0.1", port.ToString()));
    }

    [Fact]
    public void R4_LicencePagesOpenThroughTheSystemsUrlHandler()
    {
        // no browser or URL handler here: the tool says so and goes on
        foreach (string handler in new[] { "requestLicense_Click", "purchaseLicense_Click", "modifyCurrentLicense_Click" })
            Click(handler);
        Assert.False(form.IsDisposed);
    }

    [Fact]
    public void R6_ExportsTheLicenceManagerConfigFile()
    {
        // A fresh name per run, so parallel or leftover files never collide.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
        Get<TextBox>("lmHostnameTextBox").Text = "lmhost";
        Get<TextBox>("lmPortNumberTextBox").Text = "5053";
        WhenShown(d =>
        {
            // Mono's SaveFileDialog: it lists the folder in a thread that fails if the dialog closes first
            object dialog = Field(d, d.GetType(), "owner"), vfs = Field(dialog, typeof(FileDialog), "vfs");
            Thread lister = (Thread)Field(vfs, vfs.GetType(), "worker");
            // Joining the lister first keeps it from failing after the dialog closes.
            if (lister != null) lister.Join();
            ((ComboBox)Field(dialog, typeof(FileDialog), "fileNameComboBox")).Text = file;
            // Calls the save button's handler directly, so no real button click has to reach the
            // dialog.
            typeof(FileDialog).GetMethod("OnClickOpenSaveButton", Private).Invoke(dialog, new object[] { null, EventArgs.Empty });
        });
        Click("exportConfigFile_Click");
        XmlDocument doc = new XmlDocument();
        doc.Load(file);
        File.Delete(file);
        XmlElement location = (XmlElement)doc.SelectSingleNode("/configuration/renrador/licenseLocation");
        Assert.Equal("lmhost", location.GetAttribute("host"));
        Assert.Equal("5053", location.GetAttribute("port"));
        // The export holds only host and port here; a "directory" attribute must not appear.
        Assert.False(location.HasAttribute("directory"));
    }

    [Fact]
    public void R7_CloseClosesTheWindow()
    {
        // The form has to be shown so that closing it disposes it.
        form.Show();
        Click("closeButton_Click");
        Assert.True(form.IsDisposed);
    }
}
