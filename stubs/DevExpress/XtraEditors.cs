// Stand-in for DevExpress XtraEditors, which no registry serves: the controls that this
// program's forms use, on plain Windows Forms, with only the members that they call.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
    }

    public static class XtraMessageBox
    {
        /// <summary>
        /// Stored but never read in this stub, unlike DevExpress, where it sets the padding of its
        /// skinned message boxes; both Show overloads here open a plain Windows Forms MessageBox.
        /// </summary>
        public static bool UseSkinPaddings { get; set; }

        public static DialogResult Show(string texto)
        {
            return MessageBox.Show(texto);
        }

        public static DialogResult Show(string texto, string titulo, MessageBoxButtons botones, MessageBoxIcon icono)
        {
            return MessageBox.Show(texto, titulo, botones, icono);
        }
    }

    public enum ScrollUIMode
    {
        Fluent
    }

    public static class WindowsFormsSettings
    {
        /// <summary>
        /// Only stored in this stub, unlike DevExpress, where it changes how its editors draw their
        /// scroll bars.
        /// </summary>
        public static ScrollUIMode ScrollUIMode { get; set; }
    }

    /// <summary>
    /// Font of a control, applied to it while Options.UseFont is set.
    /// </summary>
    public class AppearanceObject
    {
        private readonly Control control;
        private Font font;

        public AppearanceObject(Control control)
        {
            this.control = control;
            this.Options = new AppearanceOptions(this);
        }

        public AppearanceOptions Options { get; }

        public Font Font
        {
            get { return this.font; }
            set { this.font = value; this.Aplicar(); }
        }

        internal void Aplicar()
        {
            if (this.Options.UseFont && this.font != null)
                this.control.Font = this.font;
        }
    }

    public class AppearanceOptions
    {
        private readonly AppearanceObject apariencia;
        private bool useFont;

        public AppearanceOptions(AppearanceObject apariencia)
        {
            this.apariencia = apariencia;
        }

        public bool UseFont
        {
            get { return this.useFont; }
            set { this.useFont = value; this.apariencia.Aplicar(); }
        }
    }

    /// <summary>
    /// A label that sizes itself to its text.
    /// </summary>
    public class LabelControl : Label
    {
        public LabelControl()
        {
            this.AutoSize = true;
            this.Appearance = new AppearanceObject(this);
        }

        public AppearanceObject Appearance { get; }
    }

    public class SimpleButton : Button
    {
    }

    public class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl()
        {
            this.Properties = new RepositoryItemProgressBar(this);
        }

        public RepositoryItemProgressBar Properties { get; }

        public object EditValue
        {
            get { return this.Value; }
            set { this.Value = Convert.ToInt32(value); }
        }
    }

    public class RepositoryItemProgressBar : ISupportInitialize
    {
        private readonly ProgressBar barra;

        public RepositoryItemProgressBar(ProgressBar barra)
        {
            this.barra = barra;
        }

        public int Maximum
        {
            get { return this.barra.Maximum; }
            set { this.barra.Maximum = value; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
