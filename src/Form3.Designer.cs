namespace PruebaActualizacion
{
    partial class Form3 : DevExpress.XtraEditors.XtraForm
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
            this.Btn_Descargar = new DevExpress.XtraEditors.SimpleButton();
            this.Btn_Cancelar = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.progressBarControl1 = new DevExpress.XtraEditors.ProgressBarControl();
            this.Btn_Pausar = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // Btn_Descargar
            // 
            this.Btn_Descargar.Location = new System.Drawing.Point(61, 90);
            this.Btn_Descargar.Name = "Btn_Descargar";
            this.Btn_Descargar.Size = new System.Drawing.Size(75, 23);
            this.Btn_Descargar.TabIndex = 0;
            this.Btn_Descargar.Text = "&Descargar ";
            this.Btn_Descargar.Click += new System.EventHandler(this.Btn_Descargar_Click);
            // 
            // Btn_Cancelar
            // 
            this.Btn_Cancelar.Location = new System.Drawing.Point(266, 90);
            this.Btn_Cancelar.Name = "Btn_Cancelar";
            this.Btn_Cancelar.Size = new System.Drawing.Size(75, 23);
            this.Btn_Cancelar.TabIndex = 0;
            this.Btn_Cancelar.Text = "&Cancelar";
            this.Btn_Cancelar.Click += new System.EventHandler(this.Btn_Cancelar_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(41, 25);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(63, 13);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "labelControl1";
            // 
            // progressBarControl1
            // 
            this.progressBarControl1.Location = new System.Drawing.Point(41, 55);
            this.progressBarControl1.Name = "progressBarControl1";
            this.progressBarControl1.Size = new System.Drawing.Size(330, 18);
            this.progressBarControl1.TabIndex = 2;
            // 
            // Btn_Pausar
            // 
            this.Btn_Pausar.Location = new System.Drawing.Point(165, 90);
            this.Btn_Pausar.Name = "Btn_Pausar";
            this.Btn_Pausar.Size = new System.Drawing.Size(75, 23);
            this.Btn_Pausar.TabIndex = 0;
            this.Btn_Pausar.Text = "&Pausar";
            this.Btn_Pausar.Click += new System.EventHandler(this.Btn_Pausar_Click);
            // 
            // Form3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(395, 146);
            this.Controls.Add(this.progressBarControl1);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.Btn_Cancelar);
            this.Controls.Add(this.Btn_Pausar);
            this.Controls.Add(this.Btn_Descargar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form3";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form3";
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton Btn_Descargar;
        private DevExpress.XtraEditors.SimpleButton Btn_Cancelar;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControl1;
        private DevExpress.XtraEditors.SimpleButton Btn_Pausar;
    }
}
