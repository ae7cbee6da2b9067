/*
 * Main window that shows the running assembly's version and offers three actions. One gives the
 * updater component a company code, a reports folder and a configured connection string, then asks
 * it to search for updates. Another opens a modal restore dialog. Both restart the application
 * after a success message when they report success. The third action opens the download dialog,
 * and two helpers test whether a directory can be written, one by creating a file and one by
 * reading its access rules.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Windows.Forms;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Diagnostics;
using ActualizadorSistema.Formularios;
using DevExpress.XtraEditors;

namespace PruebaActualizacion
{
    public partial class Form1 : DevExpress.XtraEditors.XtraForm
    {
        public Form1()
        {
            InitializeComponent();
            // The version comes from the entry assembly, so the label shows the executable's
            // version.
            Lbl_Version.Text = $"Versión: {System.Reflection.Assembly.GetEntryAssembly().GetName().Version}";
        }

        /// <summary>
        /// Creates a randomly named file with a one-byte buffer and DeleteOnClose, so the OS
        /// removes it as soon as the handle closes. Success means writable. Any exception returns
        /// false, or is rethrown when throwIfFails is true.
        /// </summary>
        public bool IsDirectoryWritable(string dirPath, bool throwIfFails = false)
        {
            try
            {
                using (var fs = File.Create(Path.Combine(dirPath, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
                {
                    // Signaling a delete on close handle to the OS.

                }
                return true;
            }
            catch
            {
                if (throwIfFails)
                    throw;
                else
                    return false;
            }
        }

        /// <summary>
        /// Reads explicit and inherited rules as SIDs and returns true at the first Allow rule that
        /// names a group of the current user and whose rights hold every requested bit. For
        /// example, asking for Read against a rule granting Modify passes, since Modify includes
        /// the Read bits. A null or empty path, or any exception, gives false.
        /// </summary>
        public static bool DirectoryHasPermission(string directorio, FileSystemRights tipoAcceso)
        {
            if (string.IsNullOrEmpty(directorio)) return false;

            try
            {
                var rules = Directory.GetAccessControl(directorio).GetAccessRules(true, true, typeof(SecurityIdentifier));
                var usuario = WindowsIdentity.GetCurrent();

                foreach (FileSystemAccessRule regla in rules)
                {
                    if (usuario.Groups.Contains(regla.IdentityReference))
                    {
                        if ((tipoAcceso & regla.FileSystemRights) == tipoAcceso)
                        {
                            if (regla.AccessControlType == AccessControlType.Allow)
                                return true;
                        }
                    }
                }
            }
            catch { }
            return false;
        }

        private void ElevatedExecute()
        {
            string localFile = @"C:\Program Files (x86)\Bvsoft MCS\Test.txt";

            try
            {
                var startInfo = new ProcessStartInfo
                {
                    UseShellExecute = true,
                    Verb = "runas"
                };

                File.Move(localFile, localFile + ".bak");
                File.Copy(localFile + ".bak", localFile + ".cp");
            }
            catch (Win32Exception w)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(w.Message);
            }
            finally
            {
                File.Delete(localFile);
            }
        }

        private void Btn_BuscarActualizacion_Click(object sender, EventArgs e)
        {
            actualizador1.CodigoEmpresa = "P-01";
            actualizador1.RutaReportes = @"C:\torvevan\MCS C#\ReportesTest";
            actualizador1.CadenaConexion = ConfigurationManager.ConnectionStrings["Torvevan"].ConnectionString;

            // A true result means an update was applied, so the message is shown and the
            // application restarts to load it. A false result changes nothing on screen.
            if (actualizador1.BuscarActualizaciones())
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("El sistema se ha actualizado correctamente,\nse procederá a reiniciar el sistema para aplicar los cambios...",
                    "SISTEMA ACTUALIZADO",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                Application.Restart();
            }
        }

        private void Btn_Restaurar_Click(object sender, EventArgs e)
        {
            // The dialog gets the same reports folder and connection string as the update search.
            // After it closes, Restaurado decides between restarting and only disposing it.
            ActualizadorSistema.Formularios.RestaurarActualizacion restaurador = new RestaurarActualizacion(@"C:\torvevan\MCS C#\ReportesTest", ConfigurationManager.ConnectionStrings["Torvevan"].ConnectionString);
            restaurador.ShowDialog();

            if (restaurador.Restaurado == true)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("El sistema se ha restaurado correctamente,\nse procederá a reiniciar el sistema para aplicar los cambios...",
                    "SISTEMA RESTAURADO",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                Application.Restart();
            }
            else
            {
                restaurador.Dispose();
                return;
            }

            restaurador.Dispose();
        }

        private void Btn_AbrirFormulario_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks until the download dialog closes, so it is disposed only
            // afterwards.
            Form3 form = new Form3();
            form.ShowDialog();
            form.Dispose();
        }
    }
}
