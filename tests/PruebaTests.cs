/*
 * Under the es-DO culture, code 5 gives the long Spanish date and code 12 a compact timestamp,
 * code 99 formats as code 0, and date strings are reparsed by that culture.
 */
using System;
using System.Globalization;
using System.Threading;
using PruebaActualizacion;
using Xunit;

public class PruebaTests
{
    [Fact]
    public void FormatoFechaSigueLaCulturaYElCodigo()
    {
        Thread.CurrentThread.CurrentCulture = new CultureInfo("es-DO");
        var fecha = new DateTime(2024, 3, 5, 14, 30, 0);

        Assert.Equal("05 de marzo de 2024", fecha.FormatoFecha(5));
        Assert.Equal("202403051430", fecha.FormatoFecha(12));
        Assert.Equal(fecha.FormatoFecha(0), fecha.FormatoFecha(99));
        Assert.Equal("20240305", "05/03/2024".FormatoFecha(3));
        Assert.Equal("2024-03-05 14:30", "05/03/2024 14:30".FormatoFecha(13));
        Assert.Equal("", "".FormatoFecha(5));
    }
}
