/*
 * String helpers for CPF masking, digit extraction, partial email masking and splitting a phone
 * number into area code and number.
 */
using Microsoft.Maui.Storage;
using Application = Microsoft.Maui.Controls.Application;

namespace CynoTo.Helpers
{
    public class FormatHelper
    {
        /// <summary>
        /// Inserts separators left to right at indices 3, 7 and 11, skipping any index that already
        /// holds the separator; each index is checked after the earlier insertions. Example:
        /// "12345678901" becomes "123.45678901", then "123.456.78901", then "123.456.789-01". An
        /// already masked value is left unchanged.
        /// </summary>
        public static string FormatCpf(string cpf)
        {
            var dictionary = new Dictionary<int, char>
            {
                { 03, '.' },
                { 07, '.' },
                { 11, '-' }
            };

            foreach (KeyValuePair<int, char> item in dictionary)
            {
                var toChar = item.Value.ToString();
                if (cpf.Substring(item.Key, 1) != toChar)
                    cpf = cpf.Insert(item.Key, toChar);
            }
            return cpf;
        }

        public static string GetNumbers(string value)
        {
            return new string((from c in value where char.IsDigit(c) select c).ToArray());
        }
        public static string GetSensoredEmail(string email)
        {
            var result = string.Empty;
            var isPass = true;
            var position = 0;
            foreach (var c in email)
            {
                if (c.Equals('@')) isPass = false;
                if (isPass && position < 2)
                {
                    result += c;
                }
                else if (isPass)
                {
                    result += "*";
                }
                else
                {
                    result += c;
                }

                position++;
            }
            return result;
        }
        /// <summary>
        /// The area code is the first two digits and the number is the rest: "(11) 98765-4321"
        /// yields 11 and 987654321.
        /// </summary>
        public static int GetAreaCode(string phone)
        {
            return int.Parse((GetNumbers(phone)).Substring(0, 2));
        }
        public static int GetPhoneNumber(string phone)
        {
            return int.Parse(GetNumbers(phone).Substring(2));
        }

    }
}
