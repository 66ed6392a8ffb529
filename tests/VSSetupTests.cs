using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Ionic.Zip;
using Microsoft.Win32;
using Xunit;

// VSSetup jobs V1-V6 (JOBS.md), run through VSSetup.Program.Main as a user runs VSSetup.exe.
[Collection("Console")]
public class VSSetupTests : IDisposable
{
    /// <summary>
    /// VS is the native key and W64 its Wow6432Node twin. Pro holds InstallationFolder. Dispose
    /// deletes all three.
    /// </summary>
    const string VS = @"Software\Microsoft\VisualStudio\10.0", W64 = @"Software\Wow6432Node\Microsoft\VisualStudio\10.0",
        Pro = @"Software\Wow6432Node\RenraDor\RenraDorPro v7.3", G = "{2df6d609-9511-4e7d-8eb9-f45fb95d560a}";
    static readonly string[] Keys = { @"AutomationProperties\RenraDorPro", @"CLSID\{dc25c0b0-7de6-4ac2-9ebc-433e59bac4d6}",
        @"Editors\{0f5809c9-31ad-4c48-ab9a-8d743e07e0d6}", @"InstalledProducts\RenraDorPro", @"NewProjectTemplates\TemplateDirs\" + G,
        @"Packages\" + G, @"Projects\{ec0bade3-2ea6-4a12-b119-75ec6615fa29}", @"ToolsOptionsPages\RenraDorPro" };
    /// <summary>
    /// The trailing "/" lets paths be built by plain concatenation.
    /// </summary>
    readonly string tmp = Path.Combine(Path.GetTempPath(), "vssetup-" + Guid.NewGuid().ToString("N")) + "/";

    /// <summary>
    /// Clears whatever an earlier run left behind. DeleteSubKeyTree with false does not throw on a
    /// missing key.
    /// </summary>
    public VSSetupTests() { Dispose(); Directory.CreateDirectory(tmp); }

    public void Dispose()
    {
        foreach (var k in new[] { VS, W64, Pro }) Registry.LocalMachine.DeleteSubKeyTree(k, false);
        if (Directory.Exists(tmp)) Directory.Delete(tmp, true);
    }

    static void Set(string key, string name, object value)
    {
        using (var k = Registry.LocalMachine.CreateSubKey(key)) k.SetValue(name, value);
    }

    static RegistryKey Key(string key) => Registry.LocalMachine.OpenSubKey(key);

    // Runs Main with fresh static state, Console.Out captured and Enter ready on Console.In.
    static string Run(params string[] args)
    {
        // Resets Program's static bools to false and strings to null, so each Main call starts as
        // if it were a new process; fields of other types keep their values.
        var p = Type.GetType("VSSetup.Program, VSSetup", true);
        foreach (var f in p.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            if (f.FieldType == typeof(bool)) f.SetValue(null, false);
            else if (f.FieldType == typeof(string)) f.SetValue(null, null);
        TextWriter o = Console.Out, w = new StringWriter(); TextReader i = Console.In;
        // The "\n" answers the Enter prompt so Main never blocks. Console is process-wide, which
        // is why this class is in the "Console" collection.
        Console.SetOut(w); Console.SetIn(new StringReader("\n"));
        try { p.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args }); }
        finally { Console.SetOut(o); Console.SetIn(i); }
        return w.ToString();
    }

    [Fact]
    public void V1_NoArgumentsPrintsHowToRunIt()
    {
        Assert.Contains("Run \"VSSetup.exe /2010\" to set up the plug-in with Visual Studio 2010.", Run());
    }

