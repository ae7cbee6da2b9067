/*
 * Undoes the last update: files the update moved aside under Respaldo\Sistema and
 * Respaldo\Reportes go back to the program folder and the reports path, then the .sql undo scripts
 * kept in Respaldo\Restaurar run against the database, and Respaldo is deleted. The button stays
 * disabled when Respaldo is absent, and Restaurado reports to the caller that the whole sequence
 * finished.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ActualizadorSistema.Formularios
{
    /// <summary>
    /// Restaurar actualización: puts back what the last update kept in Respaldo.
    /// </summary>
    public class RestaurarActualizacion : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton Btn_Restaurar;
        private DevExpress.XtraEditors.SimpleButton Btn_Cancelar;
        /// <summary>
        /// Componentes.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Must be the same path the update used as RutaReportes, since the Reportes backups hold
        /// paths relative to it.
        /// </summary>
        private string rutaReportes;
        private string cadenaConexion;

        /// <summary>
        /// True once the previous version is back; Form1 then restarts the program.
        /// </summary>
        public bool Restaurado { get; private set; }

        /// <summary>
        /// Restaurar actualización
        /// </summary>
        public RestaurarActualizacion(string rutaReportes, string cadenaConexion)
        {
            InitializeComponent();
            this.rutaReportes = rutaReportes;
            this.cadenaConexion = cadenaConexion;

            // Respaldo is created only when an update moved a file aside or saved an undo script,
            // and a restore deletes it.
            if (!Directory.Exists(Actualizador.CarpetaRespaldo))
            {
                labelControl1.Text = "No hay actualización para restaurar.";
                Btn_Restaurar.Enabled = false;
            }
        }

        /// <summary>
        /// Limpiar recursos.
        /// </summary>
        /// <param name="disposing">true si deberían desecharse los recursos administrados.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Btn_Restaurar_Click(object sender, EventArgs e)
        {
            // Files go back before the undo scripts run; if a move or a script throws, the
            // deletion below is skipped and Restaurado stays false.
            Reponer(Path.Combine(Actualizador.CarpetaRespaldo, "Sistema"), Actualizador.CarpetaSistema);
            Reponer(Path.Combine(Actualizador.CarpetaRespaldo, "Reportes"), this.rutaReportes);

            // The undo scripts run in name order, as the update ran its scripts.
            string carpetaScripts = Path.Combine(Actualizador.CarpetaRespaldo, "Restaurar");
            if (Directory.Exists(carpetaScripts))
            {
                Actualizador.EjecutarScripts(this.cadenaConexion,
                    Directory.GetFiles(carpetaScripts, "*.sql").OrderBy(a => a, StringComparer.Ordinal).Select(File.ReadAllText));
            }

            // Removing Respaldo means the next time the dialog opens it shows that there is
            // nothing to restore.
            Directory.Delete(Actualizador.CarpetaRespaldo, true);
            this.Restaurado = true;
            this.Close();
        }

        private void Btn_Cancelar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Moves each file under origen to the same path under destino, in place of the file
        /// there.
        /// </summary>
        private static void Reponer(string origen, string destino)
        {
            if (!Directory.Exists(origen))
                return;

            foreach (string archivo in Directory.GetFiles(origen, "*", SearchOption.AllDirectories))
            {
                // Strips origen and its separator to get the relative path, e.g. origen
                // C:\App\Respaldo\Sistema and archivo C:\App\Respaldo\Sistema\bin\a.dll give
                // bin\a.dll under destino.
                string ruta = Path.Combine(destino, archivo.Substring(origen.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(ruta));
                // File.Move fails when the target exists, so the current file is deleted first;
                // File.Delete does nothing when no file is there.
                File.Delete(ruta);
                File.Move(archivo, ruta);
            }
        }

        #region Código generado por el diseñador de Windows Forms

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido del método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            Btn_Restaurar = new DevExpress.XtraEditors.SimpleButton();
            Btn_Cancelar = new DevExpress.XtraEditors.SimpleButton();
            SuspendLayout();
            // 
            // labelControl1
            // 
            labelControl1.Location = new Point(24, 40);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new Size(250, 16);
            labelControl1.TabIndex = 0;
            labelControl1.Text = "¿Restaurar la versión anterior del sistema?";
            // 
            // Btn_Restaurar
            // 
            Btn_Restaurar.Location = new Point(48, 100);
            Btn_Restaurar.Name = "Btn_Restaurar";
            Btn_Restaurar.Size = new Size(90, 23);
            Btn_Restaurar.TabIndex = 1;
            Btn_Restaurar.Text = "&Restaurar";
            Btn_Restaurar.Click += new EventHandler(Btn_Restaurar_Click);
            // 
            // Btn_Cancelar
            // 
            Btn_Cancelar.Location = new Point(178, 100);
            Btn_Cancelar.Name = "Btn_Cancelar";
            Btn_Cancelar.Size = new Size(90, 23);
            Btn_Cancelar.TabIndex = 2;
            Btn_Cancelar.Text = "&Cancelar";
            Btn_Cancelar.Click += new EventHandler(Btn_Cancelar_Click);
            // 
            // RestaurarActualizacion
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(320, 150);
            Controls.Add(Btn_Cancelar);
            Controls.Add(Btn_Restaurar);
            Controls.Add(labelControl1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "RestaurarActualizacion";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Restaurar Actualización";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
