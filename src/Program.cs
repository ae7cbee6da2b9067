/*
 * Starts the application: enables visual styles, sets the main thread's culture and UI culture to
 * es-DO, switches DevExpress scrolling to fluent mode and message boxes to unskinned padding, then
 * runs Form1. The culture affects the month names and separators produced by Prueba's formatting.
 */
using System;
using System.Windows.Forms;
using ActualizadorSistema.Formularios;
using DevExpress.XtraEditors;

namespace PruebaActualizacion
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

            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("es-DO");
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("es-DO");
            WindowsFormsSettings.ScrollUIMode = ScrollUIMode.Fluent;

            XtraMessageBox.UseSkinPaddings = false;

            Application.Run(new Form1());
        }
    }
}
