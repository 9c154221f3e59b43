/*
 * Masks an Entry for dd/MM/yyyy input by placing slashes at indexes 2 and 5 and trimming anything
 * past ten characters. A full-length value that fails to parse exactly in that format with the
 * invariant culture turns red.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CynoTo.Behaviors
{
    class DateBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        async void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            var entry = sender as Entry;
            string newText = entry.Text;

            if (string.IsNullOrWhiteSpace(newText))
            {
                return;
            }

            //Definindo Mascara e Quantidade de Caracteres
            var mask = new Dictionary<int, char>
            {
                {2, '/'},
                {5, '/'}
            };

            // Text over ten characters loses its last character, and the handler returns. The
            // resulting TextChanged runs the handler again.
            if (newText.Length > 10)
            {
                entry.Text = newText.Remove(newText.Length - 1);
                return;
            }

            //Montando Mascara
            foreach (var item in mask)
            {
                // "12345" gets '/' at 2, giving "12/345", then '/' at 5, giving "12/34/5".
                if (newText.Length >= (item.Key + 1))
                {
                    string chCom = item.Value.ToString();

                    if (newText.Substring(item.Key, 1) != chCom)
                        newText = newText.Insert(item.Key, chCom);
                }
            }

            //Validação do TextColor do Entry
            if (DateTime.TryParseExact(newText, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result) || newText.Length < 10)
            {
                // Text under ten characters always stays black, so a partial entry is never
                // flagged. A full value such as "99/99/9999" fails the parse and goes red.
                entry.TextColor = Colors.Black;
            }
            else
            {
                entry.TextColor = Colors.Red;
            }

            // The text is written back only on change, which ends the TextChanged recursion. The
            // cursor is moved to the end afterward through the main thread queue.
            if (entry.Text != newText)
            {                
                var cursorPosition = newText.Length;
                entry.Text = newText;                
                Device.BeginInvokeOnMainThread(() => entry.CursorPosition = cursorPosition);
            }
        }
    }
}
