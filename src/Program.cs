using System;
using System.Windows.Forms;

namespace AutorizacionPreInscripcionesEnBloque
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The connection string is the CadenaConexion setting (App.config).
            Application.Run(new FormAutorizaciones(Properties.Settings.Default.CadenaConexion));
        }
    }
}
