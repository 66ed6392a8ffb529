/*
 * Runs the main window and handles startup failures: a PInvoke type-load error gets a
 * compatibility notice, invalid Java options get a prompt, and other failures are logged, the Java
 * side is stopped, then the exception is rethrown.
 */
using System;
using System.Windows.Forms;
using com.renrador.jnbproxy;
using com.renrador.alvaDex;

namespace AlvaDex32
{
	internal static class Program                
    {
        [STAThread]
        static void Main()
        {
            try
            {
                Application.Run(new MainForm());
            }
            catch (System.TypeLoadException e)
            {
                // Only PInvoke load failures count as a framework-version problem; they are shown,
                // not logged or rethrown.
                if (e.Message.IndexOf("PInvoke") != -1)
                {
                    MessageBox.Show("In order to make this version of BELTATRAProxy compatible with .NET Framework 1.0, you will need to create or modify your application configuration file as described in the Installation Guide in the section \"Using RenraDorPro with .NET Framework 1.0\".", "Compatibility with .NET v1.0");
                }
                else
                {
                    unhandledError(e);
                    throw;
                }
            }
            catch (InvalidJavaOptionsException ive)
            {
                MessageBox.Show("You must fill in or confirm the Java options before you can use this tool to generate proxies.", "Invalid Java options", MessageBoxButtons.OK);
                // The Java side is stopped here too, but the exception is not rethrown.
                unhandledError(ive);
            }
            catch (Exception e)
            {
                unhandledError(e);
                throw;
            }
        }

        /// <summary>
        /// Logs the exception, then stops the Java side through the shared JavaStarter instance.
        /// </summary>
        private static void unhandledError(Exception e)
        {
            ErrorLogger.logException(e);
            JavaStarter.Instance.killJavaSide();
        }
	}
}
