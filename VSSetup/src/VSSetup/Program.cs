/*
 * Sets up a Visual Studio plug-in from the command line. Main reads one switch into static flags.
 * It then either unpacks or deletes 64-bit components under a given folder, or registers or
 * unregisters the plug-in for one Visual Studio release. Registering copies the plug-in's HKLM
 * keys from Software\Microsoft\VisualStudio\<release> to the matching Software\Wow6432Node path
 * through the recursive copySubKey, and unregistering deletes those copies; both happen only for
 * the x64 switches. The static fields are the only shared state: Main sets them once and the
 * helpers, above all DevenvSetup, read them afterwards, so parsing must finish before any helper
 * runs. While a devenv.exe process is found no registry work is done, and every register or
 * unregister run ends with DevenvSetup, which sets machine environment variables and runs devenv
 * /setup.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Ionic.Zip;

namespace VSSetup
{
    /// <summary>
    /// Keeps all its state in static fields that Main writes during switch parsing and never
    /// resets, so one run of the process handles one command.
    /// </summary>
    class Program
    {
        /// <summary>
        /// A recognized release switch sets exactly one of these six flags, because parsing stops
        /// at the first match. Main's dispatch and DevenvSetup test them to choose the registry
        /// keys: 2005 maps to 8.0, 2008 to 9.0, 2010 to 10.0, 2012 to 11.0, 2013 to 12.0 and 2015
        /// to 14.0.
        /// </summary>
        static bool isVS2005 = false;
        static bool isVS2008 = false;
        static bool isVS2010 = false;
        static bool isVS2012 = false;
        static bool isVS2013 = false;
        static bool isVS2015 = false;
        /// <summary>
        /// Set by every switch ending in x64. Main copies or removes the Wow6432Node keys only when
        /// this is true; DevenvSetup runs either way.
        /// </summary>
        static bool isx64 = false;
        /// <summary>
        /// Chooses deleting the copied keys over creating them. It also picks the wording of the
        /// message shown when devenv is running and of the error message in Main's catch.
        /// </summary>
        static bool uninstall = false;
        /// <summary>
        /// Extract and remove select the file-only modes. Main handles them before any Visual
        /// Studio check and returns right after, so these runs never reach DevenvSetup.
        /// </summary>
        static bool extract = false;
        static bool remove = false;
        /// <summary>
        /// Base folder for the extract and remove modes, taken from the argument after the switch.
        /// Every use joins it to a name by plain concatenation, so it must end with a separator: a
        /// value ending in "\base\" gives "\base\4.0-targeted\", while one without the trailing
        /// backslash would fuse the two names.
        /// </summary>
        static string targetDir = null;
        /// <summary>
        /// Desktop and Programs-menu folders, given as the second and third arguments after a
        /// remove switch. Only removeX64 reads them, and it also appends file and folder names
        /// directly, so each needs a trailing separator.
        /// </summary>
        static string desktopDir = null;
        static string programMenuDir = null;
        /// <summary>
        /// Selects the 4.0-targeted or 2.0-targeted subfolder. Only the extract and remove switches
        /// set it, and only extractX64 and removeX64 read it, through their parameter.
        /// </summary>
        private static Platform thePlatform;
        /// <summary>
        /// The four 64-bit library file names that removeX64 deletes from the chosen subfolder.
        /// Extraction does not use this list; it unpacks whatever entries the archive holds, so the
        /// list and the archive contents must be kept in step by hand.
        /// </summary>
        static string[] x64Files = new string[] {
            "BELTATRAJavaEntry_x64.dll",
            "BELTATRAJavaEntry2_x64.dll",
            "BELTATRASharedMem_x64.dll",
            "rlm932_x64.dll",
        };
        /// <summary>
        /// Parses the switches and then follows one of four paths: extract files, remove files,
        /// print usage, or do registry work that ends with DevenvSetup. The devenv check sits
        /// between usage and registry work so that neither keys nor devenv /setup are touched while
        /// Visual Studio runs.
        /// </summary>
        static void Main(string[] args)
        {
            // Any exception that escapes parsing or a helper lands in the catch at the end, which
            // prints its type, message and stack trace and then waits for Enter. Helpers that
            // swallow their own exceptions never reach it.
            try
            {
                // check to see which version of Visual Studio is to be targeted
                for (int i = 0; i < args.Length; i++)
                {
                    // Each comparison lowers the argument first, so "/U2010X64" and "/u2010x64"
                    // match alike. An argument that matches no switch is skipped, and the loop
                    // moves to the next one.
                    string arg = args[i];
                    if (arg.ToLower() == "/2005")
                    {
                        // A plain release switch sets only the release flag. Since isx64 stays
                        // false, the install path later copies no keys and only runs cleanUp41 and
                        // DevenvSetup.
                        isVS2005 = true;
                        Console.WriteLine("Setting up RenraDorPro plug-in for Visual Studio 2005");
                        // Every recognized switch ends with break, so only the first one counts.
                        // For example "/2008 /u2010" installs for 2008, and the second switch is
                        // never read.
                        break;
                    }
                    else if (arg.ToLower() == "/2008")
                    {
                        isVS2008 = true;
                        Console.WriteLine("Setting up RenraDorPro plug-in for Visual Studio 2008");
                        break;
                    }
                    else if (arg.ToLower() == "/2010")
                    {
                        isVS2010 = true;
                        Console.WriteLine("Setting up RenraDorPro plug-in for Visual Studio 2010");
                        break;
                    }
                    else if (arg.ToLower() == "/2012")
                    {
                        isVS2012 = true;
                        Console.WriteLine("Setting up RenraDorPro plug-in for Visual Studio 2012");
                        break;
                    }
                    else if (arg.ToLower() == "/2013")
                    {
                        isVS2013 = true;
                        Console.WriteLine("Setting up RenraDorPro plug-in for Visual Studio 2013");
                        break;
                    }
                    else if (arg.ToLower() == "/2015")
                    {
                        isVS2015 = true;
                        Console.WriteLine("Setting up RenraDorPro plug-in for Visual Studio 2015");
                        break;
                    }
                    else if (arg.ToLower() == "/2005x64")
                    {
                        isVS2005 = true;
                        // The x64 variants set the same release flag plus isx64, and only these
                        // lead Main to copy keys into the Wow6432Node paths.
                        isx64 = true;
                        Console.WriteLine("Setting up RenraDorPro plug-in for Visual Studio 2005 x64");
                        break;
                    }
                    else if (arg.ToLower() == "/2008x64")
                    {
                        isVS2008 = true;
                        isx64 = true;
                        Console.WriteLine("Setting up RenraDorPro plug-in for Visual Studio 2008 x64");
                        break;
                    }
                    else if (arg.ToLower() == "/2010x64")
                    {
                        isVS2010 = true;
                        isx64 = true;
                        Console.WriteLine("Setting up RenraDorPro plug-in for Visual Studio 2010 x64");
                        break;
                    }
                    else if (arg.ToLower() == "/2012x64")
                    {
                        isVS2012 = true;
                        isx64 = true;
                        Console.WriteLine("Setting up RenraDorPro plug-in for Visual Studio 2012 x64");
                        break;
                    }
                    else if (arg.ToLower() == "/2013x64")
                    {
                        isVS2013 = true;
                        isx64 = true;
                        Console.WriteLine("Setting up RenraDorPro plug-in for Visual Studio 2013 x64");
                        break;
                    }
                    else if (arg.ToLower() == "/2015x64")
                    {
                        isVS2015 = true;
                        isx64 = true;
                        Console.WriteLine("Setting up RenraDorPro plug-in for Visual Studio 2015 x64");
                        break;
                    }
                    else if (arg.ToLower() == "/u2005")
                    {
                        isVS2005 = true;
                        // Uninstall switches set uninstall along with the release flag. Without
                        // x64, Main's uninstall branch deletes no keys and goes straight on to
                        // DevenvSetup.
                        uninstall = true;
                        Console.WriteLine("Uninstalling RenraDorPro plug-in for Visual Studio 2005");
                        break;
                    }
                    else if (arg.ToLower() == "/u2008")
                    {
                        isVS2008 = true;
                        uninstall = true;
                        Console.WriteLine("Uninstalling RenraDorPro plug-in for Visual Studio 2008");
                        break;
                    }
                    else if (arg.ToLower() == "/u2010")
                    {
                        isVS2010 = true;
                        uninstall = true;
                        Console.WriteLine("Uninstalling RenraDorPro plug-in for Visual Studio 2010");
                        break;
                    }
                    else if (arg.ToLower() == "/u2012")
                    {
                        isVS2012 = true;
                        uninstall = true;
                        Console.WriteLine("Uninstalling RenraDorPro plug-in for Visual Studio 2012");
                        break;
                    }
                    else if (arg.ToLower() == "/u2013")
                    {
                        isVS2013 = true;
                        uninstall = true;
                        Console.WriteLine("Uninstalling RenraDorPro plug-in for Visual Studio 2013");
                        break;
                    }
                    else if (arg.ToLower() == "/u2015")
                    {
                        isVS2015 = true;
                        uninstall = true;
                        Console.WriteLine("Uninstalling RenraDorPro plug-in for Visual Studio 2015");
                        break;
                    }
                    else if (arg.ToLower() == "/u2005x64")
                    {
                        isVS2005 = true;
                        // With both uninstall and isx64 set, Main calls the matching remover,
                        // which deletes the copied keys under Wow6432Node for this release.
                        isx64 = true;
                        uninstall = true;
                        Console.WriteLine("Uninstalling RenraDorPro plug-in for Visual Studio 2005 x64");
                        break;
                    }
                    else if (arg.ToLower() == "/u2008x64")
                    {
                        isVS2008 = true;
                        isx64 = true;
                        uninstall = true;
                        Console.WriteLine("Uninstalling RenraDorPro plug-in for Visual Studio 2008 x64");
                        break;
                    }
                    else if (arg.ToLower() == "/u2010x64")
                    {
                        isVS2010 = true;
                        isx64 = true;
                        uninstall = true;
                        Console.WriteLine("Uninstalling RenraDorPro plug-in for Visual Studio 2010 x64");
                        break;
                    }
                    else if (arg.ToLower() == "/u2012x64")
                    {
                        isVS2012 = true;
                        isx64 = true;
                        uninstall = true;
                        Console.WriteLine("Uninstalling RenraDorPro plug-in for Visual Studio 2012 x64");
                        break;
                    }
                    else if (arg.ToLower() == "/u2013x64")
                    {
                        isVS2013 = true;
                        isx64 = true;
                        uninstall = true;
                        Console.WriteLine("Uninstalling RenraDorPro plug-in for Visual Studio 2013 x64");
                        break;
                    }
                    else if (arg.ToLower() == "/u2015x64")
                    {
                        isVS2015 = true;
                        isx64 = true;
                        uninstall = true;
                        Console.WriteLine("Uninstalling RenraDorPro plug-in for Visual Studio 2015 x64");
                        break;
                    }
                    else if (arg.ToLower() == "/extract_x64_40")
                    {
                        extract = true;
                        // Chooses the 4.0-targeted subfolder. Because the loop breaks here, the
                        // target folder can only be given in the argument right after this switch.
                        thePlatform = Platform.net40;
                        // The folder must follow the switch. If the switch is the last argument,
                        // args[i + 1] throws IndexOutOfRangeException, and the outer catch prints
                        // its error text, the registering form, since uninstall is false.
                        targetDir = args[i + 1];
                        Console.WriteLine("Extracting 64-bit components, 4.0-targeted");
                        break;
                    }
                    else if (arg.ToLower() == "/extract_x64_20")
                    {
                        extract = true;
                        thePlatform = Platform.net20;
                        targetDir = args[i + 1];
                        Console.WriteLine("Extracting 64-bit components, 2.0-targeted");
                        break;
                    }
                    else if (arg.ToLower() == "/remove_x64_40")
                    {
                        remove = true;
                        thePlatform = Platform.net40;
                        targetDir = args[i + 1];
                        // Remove reads three arguments after the switch, in this order: base
                        // folder, desktop folder, Programs-menu folder. Fewer than three ends in
                        // the outer catch in the same way as a missing extract folder.
                        desktopDir = args[i + 2];
                        programMenuDir = args[i + 3];
                        Console.WriteLine("Removing 64-bit components, 4.0-targeted");
                        break;
                    }
                    else if (arg.ToLower() == "/remove_x64_20")
                    {
                        remove = true;
                        thePlatform = Platform.net20;
                        targetDir = args[i + 1];
                        desktopDir = args[i + 2];
                        programMenuDir = args[i + 3];
                        Console.WriteLine("Removing 64-bit components, 2.0-targeted");
                        break;
                    }
                }
                // The file modes return here, before the devenv check and before DevenvSetup, so
                // extraction and removal touch neither the registry nor Visual Studio.
                if (extract)
                {
                    extractX64(thePlatform);
                    return;
                }
                else if (remove)
                {
                    removeX64(thePlatform);
                    return;
                }
                // Reached when no release switch was recognized, including an empty argument list.
                // The usage text is printed, and nothing is registered or run.
                if (!isVS2005 && !isVS2008 && !isVS2010 && !isVS2012 && !isVS2013 && !isVS2015 && !extract && !remove)
                {
                    if (isx64)
                    {
                        Console.WriteLine("Run \"VSSetup.exe /2005x64\" to set up the plug-in with Visual Studio 2005.");
                        Console.WriteLine("Run \"VSSetup.exe /2008x64\" to set up the plug-in with Visual Studio 2008.");
                        Console.WriteLine("Run \"VSSetup.exe /2010x64\" to set up the plug-in with Visual Studio 2010.");
                        Console.WriteLine("Run \"VSSetup.exe /2012x64\" to set up the plug-in with Visual Studio 2012.");
                        Console.WriteLine("Run \"VSSetup.exe /2013x64\" to set up the plug-in with Visual Studio 2013.");
                        Console.WriteLine("Run \"VSSetup.exe /2015x64\" to set up the plug-in with Visual Studio 2015.");
                    }
                    else
                    {
                        Console.WriteLine("Run \"VSSetup.exe /2005\" to set up the plug-in with Visual Studio 2005.");
                        Console.WriteLine("Run \"VSSetup.exe /2008\" to set up the plug-in with Visual Studio 2008.");
                        Console.WriteLine("Run \"VSSetup.exe /2010\" to set up the plug-in with Visual Studio 2010.");
                        Console.WriteLine("Run \"VSSetup.exe /2012\" to set up the plug-in with Visual Studio 2012.");
                        Console.WriteLine("Run \"VSSetup.exe /2013\" to set up the plug-in with Visual Studio 2013.");
                        Console.WriteLine("Run \"VSSetup.exe /2015\" to set up the plug-in with Visual Studio 2015.");
                    }
                    return;
                }
                // While any devenv.exe is found, the registry changes and devenv /setup are both
                // skipped. The user is told which switches to run later, and the program waits for
                // Enter before returning.
                if (DevenvIsRunning())
                {
                    // The message depends only on uninstall and isx64. It lists every release's
                    // switch of that kind, not just the one given.
                    if (uninstall)
                    {
                        if (isx64)
                        {
                            Console.WriteLine("The installation cannot uninstall the plug-in because Visual Studio is running.");
                            Console.WriteLine("After installation completes, please exit all instances of Visual Studio");
                            Console.WriteLine("and run \"VSSetup.exe /u2005x64\" or \"VSSetup.exe /u2008x64\" or \"VSSetup.exe /u2010x64\" or \"VSSetup.exe /u2012x64\" or \"VSSetup.exe /u2013x64\" or \"VSSetup.exe /u2015x64\" to complete uninstalling the plug-in.");
                            Console.WriteLine("Please press the \"Enter\" key to continue.");
                            // ReadLine keeps the console open so the message can be read before
                            // the process ends.
                            Console.ReadLine();
                        }
                        else
                        {
                            Console.WriteLine("The installation cannot uninstall the plug-in because Visual Studio is running.");
                            Console.WriteLine("After installation completes, please exit all instances of Visual Studio");
                            Console.WriteLine("and run \"VSSetup.exe /u2005\" or \"VSSetup.exe /u2008\" or \"VSSetup.exe /u2010\" or \"VSSetup.exe /u2012\" or \"VSSetup.exe /u2013\" or \"VSSetup.exe /u2015\" to complete uninstalling up the plug-in.");
                            Console.WriteLine("Please press the \"Enter\" key to continue.");
                            Console.ReadLine();
                        }
                    }
                    else
                    {
                        if (isx64)
                        {
                            Console.WriteLine("The installation cannot set up the plug-in because Visual Studio is running.");
                            Console.WriteLine("After installation completes, please exit all instances of Visual Studio");
                            Console.WriteLine("and run \"VSSetup.exe /2005x64\" or \"VSSetup.exe /2008x64\" or \"VSSetup.exe /2010x64\" or \"VSSetup.exe /2012x64\" or \"VSSetup.exe /2013x64\" or \"VSSetup.exe /2015x64\" to complete setting up the plug-in.");
                            Console.WriteLine("Please press the \"Enter\" key to continue.");
                            Console.ReadLine();
                        }
                        else
                        {
                            Console.WriteLine("The installation cannot set up the plug-in because Visual Studio is running.");
                            Console.WriteLine("After installation completes, please exit all instances of Visual Studio");
                            Console.WriteLine("and run \"VSSetup.exe /2005\" or \"VSSetup.exe /2008\" or \"VSSetup.exe /2010\" or \"VSSetup.exe /2012\" or \"VSSetup.exe /2013\" or \"VSSetup.exe /2015\" to complete setting up the plug-in.");
                            Console.WriteLine("Please press the \"Enter\" key to continue.");
                            Console.ReadLine();
                        }
                    }
                    return;
                }
                // Only the x64 forms act on the registry here. The else-if chain runs at most one
                // remover, matching the single release flag set during parsing.
                if (uninstall)
                {
                    if (isVS2005 && isx64)
                    {
                        remove2005Keys();
                    }
                    else if (isVS2008 && isx64)
                    {
                        remove2008Keys();
                    }
                    else if (isVS2010 && isx64)
                    {
                        remove2010Keys();
                    }
                    else if (isVS2012 && isx64)
                    {
                        remove2012Keys();
                    }
                    else if (isVS2013 && isx64)
                    {
                        remove2013Keys();
                    }
                    else if (isVS2015 && isx64)
                    {
                        remove2015Keys();
                    }
                }
                else
                {
                    // Runs on every install, x64 or not, before any copying. It clears leftover
                    // Register subkeys for releases 8.0 through 12.0 under both the plain and the
                    // Wow6432Node paths.
                    cleanUp41();
                    // These are separate ifs rather than an else-if chain, but parsing sets only
                    // one release flag, so at most one copy runs.
                    if (isVS2005 && isx64)
                    {
                        // The copy reads the plain Software\Microsoft keys, so they must already
                        // hold the plug-in's registration for that release; otherwise copySubKey
                        // finds nothing and writes nothing.
                        copy2005Keys();
                    }
                    if (isVS2008 && isx64)
                    {
                        copy2008Keys();
                    }
                    if (isVS2010 && isx64)
                    {
                        copy2010Keys();
                    }
                    if (isVS2012 && isx64)
                    {
                        copy2012Keys();
                    }
                    if (isVS2013 && isx64)
                    {
                        copy2013Keys();
                    }
                    if (isVS2015 && isx64)
                    {
                        copy2015Keys();
                    }
                }
                // Last step of a normal install or uninstall, x64 or not. An exception from the
                // copy or remove steps jumps past it to the catch, so devenv /setup is then not
                // run.
                DevenvSetup();
            }
            catch (Exception ex)
            {
                // The wording follows the uninstall flag as parsing left it. The type, message and
                // stack printed below come from the exception itself.
                if (uninstall)
                {
                    Console.WriteLine("Error unregistering Visual Studio plug-in.  Please report this to support@vendor.example.");
                }
                else
                {
                    Console.WriteLine("Error registering Visual Studio plug-in.  Please report this to support@vendor.example.");
                }
                Console.WriteLine("Exception type: " + ex.GetType().FullName);
                Console.WriteLine("Exception message: " + ex.Message);
                Console.WriteLine("Exception stack trace: " + ex.StackTrace);
                Console.WriteLine("Enter <CR> to exit:");
                Console.ReadLine();
            }
        }

        /// <summary>
        /// Unpacks the archive named 64bit.zip in the platform's subfolder into that same
        /// subfolder. With targetDir ending in "\base\" and net40, it reads
        /// "\base\4.0-targeted\64bit.zip" and writes each entry beneath "\base\4.0-targeted\",
        /// keeping the entry's relative path inside the archive.
        /// </summary>
        static void extractX64(Platform target)
        {
            string fromDir = null;
            // Only net40 and net20 set fromDir, so the archive name and the output folder always
            // come from the same subfolder.
            switch (target)
            {
                case Platform.net40:
                    fromDir = targetDir + @"4.0-targeted\";
                    break;
                case Platform.net20:
                    fromDir = targetDir + @"2.0-targeted\";
                    break;
            }
            // ZipFile.Read throws if the archive is missing or unreadable. Nothing here catches
            // that, so Main's catch prints it and waits for Enter; the using block disposes the
            // archive even when an extraction throws.
            using (ZipFile zip = ZipFile.Read(fromDir + @"64bit.zip"))
            {
                foreach (ZipEntry e in zip)
                {
                    // When you call ZipEntry.Extract(), by default it will
                    // throw  if the file exists. Specify OverwriteSilently.
                    e.Extract(fromDir, ExtractExistingFileAction.OverwriteSilently);
                }
            };
        }
        /// <summary>
        /// Deletes the 64-bit libraries and the shortcuts that point at the product. Each step is
        /// optional: every deletion has its own try with an empty catch, so one locked or missing
        /// item does not stop the rest, and the method reports nothing back to Main.
        /// </summary>
        static void removeX64(Platform target)
        {
            string fromDir = null;
            // Picks the same subfolder that extractX64 writes to for this platform, so the two
            // modes act on the same files.
            switch (target)
            {
                case Platform.net40:
                    fromDir = targetDir + @"4.0-targeted\";
                    break;
                case Platform.net20:
                    fromDir = targetDir + @"2.0-targeted\";
                    break;

            }
            // Only the names in x64Files are removed. Other files the archive may have extracted
            // are left in place.
            foreach (string filename in x64Files)
            {
                try
                {
                    // File.Delete does nothing when the file is already absent. The catch only
                    // absorbs failures such as a missing folder, a file in use or denied access.
                    File.Delete(fromDir + filename);
                }
                catch (Exception e)
                {
                }
            }
            // Shortcuts in the docs folder are searched at the top level only, unlike the
            // Programs-menu search below, which also goes into subfolders.
            string docsDir = targetDir + @"docs\";
            try
            {
                // EnumerateFiles throws when the folder does not exist. The outer catch absorbs
                // that, while the inner one covers each single file.
                foreach (string filename in Directory.EnumerateFiles(docsDir, "*.lnk"))
                {
                    try
                    {
                        File.Delete(filename);
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
            catch (Exception e)
            {
            }
            // A fixed, versioned folder name is appended to the Programs-menu path. Every .lnk
            // anywhere beneath it is deleted, but the folders themselves stay.
            string startMenuDir = programMenuDir + @"RenraDorPro v7.3\";
            try
            {
                // SearchOption.AllDirectories includes nested folders, so shortcuts grouped in
                // subfolders of the start-menu entry are removed too.
                foreach (string filename in Directory.EnumerateFiles(startMenuDir, "*.lnk", SearchOption.AllDirectories))
                {
                    try
                    {
                        File.Delete(filename);
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
            catch (Exception e)
            {
            }
            try
            {
                // Both desktop shortcuts are removed by fixed name, one for each target framework,
                // whichever platform switch was given.
                File.Delete(desktopDir + @"BELTATRAProxy v7.3 (.NET 2.0-3.0-3.5-targeted).lnk");
            }
            catch (Exception e)
            {
            }
            try
            {
                File.Delete(desktopDir + @"BELTATRAProxy v7.3 (.NET 4.0-4.5-4.6-targeted).lnk");
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Deletes a Register subkey under the plug-in's AutomationProperties and ToolsOptionsPages
        /// keys for releases 8.0 through 12.0, once under the plain path and once under
        /// Wow6432Node: twenty calls in all. DeleteSubKey removes only a key that has no subkeys,
        /// so a Register key with children stays. Every exception, including a missing key, is
        /// absorbed call by call.
        /// </summary>
        static void cleanUp41()
        {
            try
            {
                // Without the false argument, this call throws ArgumentException when the key is
                // missing. The empty catch makes it act like the later calls, which pass false so
                // that a missing key is not an error.
                Registry.LocalMachine.DeleteSubKey(@"Software\Microsoft\VisualStudio\8.0\AutomationProperties\RenraDorPro\Register");
            }
            catch (Exception e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKey(@"Software\Microsoft\VisualStudio\9.0\AutomationProperties\RenraDorPro\Register");
            }
            catch (Exception e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKey(@"Software\Microsoft\VisualStudio\10.0\AutomationProperties\RenraDorPro\Register");
            }
            catch (Exception e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKey(@"Software\Microsoft\VisualStudio\11.0\AutomationProperties\RenraDorPro\Register");
            }
            catch (Exception e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKey(@"Software\Microsoft\VisualStudio\12.0\AutomationProperties\RenraDorPro\Register");
            }
            catch (Exception e)
            {
            }
            try
            {
                // The false argument stops DeleteSubKey from throwing on a missing key.
                // InvalidOperationException for a key with subkeys, or a denied access, still
                // lands in the empty catch.
                Registry.LocalMachine.DeleteSubKey(@"Software\Microsoft\VisualStudio\8.0\ToolsOptionsPages\RenraDorPro\Register", false);
            }
            catch (Exception e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKey(@"Software\Microsoft\VisualStudio\9.0\ToolsOptionsPages\RenraDorPro\Register", false);
            }
            catch (Exception e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKey(@"Software\Microsoft\VisualStudio\10.0\ToolsOptionsPages\RenraDorPro\Register", false);
            }
            catch (Exception e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKey(@"Software\Microsoft\VisualStudio\11.0\ToolsOptionsPages\RenraDorPro\Register", false);
            }
            catch (Exception e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKey(@"Software\Microsoft\VisualStudio\12.0\ToolsOptionsPages\RenraDorPro\Register", false);
            }
            catch (Exception e)
            {
            }
            try
            {
                // The Wow6432Node versions of the same deletions follow, so a leftover in either
                // registry path is cleared whichever one copySubKey or an earlier install wrote
                // to.
                Registry.LocalMachine.DeleteSubKey(@"Software\Wow6432Node\Microsoft\VisualStudio\8.0\AutomationProperties\RenraDorPro\Register", false);
            }
            catch (Exception e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKey(@"Software\Wow6432Node\Microsoft\VisualStudio\9.0\AutomationProperties\RenraDorPro\Register", false);
            }
            catch (Exception e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKey(@"Software\Wow6432Node\Microsoft\VisualStudio\10.0\AutomationProperties\RenraDorPro\Register", false);
            }
            catch (Exception e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKey(@"Software\Wow6432Node\Microsoft\VisualStudio\11.0\AutomationProperties\RenraDorPro\Register", false);
            }
            catch (Exception e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKey(@"Software\Wow6432Node\Microsoft\VisualStudio\12.0\AutomationProperties\RenraDorPro\Register", false);
            }
            catch (Exception e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKey(@"Software\Wow6432Node\Microsoft\VisualStudio\8.0\ToolsOptionsPages\RenraDorPro\Register", false);
            }
            catch (Exception e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKey(@"Software\Wow6432Node\Microsoft\VisualStudio\9.0\ToolsOptionsPages\RenraDorPro\Register", false);
            }
            catch (Exception e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKey(@"Software\Wow6432Node\Microsoft\VisualStudio\10.0\ToolsOptionsPages\RenraDorPro\Register", false);
            }
            catch (Exception e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKey(@"Software\Wow6432Node\Microsoft\VisualStudio\11.0\ToolsOptionsPages\RenraDorPro\Register", false);
            }
            catch (Exception e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKey(@"Software\Wow6432Node\Microsoft\VisualStudio\12.0\ToolsOptionsPages\RenraDorPro\Register", false);
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Copies nine plug-in keys for release 8.0 into the Wow6432Node path through copySubKey.
        /// The whole list shares one try, so the first failure skips every later key without a
        /// report, whereas the 2010 and later copy methods have no try.
        /// </summary>
        static void copy2005Keys()
        {
            try
            {
                // The order only matters on failure: keys before the failing one are already
                // copied, and the ones after it are skipped.
                copySubKey(@"Software\Microsoft\VisualStudio\8.0\AutomationProperties\RenraDorPro");
                copySubKey(@"Software\Microsoft\VisualStudio\8.0\CLSID\{dc25c0b0-7de6-4ac2-9ebc-433e59bac4d6}");
                copySubKey(@"Software\Microsoft\VisualStudio\8.0\Editors\{0f5809c9-31ad-4c48-ab9a-8d743e07e0d6}");
                copySubKey(@"Software\Microsoft\VisualStudio\8.0\InstalledProducts\RenraDorPro");
                // Menus is copied whole, including any values and subkeys that other packages
                // placed there, because copySubKey takes every value and every child.
                copySubKey(@"Software\Microsoft\VisualStudio\8.0\Menus");
                copySubKey(@"Software\Microsoft\VisualStudio\8.0\NewProjectTemplates\TemplateDirs\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
                copySubKey(@"Software\Microsoft\VisualStudio\8.0\Packages\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
                copySubKey(@"Software\Microsoft\VisualStudio\8.0\Projects\{ec0bade3-2ea6-4a12-b119-75ec6615fa29}");
                copySubKey(@"Software\Microsoft\VisualStudio\8.0\ToolsOptionsPages\RenraDorPro");
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Undoes copy2005Keys on the Wow6432Node side. It deletes eight subtrees, and under Menus
        /// it deletes only the value named by the same GUID as the Packages key, so other entries
        /// there remain. Each DeleteSubKeyTree ignores only ArgumentException, which it raises for
        /// an absent key; other errors, such as denied access, leave the method and reach Main's
        /// catch.
        /// </summary>
        static void remove2005Keys()
        {
            try
            {
                // Each deletion has its own try, so an absent key stops only that step and the
                // next deletion still runs.
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\8.0\AutomationProperties\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\8.0\CLSID\{dc25c0b0-7de6-4ac2-9ebc-433e59bac4d6}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\8.0\Editors\{0f5809c9-31ad-4c48-ab9a-8d743e07e0d6}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\8.0\InstalledProducts\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
            // OpenSubKey returns null when Menus is absent, and the value deletion is then
            // skipped.
            RegistryKey subKey = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\VisualStudio\8.0\Menus");
            if (subKey != null)
            {
                try
                {
                    // Both caught exceptions are ignored, so an absent value or a refused deletion
                    // does not stop the subtree deletions that follow.
                    subKey.DeleteValue("{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
                }
                catch (ArgumentException e)
                {
                }
                catch (UnauthorizedAccessException e)
                {
                }
                // Closes the handle before the remaining deletions run.
                subKey.Close();
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\8.0\NewProjectTemplates\TemplateDirs\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\8.0\Packages\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\8.0\Projects\{ec0bade3-2ea6-4a12-b119-75ec6615fa29}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\8.0\ToolsOptionsPages\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
        }
        /// <summary>
        /// The same nine keys as copy2005Keys, for release 9.0, with the same single try that stops
        /// quietly at the first failure.
        /// </summary>
        static void copy2008Keys()
        {
            try
            {
                copySubKey(@"Software\Microsoft\VisualStudio\9.0\AutomationProperties\RenraDorPro");
                copySubKey(@"Software\Microsoft\VisualStudio\9.0\CLSID\{dc25c0b0-7de6-4ac2-9ebc-433e59bac4d6}");
                copySubKey(@"Software\Microsoft\VisualStudio\9.0\Editors\{0f5809c9-31ad-4c48-ab9a-8d743e07e0d6}");
                copySubKey(@"Software\Microsoft\VisualStudio\9.0\InstalledProducts\RenraDorPro");
                copySubKey(@"Software\Microsoft\VisualStudio\9.0\Menus");
                copySubKey(@"Software\Microsoft\VisualStudio\9.0\NewProjectTemplates\TemplateDirs\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
                copySubKey(@"Software\Microsoft\VisualStudio\9.0\Packages\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
                copySubKey(@"Software\Microsoft\VisualStudio\9.0\Projects\{ec0bade3-2ea6-4a12-b119-75ec6615fa29}");
                copySubKey(@"Software\Microsoft\VisualStudio\9.0\ToolsOptionsPages\RenraDorPro");
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// The same deletions as remove2005Keys, aimed at the 9.0 keys under Wow6432Node.
        /// </summary>
        static void remove2008Keys()
        {
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\9.0\AutomationProperties\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\9.0\CLSID\{dc25c0b0-7de6-4ac2-9ebc-433e59bac4d6}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\9.0\Editors\{0f5809c9-31ad-4c48-ab9a-8d743e07e0d6}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\9.0\InstalledProducts\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
            // As in the other removers, only the value named by the Packages GUID is removed, not
            // the Menus key itself.
            RegistryKey subKey = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\VisualStudio\9.0\Menus");
            if (subKey != null)
            {
                try
                {
                    subKey.DeleteValue("{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
                }
                catch (ArgumentException e)
                {
                }
                catch (UnauthorizedAccessException e)
                {
                }
                subKey.Close();
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\9.0\NewProjectTemplates\TemplateDirs\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\9.0\Packages\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\9.0\Projects\{ec0bade3-2ea6-4a12-b119-75ec6615fa29}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\9.0\ToolsOptionsPages\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
        }
    
		/// <summary>
		/// Copies the nine 10.0 keys. There is no try here, so a failing copy ends the copying and
		/// goes to Main's catch, which prints the error; DevenvSetup is then skipped.
		/// </summary>
		static void copy2010Keys()
        {
            copySubKey(@"Software\Microsoft\VisualStudio\10.0\AutomationProperties\RenraDorPro");
            copySubKey(@"Software\Microsoft\VisualStudio\10.0\CLSID\{dc25c0b0-7de6-4ac2-9ebc-433e59bac4d6}");
            copySubKey(@"Software\Microsoft\VisualStudio\10.0\Editors\{0f5809c9-31ad-4c48-ab9a-8d743e07e0d6}");
            copySubKey(@"Software\Microsoft\VisualStudio\10.0\InstalledProducts\RenraDorPro");
            copySubKey(@"Software\Microsoft\VisualStudio\10.0\Menus");
            copySubKey(@"Software\Microsoft\VisualStudio\10.0\NewProjectTemplates\TemplateDirs\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            copySubKey(@"Software\Microsoft\VisualStudio\10.0\Packages\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            copySubKey(@"Software\Microsoft\VisualStudio\10.0\Projects\{ec0bade3-2ea6-4a12-b119-75ec6615fa29}");
            copySubKey(@"Software\Microsoft\VisualStudio\10.0\ToolsOptionsPages\RenraDorPro");
        }
        /// <summary>
        /// The same deletions as remove2005Keys, aimed at the 10.0 keys. Unlike the 10.0 copy, each
        /// step here ignores an absent key.
        /// </summary>
        static void remove2010Keys()
        {
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\10.0\AutomationProperties\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\10.0\CLSID\{dc25c0b0-7de6-4ac2-9ebc-433e59bac4d6}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\10.0\Editors\{0f5809c9-31ad-4c48-ab9a-8d743e07e0d6}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\10.0\InstalledProducts\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
            // A missing Menus key under Wow6432Node for 10.0 is expected when nothing was ever
            // copied; the null check lets the later deletions still run.
            RegistryKey subKey = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\VisualStudio\10.0\Menus");
            if (subKey != null)
            {
                try
                {
                    subKey.DeleteValue("{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
                }
                catch (ArgumentException e)
                {
                }
                catch (UnauthorizedAccessException e)
                {
                }
                subKey.Close();
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\10.0\NewProjectTemplates\TemplateDirs\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\10.0\Packages\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\10.0\Projects\{ec0bade3-2ea6-4a12-b119-75ec6615fa29}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\10.0\ToolsOptionsPages\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
        }
    
		/// <summary>
		/// Copies the nine 11.0 keys for the 2012 switches. As with copy2010Keys, a failure goes
		/// straight to Main's catch.
		/// </summary>
		static void copy2012Keys()
        {
            copySubKey(@"Software\Microsoft\VisualStudio\11.0\AutomationProperties\RenraDorPro");
            copySubKey(@"Software\Microsoft\VisualStudio\11.0\CLSID\{dc25c0b0-7de6-4ac2-9ebc-433e59bac4d6}");
            copySubKey(@"Software\Microsoft\VisualStudio\11.0\Editors\{0f5809c9-31ad-4c48-ab9a-8d743e07e0d6}");
            copySubKey(@"Software\Microsoft\VisualStudio\11.0\InstalledProducts\RenraDorPro");
            copySubKey(@"Software\Microsoft\VisualStudio\11.0\Menus");
            copySubKey(@"Software\Microsoft\VisualStudio\11.0\NewProjectTemplates\TemplateDirs\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            copySubKey(@"Software\Microsoft\VisualStudio\11.0\Packages\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            copySubKey(@"Software\Microsoft\VisualStudio\11.0\Projects\{ec0bade3-2ea6-4a12-b119-75ec6615fa29}");
            copySubKey(@"Software\Microsoft\VisualStudio\11.0\ToolsOptionsPages\RenraDorPro");
        }
        /// <summary>
        /// The same deletions as remove2005Keys, aimed at the 11.0 keys.
        /// </summary>
        static void remove2012Keys()
        {
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\11.0\AutomationProperties\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\11.0\CLSID\{dc25c0b0-7de6-4ac2-9ebc-433e59bac4d6}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\11.0\Editors\{0f5809c9-31ad-4c48-ab9a-8d743e07e0d6}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\11.0\InstalledProducts\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
            RegistryKey subKey = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\VisualStudio\11.0\Menus");
            if (subKey != null)
            {
                try
                {
                    subKey.DeleteValue("{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
                }
                catch (ArgumentException e)
                {
                }
                catch (UnauthorizedAccessException e)
                {
                }
                subKey.Close();
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\11.0\NewProjectTemplates\TemplateDirs\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\11.0\Packages\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\11.0\Projects\{ec0bade3-2ea6-4a12-b119-75ec6615fa29}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\11.0\ToolsOptionsPages\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
        }
    
		/// <summary>
		/// Copies the nine 12.0 keys for the 2013 switches, with no local try.
		/// </summary>
		static void copy2013Keys()
        {
            copySubKey(@"Software\Microsoft\VisualStudio\12.0\AutomationProperties\RenraDorPro");
            copySubKey(@"Software\Microsoft\VisualStudio\12.0\CLSID\{dc25c0b0-7de6-4ac2-9ebc-433e59bac4d6}");
            copySubKey(@"Software\Microsoft\VisualStudio\12.0\Editors\{0f5809c9-31ad-4c48-ab9a-8d743e07e0d6}");
            copySubKey(@"Software\Microsoft\VisualStudio\12.0\InstalledProducts\RenraDorPro");
            copySubKey(@"Software\Microsoft\VisualStudio\12.0\Menus");
            copySubKey(@"Software\Microsoft\VisualStudio\12.0\NewProjectTemplates\TemplateDirs\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            copySubKey(@"Software\Microsoft\VisualStudio\12.0\Packages\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            copySubKey(@"Software\Microsoft\VisualStudio\12.0\Projects\{ec0bade3-2ea6-4a12-b119-75ec6615fa29}");
            copySubKey(@"Software\Microsoft\VisualStudio\12.0\ToolsOptionsPages\RenraDorPro");
        }
        /// <summary>
        /// The same deletions as remove2005Keys, aimed at the 12.0 keys.
        /// </summary>
        static void remove2013Keys()
        {
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\12.0\AutomationProperties\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\12.0\CLSID\{dc25c0b0-7de6-4ac2-9ebc-433e59bac4d6}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\12.0\Editors\{0f5809c9-31ad-4c48-ab9a-8d743e07e0d6}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\12.0\InstalledProducts\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
            RegistryKey subKey = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\VisualStudio\12.0\Menus");
            if (subKey != null)
            {
                try
                {
                    subKey.DeleteValue("{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
                }
                catch (ArgumentException e)
                {
                }
                catch (UnauthorizedAccessException e)
                {
                }
                subKey.Close();
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\12.0\NewProjectTemplates\TemplateDirs\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\12.0\Packages\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\12.0\Projects\{ec0bade3-2ea6-4a12-b119-75ec6615fa29}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\12.0\ToolsOptionsPages\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
        }

        /// <summary>
        /// The 2015 switches use the 14.0 keys; the release-to-key mapping here has no 13.0 step.
        /// cleanUp41 does not cover 14.0, so it clears no Register subkeys for this release.
        /// </summary>
        static void copy2015Keys()
        {
            copySubKey(@"Software\Microsoft\VisualStudio\14.0\AutomationProperties\RenraDorPro");
            copySubKey(@"Software\Microsoft\VisualStudio\14.0\CLSID\{dc25c0b0-7de6-4ac2-9ebc-433e59bac4d6}");
            copySubKey(@"Software\Microsoft\VisualStudio\14.0\Editors\{0f5809c9-31ad-4c48-ab9a-8d743e07e0d6}");
            copySubKey(@"Software\Microsoft\VisualStudio\14.0\InstalledProducts\RenraDorPro");
            copySubKey(@"Software\Microsoft\VisualStudio\14.0\Menus");
            copySubKey(@"Software\Microsoft\VisualStudio\14.0\NewProjectTemplates\TemplateDirs\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            copySubKey(@"Software\Microsoft\VisualStudio\14.0\Packages\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            copySubKey(@"Software\Microsoft\VisualStudio\14.0\Projects\{ec0bade3-2ea6-4a12-b119-75ec6615fa29}");
            copySubKey(@"Software\Microsoft\VisualStudio\14.0\ToolsOptionsPages\RenraDorPro");
        }
        /// <summary>
        /// The same deletions as remove2005Keys, aimed at the 14.0 keys.
        /// </summary>
        static void remove2015Keys()
        {
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\14.0\AutomationProperties\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\14.0\CLSID\{dc25c0b0-7de6-4ac2-9ebc-433e59bac4d6}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\14.0\Editors\{0f5809c9-31ad-4c48-ab9a-8d743e07e0d6}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\14.0\InstalledProducts\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
            RegistryKey subKey = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\VisualStudio\14.0\Menus");
            if (subKey != null)
            {
                try
                {
                    subKey.DeleteValue("{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
                }
                catch (ArgumentException e)
                {
                }
                catch (UnauthorizedAccessException e)
                {
                }
                subKey.Close();
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\14.0\NewProjectTemplates\TemplateDirs\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\14.0\Packages\{2df6d609-9511-4e7d-8eb9-f45fb95d560a}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\14.0\Projects\{ec0bade3-2ea6-4a12-b119-75ec6615fa29}");
            }
            catch (ArgumentException e)
            {
            }
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node\Microsoft\VisualStudio\14.0\ToolsOptionsPages\RenraDorPro");
            }
            catch (ArgumentException e)
            {
            }
        }

        /// <summary>
        /// Copies an HKLM key recursively, values first and then each subkey, to the path made by
        /// putting Wow6432Node after Software. "Software\Microsoft\VisualStudio\9.0\Menus" goes to
        /// "Software\Wow6432Node\Microsoft\VisualStudio\9.0\Menus", and a child "X" is copied by
        /// calling again with "...\9.0\Menus\X", which maps the same way. A missing source ends the
        /// call quietly. Target values with the same names are overwritten, and other existing
        /// target values are left alone.
        /// </summary>
        static void copySubKey(string subKeyName)
        {
            // Replace is case-sensitive and replaces every occurrence, so the source path must
            // spell "Software\Microsoft" exactly as here. Every caller passes that spelling.
            string newSubKeyName = subKeyName.Replace(@"Software\Microsoft", @"Software\Wow6432Node\Microsoft");
            // Opened read-only, since the source is only read. A null result means there is
            // nothing to copy, and the target is then not created.
            RegistryKey sourceKey = Registry.LocalMachine.OpenSubKey(subKeyName);
            if (sourceKey == null)
            {
                return;
            }
            // CreateSubKey opens the target for writing if it exists, or creates it along with any
            // missing parent keys.
            RegistryKey destKey = Registry.LocalMachine.CreateSubKey(newSubKeyName);
            foreach (string valueName in sourceKey.GetValueNames())
            {
                // GetValue without options returns REG_EXPAND_SZ data already expanded, and
                // SetValue picks the stored kind from the object's type, so a copied value can
                // differ in kind from its source.
                object val = sourceKey.GetValue(valueName);
                destKey.SetValue(valueName, val);
            }
            foreach (string subSubKeyName in sourceKey.GetSubKeyNames())
            {
                // The child's full source path is passed rather than its bare name, so each level
                // repeats the open, the path mapping and the copy. Recursion depth equals the
                // depth of the source tree.
                copySubKey(subKeyName + "\\" + subSubKeyName);
            }
            // Both keys stay open through the recursion and are closed only after all children are
            // copied.
            sourceKey.Close();
            destKey.Close();
        }
        /// <summary>
        /// Looks through the loaded modules of every process for a file named devenv.exe, compared
        /// in lower case, and returns true at the first match. Processes whose modules cannot be
        /// read, for example because access is denied, the bitness differs, or the process exits
        /// during the scan, throw Win32Exception or InvalidOperationException and are skipped, so
        /// such a process counts as not running.
        /// </summary>
        static bool DevenvIsRunning()
        {
            // GetProcesses takes a snapshot, so a process started after this call is not seen.
            Process[] localProcs = Process.GetProcesses();
            foreach (Process thisProc in localProcs)
            {
                if (thisProc != null)
                {
                    try
                    {
                        // Modules includes the executable image itself, so a devenv process
                        // matches through its own file; any process that has loaded a module of
                        // that name would match as well.
                        foreach (ProcessModule m in thisProc.Modules)
                        {
                            if (m != null)
                            {
                                if (m.FileName != null)
                                {
                                    // Only the file name is compared, so devenv.exe from any
                                    // folder or release matches, not just the release being set
                                    // up.
                                    if (string.Compare(Path.GetFileName(m.FileName).ToLower(), "devenv.exe") == 0)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                    catch (System.ComponentModel.Win32Exception e)
                    {
                    }
                    catch (InvalidOperationException e)
                    {
                    }
                }
            }
            // False also covers the case where every devenv process was unreadable and so was
            // skipped.
            return false;
        }
        /// <summary>
        /// Reads the product's install folder from HKLM and sets two machine-wide environment
        /// variables from it. It then finds the chosen release's InstallDir and runs devenv.exe
        /// /setup, waiting for it to exit. Only NullReferenceException is caught: if the product
        /// key or a needed Visual Studio key is absent, the method stops quietly at that point.
        /// Other failures, such as lacking rights to write machine variables, go to Main's catch.
        /// </summary>
        static void DevenvSetup()
        {
            try
            {
                RegistryKey key;
                // IntPtr.Size is 8 when this process runs as 64-bit. In that case the product key
                // is read under Wow6432Node; otherwise it is read under the plain path.
                if (8 == IntPtr.Size)
                {
                    // this is a 64-bit system
                    key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\RenraDor\RenraDorPro v7.3");
                }
                else
                {
                    key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\RenraDor\RenraDorPro v7.3");
                }
                // If the key was not found, key is null and this call throws
                // NullReferenceException. The method's catch absorbs it, so no variables are set
                // and devenv is not run. A value of another type than string would throw
                // InvalidCastException instead, which reaches Main.
                string installFolder = (string)key.GetValue("InstallationFolder");
                key.Close();
                // Machine-level variables go to the system environment, which needs administrator
                // rights. Both values end with a separator: an install folder "\p" gives
                // "\p\2.0-targeted\" and "\p\4.0-targeted\". They are set on every register or
                // unregister run, whichever release was chosen.
                Environment.SetEnvironmentVariable("JNBPLUGIN_PATH", installFolder + @"\2.0-targeted\", EnvironmentVariableTarget.Machine);
                Environment.SetEnvironmentVariable("JNBPLUGIN_PATH_40", installFolder + @"\4.0-targeted\", EnvironmentVariableTarget.Machine);
                RegistryKey key32bit = null;
                RegistryKey key64bit = null;
                // Only one release flag is set, so this chain opens the pair of Visual Studio keys
                // for that release, one under the plain path and one under Wow6432Node. Registry
                // paths ignore case, so the WOW6432Node spelling opens the same key as
                // Wow6432Node.
                if (isVS2005)
                {
                    key32bit = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\8.0");
                    key64bit = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Microsoft\VisualStudio\8.0");
                }
                else if (isVS2008)
                {
                    key32bit = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\9.0");
                    key64bit = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\VisualStudio\9.0");
                }
                else if (isVS2010)
                {
                    key32bit = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\10.0");
                    key64bit = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\VisualStudio\10.0");
                }
                else if (isVS2012)
                {
                    key32bit = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\11.0");
                    key64bit = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\VisualStudio\11.0");
                }
                else if (isVS2013)
                {
                    key32bit = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\12.0");
                    key64bit = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\VisualStudio\12.0");
                }
                else if (isVS2015)
                {
                    key32bit = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\14.0");
                    key64bit = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\VisualStudio\14.0");
                }
                // If neither key exists, the chosen release is found in neither path, and the
                // method ends without running devenv.
                if (key32bit != null || key64bit != null)
                {
                    string path = null;
                    // InstallDir is read from the plain path first. The Wow6432Node key is used
                    // when the plain key is absent or lacks the value; if that key is absent too,
                    // the read throws NullReferenceException and the catch ends the method.
                    if (key32bit != null)
                    {
                        path = (string)key32bit.GetValue("InstallDir");
                        if (path == null)
                        {
                            path = (string)key64bit.GetValue("InstallDir");
                        }
                    }
                    else
                    {
                        path = (string)key64bit.GetValue("InstallDir");
                    }
                    // Both keys are closed once InstallDir is read, before devenv is started.
                    if (key32bit != null)
                    {
                        key32bit.Close();
                    }
                    if (key64bit != null)
                    {
                        key64bit.Close();
                    }
                    // The file name is appended directly, so InstallDir must end with a separator:
                    // "\ide\" gives "\ide\devenv.exe". A null path becomes the bare "devenv.exe",
                    // which File.Exists then checks relative to the current folder.
                    path += "devenv.exe";
                    // If the file is not there, the method ends without running anything and
                    // without a message.
                    if (File.Exists(path))
                    {
                        // WaitForExit blocks until devenv /setup ends, so the program and its
                        // console stay open until the setup pass has finished.
                        Process p = Process.Start(path, "/setup");
                        p.WaitForExit();
                    }
                }
            }
            catch (NullReferenceException e)
            {
            }
        }
    }
}
