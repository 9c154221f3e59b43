/*
 * Masks an Entry as a phone number with '(' at index 0 and ')' at 3, capped at 14 characters. The
 * hyphen goes at index 9 when the text is exactly 14 characters and at 8 otherwise. Hyphens
 * already in the wrong slot are stripped so the mask can put them back where they belong.
 */
using System;
using System.Collections.Generic;

namespace CynoTo.Behaviors
{
    public class PhoneBehavior : Behavior<Entry>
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

        private async void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            var entry = sender as Entry;
            var strText = entry.Text;
            var cursorPosition = 0;

            if (string.IsNullOrWhiteSpace(strText))
            {
                return;
            }

            var arrMask = new Dictionary<int, char>
            {
                {0, '('},
                {3, ')'}
            };

            // Text over 14 characters loses its last character, and the handler returns. The
            // resulting TextChanged re-runs the handler.
            if (strText.Length > 14)
            {
                entry.Text = strText.Remove(strText.Length - 1);
                return;
            }

            // At 14 characters, a hyphen still at index 8 is stripped and then reinserted at 9.
            // "(11)9876-54321" becomes "(11)98765-4321".
            if(strText.Length == 14)
            {
                arrMask.Add(9, '-');

                if(strText.Length >= 9 && strText.Substring(8, 1).Equals("-"))
                {
                    strText = strText.Replace("-", "");
                }
            }
            else
            {
                // Below 14 characters, a hyphen left at index 9, for example after a deletion from
                // the 14-character form, is stripped and reinserted at 8. "(11)98765-432" becomes
                // "(11)9876-5432".
                arrMask.Add(8, '-');

                if (strText.Length >= 10 && strText.Substring(9, 1).Equals("-"))
                {
                    strText = strText.Replace("-", "");
                }
            }

            // Because index 0 is in the mask, typing a first digit "1" gives "(1" at once. Each
            // insert shifts the later indexes.
            foreach (var item in arrMask)
            {
                if (strText.Length >= (item.Key + 1))
                {
                    string chCom = item.Value.ToString();

                    if (strText.Substring(item.Key, 1) != chCom)
                        strText = strText.Insert(item.Key, chCom);
                }
            }

            // Text is written back only on change, which ends the TextChanged recursion. The
            // cursor move is queued on the main thread so it runs after this handler.
            if (entry.Text != strText)
            {               
                cursorPosition = strText.Length;
                entry.Text = strText;                
                Device.BeginInvokeOnMainThread(() => entry.CursorPosition = cursorPosition);
            }
        }

        public PhoneBehavior()
        {

        }
    }
}
