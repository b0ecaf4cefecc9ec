namespace AutorizacionPreInscripcionesEnBloque
{
    partial class FormAutorizaciones
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelTitulo = new System.Windows.Forms.Label();
            this.textBoxPeriodoEscolar = new System.Windows.Forms.TextBox();
            this.textBoxFechasPreInscripcion = new System.Windows.Forms.TextBox();
            this.textBoxInformacion = new System.Windows.Forms.TextBox();
            this.buttonSi = new System.Windows.Forms.Button();
            this.buttonNo = new System.Windows.Forms.Button();
            this.pictureBoxReloj = new System.Windows.Forms.PictureBox();
            this.timerCargaFormulario = new System.Windows.Forms.Timer(this.components);
            this.timerSiAutorizaMaterias = new System.Windows.Forms.Timer(this.components);
            this.checkBoxEnviarCorreo = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxReloj)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTitulo
            // 
            this.labelTitulo.AutoSize = true;
            this.labelTitulo.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitulo.Location = new System.Drawing.Point(29, 23);
            this.labelTitulo.Name = "labelTitulo";
            this.labelTitulo.Size = new System.Drawing.Size(626, 29);
            this.labelTitulo.TabIndex = 20;
            this.labelTitulo.Text = "AUTORIZACIÓN DE PREINSCRIPCIONES EN BLOQUE";
            // 
            // textBoxPeriodoEscolar
            // 
            this.textBoxPeriodoEscolar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(221)))), ((int)(((byte)(231)))));
            this.textBoxPeriodoEscolar.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxPeriodoEscolar.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.textBoxPeriodoEscolar.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
            this.textBoxPeriodoEscolar.ForeColor = System.Drawing.Color.Black;
            this.textBoxPeriodoEscolar.Location = new System.Drawing.Point(12, 61);
            this.textBoxPeriodoEscolar.Name = "textBoxPeriodoEscolar";
            this.textBoxPeriodoEscolar.Size = new System.Drawing.Size(660, 28);
            this.textBoxPeriodoEscolar.TabIndex = 21;
            this.textBoxPeriodoEscolar.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBoxPeriodoEscolar.Enter += new System.EventHandler(this.desSelecciona_Enter);
            // 
            // textBoxFechasPreInscripcion
            // 
            this.textBoxFechasPreInscripcion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(221)))), ((int)(((byte)(231)))));
            this.textBoxFechasPreInscripcion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxFechasPreInscripcion.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.textBoxFechasPreInscripcion.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxFechasPreInscripcion.ForeColor = System.Drawing.Color.Black;
            this.textBoxFechasPreInscripcion.Location = new System.Drawing.Point(12, 108);
            this.textBoxFechasPreInscripcion.Name = "textBoxFechasPreInscripcion";
            this.textBoxFechasPreInscripcion.Size = new System.Drawing.Size(660, 19);
            this.textBoxFechasPreInscripcion.TabIndex = 22;
            this.textBoxFechasPreInscripcion.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBoxFechasPreInscripcion.Enter += new System.EventHandler(this.desSelecciona_Enter);
            // 
            // textBoxInformacion
            // 
            this.textBoxInformacion.BackColor = System.Drawing.Color.LightSteelBlue;
            this.textBoxInformacion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxInformacion.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.textBoxInformacion.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxInformacion.ForeColor = System.Drawing.Color.Black;
            this.textBoxInformacion.Location = new System.Drawing.Point(102, 150);
            this.textBoxInformacion.Multiline = true;
            this.textBoxInformacion.Name = "textBoxInformacion";
            this.textBoxInformacion.Size = new System.Drawing.Size(480, 187);
            this.textBoxInformacion.TabIndex = 24;
            this.textBoxInformacion.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBoxInformacion.Enter += new System.EventHandler(this.desSelecciona_Enter);
            // 
            // buttonSi
            // 
            this.buttonSi.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonSi.ForeColor = System.Drawing.Color.Green;
            this.buttonSi.Location = new System.Drawing.Point(372, 292);
            this.buttonSi.Name = "buttonSi";
            this.buttonSi.Size = new System.Drawing.Size(75, 36);
            this.buttonSi.TabIndex = 28;
            this.buttonSi.Text = "Si";
            this.buttonSi.UseVisualStyleBackColor = true;
            this.buttonSi.Click += new System.EventHandler(this.buttonSi_Click);
            this.buttonSi.Enter += new System.EventHandler(this.desSelecciona_Enter);
            // 
            // buttonNo
            // 
            this.buttonNo.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonNo.ForeColor = System.Drawing.Color.Red;
            this.buttonNo.Location = new System.Drawing.Point(237, 292);
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.Size = new System.Drawing.Size(75, 36);
            this.buttonNo.TabIndex = 27;
            this.buttonNo.Text = "No";
            this.buttonNo.UseVisualStyleBackColor = true;
            this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
            this.buttonNo.Enter += new System.EventHandler(this.desSelecciona_Enter);
            // 
            // pictureBoxReloj
            // 
            this.pictureBoxReloj.Image = global::AutorizacionPreInscripcionesEnBloque.Properties.Resources.RELOJ;
            this.pictureBoxReloj.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxReloj.Name = "pictureBoxReloj";
            this.pictureBoxReloj.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxReloj.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxReloj.TabIndex = 29;
            this.pictureBoxReloj.TabStop = false;
            this.pictureBoxReloj.Visible = false;
            // 
            // timerCargaFormulario
            // 
            this.timerCargaFormulario.Interval = 70;
            this.timerCargaFormulario.Tick += new System.EventHandler(this.timerCargaFormulario_Tick);
            // 
            // timerSiAutorizaMaterias
            // 
            this.timerSiAutorizaMaterias.Interval = 70;
            this.timerSiAutorizaMaterias.Tick += new System.EventHandler(this.timerSiAutorizaMaterias_Tick);
            // 
            // checkBoxEnviarCorreo
            // 
            this.checkBoxEnviarCorreo.AutoSize = true;
            this.checkBoxEnviarCorreo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(222)))), ((int)(((byte)(222)))));
            this.checkBoxEnviarCorreo.Checked = true;
            this.checkBoxEnviarCorreo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxEnviarCorreo.Location = new System.Drawing.Point(465, 296);
            this.checkBoxEnviarCorreo.Name = "checkBoxEnviarCorreo";
            this.checkBoxEnviarCorreo.Size = new System.Drawing.Size(32, 24);
            this.checkBoxEnviarCorreo.TabIndex = 30;
            this.checkBoxEnviarCorreo.Text = " ";
            this.toolTip1.SetToolTip(this.checkBoxEnviarCorreo, "Se enviarán las instrucciones escritas en el proceso PREINSCRIPCIÓN - AUTORIZACIÓ" +
        "N DE PREINSCRPCIÓN");
            this.checkBoxEnviarCorreo.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(222)))), ((int)(((byte)(222)))));
            this.label1.Font = new System.Drawing.Font("Arial", 9.5F);
            this.label1.Location = new System.Drawing.Point(481, 314);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 16);
            this.label1.TabIndex = 31;
            this.label1.Text = "a los alumnos";
            this.toolTip1.SetToolTip(this.label1, "Se enviarán las instrucciones escritas en el proceso PREINSCRIPCIÓN - AUTORIZACIÓ" +
        "N DE PREINSCRPCIÓN");
            this.label1.Click += new System.EventHandler(this.label2_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(222)))), ((int)(((byte)(222)))));
            this.label2.Font = new System.Drawing.Font("Arial", 9.5F);
            this.label2.Location = new System.Drawing.Point(480, 288);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(97, 16);
            this.label2.TabIndex = 32;
            this.label2.Text = "Además, enviar";
            this.toolTip1.SetToolTip(this.label2, "Se enviarán las instrucciones escritas en el proceso PREINSCRIPCIÓN - AUTORIZACIÓ" +
        "N DE PREINSCRPCIÓN");
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(222)))), ((int)(((byte)(222)))));
            this.label3.Font = new System.Drawing.Font("Arial", 9.5F);
            this.label3.Location = new System.Drawing.Point(480, 302);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(95, 16);
            this.label3.TabIndex = 33;
            this.label3.Text = "correo de aviso";
            this.toolTip1.SetToolTip(this.label3, "Se enviarán las instrucciones escritas en el proceso PREINSCRIPCIÓN - AUTORIZACIÓ" +
        "N DE PREINSCRPCIÓN");
            this.label3.Click += new System.EventHandler(this.label2_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(222)))), ((int)(((byte)(222)))));
            this.pictureBox1.Location = new System.Drawing.Point(353, 287);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(225, 46);
            this.pictureBox1.TabIndex = 34;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(222)))), ((int)(((byte)(222)))));
            this.pictureBox2.Location = new System.Drawing.Point(107, 287);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(225, 46);
            this.pictureBox2.TabIndex = 35;
            this.pictureBox2.TabStop = false;
            // 
            // FormAutorizaciones
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(221)))), ((int)(((byte)(231)))));
            this.ClientSize = new System.Drawing.Size(684, 371);
            this.Controls.Add(this.pictureBoxReloj);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBoxEnviarCorreo);
            this.Controls.Add(this.buttonSi);
            this.Controls.Add(this.buttonNo);
            this.Controls.Add(this.textBoxFechasPreInscripcion);
            this.Controls.Add(this.textBoxPeriodoEscolar);
            this.Controls.Add(this.labelTitulo);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.textBoxInformacion);
            this.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.Name = "FormAutorizaciones";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAutorizaciones_FormClosing);
            this.Load += new System.EventHandler(this.FormAutorizaciones_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxReloj)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.Windows.Forms.Label labelTitulo;
        private System.Windows.Forms.TextBox textBoxPeriodoEscolar;
        private System.Windows.Forms.TextBox textBoxFechasPreInscripcion;
        private System.Windows.Forms.TextBox textBoxInformacion;
        private System.Windows.Forms.Button buttonSi;
        private System.Windows.Forms.Button buttonNo;
        private System.Windows.Forms.PictureBox pictureBoxReloj;
        private System.Windows.Forms.Timer timerCargaFormulario;
        private System.Windows.Forms.Timer timerSiAutorizaMaterias;
        private System.Windows.Forms.CheckBox checkBoxEnviarCorreo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
