using System;
using System.Windows.Forms;

namespace com.renrador.alvaDex
{
    /// <summary>
    /// start of the registration tool
    /// </summary>
    static class RegistrationToolMain
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for the clipboard and the file dialogs
        /// used here.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new RegistrationForm());
        }
    }
}
