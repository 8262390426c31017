using web_ui.Base;
using web_ui.Containers;

namespace web_ui.Controls {
    public class WWorkspaceSwitcher : WElement {
    public WWorkspaceSwitcher () { NeedId = false;} 
    
    /// <summary>
    /// Renders an empty list. Each workspace is announced instead by a signalWS call run at page
    /// load, with true as its second argument for the first workspace and false for the others.
    /// </summary>
    protected override void ToHTML(HTMLRenderer HTMLDoc) {
    WWorkspace[] Workspaces = HTMLDoc.Context.Session.GetWorkspaces();
			WWorkspace FirstForm = HTMLDoc.Context.Session.GetFirstWorkspace();
			HTMLDoc.Renderer.OpenTag("ul", false, "WssL");
			  try {
			    foreach (WWorkspace workspace in Workspaces)
			    HTMLDoc.Renderer.JS_AtLoad(@"signalWS(" + workspace.CurrentForm.GetWorkspaceArgsJSON(HTMLDoc.Context) + ", " + (workspace == FirstForm ? "true" : "false") + ");");} 
				finally {HTMLDoc.Renderer.CloseTag();}}}
}
