/*
 * Extension methods that turn a DateTime, or a date string, into text in one of fifteen layouts
 * picked by a code from 0 to 14. Any other code takes the default branch, which matches code 0.
 * Formatting follows the current culture, so the month names in codes 4 to 7 and the separators
 * come from it.
 */
using System;

namespace PruebaActualizacion
{
    public static class Prueba
    {
        /// <summary>
        /// Each code applies one custom pattern. The '/' in codes 0 to 2 is the culture's date
        /// separator and the ':' in code 13 is its time separator, not literal characters. Codes 12
        /// and 13 keep hours and minutes in 24-hour form; the others drop the time.
        /// </summary>
        public static string FormatoFecha(this DateTime fecha, int formato = 0)
        {
            string valor = "";

            switch (formato)
            {
                case 0: // yyyy/MM/dd
                default:
                    valor = string.Format("{0:yyyy/MM/dd}", fecha);
                    break;

                case 1: // MM/dd/yyyy
                    valor = string.Format("{0:MM/dd/yyyy}", fecha);
                    break;

                case 2: // dd/MM/yyyy
                    valor = string.Format("{0:dd/MM/yyyy}", fecha);
                    break;

                case 3: // yyyyMMdd
                    valor = string.Format("{0:yyyyMMdd}", fecha);
                    break;

                // The word de sits outside the braces, so its d is never read as a day specifier.
                case 4: // dd 'de' MMM 'de' yyyy
                    valor = string.Format("{0:dd} de {0:MMM} de {0:yyyy}", fecha);
                    break;

                case 5: // dd 'de' MMMM 'de' yyyy
                    valor = string.Format("{0:dd} de {0:MMMM} de {0:yyyy}", fecha);
                    break;

                case 6: // MMM dd yyyy
                    valor = string.Format("{0:MMM dd}, {0:yyyy}", fecha);
                    break;

                case 7: // MMMM dd yyyy
                    valor = string.Format("{0:MMMM dd}, {0:yyyy}", fecha);
                    break;

                // A comma is not a date specifier, so it is copied literally between year, month
                // and day.
                case 8: // yyyy,MM,dd
                    valor = string.Format("{0:yyyy,MM,dd}", fecha);
                    break;

                case 9: // ddMMyyyy
                    valor = string.Format("{0:ddMMyyyy}", fecha);
                    break;

                case 10: // yyyy-MM-dd
                    valor = string.Format("{0:yyyy-MM-dd}", fecha);
                    break;

                case 11: // dd-MM-yyyy
                    valor = string.Format("{0:dd-MM-yyyy}", fecha);
                    break;

                case 12: // yyyyMMddHHmm
                    valor = string.Format("{0:yyyyMMddHHmm}", fecha);
                    break;

                case 13: // yyyy-MM-dd HH:mm
                    valor = string.Format("{0:yyyy-MM-dd HH:mm}", fecha);
                    break;

                // Only the last two year digits are kept: a year of 2021 gives 21.
                case 14: // yyMMdd
                    valor = string.Format("{0:yyMMdd}", fecha);
                    break;
            }

            return valor;
        }

        /// <summary>
        /// Takes the same codes as the DateTime overload. Null or empty input returns an empty
        /// string before any parsing.
        /// </summary>
        public static string FormatoFecha(this string fecha, int formato = 0)
        {
            string valor = "";

            if (string.IsNullOrEmpty(fecha))
                return "";

            switch (formato)
            {
                case 0: // yyyy/MM/dd
                default:
                    // Convert.ToDateTime parses with the current culture's date order and throws
                    // FormatException on text it cannot read. Every case parses the string anew.
                    valor = string.Format("{0:yyyy/MM/dd}", Convert.ToDateTime(fecha));
                    break;

                case 1: // MM/dd/yyyy
                    valor = string.Format("{0:MM/dd/yyyy}", Convert.ToDateTime(fecha));
                    break;

                case 2: // dd/MM/yyyy
                    valor = string.Format("{0:dd/MM/yyyy}", Convert.ToDateTime(fecha));
                    break;

                case 3: // yyyyMMdd
                    valor = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(fecha));
                    break;

                case 4: // dd 'de' MMM 'de' yyyy
                    valor = string.Format("{0:dd} de {0:MMM} de {0:yyyy}", Convert.ToDateTime(fecha));
                    break;

                case 5: // dd 'de' MMMM 'de' yyyy
                    valor = string.Format("{0:dd} de {0:MMMM} de {0:yyyy}", Convert.ToDateTime(fecha));
                    break;

                case 6: // MMM dd yyyy
                    valor = string.Format("{0:MMM dd}, {0:yyyy}", Convert.ToDateTime(fecha));
                    break;

                case 7: // MMMM dd yyyy
                    valor = string.Format("{0:MMMM dd}, {0:yyyy}", Convert.ToDateTime(fecha));
                    break;

                case 8: // yyyy,MM,dd
                    valor = string.Format("{0:yyyy,MM,dd}", Convert.ToDateTime(fecha));
                    break;

                case 9: // ddMMyyyy
                    valor = string.Format("{0:ddMMyyyy}", Convert.ToDateTime(fecha));
                    break;

                case 10: // yyyy-MM-dd
                    valor = string.Format("{0:yyyy-MM-dd}", Convert.ToDateTime(fecha));
                    break;

                case 11: // dd-MM-yyyy
                    valor = string.Format("{0:dd-MM-yyyy}", Convert.ToDateTime(fecha));
                    break;

                case 12: // yyyyMMddHHmm
                    valor = string.Format("{0:yyyyMMddHHmm}", Convert.ToDateTime(fecha));
                    break;

                case 13: // yyyy-MM-dd HH:mm
                    valor = string.Format("{0:yyyy-MM-dd HH:mm}", Convert.ToDateTime(fecha));
                    break;

                case 14: // yyMMdd
                    valor = string.Format("{0:yyMMdd}", Convert.ToDateTime(fecha));
                    break;
            }

            return valor;
        }
    }
}
