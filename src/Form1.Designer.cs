namespace PruebaActualizacion
{
    partial class Form1 : DevExpress.XtraEditors.XtraForm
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

        ActualizadorSistema.Actualizador actualizador1;
        DevExpress.XtraEditors.LabelControl Lbl_Version;
        DevExpress.XtraEditors.SimpleButton Btn_BuscarActualizacion;
        DevExpress.XtraEditors.SimpleButton Btn_AbrirFormulario;
        DevExpress.XtraEditors.SimpleButton Btn_Restaurar;
        private void InitializeComponent()
        {
            this.actualizador1 = new ActualizadorSistema.Actualizador();
            this.Lbl_Version = new DevExpress.XtraEditors.LabelControl();
            this.Btn_BuscarActualizacion = new DevExpress.XtraEditors.SimpleButton();
            this.Btn_AbrirFormulario = new DevExpress.XtraEditors.SimpleButton();
            this.Btn_Restaurar = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // actualizador1
            // 
            this.actualizador1.UpdateURL = "https://updates.example/Test2/main/UpdateInfo.dat?raw=true";
            // 
            // Lbl_Version
            // 
            this.Lbl_Version.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.Lbl_Version.Appearance.Options.UseFont = true;
            this.Lbl_Version.Location = new System.Drawing.Point(88, 45);
            this.Lbl_Version.Name = "Lbl_Version";
            this.Lbl_Version.Size = new System.Drawing.Size(98, 16);
            this.Lbl_Version.TabIndex = 4;
            this.Lbl_Version.Text = "Versión: x.x.x.x";
            // 
            // Btn_BuscarActualizacion
            // 
            this.Btn_BuscarActualizacion.Location = new System.Drawing.Point(73, 97);
            this.Btn_BuscarActualizacion.Name = "Btn_BuscarActualizacion";
            this.Btn_BuscarActualizacion.Size = new System.Drawing.Size(130, 23);
            this.Btn_BuscarActualizacion.TabIndex = 5;
            this.Btn_BuscarActualizacion.Text = "Buscar Actualización";
            this.Btn_BuscarActualizacion.Click += new System.EventHandler(this.Btn_BuscarActualizacion_Click);
            // 
            // Btn_AbrirFormulario
            // 
            this.Btn_AbrirFormulario.Location = new System.Drawing.Point(73, 154);
            this.Btn_AbrirFormulario.Name = "Btn_AbrirFormulario";
            this.Btn_AbrirFormulario.Size = new System.Drawing.Size(130, 23);
            this.Btn_AbrirFormulario.TabIndex = 5;
            this.Btn_AbrirFormulario.Text = "Abrir Formulario";
            this.Btn_AbrirFormulario.Click += new System.EventHandler(this.Btn_AbrirFormulario_Click);
            // 
            // Btn_Restaurar
            // 
            this.Btn_Restaurar.Location = new System.Drawing.Point(73, 209);
            this.Btn_Restaurar.Name = "Btn_Restaurar";
            this.Btn_Restaurar.Size = new System.Drawing.Size(130, 23);
            this.Btn_Restaurar.TabIndex = 5;
            this.Btn_Restaurar.Text = "Restaurar Actualización";
            this.Btn_Restaurar.Click += new System.EventHandler(this.Btn_Restaurar_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.Btn_Restaurar);
            this.Controls.Add(this.Btn_AbrirFormulario);
            this.Controls.Add(this.Btn_BuscarActualizacion);
            this.Controls.Add(this.Lbl_Version);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form1";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
