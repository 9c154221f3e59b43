/*
 * Lets one Entry take either an e-mail or a numeric identifier. While typing, text without letters
 * goes through FormatHelper.GetNumbers and, once more than ten characters remain, gets a dotted
 * mask (3/7/11 or 2/6/10/15, chosen by length). Text with letters is left as typed. On losing
 * focus, text containing a letter must match emailRegex, or an alert is shown and focus returns to
 * the field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CynoTo.Helpers;

namespace CynoTo.Behaviors
{
    class LoginBehavior : Behavior<Entry>
    {
        /// <summary>
        /// This pattern accepts a quoted or dot-separated local part, then '@', then either a
        /// bracketed dotted-number literal or a dotted domain. It is tested case-insensitively.
        /// </summary>
        private const string emailRegex = @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";

        protected override void OnAttachedTo(Entry entry)
        {
            entry.Unfocused += Entry_Unfocused;
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        private void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            var entry = sender as Entry;
            var newText = entry.Text;

            if (string.IsNullOrWhiteSpace(newText))
            {
                return;
            }

            // Only text containing at least one letter is treated as an e-mail, so digits and
            // punctuation alone skip the check.
            var letters = new string(newText.Where(char.IsLetter).ToArray());

            if (letters.Length > 0)
            {
                if (!Regex.IsMatch(newText, emailRegex, RegexOptions.IgnoreCase))
                {
                    AlertHelper.DisplayAlert("Atenção", "O e-mail digitado não é válido", "OK");
                    // Focus is taken back so the user stays on the field until the address
                    // matches.
                    entry.Focus();
                }
            }
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            entry.Unfocused -= Entry_Unfocused;
            base.OnDetachingFrom(entry);           
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            var entry = sender as Entry;
            var newText = entry.Text;

            if (string.IsNullOrWhiteSpace(newText))
            {
                return;
            }

            //Definindo Mascara e Quantidade de Caracteres
            var mask = new Dictionary<int, char>();

            var letters = new string(newText.Where(char.IsLetter).ToArray());

            // Once any letter appears, none of these branches runs, the mask stays empty and the
            // text is left untouched, whatever its length.
            if (newText.Length <= 14 && letters.Length <= 0)
            {
                newText = FormatHelper.GetNumbers(newText);

                // With ten characters or fewer after GetNumbers, the mask stays empty and no
                // separators are added.
                if (newText.Length > 10)
                {
                    mask = new Dictionary<int, char>
                    {
                        {3, '.'},
                        {7, '.'},
                        {11, '-'},
                    };
                }

            }
            else if (newText.Length <= 18 && letters.Length <= 0)
            {
                newText = FormatHelper.GetNumbers(newText);

                // The mask applies only past ten characters. "12345678901234" becomes
                // "12.345.678/9012-34", which is 18 characters and matches this branch's limit.
                if (newText.Length > 10)
                {
                    mask = new Dictionary<int, char>
                    {
                        {2, '.'},
                        {6, '.'},
                        {10, '/'},
                        {15, '-'},
                    };
                }
            }
            else if (newText.Length > 18 && letters.Length <= 0)
            {
                // Letter-free text over 18 characters loses its last character, and the handler
                // returns. The resulting TextChanged runs it again.
                entry.Text = newText.Remove(newText.Length - 1);
                return;
            }

            //Montando Mascara
            foreach (var item in mask)
            {
                if (newText.Length >= (item.Key + 1))
                {
                    string chCom = item.Value.ToString();

                    if (newText.Substring(item.Key, 1) != chCom)
                        newText = newText.Insert(item.Key, chCom);
                }
            }

            // Unlike the other masks, this handler does not move the cursor after rewriting the
            // text.
            if (entry.Text != newText)
            {
                entry.Text = newText;
            }
        }
    }
}
