/*
 * Drives FormAutorizaciones end to end against the per-test servers. Each test seeds
 * CalendarioProcesos, AlumnosPre_Inscripciones, Alumnos and Facultad rows and runs the form
 * through Entorno.Corre. It then checks the texts the form showed, the rows it updated, its
 * message boxes and the mail received. xUnit builds a new instance per test, so the Entorno field
 * gives every test fresh servers, which Dispose stops. PruebasDescripcion calls the private period
 * description method on a form that is never shown and uses no servers.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AutorizacionPreInscripcionesEnBloque;
using Xunit;

namespace Pruebas
{
    public sealed class PruebasAutorizaciones : IDisposable
    {
        /// <summary>
        /// Appended to Environment.UserName, this is the authorizer name that the tests expect in
        /// the information text and in the autorizo column.
        /// </summary>
        private const string APROBADOR = " - Proceso automático del Sistema";
        private readonly Entorno entorno = new Entorno();

        public void Dispose()
        {
            entorno.Dispose();
        }

        private void calendario(string ciclo, string periodo, int dias_inicio, int dias_fin, string instrucciones = "")
        {
            // Process '02' of type 7, with its dates offset from today so that how near a period
            // is to the current date can be tested; the dates go as yyyy-MM-dd text.
            entorno.Consulta("INSERT INTO dbo.CalendarioProcesos (clave_ciclo_escolar, periodo, id_proceso, id_tipo_proceso, fecha_inicial, fecha_final, instrucciones) " +
                             "VALUES (@p0, @p1, '02', 7, @p2, @p3, @p4)",
                             ciclo, periodo, DateTime.Today.AddDays(dias_inicio).ToString("yyyy-MM-dd"), DateTime.Today.AddDays(dias_fin).ToString("yyyy-MM-dd"), instrucciones);
        }

        private void pendientes(string clave_unica, string ciclo, string periodo, int n)
        {
            // Adds n identical pending rows (state 0) for one student; n = 3 counts as three
            // subjects but one student.
            for (int i = 0; i < n; i++)
                entorno.Consulta("INSERT INTO dbo.AlumnosPre_Inscripciones (clave_unica, clave_ciclo_escolar, periodo, id_edo_preinscripcion) VALUES (@p0, @p1, @p2, 0)",
                                 clave_unica, ciclo, periodo);
        }

        /// <summary>
        /// A period of 2030-2031 S1 around today; A1 (both addresses) with 3 pending subjects and
        /// A2 (no address) with 2; A3 pending in another period.
        /// </summary>
        private void escenario()
        {
            // The instructions contain a CRLF, which the mail test expects to see as <br/>.
            calendario("2030-2031", "S1", -5, 5, "Paso 1: revisa.\r\nPaso 2: paga.");
            pendientes("A1", "2030-2031", "S1", 3);
            pendientes("A2", "2030-2031", "S1", 2);
            // A3's pending row is in another cycle and period, so it must stay out of the counts
            // and out of the authorization.
            pendientes("A3", "2029-2030", "S2", 1);
            entorno.Consulta("INSERT INTO dbo.Alumnos (clave_unica, email, email_jalvivio) VALUES ('A1', @p0, @p1)", "a1@personal.mx", "a1@escuela.mx");
            // A2's email is a single space and its email_jalvivio is null, so no mail is expected
            // for A2.
            entorno.Consulta("INSERT INTO dbo.Alumnos (clave_unica, email, email_jalvivio) VALUES ('A2', @p0, NULL)", " ");
            entorno.Consulta("INSERT INTO dbo.Alumnos (clave_unica, email, email_jalvivio) VALUES ('A3', @p0, NULL)", "a3@personal.mx");
            entorno.Consulta("INSERT INTO dbo.Facultad (id_dependencia, nombre) VALUES (@p0, @p1)", "F01", "Facultad de Pruebas");
        }

        private static string texto(FormAutorizaciones formulario, string nombre)
        {
            return Entorno.Control<TextBox>(formulario, nombre).Text;
        }

        /// <summary>The three texts that the load fills: period dates, description, information.</summary>
        private string[] resumen()
        {
            string[] textos = null;
            // A single step reads the texts once loading has settled; the form then closes on its
            // own.
            entorno.Corre(f => textos = new[] { texto(f, "textBoxFechasPreInscripcion"), texto(f, "textBoxPeriodoEscolar"), texto(f, "textBoxInformacion") });
            return textos;
        }

        private DataRow[] preinscripciones()
        {
            // The tests compare the returned state values with the strings "0" and "1".
            return entorno.Consulta("SELECT clave_unica, id_edo_preinscripcion, fechaAutorizacion, autorizo FROM dbo.AlumnosPre_Inscripciones").Rows.Cast<DataRow>().ToArray();
        }

        [Fact]
        public void AlCargarMuestraPeriodoDescripcionYPendientes()
        {
            escenario();
            string[] textos = resumen();

            // Both dates are rendered in the current culture's short date format.
            Assert.Equal("El periodo de Autorización de Preinscripciones es del " + DateTime.Today.AddDays(-5).ToShortDateString() +
                         " al " + DateTime.Today.AddDays(5).ToShortDateString(), textos[0]);
            // S1 of 2030-2031 is described with the cycle's first year.
            Assert.Equal("AGO-DIC 2030", textos[1]);
            Assert.Contains("\"" + Environment.UserName + APROBADOR + "\"", textos[2]);
            // The 3 pending rows of A1 plus the 2 of A2 make 5; A3's row is in another period and
            // isn't counted.
            Assert.Contains("\"5\" materias en total,", textos[2]);
            Assert.Contains("pertenecientes a: 2 alumnos.", textos[2]);
        }

        [Fact]
        public void SiAutorizaLasPendientesDelPeriodoYRecarga()
        {
            escenario();
            string informacion = null;
            System.Data.SqlClient.SqlConnection conexion_anterior = null;

            // Three steps: capture the connection before authorizing, click Si, then read the
            // information box after the form has reloaded.
            entorno.Corre(f => conexion_anterior = Entorno.Control<System.Data.SqlClient.SqlConnection>(f, "CONEXION"),
                          f => Entorno.Control<Button>(f, "buttonSi").PerformClick(),
                          f => informacion = texto(f, "textBoxInformacion"));

            DataRow[] filas = preinscripciones();
            // Every row of the period, A1's three and A2's two, must now be in state 1 with
            // today's date and the authorizer name.
            foreach (DataRow fila in filas.Where(r => (string)r["clave_unica"] != "A3"))
            {
                Assert.Equal("1", fila["id_edo_preinscripcion"]);
                Assert.Equal(Environment.UserName + APROBADOR, fila["autorizo"]);
                Assert.StartsWith(DateTime.Today.ToString("yyyy-MM-dd"), (string)fila["fechaAutorizacion"]);
            }
            DataRow otro_periodo = filas.Single(r => (string)r["clave_unica"] == "A3");
            Assert.Equal("0", otro_periodo["id_edo_preinscripcion"]);
            Assert.Equal(DBNull.Value, otro_periodo["autorizo"]);
            // Exactly one box may appear, the confirmation; an error box would also be recorded
            // here and fail this check.
            string[] mensaje = Assert.Single(entorno.Mensajes);
            Assert.Equal("MATERIAS AUTORIZADAS", mensaje[0]);
            Assert.Contains("2 alumnos", mensaje[1]);
            // After the reload nothing is pending in the period.
            Assert.Contains("\"0\" materias en total,", informacion);
            Assert.Contains("pertenecientes a: 0 alumnos.", informacion);
            // The connection the form held before the click is closed once the form has ended.
            Assert.Equal(ConnectionState.Closed, conexion_anterior.State);
        }

        [Fact]
        public void AlAutorizarEnviaLasInstruccionesALosAlumnosConCorreo()
        {
            escenario();

            entorno.Corre(f => Entorno.Control<Button>(f, "buttonSi").PerformClick());

            // A single message goes to A1's two addresses, email_jalvivio listed before email in
            // the recipient header written by the mail server; A2's blank address is left out.
            string correo = Assert.Single(entorno.Correos());
            Assert.Contains("X-RcptTo: a1@escuela.mx, a1@personal.mx", correo);
            // The sender's display name comes from the seeded Facultad row.
            Assert.Contains("From: \"Facultad de Pruebas\"", correo);
            // The subject is matched as it appears, encoded, in the raw message.
            Assert.Contains("AUTORIZACI=C3=93N=20DE=20PREINSCRIPCI=C3=93N", correo);
            // The CRLF in the calendar instructions becomes an HTML line break in the body.
            Assert.Contains("Paso 1: revisa.<br/>Paso 2: paga.", correo);
        }

        [Fact]
        public void NoCierraElFormularioYSuConexion()
        {
            escenario();
            bool siguio_abierto = false;

            // Clicking No closes the form, so the second step never runs: once the form is
            // disposed, the driving timer stops.
            FormAutorizaciones formulario = entorno.Corre(f => Entorno.Control<Button>(f, "buttonNo").PerformClick(),
                                                          f => siguio_abierto = true);

            Assert.False(siguio_abierto);
            Assert.True(formulario.IsDisposed);
            Assert.Equal(ConnectionState.Closed, Entorno.Control<System.Data.SqlClient.SqlConnection>(formulario, "CONEXION").State);
            // All six seeded rows, A3's included, stay pending.
            Assert.Equal(6, preinscripciones().Count(r => (string)r["id_edo_preinscripcion"] == "0"));
        }

        /// <summary>
        /// Periods that start 1 or 4 days ahead or ended 1 or 4 days ago count as near, with
        /// singular wording for one day. In the last case a period that ended yesterday also
        /// exists, and the one starting in 3 days is the one expected.
        /// </summary>
        [Theory]
        [InlineData(1, 10, false, "Falta un día para que empiece el periodo de Autorización de Preinscripciones.")]
        [InlineData(4, 10, false, "Faltan 4 días para que empiece el periodo de Autorización de Preinscripciones.")]
        [InlineData(-10, -1, false, "Hace un día que terminó el periodo de Autorización de Preinscripciones.")]
        [InlineData(-10, -4, false, "Hace 4 días que terminó el periodo de Autorización de Preinscripciones.")]
        [InlineData(3, 10, true, "Faltan 3 días para que empiece el periodo de Autorización de Preinscripciones.")]
        public void TomaElPeriodoCercano(int dias_inicio, int dias_fin, bool otro_terminado_ayer, string esperado)
        {
            calendario("2030-2031", "S1", dias_inicio, dias_fin);
            if (otro_terminado_ayer)
                calendario("2029-2030", "S2", -10, -1);
            pendientes("A1", "2030-2031", "S1", 2);
            string[] textos = resumen();

            Assert.Equal(esperado, textos[0]);
            Assert.Equal("AGO-DIC 2030", textos[1]);
            Assert.Contains("\"2\" materias en total,", textos[2]);
        }

        [Fact]
        public void SinPeriodoCercanoTomaElCicloActual()
        {
            // A period 20 days ahead is not near, so the form falls back to the cycle of today's
            // date.
            calendario("2030-2031", "S1", 20, 30);
            string[] textos = resumen();

            DateTime hoy = DateTime.Today;
            Assert.Equal("No hay calendarizado un periodo de Autorización de Preinscripciones cercano a la fecha actual.", textos[0]);
            // From August on, the cycle starts this year and the period is S1 (AGO-DIC). Before
            // August, today is in S2 of the cycle ending this year: a day in March of year Y gives
            // (Y-1)-Y, S2, described as ENE-JUN Y.
            Assert.Equal(hoy.Month >= 8 ? "AGO-DIC " + hoy.Year : "ENE-JUN " + hoy.Year, textos[1]);
        }

        [Fact]
        public void LasEtiquetasAlternanElCorreoYSinCorreoNoSeEnvia()
        {
            escenario();
            bool[] marcado = new bool[3];

            // Labels have no PerformClick, so their clicks go through Entorno.Clic; the check box
            // is read after each click.
            entorno.Corre(f => Entorno.Clic(Entorno.Control<Label>(f, "label1")),
                          f => marcado[0] = Entorno.Control<CheckBox>(f, "checkBoxEnviarCorreo").Checked,
                          f => Entorno.Clic(Entorno.Control<Label>(f, "label2")),
                          f => marcado[1] = Entorno.Control<CheckBox>(f, "checkBoxEnviarCorreo").Checked,
                          f => Entorno.Clic(Entorno.Control<Label>(f, "label3")),
                          f => marcado[2] = Entorno.Control<CheckBox>(f, "checkBoxEnviarCorreo").Checked,
                          f => Entorno.Control<Button>(f, "buttonSi").PerformClick());

            // The box reads unchecked, checked, unchecked after label1, label2 and label3; it ends
            // unchecked, so Si authorizes without sending mail.
            Assert.Equal(new[] { false, true, false }, marcado);
            Assert.Empty(entorno.Correos());
            // The authorization still covers all 5 rows of the period.
            Assert.Equal(5, preinscripciones().Count(r => (string)r["id_edo_preinscripcion"] == "1"));
        }

        [Fact]
        public void SiFallaLaActualizacionMuestraElErrorYNoAutoriza()
        {
            escenario();
            // Removing the autorizo column makes the form's update fail.
            entorno.Consulta("ALTER TABLE dbo.AlumnosPre_Inscripciones DROP COLUMN autorizo");

            entorno.Corre(f => Entorno.Control<Button>(f, "buttonSi").PerformClick());

            Assert.Equal("ERROR", Assert.Single(entorno.Mensajes)[0]);
            // The failing update leaves every row pending, and no mail goes out.
            Assert.All(entorno.Consulta("SELECT id_edo_preinscripcion FROM dbo.AlumnosPre_Inscripciones").Rows.Cast<DataRow>(),
                       r => Assert.Equal("0", r["id_edo_preinscripcion"]));
            Assert.Empty(entorno.Correos());
        }
    }

    public sealed class PruebasDescripcion
    {
        [Theory]
        [InlineData("AN", "AÑO 2030")]
        [InlineData("S1", "AGO-DIC 2030")]
        [InlineData("IV", "INVIERNO 2030")]
        [InlineData("S2", "ENE-JUN 2031")]
        [InlineData("VE", "VERANO 2031")]
        [InlineData("XX", "")]
        public void DescribeCadaPeriodo(string periodo, string esperado)
        {
            // An empty connection string is enough because the form is only constructed, never
            // shown or loaded.
            using (FormAutorizaciones formulario = new FormAutorizaciones(""))
            {
                MethodInfo describe = typeof(FormAutorizaciones).GetMethod("obtenDescripcionPeriodoEscolar", BindingFlags.NonPublic | BindingFlags.Instance);
                // AN, S1 and IV take the cycle's first year, while S2 and VE take the second; an
                // unknown code gives an empty string.
                Assert.Equal(esperado, describe.Invoke(formulario, new object[] { "2030-2031", periodo }));
            }
        }
    }
}
