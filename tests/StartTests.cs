using System;
using System.IO;
using System.Windows.Forms;
using com.renrador.alvaDex;
using Xunit;

// G1: the start of BELTATRAProxy, up to the licence check and behind it.
public class StartTests
{
	[Fact]
	public void G1_NewNetJavaProjectFromTheLaunchDialog()
	{
		// Without passing the licence gate, the start stops at the licence check.
		Gui.PassLicenceGate();
		Gui.SetJavaOptions();
		Gui.Run(() =>
		{
			Gui.Expect<LaunchForm>(f => { ((RadioButton)Gui.Get(f, "newNetJavaRadioButton1")).Checked = true; Gui.Click(f, "okButton"); });
			using (MainForm main = new MainForm())
			{
				main.Show();
				EditorPanel panel = (EditorPanel)Gui.Get(main, "editorPanel");
				Assert.Equal(ProjectType.DotNetToJava, panel.CurrentProject.ProjType);
				Assert.Contains("untitled", main.Text);
			}
		});
		// Ends the Java side so that it does not outlive the test.
		JavaStarter.Instance.killJavaSide();
	}
}
