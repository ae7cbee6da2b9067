using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using PruebaActualizacion;
using Xunit;

/// <summary>
/// Form3's download. Shares a collection with the restore dialog's tests, as Mono's Windows Forms
/// hangs when two threads show forms at once.
/// </summary>
[Collection("Formularios")]
public class DescargaTests
{
    private sealed class Progreso : IProgress<double>
    {
        private readonly Action<double> accion;

        public Progreso(Action<double> accion)
        {
            this.accion = accion;
        }

        public void Report(double valor)
        {
            this.accion(valor);
        }
    }

    /// <summary>
    /// Paused partway and resumed, either after the paused run ends or at once, before its loop
    /// has seen the pause; the destination holds bytes of an earlier download.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task DescargaPausadaYReanudadaIgualAlArchivoServido(bool reanudarEnSeguida)
    {
        string carpeta = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(carpeta);
        var datos = new byte[300 * 1024];
        new Random(7).NextBytes(datos);
        File.WriteAllBytes(Path.Combine(carpeta, "KinectSDK.exe"), datos);
        string destino = Path.Combine(carpeta, "descargado.exe");
        File.WriteAllBytes(destino, new byte[1000]);

        using (var servidor = new Servidor("servidor_http.py", carpeta))
        {
            Form3.DescargadorArchivo archivo = null;
            bool pausado = false;
            Task reanudada = null;
            var progreso = new Progreso(fraccion =>
            {
                if (fraccion > 0.4 && !pausado)
                {
                    pausado = true;
                    archivo.Pausar();
                    if (reanudarEnSeguida)
                        reanudada = archivo.Iniciar();
                }
            });
            archivo = new Form3.DescargadorArchivo($"http://127.0.0.1:{servidor.Puerto}/KinectSDK.exe?x=1", destino, 1024 * 5, progreso);

            await archivo.Iniciar();
            Assert.True(pausado);
            if (!reanudarEnSeguida)
            {
                Assert.False(archivo.Finalizado);
                Assert.Equal(archivo.BytesDescargados, new FileInfo(destino).Length);
                reanudada = archivo.Iniciar();
            }

            await reanudada;
            Assert.True(archivo.Finalizado);
            Assert.Equal(datos, File.ReadAllBytes(destino));
        }
        Directory.Delete(carpeta, true);
    }

    /// <summary>
    /// The size that HEAD gives, above int.MaxValue too; a download that ends before that size
    /// fails.
    /// </summary>
    [Fact]
    public async Task TamanoDelServidor()
    {
        string carpeta = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(carpeta);
        using (var grande = File.Create(Path.Combine(carpeta, "Grande.iso")))
        {
            grande.SetLength(3L << 30);
        }
        File.WriteAllBytes(Path.Combine(carpeta, "Corto.bin"), new byte[10000]);

        using (var servidor = new Servidor("servidor_http.py", carpeta))
        {
            string url = $"http://127.0.0.1:{servidor.Puerto}/";
            Assert.Equal(3L << 30, new Form3.DescargadorArchivo(url + "Grande.iso", Path.Combine(carpeta, "x")).TotalBytes);

            var corto = new Form3.DescargadorArchivo(url + "Corto.bin", Path.Combine(carpeta, "y"));
            Assert.Equal(10000, corto.TotalBytes);
            File.WriteAllBytes(Path.Combine(carpeta, "Corto.bin"), new byte[4000]);
            await Assert.ThrowsAsync<IOException>(() => corto.Iniciar());
        }
        Directory.Delete(carpeta, true);
    }

    /// <summary>
    /// Before any download, Cancelar and Pausar on the shown Form3 leave it as it is.
    /// </summary>
    [Fact]
    public void CancelarYPausarAntesDeDescargarNoHacenNada()
    {
        using (var formulario = new Form3())
        {
            formulario.Show();
            ((Button)formulario.Controls["Btn_Cancelar"]).PerformClick();
            ((Button)formulario.Controls["Btn_Pausar"]).PerformClick();

            Assert.Equal("&Descargar ", formulario.Controls["Btn_Descargar"].Text);
        }
    }
}
