/*
 * Starts the application by initialising the protector module, then showing the MDI parent window.
 */
using System;
using System.Data.SQLite;
using System.Windows.Forms;


namespace Email2SMS
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // If the module fails to initialise, a message is shown and Main returns before any
            // window is created.
            if (!IntelliProtectorService.IntelliProtector.Init())
            {
                MessageBox.Show("Cannot load protector module");
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MDIParent1());
        }
    }
}