    [Fact]
    public void V2_SetupCleans41KeysCopiesX64KeysAndRunsDevenvSetup()
    {
        // Each key holds its own name as a value, so a copy can be checked against its source.
        foreach (var k in Keys) Set(VS + "\\" + k, "v", k);
        Set(VS + @"\Menus", G, "menu");
        // The assert below expects setup to delete this Register subkey.
        Set(VS + @"\AutomationProperties\RenraDorPro\Register", "v", "4.1");
        Set(Pro, "InstallationFolder", tmp);
        // devenv stand-in (stubs/devenv): prints "devenv.exe: /setup" to the runner's own stdout
        Set(VS, "InstallDir", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../devenv/")));
        // Only the heading is captured; devenv writes to the runner's real stdout, not to the
        // StringWriter.
        Assert.Equal("Setting up RenraDorPro plug-in for Visual Studio 2010 x64" + Environment.NewLine, Run("/2010x64"));
        Assert.Null(Key(VS + @"\AutomationProperties\RenraDorPro\Register"));
        foreach (var k in Keys) Assert.Equal(k, Key(W64 + "\\" + k).GetValue("v"));
        Assert.Equal("menu", Key(W64 + @"\Menus").GetValue(G));
    }

    // A devenv.exe that writes what it was asked to do to devenv.exe.out; returns its folder.
    string Devenv()
    {
        // "$0.out" puts the arguments next to the script; echo ends them with "\n".
        File.WriteAllText(tmp + "devenv.exe", "#!/bin/sh\necho \"$@\" > \"$0.out\"\n");
        // Without the execute bit, setup could not start the script.
        Process.Start("chmod", "+x " + tmp + "devenv.exe").WaitForExit();
        return tmp;
    }

    [Fact]
    public void V2_SetupRunsDevenvSetupWithOnlyTheWow6432NodeKey()
    {
        Set(Pro, "InstallationFolder", tmp);
        Set(W64, "InstallDir", Devenv());
        Assert.Equal("Setting up RenraDorPro plug-in for Visual Studio 2010" + Environment.NewLine, Run("/2010"));
        Assert.Equal("/setup\n", File.ReadAllText(tmp + "devenv.exe.out"));
    }

    [Fact]
    public void V2_SetupCopiesTheKeysThatExistAndRunsDevenvSetup()
    {
        Set(VS + "\\" + Keys[0], "v", Keys[0]);
        Set(Pro, "InstallationFolder", tmp);
        Set(VS, "InstallDir", Devenv());
        Assert.Equal("Setting up RenraDorPro plug-in for Visual Studio 2010 x64" + Environment.NewLine, Run("/2010x64"));
        Assert.Equal(Keys[0], Key(W64 + "\\" + Keys[0]).GetValue("v"));
        // Keys missing from the source are not created in Wow6432Node.
        Assert.Null(Key(W64 + "\\" + Keys[1]));
        Assert.Equal("/setup\n", File.ReadAllText(tmp + "devenv.exe.out"));
    }

    [Fact]
    public void V3_UninstallRemovesPluginKeys()
    {
        foreach (var k in Keys) Set(W64 + "\\" + k, "v", k);
        Assert.Contains("Uninstalling RenraDorPro plug-in for Visual Studio 2010 x64", Run("/u2010x64"));
        foreach (var k in Keys) Assert.Null(Key(W64 + "\\" + k));
    }

    [Fact]
    public void V4_ExtractUnzips64bitZip()
    {
        // On Linux "\" is a file-name character: the zip is the file "4.0-targeted\64bit.zip" in DIR,
        // and it unpacks into the folder "4.0-targeted\".
        using (var z = new ZipFile()) { z.AddEntry("rlm932_x64.dll", "dll"); z.Save(tmp + @"4.0-targeted\64bit.zip"); }
        Assert.Contains("Extracting 64-bit components, 4.0-targeted", Run("/extract_x64_40", tmp));
        Assert.Equal("dll", File.ReadAllText(Path.Combine(tmp + @"4.0-targeted\", "rlm932_x64.dll")));
    }

    [Fact]
    public void V5_RemoveDeletesFilesAndShortcuts()
    {
        // manual.pdf is not a shortcut and must survive the removal.
        string desk = tmp + "desktop/", progs = tmp + "programs/", kept = Path.Combine(tmp + @"docs\", "manual.pdf");
        string[] gone = { tmp + @"4.0-targeted\BELTATRAJavaEntry_x64.dll", Path.Combine(tmp + @"docs\", "a.lnk"),
            Path.Combine(progs + @"RenraDorPro v7.3\", "sub", "b.lnk"), desk + "BELTATRAProxy v7.3 (.NET 4.0-4.5-4.6-targeted).lnk" };
        // Creates the parent folders, then empty files.
        foreach (var f in gone.Concat(new[] { kept })) { Directory.CreateDirectory(Path.GetDirectoryName(f)); File.WriteAllText(f, ""); }
        Assert.Contains("Removing 64-bit components, 4.0-targeted", Run("/remove_x64_40", tmp, desk, progs));
        foreach (var f in gone) Assert.False(File.Exists(f), f);
        Assert.True(File.Exists(kept));
    }

    [Fact]
    public void V6_VisualStudioRunningSaysSoAndWaitsForEnter()
    {
        // Mono gives every module of a mono-hosted devenv.exe the FileName of mono-sgen, so the
        // "running Visual Studio" is a native program (sleep) started under the name devenv.exe.
        File.Copy("/bin/sleep", tmp + "devenv.exe");
        using (var vs = Process.Start(tmp + "devenv.exe", "60"))
            try
            {
                // Waits up to 5 s (50 × 100 ms) for the module name to read devenv.exe. Refresh is
                // needed because Process caches what it read.
                for (int n = 0; n < 50 && vs.MainModule.FileName != tmp + "devenv.exe"; n++) { Thread.Sleep(100); vs.Refresh(); }
                string o = Run("/2010x64");
                Assert.Contains("cannot set up the plug-in because Visual Studio is running", o);
                Assert.Contains("press the \"Enter\" key", o);
            }
            finally { vs.Kill(); vs.WaitForExit(); }
    }
}
