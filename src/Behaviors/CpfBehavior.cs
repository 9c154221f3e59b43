/*
 * Formats an Entry with one of two digit masks, chosen by the current length: up to 14 characters
 * or up to 18 characters. Longer text loses its last character. Before either mask is applied, the
 * text goes through FormatHelper.GetNumbers, and then separators are inserted at fixed indexes.
 */
using System.Collections.Generic;
using CynoTo.Helpers;

namespace CynoTo.Behaviors
{
    class CpfBehavior : Behavior<Entry>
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
            var mask = new Dictionary<int, char>();

            // The length test is made on the already masked text. An 11-digit value with its three
            // separators is 3+1+3+1+3+1+2 = 14 characters.
            if(newText.Length <= 14)
            {
                newText = FormatHelper.GetNumbers(newText);
                mask = new Dictionary<int, char>
                {
                    {3, '.'},
                    {7, '.'},
                    {11, '-'},
                };
            }
            else if(newText.Length <= 18 )
            {
                // A 14-digit value with four separators is 2+1+3+1+3+1+4+1+2 = 18 characters,
                // which is this branch's cap.
                newText = FormatHelper.GetNumbers(newText);
                mask = new Dictionary<int, char>
                {
                    {2, '.'},
                    {6, '.'},
                    {10, '/'},
                    {15, '-'},
                };
            }
            else
            {
                // Over 18 characters the last one is removed and the handler returns. The
                // TextChanged this raises runs the handler again on the shorter text.
                entry.Text = newText.Remove(newText.Length - 1);
                return;
            }                       

            //Montando Mascara
            foreach (var item in mask)
            {
                // Each insert shifts later characters, so later keys already count the earlier
                // separators. For "12345678901", '.' goes in at 3 and at 7, then '-' at 11, giving
                // "123.456.789-01".
                if (newText.Length >= (item.Key + 1))
                {
                    string chCom = item.Value.ToString();

                    if (newText.Substring(item.Key, 1) != chCom)
                        newText = newText.Insert(item.Key, chCom);
                }
            }

            // Text is written back only when it changed, so the reentrant TextChanged stops. The
            // cursor move is queued on the main thread, so it runs after this handler.
            if (entry.Text != newText)
            {                
                var cursorPosition = newText.Length;
                entry.Text = newText;                
                Device.BeginInvokeOnMainThread(() => entry.CursorPosition = cursorPosition);
            }
        }
    }
}
