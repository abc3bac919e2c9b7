/*
 * Enables visual styles, makes new controls draw text with GDI rather than GDI+, and runs frmES410
 * as the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace ES410
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault( false );
            Application.Run( new frmES410() );
        }
    }
}
