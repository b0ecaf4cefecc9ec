/*
 * Finds the pre-registration authorization window nearest today and shows how many pending subject
 * pre-registrations it would approve; on confirmation it approves them all in one UPDATE and can
 * email the affected students. Load shows a clock image and starts a timer. That tick opens a
 * fresh SQL connection, picks the cycle key and period, fills the three text boxes, and stores the
 * key, period and Windows user in fields. The Si button starts a second timer. Its tick reads
 * those fields, gathers recipients, runs the update, sends mail and restarts the load timer so the
 * counts refresh. Queries written here run through ejecutaConsulta on the connection the latest
 * load tick opened.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace AutorizacionPreInscripcionesEnBloque
{
    public partial class FormAutorizaciones : Form
    {
        /// <summary>
        /// Connection string supplied by Program; all queries run through the connection opened
        /// on the latest load tick.
        /// </summary>
        private string CADENA_CONEXION = "";
        /// <summary>
        /// Cycle key, period and user name are written at the end of each load tick and read by the
        /// approval tick, so approval always acts on what the form last displayed.
        /// </summary>
        private string CLAVE_CICLO_ESCOLAR = "";
        private string PERIODO = "";
        private string NOMBRE_USUARIO = "";

        /// <summary>
        /// Replaced on every load tick; ejecutaConsulta needs it open.
        /// </summary>
        private System.Data.SqlClient.SqlConnection CONEXION = null;
        /// <summary>
        /// Rows hold clave_unica, email and email_jalvivio; the table is replaced by each recipient
        /// query and emptied before every approval.
        /// </summary>
        private DataTable LISTA_ALUMNOS_ENVIAR_CORREO = new DataTable();

        public FormAutorizaciones(string cadena_conexion)
        {
            // Only stored here; the database is first touched on the load timer tick.
            CADENA_CONEXION = cadena_conexion;

            InitializeComponent();
        }

        private void FormAutorizaciones_Load(object sender, EventArgs e)
        {
            // Docked to fill, the clock image covers the whole form while the queries run.
            pictureBoxReloj.Dock = DockStyle.Fill;
            pictureBoxReloj.Visible = true;
            // Running the queries on a 70 ms timer tick lets Load return, so the form appears with
            // the clock before the queries block the UI thread.
            timerCargaFormulario.Start();
        }

        private void timerCargaFormulario_Tick(object sender, EventArgs e)
        {
            // Stopped first so the tick runs once per Start; approval restarts it to reload, and the
            // connection of the earlier load is closed before a new one is opened.
            timerCargaFormulario.Stop();

            if (CONEXION != null)
                CONEXION.Close();
            CONEXION = new System.Data.SqlClient.SqlConnection(CADENA_CONEXION);
            CONEXION.Open();

            string clave_ciclo_escolar = "";
            string periodo = "";
            string nombre_usuario = "";

            // Must run first: it fills the cycle key and period through its ref parameters, and
            // the next two calls use them.
            textBoxFechasPreInscripcion.Text = obtenDescripcionPeriodoDePreInscripciones(ref clave_ciclo_escolar, ref periodo);
            textBoxPeriodoEscolar.Text = obtenDescripcionPeriodoEscolar(clave_ciclo_escolar, periodo);
            textBoxInformacion.Text = obtenInfoDelProceso(clave_ciclo_escolar, periodo, ref nombre_usuario);

            CLAVE_CICLO_ESCOLAR = clave_ciclo_escolar;
            PERIODO = periodo;
            NOMBRE_USUARIO = nombre_usuario;

            pictureBoxReloj.Visible = false;
        }

        private string obtenInfoDelProceso(string clave_ciclo_escolar, string periodo, ref string nombre_usuario)
        {
            nombre_usuario = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            nombre_usuario = nombre_usuario.Substring(nombre_usuario.IndexOf('\\') + 1);

            // One row per student with pending (state 0) pre-registrations, carrying that
            // student's count.
            string txt_consulta = " SELECT clave_unica, COUNT(*) AS n_preinsc_pendientes  " +
                                  " FROM dbo.AlumnosPre_Inscripciones  " +
                                  " WHERE(clave_ciclo_escolar = @clave_ciclo_escolar) " +
                                  " AND(periodo = @periodo) AND(id_edo_preinscripcion = 0)  " +
                                  " GROUP BY clave_unica ";
            DataTable tt = ejecutaConsulta(txt_consulta,
                                           new System.Data.SqlClient.SqlParameter("@clave_ciclo_escolar", clave_ciclo_escolar ?? ""),
                                           new System.Data.SqlClient.SqlParameter("@periodo", periodo ?? ""));
            double n_total_materias = 0;
            // Sums the per-student counts; for three students with 2, 1 and 4 pending, the text
            // says "7" subjects and 3 students.
            for (int i = 0; i < tt.Rows.Count; i++)
                n_total_materias += Convert.ToInt32(tt.Rows[i]["n_preinsc_pendientes"].ToString());

            // The approval tick later splits this text on line breaks and reads line index 3,
            // "pertenecientes a: N alumnos.", so the line order here must stay as it is.
            return "Con esta acción estarás autorizando como:" +
                   "\r\n\"" + nombre_usuario + " - Proceso automático del Sistema\"" +
                   "\r\n\"" + n_total_materias.ToString() + "\" materias en total," +
                   "\r\npertenecientes a: " + tt.Rows.Count.ToString() + " alumnos." +
                   "\r\n\r\n¿Estás seguro de continuar?";
        }

        private string obtenDescripcionPeriodoEscolar(string clave_ciclo_escolar, string periodo)
        {
            // Year-based periods take the part of the key before '-', and S2 and VE take the part
            // after it: key "2023-2024" with S2 gives "ENE-JUN 2024". An unknown period gives "",
            // and S2 and VE need a '-' in the key.
            return periodo == "AN" ? "AÑO " + clave_ciclo_escolar.Split(new char[] { '-' })[0] :
                   periodo == "S1" ? "AGO-DIC " + clave_ciclo_escolar.Split(new char[] { '-' })[0] :
                   periodo == "IV" ? "INVIERNO " + clave_ciclo_escolar.Split(new char[] { '-' })[0] :
                   periodo == "S2" ? "ENE-JUN " + clave_ciclo_escolar.Split(new char[] { '-' })[1] :
                   periodo == "VE" ? "VERANO " + clave_ciclo_escolar.Split(new char[] { '-' })[1] : "";
        }

        private string obtenDescripcionPeriodoDePreInscripciones(ref string clave_ciclo_escolar, ref string periodo)
        {
            string texto_resultado = "";

            // Dates come back as yyyy/mm/dd text with no time part, so the differences below are
            // whole days; fecha_actual is the server's date, not the client's.
            string txt_consulta = " SELECT    clave_ciclo_escolar, periodo, id_proceso, id_tipo_proceso, " +
                                  "           CONVERT(VARCHAR, fecha_inicial, 111) AS fecha_inicial, " +
                                  "           CONVERT(VARCHAR, fecha_final, 111) AS fecha_final, " +
                                  "           CONVERT(VARCHAR, GETDATE(), 111) AS fecha_actual " +
                                  " FROM      dbo.CalendarioProcesos " +
                                  " WHERE    (id_proceso = '02') AND (id_tipo_proceso = 7) " +
                                  " AND (DATEPART(year, fecha_inicial) IN (DATEPART(year, GETDATE()) - 1, DATEPART(year, GETDATE()), DATEPART(year, GETDATE()) + 1)) " +
                                  " ORDER BY  fecha_inicial ";

            DataTable tt = ejecutaConsulta(txt_consulta);

            // The 1000-day starting values stand for "no candidate yet"; any real start or end
            // closer than that replaces them.
            TimeSpan TIEMPO_MINIMO_ANTES = new TimeSpan(1000, 0, 0, 0);
            TimeSpan TIEMPO_MINIMO_DESPUES = new TimeSpan(1000, 0, 0, 0);
            string clave_ciclo_es_dias_antes = "";
            string periodo_es_dias_antes = "";
            string clave_ciclo_es_dias_despues = "";
            string periodo_es_dias_despues = "";
            // Rows are sorted by start date, so the first window that contains today wins and the
            // loop stops there.
            for (int i = 0; i < tt.Rows.Count; i++)
            {
                DateTime FECHA_ACTUAL = DateTime.Parse(tt.Rows[i]["fecha_actual"].ToString());
                DateTime FECHA_INICIAL = DateTime.Parse(tt.Rows[i]["fecha_inicial"].ToString());
                DateTime FECHA_FINAL = DateTime.Parse(tt.Rows[i]["fecha_final"].ToString());

                if (FECHA_ACTUAL >= FECHA_INICIAL && FECHA_ACTUAL <= FECHA_FINAL)
                {
                    texto_resultado = "El periodo de Autorización de Preinscripciones es del " + FECHA_INICIAL.ToShortDateString() + " al " + FECHA_FINAL.ToShortDateString();
                    clave_ciclo_escolar = tt.Rows[i]["clave_ciclo_escolar"].ToString();
                    periodo = tt.Rows[i]["periodo"].ToString();

                    break;
                }
                else
                {
                    TimeSpan dif_i = FECHA_INICIAL - FECHA_ACTUAL;
                    TimeSpan dif_f = FECHA_FINAL - FECHA_ACTUAL;

                    // Tracks the nearest future start. The comparison is strict, so of two windows
                    // starting the same number of days ahead, the earlier row is kept.
                    if (dif_i.Days > 0 && dif_i.Days < TIEMPO_MINIMO_ANTES.Days)
                    {
                        TIEMPO_MINIMO_ANTES = dif_i;
                        clave_ciclo_es_dias_antes = tt.Rows[i]["clave_ciclo_escolar"].ToString();
                        periodo_es_dias_antes = tt.Rows[i]["periodo"].ToString();
                    }

                    // Tracks the most recently ended window, whose end difference is negative, by
                    // smallest distance.
                    if (dif_f.Days < 0 && Math.Abs(dif_f.Days) < Math.Abs(TIEMPO_MINIMO_DESPUES.Days))
                    {
                        TIEMPO_MINIMO_DESPUES = dif_f;
                        clave_ciclo_es_dias_despues = tt.Rows[i]["clave_ciclo_escolar"].ToString();
                        periodo_es_dias_despues = tt.Rows[i]["periodo"].ToString();
                    }
                }
            }

            if (texto_resultado == "")
            {
                // An upcoming window takes precedence over one that ended; each counts only within
                // 15 days. Example: a start 5 days ahead gives "Faltan 5 días..." and that
                // window's key and period.
                if (TIEMPO_MINIMO_ANTES.Days >= 1 && TIEMPO_MINIMO_ANTES.Days <= 15)
                {
                    texto_resultado = TIEMPO_MINIMO_ANTES.Days == 1 ? "Falta un día para que empiece el periodo de Autorización de Preinscripciones." :
                                      "Faltan " + TIEMPO_MINIMO_ANTES.Days.ToString() + " días para que empiece el periodo de Autorización de Preinscripciones.";
                    clave_ciclo_escolar = clave_ciclo_es_dias_antes;
                    periodo = periodo_es_dias_antes;
                }
                else
                {
                    // Checked only when no window starts within 15 days; a window that ended 3
                    // days ago gives "Hace 3 días...".
                    if (TIEMPO_MINIMO_DESPUES.Days <= -1 && TIEMPO_MINIMO_DESPUES.Days >= -15)
                    {
                        texto_resultado = TIEMPO_MINIMO_DESPUES.Days == -1 ? "Hace un día que terminó el periodo de Autorización de Preinscripciones." :
                                          "Hace " + Math.Abs(TIEMPO_MINIMO_DESPUES.Days).ToString() + " días que terminó el periodo de Autorización de Preinscripciones.";
                        clave_ciclo_escolar = clave_ciclo_es_dias_despues;
                        periodo = periodo_es_dias_despues;
                    }
                }
            }

            if (texto_resultado == "")
            {
                texto_resultado = "No hay calendarizado un periodo de Autorización de Preinscripciones cercano a la fecha actual.";
                // With no window in reach, the key and period come from the cycle calculator, so
                // the counts still refer to a real cycle.
                obtenCicloEscolarActual(ref clave_ciclo_escolar, ref periodo);
            }

            return texto_resultado;
        }

        private void obtenCicloEscolarActual(ref string clave_ciclo_escolar, ref string periodo)
        {
            Calcular_Ciclo_Periodo.Calcular obj_calcular = new Calcular_Ciclo_Periodo.Calcular(CADENA_CONEXION);

            string clave_ciclo_escolar_s = "";
            Calcular_Ciclo_Periodo.CicloEscolar ET_CICLO_ESCOLAR = new Calcular_Ciclo_Periodo.CicloEscolar();

            // Today's date comes from the server, as in the calendar query, and ParseExact matches
            // the yyyy/MM/dd format of style 111.
            DataTable hoy = ejecutaConsulta("SELECT CONVERT(VARCHAR, GETDATE(), 111) AS hoy");

            DateTime fecha_inscripcion = DateTime.ParseExact(hoy.Rows[0]["hoy"].ToString(), "yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);

            obj_calcular.CalcularCicloEscolar(ref ET_CICLO_ESCOLAR, ref clave_ciclo_escolar_s, "S", fecha_inscripcion, false);

            // Only the returned object's Ciclo and Periodo are passed back to the caller.
            clave_ciclo_escolar = ET_CICLO_ESCOLAR.Ciclo;
            periodo = ET_CICLO_ESCOLAR.Periodo;
        }

        /// <summary>
        /// Used for SELECTs and for the UPDATE alike: Fill executes the command, and a statement
        /// that returns no rows leaves the table empty. Callers build new SqlParameter objects on
        /// every call, since one parameter can belong to only one command.
        /// </summary>
        private DataTable ejecutaConsulta(string txt_consulta, params System.Data.SqlClient.SqlParameter[] parametros)
        {
            DataTable tt = new DataTable();

            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(txt_consulta, CONEXION);
            if (parametros != null)
                cmd.Parameters.AddRange(parametros);
            System.Data.SqlClient.SqlDataAdapter dp = new System.Data.SqlClient.SqlDataAdapter(cmd);
            dp.Fill(tt);
            dp.Dispose();

            return tt;
        }

        private void FormAutorizaciones_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Releases the connection opened on the latest load tick.
            CONEXION.Close();
            // Stopping both timers keeps a tick that is already queued from querying after the
            // form closes.
            timerCargaFormulario.Stop();
            timerSiAutorizaMaterias.Stop();
        }

        //---------------------------------------------------
        //Para evitar seleccionar los textos y textbox del formulario
        private void desSelecciona_Enter(object sender, EventArgs e)
        {
            labelTitulo.Focus();
        }
        //---------------------------------------------------

        //---------------------------------------
        //   CANCELA Y SALE
        //---------------------------------------
        private void buttonNo_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonSi_Click(object sender, EventArgs e)
        {
            // The work runs on a timer tick, so the clock image is shown before the update blocks
            // the UI thread.
            actualizaMaterias();
        }

        private void actualizaMaterias()
        {
            pictureBoxReloj.Visible = true;
            timerSiAutorizaMaterias.Start();
        }

        private void label2_Click(object sender, EventArgs e)
        {
            // Wired to all three caption labels, so clicking any part of the caption toggles the
            // checkbox.
            checkBoxEnviarCorreo.Checked = !checkBoxEnviarCorreo.Checked;
        }

        private void obtenListaDeAlumnosParaMandarCorreo()
        {
            LISTA_ALUMNOS_ENVIAR_CORREO.Rows.Clear();

            // Selects students who still have state 0 rows, so it has to run before the UPDATE
            // sets those rows to 1. DISTINCT gives one row per student.
            string txt_consulta = " SELECT DISTINCT dbo.AlumnosPre_Inscripciones.clave_unica, dbo.Alumnos.email, dbo.Alumnos.email_jalvivio  " +
                                  " FROM   dbo.AlumnosPre_Inscripciones INNER JOIN         " +
                                  "        dbo.Alumnos ON dbo.AlumnosPre_Inscripciones.clave_unica = dbo.Alumnos.clave_unica  " +
                                  " WHERE (dbo.AlumnosPre_Inscripciones.clave_ciclo_escolar = @clave_ciclo_escolar) " +
                                  " AND(dbo.AlumnosPre_Inscripciones.periodo = @periodo) " +
                                  " AND(dbo.AlumnosPre_Inscripciones.id_edo_preinscripcion = 0) ";

            LISTA_ALUMNOS_ENVIAR_CORREO = ejecutaConsulta(txt_consulta,
                                                          new System.Data.SqlClient.SqlParameter("@clave_ciclo_escolar", CLAVE_CICLO_ESCOLAR ?? ""),
                                                          new System.Data.SqlClient.SqlParameter("@periodo", PERIODO ?? ""));
        }

        private void enviarCorreoSiHayAlumnosEnLaLista()
        {
            // An empty list, whether the checkbox was cleared or no one was pending, sends
            // nothing.
            if (LISTA_ALUMNOS_ENVIAR_CORREO.Rows.Count > 0)
            {
                System.Collections.ArrayList archivos_adjuntos = new System.Collections.ArrayList();
                System.Collections.ArrayList imagenes_cuerpo_correo = new System.Collections.ArrayList();

                // The sender is built from the first Facultad row.
                DataTable DATOS_DEPENDENCIA = ejecutaConsulta("SELECT id_dependencia, nombre FROM dbo.Facultad");
                DataTable INSTRUCCIONES_CORREO_AVISO = ejecutaConsulta("SELECT instrucciones " +
                                                                       " FROM dbo.CalendarioProcesos " +
                                                                       " WHERE(clave_ciclo_escolar = @clave_ciclo_escolar) " +
                                                                       " AND(periodo = @periodo) " +
                                                                       " AND(id_proceso = '02') " +
                                                                       " AND(id_tipo_proceso = 7)",
                                                                       new System.Data.SqlClient.SqlParameter("@clave_ciclo_escolar", CLAVE_CICLO_ESCOLAR ?? ""),
                                                                       new System.Data.SqlClient.SqlParameter("@periodo", PERIODO ?? ""));
                string instrucciones_proceso = "";
                // With no calendar row for this key and period, the body is empty; line breaks in
                // the stored instructions become HTML breaks.
                if (INSTRUCCIONES_CORREO_AVISO.Rows.Count > 0)
                    instrucciones_proceso = INSTRUCCIONES_CORREO_AVISO.Rows[0]["instrucciones"].ToString().Trim().Replace("\r\n", "<br/>");

                EnviarCorreo.Enviar OBJ_ENVIAR_CORREO = new EnviarCorreo.Enviar(DATOS_DEPENDENCIA.Rows[0]["id_dependencia"].ToString(), DATOS_DEPENDENCIA.Rows[0]["nombre"].ToString());
                for (int i = 0; i < LISTA_ALUMNOS_ENVIAR_CORREO.Rows.Count; i++)
                {
                    string EMAIL_ALUMNO_ESCOLAR = LISTA_ALUMNOS_ENVIAR_CORREO.Rows[i]["email_jalvivio"].ToString().Trim();
                    string EMAIL_ALUMNO_PERSONAL = LISTA_ALUMNOS_ENVIAR_CORREO.Rows[i]["email"].ToString().Trim();

                    // Students with both addresses blank are skipped; otherwise one message goes
                    // to the school address and then the personal one.
                    if (EMAIL_ALUMNO_ESCOLAR != "" || EMAIL_ALUMNO_PERSONAL != "")
                    {
                        System.Collections.ArrayList EMAIL_DESTINATARIOS = new System.Collections.ArrayList();

                        if (EMAIL_ALUMNO_ESCOLAR != "")
                            EMAIL_DESTINATARIOS.Add(EMAIL_ALUMNO_ESCOLAR);

                        if (EMAIL_ALUMNO_PERSONAL != "")
                            EMAIL_DESTINATARIOS.Add(EMAIL_ALUMNO_PERSONAL);

                        OBJ_ENVIAR_CORREO.Enviar_Correo_v2(EMAIL_DESTINATARIOS, "AUTORIZACIÓN DE PREINSCRIPCIÓN", instrucciones_proceso, archivos_adjuntos, imagenes_cuerpo_correo, false, "", false);
                    }
                }
            }
        }

        private void timerSiAutorizaMaterias_Tick(object sender, EventArgs e)
        {
            // Stopped at once so the approval runs only once per click.
            timerSiAutorizaMaterias.Stop();

            // Cleared even when the checkbox is off, so recipients from an earlier approval are
            // never mailed again.
            LISTA_ALUMNOS_ENVIAR_CORREO.Rows.Clear();
            if (checkBoxEnviarCorreo.Checked)
                obtenListaDeAlumnosParaMandarCorreo();

            string txt_consulta = " UPDATE dbo.AlumnosPre_Inscripciones  " +
                                  " SET id_edo_preinscripcion = 1, fechaAutorizacion = GETDATE(), autorizo = @autorizo  " +
                                  " WHERE (clave_ciclo_escolar = @clave_ciclo_escolar) " +
                                  " AND (periodo = @periodo) AND (id_edo_preinscripcion = 0); ";
            try
            {
                ejecutaConsulta(txt_consulta,
                                new System.Data.SqlClient.SqlParameter("@autorizo", NOMBRE_USUARIO + " - Proceso automático del Sistema"),
                                new System.Data.SqlClient.SqlParameter("@clave_ciclo_escolar", CLAVE_CICLO_ESCOLAR ?? ""),
                                new System.Data.SqlClient.SqlParameter("@periodo", PERIODO ?? ""));
                // Runs after the update succeeds; an exception from either the update or the mail
                // lands in the catch.
                enviarCorreoSiHayAlumnosEnLaLista();

                // The count comes from the text box, which still holds the figures from before the
                // update, because the reload only starts below.
                MessageBox.Show("El proceso se ha completado exitosamente" +
                                "\r\nSe han autorizado " + textBoxInformacion.Text.Replace("\r\n", "~").Split(new char[] { '~' })[3].TrimEnd(new char[] { '.' }) + " correctamente.",
                                "MATERIAS AUTORIZADAS",
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ha ocurrido un error." +
                                "\r\nEl proceso no se ha pododo completar por el siguiente problema:" +
                                "\r\n" + ex.ToString(),
                                "ERROR",
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Runs on both success and failure: the reload hides the clock and shows the new
            // pending counts.
            timerCargaFormulario.Start();
        }

    }
}
