using System;
using System.IO;
using System.Threading.Tasks;
using PruebaActualizacion;
using Xunit;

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

    [Fact]
    public async Task DescargaPausadaYReanudadaIgualAlArchivoServido()
    {
        string carpeta = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(carpeta);
        var datos = new byte[300 * 1024];
        new Random(7).NextBytes(datos);
        File.WriteAllBytes(Path.Combine(carpeta, "KinectSDK.exe"), datos);
        string destino = Path.Combine(carpeta, "descargado.exe");

        using (var servidor = new Servidor("servidor_http.py", carpeta))
        {
            Form3.DescargadorArchivo archivo = null;
            bool pausado = false;
            var progreso = new Progreso(fraccion =>
            {
                if (fraccion > 0.4 && !pausado)
                {
                    pausado = true;
                    archivo.Pausar();
                }
            });
            archivo = new Form3.DescargadorArchivo($"http://127.0.0.1:{servidor.Puerto}/KinectSDK.exe?x=1", destino, 1024 * 5, progreso);

            await archivo.Iniciar();
            Assert.True(pausado);
            Assert.False(archivo.Finalizado);
            Assert.Equal(archivo.BytesDescargados, new FileInfo(destino).Length);

            await archivo.Iniciar();
            Assert.True(archivo.Finalizado);
            Assert.Equal(datos, File.ReadAllBytes(destino));
        }
    }
}
