/*
 * Static checks for form fields. The masked phone, postal code and CPF checks test only string
 * length, and email uses a case-insensitive regular expression. The name, password and
 * confirmation checks apply simple word-count, length and equality rules. The instance properties
 * hold a per-field result, and the static methods do not touch them.
 */
using System.Text.RegularExpressions;

namespace CynoTo.Helpers
{
    public class FieldValidator
    {
        public int Id { get; set; }
        public bool IsValid { get; set; }
        public string ErrorMenssage { get; set; }

        #region PhoneValidator
        /// <summary>
        /// Only the length counts: any 13- or 14-character string passes, whatever its characters.
        /// </summary>
        public static bool PhoneValidatorWithMask(string phoneNumber)
        {
            if (phoneNumber.Length == 14)
            {
                return true;
            }
            if (phoneNumber.Length == 13)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region EmailValidator
        public static bool EmailValidator(string email)
        {
            var regex = new Regex(@"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);
            return regex.IsMatch(email);
        }

        #endregion

        #region CepValidator
        public static bool CepValidatorWithMask(string cep)
        {
            if (cep.Length == 9)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region NameValidator
        /// <summary>
        /// Splits on single spaces and drops empty pieces, so "Ana  Silva" gives two words and
        /// passes, while "Ana " gives one word and fails.
        /// </summary>
        public static bool NameValidator(string name)
        {
            var wordList = name.Split(' ').ToList().Where(x => x != "").ToList();

            if (wordList.Count > 1)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region CpfValidator
        public static bool CpfValidatorWithMask(string cpf)
        {
            if (cpf.Length == 14)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region PasswordValidator
        /// <summary>
        /// Six characters or more pass: "abc123" is accepted and "abc12" is rejected.
        /// </summary>
        public static bool PasswordValidator(string password)
        {
            if (password.Length >= 6)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region ConfirmationValidator
        /// <summary>
        /// Uses ordinal, case-sensitive string equality; a null self throws.
        /// </summary>
        public static bool ConfirmationValidator(string self, string other)
        {
            if (self.Equals(other))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
