/*
 * Gives each test its own database server and mail server, run as python3 child processes in a
 * private temporary folder, and drives FormAutorizaciones on a separate STA thread. The
 * constructor starts both servers and waits until their ports answer. Consulta seeds and reads the
 * database, Corre runs the form through a queue of steps while recording message boxes, and
 * Correos reads the mail that arrived. Dispose kills the processes before deleting the folder.
 * Test parallelization is switched off because every instance binds the mail server to the same
 * port, 2526.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AutorizacionPreInscripcionesEnBloque;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Pruebas
{
    /// <summary>
    /// A fresh escolar database on the SQL Server stand-in and an aiosmtpd (port 2526, App.config)
    /// for one test; the form runs against them as Program starts it.
    /// </summary>
    public sealed class Entorno : IDisposable
    {
        /// <summary>
        /// Resolved once per process by buscaRaiz; the path of the database server script is built
        /// from it.
        /// </summary>
        private static readonly string RAIZ = buscaRaiz();
        /// <summary>
        /// Unique per instance (32 hex digits with no hyphens), so each test's database file and
        /// mailbox start empty.
        /// </summary>
        private readonly string CARPETA = Path.Combine(Path.GetTempPath(), "pruebas-" + Guid.NewGuid().ToString("N"));
        private readonly List<Process> PROCESOS = new List<Process>();
        public readonly string CadenaConexion;
        /// <summary>Caption and text of each message box the form showed, in order.</summary>
        public readonly List<string[]> Mensajes = new List<string[]>();

        public Entorno()
        {
            Directory.CreateDirectory(CARPETA);
            int puerto = puertoLibre();
            // The script gets the database file path and the port; inicia returns only once that
            // port accepts TCP connections.
            inicia(Path.Combine(RAIZ, "stubs", "servidor_tds.py") + " " + Path.Combine(CARPETA, "escolar.db") + " " + puerto, puerto);
            // The Mailbox handler stores each message as a file under CARPETA/correo, which
            // Correos reads.
            inicia("-m aiosmtpd -n -l 127.0.0.1:2526 -c aiosmtpd.handlers.Mailbox " + Path.Combine(CARPETA, "correo"), 2526);
            // Pooling=false makes each SqlConnection its own physical connection, which ends when
            // it is closed, so no pooled connection outlives this test's server process.
            CadenaConexion = "Data Source=127.0.0.1," + puerto + ";Initial Catalog=escolar;User ID=prueba;Password=prueba;Pooling=false";
        }

        /// <summary>Runs sql with the values as parameters @p0, @p1, ...</summary>
        public DataTable Consulta(string sql, params object[] valores)
        {
            using (SqlConnection conexion = new SqlConnection(CadenaConexion))
            using (SqlDataAdapter adaptador = new SqlDataAdapter(sql, conexion))
            {
                // Every value is sent as its ToString() text, so callers pass dates already
                // formatted as yyyy-MM-dd; a null value throws here.
                for (int i = 0; i < valores.Length; i++)
                    adaptador.SelectCommand.Parameters.AddWithValue("@p" + i, valores[i].ToString());
                DataTable tabla = new DataTable();
                // Fill opens and closes the connection itself; for INSERT or ALTER statements it
                // returns an empty table.
                adaptador.Fill(tabla);
                return tabla;
            }
        }

        /// <summary>Messages received by aiosmtpd, as their raw text.</summary>
        public string[] Correos()
        {
            // Delivered messages land in the maildir's new subfolder, which doesn't exist until
            // the first message arrives, hence the empty result.
            string nuevos = Path.Combine(CARPETA, "correo", "new");
            return Directory.Exists(nuevos) ? Directory.GetFiles(nuevos).Select(File.ReadAllText).ToArray() : new string[0];
        }

        /// <summary>
        /// Runs the form on its own message loop. Each step runs once the form has settled (wait
        /// image hidden); every message box is recorded and closed; the form closes after the last
        /// step. Returns the form, disposed.
        /// </summary>
        public FormAutorizaciones Corre(params Action<FormAutorizaciones>[] pasos)
        {
            FormAutorizaciones formulario = null;
            Exception error = null;
            // WinForms needs an STA thread with its own message loop; exceptions raised there are
            // caught and rethrown below on the caller's thread.
            Thread hilo = new Thread(() =>
            {
                try
                {
                    formulario = new FormAutorizaciones(CadenaConexion);
                    Queue<Action<FormAutorizaciones>> pendientes = new Queue<Action<FormAutorizaciones>>(pasos);
                    // Ticks every 50 ms on the form's thread, also while a modal message box runs
                    // its own loop, which is how the boxes get closed.
                    System.Windows.Forms.Timer conductor = new System.Windows.Forms.Timer { Interval = 50 };
                    conductor.Tick += (s, e) =>
                    {
                        // Any open form other than the test's is taken as a message box; boxes are
                        // handled before steps, so no step runs while a box is up.
                        Form otro = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != formulario);
                        if (otro != null)
                        {
                            // The text is read from a private instance field msgbox_text of the
                            // box's type; if the type has none, an empty text is recorded.
                            FieldInfo texto = otro.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                            Mensajes.Add(new[] { otro.Text, texto == null ? "" : (string)texto.GetValue(otro) });
                            otro.Close();
                        }
                        else if (formulario.IsDisposed)
                            conductor.Stop();
                        else if (!Control<PictureBox>(formulario, "pictureBoxReloj").Visible)
                        {
                            // One step runs per tick, and only while pictureBoxReloj is hidden, so
                            // a step that starts work is finished before the next step runs; with
                            // no steps left the form is closed, which ends Application.Run.
                            if (pendientes.Count > 0)
                                pendientes.Dequeue()(formulario);
                            else
                                formulario.Close();
                        }
                    };
                    conductor.Start();
                    Application.Run(formulario);
                    conductor.Dispose();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            hilo.SetApartmentState(ApartmentState.STA);
            hilo.Start();
            // A form stuck on its wait image fails the test after 60 seconds instead of hanging
            // it.
            if (!hilo.Join(TimeSpan.FromSeconds(60)))
                throw new TimeoutException("El formulario no terminó.");
            if (error != null)
                throw new Exception("El formulario falló.", error);
            return formulario;
        }

        public static T Control<T>(FormAutorizaciones formulario, string nombre)
        {
            // A wrong field name makes GetField return null, and the call then throws.
            return (T)typeof(FormAutorizaciones).GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(formulario);
        }

        public static void Clic(Control control)
        {
            // OnClick is protected, so it is invoked by reflection to raise Click on controls such
            // as Label that have no PerformClick.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        public void Dispose()
        {
            foreach (Process proceso in PROCESOS)
            {
                // The servers are stopped before the folder is deleted so that neither is still
                // writing into it.
                proceso.Kill();
                proceso.WaitForExit();
            }
            Directory.Delete(CARPETA, true);
        }

        private void inicia(string argumentos, int puerto)
        {
            PROCESOS.Add(Process.Start(new ProcessStartInfo("/usr/bin/python3", argumentos) { UseShellExecute = false }));
            // Polls every 100 ms; once 20 seconds have passed, the last SocketException is
            // rethrown.
            for (DateTime limite = DateTime.Now.AddSeconds(20); ; Thread.Sleep(100))
            {
                try
                {
                    using (new TcpClient("127.0.0.1", puerto))
                        return;
                }
                catch (SocketException)
                {
                    if (DateTime.Now > limite)
                        throw;
                }
            }
        }

        private static int puertoLibre()
        {
            // Port 0 lets the system pick a free loopback port; stopping the listener releases it
            // so the server script can bind it.
            TcpListener escucha = new TcpListener(IPAddress.Loopback, 0);
            escucha.Start();
            int puerto = ((IPEndPoint)escucha.LocalEndpoint).Port;
            escucha.Stop();
            return puerto;
        }

        private static string buscaRaiz()
        {
            string carpeta = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the output folder to the first ancestor that holds stubs. TrimEnd drops
            // the trailing separator so that GetDirectoryName goes up one level: /r/tests/bin/
            // gives /r/tests. If no ancestor has stubs, the walk ends in an exception at the root.
            while (!Directory.Exists(Path.Combine(carpeta, "stubs")))
                carpeta = Path.GetDirectoryName(carpeta.TrimEnd(Path.DirectorySeparatorChar));
            return carpeta;
        }
    }
}
