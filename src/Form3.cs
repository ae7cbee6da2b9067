/*
 * Downloads one file in chunks with start, pause, resume and cancel from a small dialog. The
 * nested DescargadorArchivo writes the source to disk and counts BytesDescargados. The form starts
 * a background task that polls that count against the total and pushes both to the label and
 * progress bar through ModificarUI. The first button's caption holds the state: Descargar starts a
 * fresh run, Pausar pauses it and Continuar resumes it. Each Iniciar call returns a task continued
 * by DescargaTerminada, which reports the outcome on the UI thread.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using System.Net;
using DevExpress.XtraEditors;

namespace PruebaActualizacion
{
    public partial class Form3 : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Null until the first Descargar click and replaced on each fresh start. The polling task,
        /// DescargaTerminada and the cancel handler all use it.
        /// </summary>
        DescargadorArchivo archivo;
        public Form3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// From a worker thread, Invoke blocks until the action has run on the UI thread; on the UI
        /// thread it runs directly. This lets continuations and the polling task touch controls.
        /// </summary>
        public void ModificarUI(Action accion)
        {
            if (this.InvokeRequired)
                this.Invoke(accion);
            else
                accion();
        }

        private void Btn_Descargar_Click(object sender, EventArgs e)
        {
            // Trim is needed because the designer caption is "&Descargar " with a trailing space,
            // while later captions are set without it.
            if (Btn_Descargar.Text.Trim().Equals("&Descargar"))
            {
                Btn_Descargar.Text = "&Pausar";
                // The chunk size is 1024 * 5 = 5120 bytes per read. The total is fetched on the
                // first TotalBytes access just below, not in the constructor.
                archivo = new DescargadorArchivo(@"http://download.microsoft.com/download/E/E/2/EE2D29A1-2D5C-463C-B7F1-40E4170F5E2C/KinectSDK-v1.0-Setup.exe",
                    @"C:\Users\Torvevan\Desktop\ActualizadorSistemaCSharp\PruebaActualizacion\bin\Debug\KinetSDK.exe", 1024 * 5);

                // The bar counts kilobytes, so that totals above int.MaxValue bytes still fit.
                progressBarControl1.Properties.Maximum = System.Convert.ToInt32(archivo.TotalBytes / 1024);

                // Loops until the count equals the total, marshalling a label and bar update each
                // pass, so it keeps running through pauses. The bar value is in kilobytes to match
                // its maximum: 10240 bytes shows as 10.
                Task.Factory.StartNew(() =>
                {
                    while (!archivo.Finalizado)
                    {
                        ModificarUI(() =>
                        {
                            labelControl1.Text = string.Format("Total Bytes: {0} | Bytes Escritos: {1}", archivo.TotalBytes, archivo.BytesDescargados);
                            progressBarControl1.EditValue = archivo.BytesDescargados / 1024;
                        });
                    }
                });

                // Starting from BytesDescargados, zero here, writes the file anew.
                archivo.Iniciar().ContinueWith(DescargaTerminada);
            }
            else if (Btn_Descargar.Text.Trim().Equals("&Pausar"))
            {
                // Pausar only clears the run flag. The loop stops after its current chunk and the
                // task completes without fault, so DescargaTerminada leaves the caption alone.
                Btn_Descargar.Text = "Continuar";
                archivo.Pausar();
            }
            else if (Btn_Descargar.Text.Trim().Equals("Continuar"))
            {
                Btn_Descargar.Text = "&Pausar";

                // Resumes from BytesDescargados with a Range request, appending to the file. The
                // new run waits until the paused one has ended.
                archivo.Iniciar().ContinueWith(DescargaTerminada);
            }
        }

        private void Btn_Pausar_Click(object sender, EventArgs e)
        {
            // Only pauses a running download; the first button then reads Continuar.
            if (Btn_Descargar.Text.Trim().Equals("&Pausar"))
                Btn_Descargar_Click(sender, e);
        }

        /// <summary>
        /// Runs when a download run ends: a complete file says so and leaves the first button on
        /// Descargar; a failure is shown and leaves it on Continuar, which resumes from the bytes
        /// already written; a pause changes nothing.
        /// </summary>
        private void DescargaTerminada(Task descarga)
        {
            ModificarUI(() =>
            {
                if (archivo.Finalizado)
                {
                    labelControl1.Text = "Completado!";
                    Btn_Descargar.Text = "&Descargar";
                }
                else if (descarga.IsFaulted)
                {
                    Btn_Descargar.Text = "Continuar";
                    XtraMessageBox.Show(descarga.Exception.GetBaseException().Message);
                }
            });
        }

        private void Btn_Cancelar_Click(object sender, EventArgs e)
        {
            // Nothing to cancel before the first download.
            if (archivo == null)
                return;

            // Pausing first stops the current run after its chunk while the question is open.
            archivo.Pausar();
            if (XtraMessageBox.Show("Continuar? ", "CONTINUAR DESCARGA", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                // Yes resumes from the bytes already written, as Continuar does, and leaves the
                // first button's caption as it was.
                archivo.Iniciar().ContinueWith(DescargaTerminada);
                return;
            }
            else
            {
                // Cancelar aborts the HTTP request of the last run, if one was made.
                archivo.Cancelar();
                // Resets only the label and bar. BytesDescargados and the written file keep their
                // values.
                ModificarUI(() =>
                {
                    labelControl1.Text = "Esperando...";
                    progressBarControl1.EditValue = 0;
                });
            }
        }

        /// <summary>
        /// Copies a source, either a Stream or a URL, into a destination file in fixed-size chunks.
        /// It keeps the byte count so a later Iniciar can resume where the last run stopped.
        /// </summary>
        public class DescargadorArchivo
        {
            /// <summary>
            /// Set by Iniciar and cleared by Pausar and Cancelar. It is volatile because the read
            /// loop checks it on pool threads while the UI thread writes it.
            /// </summary>
            private volatile bool permitirEjecutar;
            private Stream fuenteStream;
            private string fuenteURL;
            private string destino;
            private bool desecharAlFinalizar;
            private int tamanoPorcion;
            private IProgress<double> progreso;
            /// <summary>
            /// Lazy so the total is fetched once, on first use.
            /// </summary>
            private Lazy<long> totalContenido;
            private HttpWebRequest solicitudHttp;
            /// <summary>
            /// The last run; the next one starts when it ends, from its byte count, and a run stops
            /// once a newer one is asked for, so that two loops never append at once.
            /// </summary>
            private Task ejecucion = Task.CompletedTask;
            /// <summary>
            /// Each public Iniciar bumps this number. For example, calls that take 1 and then 2
            /// make run 1's loop exit at its next check, and a continuation still holding 1 returns
            /// a completed task, so only run 2 writes.
            /// </summary>
            private volatile int corrida;

            /// <summary>
            /// Advanced only by the read loops after each write. It serves as the resume offset for
            /// the next run and is read by the polling task without locking.
            /// </summary>
            public long BytesDescargados { get; private set; }

            public long TotalBytes
            {
                get
                {
                    return totalContenido.Value;
                }
            }

            /// <summary>
            /// Reading this the first time triggers GetTotalBytes through the Lazy, so with a URL
            /// source it can block on a network request.
            /// </summary>
            public bool Finalizado
            {
                get
                {
                    return (this.TotalBytes == this.BytesDescargados);
                }
            }

            /// <summary>
            /// For a Stream source, each run reads on from the stream's current position and the
            /// total is the stream's Length.
            /// </summary>
            public DescargadorArchivo(Stream source, string destination, bool disposeOnCompletion = true,
                int chunkSizeInBytes = 10000, IProgress<double> progress = null)
            {
                this.permitirEjecutar = true;

                this.fuenteStream = source;
                this.destino = destination;
                this.desecharAlFinalizar = disposeOnCompletion;
                this.tamanoPorcion = chunkSizeInBytes;
                this.totalContenido = new Lazy<long>(this.GetTotalBytes);
                this.progreso = progress;

                this.BytesDescargados = 0;
            }

            /// <summary>
            /// For a URL source, nothing is requested until TotalBytes or Iniciar is first used.
            /// </summary>
            public DescargadorArchivo(string fuente, string destino, int fragmentosBytes = 10000, IProgress<double> progreso = null)
            {
                this.permitirEjecutar = true;

                this.fuenteURL = fuente;
                this.destino = destino;
                this.tamanoPorcion = fragmentosBytes;
                this.totalContenido = new Lazy<long>(this.GetTotalBytes);
                this.progreso = progreso;

                this.BytesDescargados = 0;
            }

            /// <summary>
            /// Returns the stream's length, or the Content-Length of a HEAD response, which carries
            /// headers only. If the request throws, the Lazy rethrows that exception to every later
            /// reader of TotalBytes.
            /// </summary>
            private long GetTotalBytes()
            {
                if (this.fuenteStream != null)
                    return this.fuenteStream.Length;

                var request = (HttpWebRequest)WebRequest.Create(this.fuenteURL);
                request.Method = "HEAD";

                using (WebResponse response = request.GetResponse())
                {
                    return response.ContentLength;
                }
            }

            /// <summary>
            /// Runs one pass from offset rango until paused, superseded by a newer run, or out of
            /// data. Its number propia is compared with corrida before each chunk.
            /// </summary>
            private async Task Iniciar(long rango, int propia)
            {
                // Reached with the flag cleared only when Pausar lands after the public Iniciar's
                // check; the run then faults instead of opening the file.
                if (this.permitirEjecutar == false)
                    throw new InvalidOperationException();

                if (this.fuenteStream != null)
                {
                    // A run from byte zero writes the file anew; a resumed one appends.
                    using (var outStream = new FileStream(this.destino, rango == 0 ? FileMode.Create : FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                    {
                        while (this.permitirEjecutar && propia == this.corrida)
                        {
                            var buffer = new byte[this.tamanoPorcion];
                            // ConfigureAwait(false) lets the rest of the loop run on pool threads,
                            // so BytesDescargados changes off the UI thread.
                            var bytesLeidos = await this.fuenteStream.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false);

                            if (bytesLeidos == 0)
                            {
                                break;
                            }

                            await outStream.WriteAsync(buffer, 0, bytesLeidos);

                            this.BytesDescargados += bytesLeidos;
                            // Reports a fraction: 5120 of 20480 bytes reports 0.25.
                            this.progreso?.Report((double)this.BytesDescargados / this.TotalBytes);
                        }

                        await outStream.FlushAsync();
                    }

                    // The source is disposed only when it has been fully copied and the
                    // constructor asked for it, so a paused stream stays open for resuming.
                    if ((this.BytesDescargados == this.TotalBytes) && this.desecharAlFinalizar)
                        this.fuenteStream?.Dispose();
                }
                else
                {
                    // The request is kept in a field so Cancelar can abort it.
                    this.solicitudHttp = (HttpWebRequest)WebRequest.Create(this.fuenteURL);
                    this.solicitudHttp.Method = "GET";
                    this.solicitudHttp.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)";
                    // Asks for bytes from rango to the end. For example, rango 15360 sends the
                    // header bytes=15360-, so the body starts at the resume point.
                    this.solicitudHttp.AddRange(rango);

                    using (WebResponse respuesta = await this.solicitudHttp.GetResponseAsync())
                    {
                        using (Stream respuestaStream = respuesta.GetResponseStream())
                        {
                            using (var outStream = new FileStream(this.destino, rango == 0 ? FileMode.Create : FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                            {
                                while (this.permitirEjecutar && propia == this.corrida)
                                {
                                    var buffer = new byte[this.tamanoPorcion];
                                    var bytesLeidos = await respuestaStream.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false);

                                    if (bytesLeidos == 0)
                                    {
                                        // A connection closed before the whole file arrived is a
                                        // failure, not the end of the download.
                                        if (this.BytesDescargados < this.TotalBytes)
                                            throw new IOException("La conexión se cerró antes de terminar la descarga.");
                                        break;
                                    }

                                    await outStream.WriteAsync(buffer, 0, bytesLeidos);

                                    this.BytesDescargados += bytesLeidos;
                                    this.progreso?.Report((double)this.BytesDescargados / this.TotalBytes);
                                }

                                await outStream.FlushAsync();
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Sets the flag, takes a new run number and chains the run after the previous one, so
            /// its offset is read only once that run has ended. The continuation re-checks the flag
            /// and the number, and returns a completed task if a pause or a newer Iniciar came in
            /// between.
            /// </summary>
            public Task Iniciar()
            {
                this.permitirEjecutar = true;
                int propia = ++this.corrida;
                return this.ejecucion = this.ejecucion.ContinueWith(t =>
                    this.permitirEjecutar && propia == this.corrida ? this.Iniciar(this.BytesDescargados, propia) : Task.CompletedTask).Unwrap();
            }

            /// <summary>
            /// The active loop notices at its next chunk check. The file and the count are kept for
            /// resuming.
            /// </summary>
            public void Pausar()
            {
                this.permitirEjecutar = false;
            }

            /// <summary>
            /// Besides clearing the flag, it aborts the last HTTP request, which makes a run still
            /// waiting on that request fail.
            /// </summary>
            public void Cancelar()
            {
                this.permitirEjecutar = false;
                this.solicitudHttp?.Abort();
            }
        }
    }
}
