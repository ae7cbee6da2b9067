using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;

namespace ActualizadorSistema
{
    /// <summary>
    /// Looks up CodigoEmpresa in the update info at UpdateURL and, when it names a version above
    /// the program's own, installs that version's package, keeping the previous files in
    /// Respaldo for RestaurarActualizacion.
    /// </summary>
    public class Actualizador : Component
    {
        public string UpdateURL { get; set; }
        public string CodigoEmpresa { get; set; }
        public string RutaReportes { get; set; }
        public string CadenaConexion { get; set; }

        /// <summary>
        /// The program's folder; the update installs here and keeps Respaldo here.
        /// </summary>
        internal static string CarpetaSistema
        {
            get
            {
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        internal static string CarpetaRespaldo
        {
            get
            {
                return Path.Combine(CarpetaSistema, "Respaldo");
            }
        }

        /// <summary>
        /// Returns true once a newer version is installed; false when the update info has no line
        /// for CodigoEmpresa or its version is not above the running one. Errors are not caught.
        /// </summary>
        public bool BuscarActualizaciones()
        {
            byte[] paquete;

            using (var cliente = new WebClient())
            {
                // One line per company: CodigoEmpresa|Version|URL of the package.
                string[] linea = cliente.DownloadString(this.UpdateURL)
                    .Split('\n')
                    .Select(l => l.Trim().Split('|'))
                    .FirstOrDefault(campos => campos.Length == 3 && campos[0] == this.CodigoEmpresa);

                if (linea == null || new Version(linea[1]) <= typeof(Actualizador).Assembly.GetName().Version)
                    return false;

                paquete = cliente.DownloadData(linea[2]);
            }

            if (Directory.Exists(CarpetaRespaldo))
                Directory.Delete(CarpetaRespaldo, true);

            var scripts = new SortedDictionary<string, string>(StringComparer.Ordinal);

            using (var zip = new ZipArchive(new MemoryStream(paquete)))
            {
                foreach (ZipArchiveEntry entrada in zip.Entries)
                {
                    // Entries with no name are folders.
                    if (entrada.Name == "")
                        continue;

                    string carpeta = entrada.FullName.Split('/')[0];
                    bool esScript = entrada.Name.EndsWith(".sql", StringComparison.OrdinalIgnoreCase);

                    if (esScript && carpeta == "Scripts")
                    {
                        using (var lector = new StreamReader(entrada.Open()))
                        {
                            scripts.Add(entrada.FullName, lector.ReadToEnd());
                        }
                    }
                    else if (esScript && carpeta == "Restaurar")
                    {
                        Directory.CreateDirectory(Path.Combine(CarpetaRespaldo, carpeta));
                        entrada.ExtractToFile(Path.Combine(CarpetaRespaldo, carpeta, entrada.Name));
                    }
                    else if (carpeta == "Reportes")
                    {
                        Instalar(entrada, entrada.FullName.Substring(carpeta.Length + 1), this.RutaReportes, "Reportes");
                    }
                    else
                    {
                        Instalar(entrada, entrada.FullName, CarpetaSistema, "Sistema");
                    }
                }
            }

            // The scripts run after the files are in place, in name order.
            EjecutarScripts(this.CadenaConexion, scripts.Values);

            return true;
        }

        /// <summary>
        /// Extracts the entry to ruta under destino; a file already there is first moved (not
        /// overwritten, so a running .exe can be replaced) to the same path under
        /// Respaldo\respaldo.
        /// </summary>
        private static void Instalar(ZipArchiveEntry entrada, string ruta, string destino, string respaldo)
        {
            string archivo = Path.Combine(destino, ruta);
            Directory.CreateDirectory(Path.GetDirectoryName(archivo));

            if (File.Exists(archivo))
            {
                string copia = Path.Combine(CarpetaRespaldo, respaldo, ruta);
                Directory.CreateDirectory(Path.GetDirectoryName(copia));
                File.Move(archivo, copia);
            }

            entrada.ExtractToFile(archivo);
        }

        /// <summary>
        /// Runs each script's text as one command, in the given order; with no scripts no
        /// connection is opened.
        /// </summary>
        internal static void EjecutarScripts(string cadenaConexion, IEnumerable<string> scripts)
        {
            if (!scripts.Any())
                return;

            using (var conexion = new SqlConnection(cadenaConexion))
            {
                conexion.Open();

                foreach (string script in scripts)
                {
                    using (var comando = new SqlCommand(script, conexion))
                    {
                        comando.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
