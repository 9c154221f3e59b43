/*
 * Masks an Entry as the user types by capping the text at nine characters and putting a hyphen at
 * index 5, then moving the cursor to the end after each rewrite.
 */
using System.Collections.Generic;
using CynoTo.Helpers;

namespace CynoTo.Behaviors
{
    class CepBehavior : Behavior<Entry>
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
                {5, '-'}
            };

            // The last character is dropped and the handler returns. Setting Text raises
            // TextChanged again, so the handler runs once more on the shorter text.
            if (newText.Length > 9)
            {
                entry.Text = newText.Remove(newText.Length - 1);
                return;
            }

            //Montando Mascara
            foreach (var item in mask)
            {
                // A separator is placed only once the text reaches past its index. "123456" has
                // length 6, and index 5 holds '6', not '-', so it becomes "12345-6".
                if (newText.Length >= (item.Key + 1))
                {
                    string chCom = item.Value.ToString();

                    if (newText.Substring(item.Key, 1) != chCom)
                        newText = newText.Insert(item.Key, chCom);
                }
            }

            // Text is written back only when it changed, which stops the reentrant TextChanged
            // from looping. The cursor move is posted to the main thread queue, so it runs after
            // this handler returns.
            if (entry.Text != newText)
            {                
                var cursorPosition = newText.Length;
                entry.Text = newText;                
                Device.BeginInvokeOnMainThread(() => entry.CursorPosition = cursorPosition);
            }
        }
    }
}
