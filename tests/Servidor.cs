using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// One of the stand-ins of stubs/, started on a free port of 127.0.0.1 and stopped on Dispose.
/// </summary>
sealed class Servidor : IDisposable
{
    private readonly Process proceso;

    public int Puerto { get; }

    public Servidor(string script, params string[] argumentos)
    {
        string ruta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", script);
        var inicio = new ProcessStartInfo("python3", string.Join(" ", new[] { ruta }.Concat(argumentos).Concat(new[] { "0" }).Select(a => "\"" + a + "\"")))
        {
            UseShellExecute = false,
            RedirectStandardOutput = true
        };
        this.proceso = Process.Start(inicio);
        this.Puerto = int.Parse(this.proceso.StandardOutput.ReadLine());
    }

    public void Dispose()
    {
        this.proceso.Kill();
        this.proceso.WaitForExit();
    }
}
