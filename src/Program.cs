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
            // With Integrated Security the database is accessed as the same Windows account whose
            // name is recorded as the approver.
            Application.Run(new FormAutorizaciones("Data Source=10.115.128.3;Initial Catalog=escolar;Integrated Security=True"));
        }
    }
}
