/*
 * Moves keyboard focus from an Entry to a later sibling in its parent Grid when the user completes
 * input; Completed is hooked on attach and unhooked on detach.
 */
using System.Linq;

namespace CynoTo.Behaviors
{
    public class AutoFocusBehaviors : Behavior<Entry>
    {
        public int indexStep { get; set; }
        protected override void OnAttachedTo(Entry entry)
        {
            entry.Completed += OnEntryCompleted;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.Completed -= OnEntryCompleted;
            base.OnDetachingFrom(entry);
        }

        private void OnEntryCompleted(object sender, EventArgs args)
        {
            var entry = sender as Entry;
            var grid = (entry.Parent as Grid).Children;
            var index = grid.IndexOf(entry);

            // The entry's parent must be a Grid. Focus jumps indexStep children ahead and wraps to
            // child 1 when that passes the end: with 5 children, index 3 and step 2, the result is
            // 5, which is not below 5, so child 1 gets focus.
            var nextIndex = index + indexStep >= grid.Count ? 1 : index + indexStep;
                        
            //Definindo próximo passo
            var child = grid.ElementAt(nextIndex);
            child?.Focus(); 

        }        
    }
}
