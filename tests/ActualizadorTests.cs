/*
 * Runs BuscarActualizaciones and then the RestaurarActualizacion dialog end to end, with files
 * served over HTTP from a temporary folder and scripts run through a SQL server backed by a SQLite
 * file. Each test starts from known files in the bin and Reportes folders, with no Respaldo
 * folder. Preparar builds the package and the update info. Consultar reads the database file
 * directly, and Dispose stops both servers.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using ActualizadorSistema;
using ActualizadorSistema.Formularios;
using Xunit;

/// <summary>
/// The update and its restore, as Form1 runs them, against the HTTP and SQL stand-ins. They share
/// the program's folder (the test's bin folder), so they run one after another.
/// </summary>
[Collection("Formularios")]
public class ActualizadorTests : IDisposable
{
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private readonly string reportes;
    private readonly string baseDatos;
    private readonly string sistema = AppDomain.CurrentDomain.BaseDirectory;
    private readonly string respaldo;
    private readonly Servidor http;
    private readonly Servidor sql;

    public ActualizadorTests()
    {
        this.reportes = Path.Combine(this.carpeta, "Reportes");
        this.baseDatos = Path.Combine(this.carpeta, "datos.db");
        this.respaldo = Path.Combine(this.sistema, "Respaldo");
        Directory.CreateDirectory(this.reportes);
        File.WriteAllText(Path.Combine(this.reportes, "Factura.rpt"), "viejo");
        // The bin folder outlives each test, so Datos.txt is reset here. This gives
        // ActualizaYRestaura a known old content to find under Respaldo\Sistema and later
        // restored.
        File.WriteAllText(Path.Combine(this.sistema, "Datos.txt"), "1.0.0.0");
        if (Directory.Exists(this.respaldo))
            Directory.Delete(this.respaldo, true);

        this.http = new Servidor("servidor_http.py", this.carpeta);
        // SinVersionNuevaNoCambiaNada expects this file to be absent when no script has run.
        this.sql = new Servidor("servidor_sql.py", this.baseDatos);
    }

    public void Dispose()
    {
        this.http.Dispose();
        this.sql.Dispose();
    }

    private string CadenaConexion => $"Data Source=tcp:127.0.0.1,{this.sql.Puerto};Initial Catalog=Torvevan;User Id=admin;Password=x";

    /// <summary>
    /// Writes the package with the given script and UpdateInfo.dat with the given line for P-01,
    /// and returns an Actualizador set up as Form1 sets it.
    /// </summary>
    private Actualizador Preparar(string versionP01, string script = "CREATE TABLE Clientes (Id INTEGER, Nombre TEXT); INSERT INTO Clientes VALUES (1, 'Ana'), (2, 'Luis');")
    {
        string url = $"http://127.0.0.1:{this.http.Puerto}/";
        using (var zip = ZipFile.Open(Path.Combine(this.carpeta, "Actualizacion.zip"), ZipArchiveMode.Create))
        {
            Agregar(zip, "Datos.txt", "1.0.0.1");
            Agregar(zip, "Reportes/Factura.rpt", "nuevo");
            Agregar(zip, "Scripts/01_Clientes.sql", script);
            // Extracted to Respaldo\Restaurar rather than run. The dialog later runs it to undo
            // the Scripts entry.
            Agregar(zip, "Restaurar/01_Clientes.sql", "DROP TABLE Clientes;");
        }
        // The P-02 line comes first and has a higher version, so the lookup must match on
        // CodigoEmpresa. Its \r\n endings are removed by the Trim in BuscarActualizaciones. A null
        // version leaves out P-01's line.
        File.WriteAllText(Path.Combine(this.carpeta, "UpdateInfo.dat"),
            $"P-02|9.0.0.0|{url}Otra.zip\r\n" + (versionP01 == null ? "" : $"P-01|{versionP01}|{url}Actualizacion.zip\r\n"));

        return new Actualizador
        {
            UpdateURL = url + "UpdateInfo.dat?raw=true",
            CodigoEmpresa = "P-01",
            RutaReportes = this.reportes,
            CadenaConexion = this.CadenaConexion
        };
    }

    private static void Agregar(ZipArchive zip, string nombre, string texto)
    {
        using (var escritor = new StreamWriter(zip.CreateEntry(nombre).Open()))
        {
            escritor.Write(texto);
        }
    }

    private string Consultar(string consulta)
    {
        // Bypasses the SQL server and prints the first column of the first row. The query is
        // passed inside double quotes, so it cannot contain any.
        var inicio = new ProcessStartInfo("python3", $"-c \"import sqlite3, sys; print(sqlite3.connect(sys.argv[1]).execute(sys.argv[2]).fetchone()[0])\" \"{this.baseDatos}\" \"{consulta}\"")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true
        };
        using (var proceso = Process.Start(inicio))
        {
            return proceso.StandardOutput.ReadToEnd().Trim();
        }
    }

    /// <summary>
    /// Shows the restore dialog as Form1 does, clicking the named buttons once it is shown.
    /// </summary>
    private static RestaurarActualizacion Mostrar(string rutaReportes, string cadenaConexion, params string[] botones)
    {
        var formulario = new RestaurarActualizacion(rutaReportes, cadenaConexion);
        // ShowDialog returns only once the form closes, so the clicks run from Shown, in the given
        // order.
        formulario.Shown += (s, e) =>
        {
            foreach (string boton in botones)
                ((Button)formulario.Controls[boton]).PerformClick();
        };
        formulario.ShowDialog();
        return formulario;
    }

    [Fact]
    public void ActualizaYRestaura()
    {
        // Datos.txt lands in the bin folder, and the prefix of Reportes/Factura.rpt is stripped
        // before it goes to RutaReportes. Each file it replaces is moved under Respaldo\Sistema or
        // Respaldo\Reportes. Both files are then checked, along with the two rows the script
        // inserted.
        Assert.True(this.Preparar("1.0.0.1").BuscarActualizaciones());

        Assert.Equal("1.0.0.1", File.ReadAllText(Path.Combine(this.sistema, "Datos.txt")));
        Assert.Equal("1.0.0.0", File.ReadAllText(Path.Combine(this.respaldo, "Sistema", "Datos.txt")));
        Assert.Equal("nuevo", File.ReadAllText(Path.Combine(this.reportes, "Factura.rpt")));
        Assert.Equal("viejo", File.ReadAllText(Path.Combine(this.respaldo, "Reportes", "Factura.rpt")));
        Assert.Equal("Ana,Luis", this.Consultar("SELECT group_concat(Nombre) FROM Clientes"));

        // Restoring puts the old files back, drops the table through the Restaurar script and
        // deletes Respaldo.
        using (var formulario = Mostrar(this.reportes, this.CadenaConexion, "Btn_Restaurar"))
        {
            Assert.True(formulario.Restaurado);
        }
        Assert.Equal("1.0.0.0", File.ReadAllText(Path.Combine(this.sistema, "Datos.txt")));
        Assert.Equal("viejo", File.ReadAllText(Path.Combine(this.reportes, "Factura.rpt")));
        Assert.Equal("0", this.Consultar("SELECT count(*) FROM sqlite_master WHERE name = 'Clientes'"));
        Assert.False(Directory.Exists(this.respaldo));
    }

    [Theory]
    [InlineData("1.0.0.0")]
    [InlineData(null)]
    public void SinVersionNuevaNoCambiaNada(string versionP01)
    {
        // In both cases BuscarActualizaciones returns before downloading the package, so no file,
        // backup or database appears.
        Assert.False(this.Preparar(versionP01).BuscarActualizaciones());

        Assert.Equal("1.0.0.0", File.ReadAllText(Path.Combine(this.sistema, "Datos.txt")));
        Assert.Equal("viejo", File.ReadAllText(Path.Combine(this.reportes, "Factura.rpt")));
        Assert.False(Directory.Exists(this.respaldo));
        Assert.False(File.Exists(this.baseDatos));
    }

    [Fact]
    public void ScriptRechazadoLlegaComoSqlException()
    {
        // BuscarActualizaciones does not catch the error from the rejected script. By then the
        // files are already installed.
        Assert.Throws<SqlException>(() => this.Preparar("1.0.0.1", "CREAR TABLA Clientes;").BuscarActualizaciones());
    }

    [Fact]
    public void SinRespaldoNoSePuedeRestaurar()
    {
        // With no Respaldo folder, Btn_Restaurar is disabled, so only Btn_Cancelar acts.
        using (var formulario = Mostrar(this.reportes, this.CadenaConexion, "Btn_Restaurar", "Btn_Cancelar"))
        {
            Assert.False(formulario.Restaurado);
            Assert.False(formulario.Controls["Btn_Restaurar"].Enabled);
        }
    }
}
