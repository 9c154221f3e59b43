/*
 * Small string conversions: stripping CPF separators, reordering a slash date, and Base64-encoding
 * UTF-8 text.
 */
using System;

namespace CynoTo.Helpers
{
    public class StringHelper
    {
        public static string GetCpf(string formatedCpf)
        {
            return formatedCpf.Replace(".", "").Replace("-","");
        }

        public static string GetDate(string formatedDate)
        {
            var splitDate = formatedDate.Split('/');

            // "a/b/c" becomes "c-b-a". Input with fewer than two slashes throws
            // IndexOutOfRangeException.
            return splitDate[2] + "-" + splitDate[1] + "-" + splitDate[0];
        }

        public static string ToBase64(string item)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(item);
            return System.Convert.ToBase64String(plainTextBytes);
        }
    }
}
