/*
 * Renders its child lists inside a div with class WSelectionListsGroup carrying the element id,
 * then writes an empty closed div with class WSelectionListsGroupEnd after it.
 */
namespace web_ui.Containers
{
    using Base;
    using Controls;

    public class WSelectionListGroup
        : WContainer
    {
        public WSelectionListGroup()
        {

        }

        public WSelectionListGroup(HTTPContext httpContext, params WElement[] lists)
        {
            Add(httpContext, lists);
        }

        protected override void ToHTML(HTMLRenderer HTMLDoc)
        {
            HTMLDoc.Renderer.OpenTag("div", false, _ID, "WSelectionListsGroup");
            try
            {
                base.ToHTML(HTMLDoc);
            }
            finally
            {
                HTMLDoc.Renderer.CloseTag();
            }
            // The empty-string value, unlike null, makes OpenTag close the div at once.
            HTMLDoc.Renderer.OpenTag("div", false, null, "WSelectionListsGroupEnd", "");
        }
    }
}
