/*
 * Rejects any edit that would leave characters other than digits and '/' in the Entry by putting
 * the previous text back.
 */
using System.Text.RegularExpressions;

namespace CynoTo.Behaviors
{
    class NumericBehavior : Behavior<Entry>
    {        
        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);

            entry.TextChanged += OnEntryTextChanged;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            base.OnDetachingFrom(entry);

            entry.TextChanged -= OnEntryTextChanged;
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            Entry entry = sender as Entry;

            if (entry != null)
            {
                // Empty or null text matches, so clearing the field is allowed.
                if (!Regex.IsMatch(e.NewTextValue ?? string.Empty, @"^[\d\/]*$"))
                {
                    // Putting OldTextValue back raises TextChanged again with that text, which is
                    // then checked in the same way.
                    entry.Text = e.OldTextValue;                    
                }               
            }
        }
    }
}
