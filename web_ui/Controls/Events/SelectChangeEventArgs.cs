/*
 * Describes a selection change: the selector, the renderer for the response and the refs of the
 * selected items.
 */
namespace web_ui.Controls.Events
{
    using Base;

    public class SelectChangeEventArgs
    {
        public readonly Elements.ISelector Selector;
        public readonly HTMLRenderer HTMLDoc;
        public readonly string[] SelectedItemsRef;

        public string FirstSelectedItemRef
        {
            get
            {
                // Gives null when no item is selected; with params, a call passing no refs yields
                // an empty array.
                if (SelectedItemsRef.Length > 0)
                    return SelectedItemsRef[0];
                else
                    return null;
            }
        }

        internal SelectChangeEventArgs(Elements.ISelector selector, HTMLRenderer HTMLDoc, params string[] selectedItemsRef)
        {
            Selector = selector;
            this.HTMLDoc = HTMLDoc;
            SelectedItemsRef = selectedItemsRef; 
        }
    }
}
