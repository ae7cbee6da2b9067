using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PruebaActualizacion
{
    /// <summary>
    /// Formulario 2
    /// </summary>
    public class XtraForm2 : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Single bold label whose only job is to show the fixed "ACTUALIZADO" text, confirming the
        /// updated build is the one running.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl labelControl1;
        /// <summary>
        /// Componentes.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Formulario 2
        /// </summary>
        public XtraForm2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Limpiar recursos.
        /// </summary>
        /// <param name="disposing">true si deberían desecharse los recursos administrados.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here, and only on explicit disposal; the
            // finalizer path must not touch managed objects.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Always called last so the base form releases its handle and child controls.
            base.Dispose(disposing);
        }

        #region Código generado por el diseñador de Windows Forms

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido del método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            SuspendLayout();
            // 
            // labelControl1
            // 
            labelControl1.Appearance.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            labelControl1.Appearance.Options.UseFont = true;
            labelControl1.Location = new System.Drawing.Point(67, 64);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new Size(120, 19);
            labelControl1.TabIndex = 0;
            labelControl1.Text = "ACTUALIZADO";
            // 
            // XtraForm2
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(258, 174);
            Controls.Add(labelControl1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "XtraForm2";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Formulario 2";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
