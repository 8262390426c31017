/*
 * Shows a form inside a workspace and keeps a chain of forms through each form's parent. Open
 * initialises the form. A root form gets a new workspace from the session; a child form shares its
 * parent's workspace. The workspace then makes the form current, and an insertWS or updateWS
 * script is sent. Close lets OnClose veto, then the workspace steps back to the parent form.
 * Rendering wraps the selection list, a close button, the title and the children in a div whose
 * data-options JSON comes from WWorkspaceArgs.
 */
using System;
using LoadResources;
using RepGestionBase;
using web_ui.Base;
using web_ui.Controls;
using web_ui.Connectors;

namespace web_ui.Containers {
    public abstract class WForm : WContainer
    {
        public abstract LString Title { get; }
        public abstract string Icon { get; }

        private WSelectionList _SelectionList;
        public WSelectionList SelectionList { get { return _SelectionList; } }

        public override bool IsVisible { get { return true; } }

        private WWorkspace _Workspace;
        public WWorkspace Workspace { get { return _Workspace; } }

        public string TitleContext(HTTPContext Context)
        {
            // A root form yields an empty string, so its own title never appears. Form B under
            // root A gives "B"; form C under B gives "B » C".
            if (_ParentForm == null) return "";
            string txt = _ParentForm.TitleContext(Context);
            if (txt != "") txt += " » ";
            return txt + Title.Translate(Context.MetierEnv.UserParam.ProfilCulture);
        }

        public bool Hidden = false;

        public WForm() { }

        private WForm _ParentForm;
        public WForm ParentForm { get { return _ParentForm; } }

        public void SetSelectionList(HTTPContext httpContext, string table, bool multiSelection = false)
        {
        // Builds a list for the named table and attaches it to this form as its parent.
        _SelectionList = WSelectionList.ForTable(httpContext, table, null, multiSelection, true);
			  SelectionList.SetParent(httpContext, this);}

        public void SetSelectionList(HTTPContext httpContext, ConnectorDesc listDesc, bool multiSelection = false)
        { SetSelectionList(httpContext, new WSelectionList(httpContext, new SqlConnector(httpContext, listDesc), multiSelection));}

        public void SetSelectionList(HTTPContext httpContext, WSelectionList list)
		      {
			    _SelectionList = list;
			  SelectionList.SetParent(httpContext, this);}

    internal string GetWorkspaceArgsJSON(HTTPContext httpContext) {WWorkspace firstWorkspace = httpContext.Session.GetFirstWorkspace();
			  // Reads Workspace.EncodedId, so Open must already have set the workspace. Current is
			  // true only for the session's first workspace, and SenderID is the parent form's _ID
			  // or null for a root form.
			  return new WWorkspaceArgs(Icon, Title.Translate(), Workspace.EncodedId, (_Workspace == firstWorkspace), _ParentForm).GetJSON();}

    protected override void ToHTML(HTMLRenderer HTMLDoc) {
    string cls = @"WForm";
			  if (Hidden) cls += " hidden";
				// Each finally below closes one of the three divs opened at this level (this one,
				// WFormSpace and WFormChilds), so the markup stays nested even if a child's
				// rendering throws.
				HTMLDoc.Renderer.OpenTag("div", false, _ID, cls, null, null, false, HtmlAttribute.New(new string[] { "data-options", GetWorkspaceArgsJSON(HTMLDoc.Context) }));
				try {
				  if (_SelectionList != null) _SelectionList.Render(HTMLDoc);
				  HTMLDoc.Renderer.OpenTag("div", false, null, "WFormSpace");
				try { HTMLDoc.Renderer.OpenTag("div", true, _ID + "_cf", "clickable close-window", "");
				// A click on the close button calls closeForm with this form's id.
				HTMLDoc.Renderer.JS_AtLoad("OnClickDo($('#" + _ID + "_cf'), function () { closeForm('" + _ID + "'); });");
				HTMLDoc.Renderer.OpenTag("h1", true, null, null, Title.Translate(HTMLDoc.Culture));
				HTMLDoc.Renderer.OpenTag("div", false, null, "WFormChilds");
				try {
				base.ToHTML(HTMLDoc);}
				finally {HTMLDoc.Renderer.CloseTag();}}
				finally {HTMLDoc.Renderer.CloseTag();}}
				finally {HTMLDoc.Renderer.CloseTag();}
        // Runs after the outer div is closed, so the wform plugin binds to the finished element.
        HTMLDoc.Renderer.JS_CallJQueryAtLoad(_ID, "wform", true);
    }

   protected virtual void OnConstruct(HTTPContext httpContext){ }

   protected override void OnInit(HTTPContext httpContext) {      
   // OnConstruct runs before the selection list and the base are initialised, so anything a
   // subclass sets or adds there is initialised too.
   this.OnConstruct(httpContext);
      if (_SelectionList != null) _SelectionList.Init(httpContext);
			base.OnInit(httpContext);}

    protected virtual bool OnClose(HTMLRenderer HTMLDoc) { return true; }

    public void Close(HTMLRenderer HTMLDoc) {
    // If OnClose returns false the form stays. The updateWS script is still sent whenever the
    // workspace has a current form.
    if (OnClose(HTMLDoc)) _Workspace.CloseForm(HTMLDoc);
			  if (_Workspace.CurrentForm != null) {HTMLDoc.RenderThrowJS("updateWS", _Workspace.EncodedId, _Workspace.CurrentForm);}}

    public void Open(HTMLRenderer HTMLDoc, WForm ParentForm = null)
    {
      _ParentForm = ParentForm;
      // Init runs before the workspace is assigned, so code run during Init cannot rely on
      // Workspace.
      Init(HTMLDoc.Context);

			if (_ParentForm == null) {
				// A form without a parent gets its own workspace, and insertWS adds it on the
				// page.
				_Workspace = HTMLDoc.Context.Session.CreateNewWorkspace(HTMLDoc);
				    _Workspace.OnFormOpen(HTMLDoc, this);
				    HTMLDoc.RenderThrowJS("insertWS", _Workspace);
			} else {
				// A child takes the parent's workspace and replaces the parent as its current
				// form. updateWS then redraws that workspace.
				_Workspace = _ParentForm._Workspace;
					_Workspace.OnFormOpen(HTMLDoc, this);
				    HTMLDoc.RenderThrowJS("updateWS", _Workspace.EncodedId, this);
			}
      }

    public virtual void Load(string ID, ContexteMetier Contexte, WSession Session) { }

    public override void OnRequest(HTMLRenderer HTMLDoc) {
    switch (HTMLDoc.Response.Request.QueryData["event"]) {
    // The close event is still passed to the base handler after closing.
    case ("close"): Close(HTMLDoc); base.OnRequest(HTMLDoc); break;
                default: base.OnRequest(HTMLDoc); break;}
  }
}

    /// <summary>
    /// Carries what the page needs to show a workspace, and is serialised to JSON for data
    /// attributes and signalWS calls.
    /// </summary>
    [Serializable]
     internal class WWorkspaceArgs {
     public string Title { get; set; }
     public string Id { get; set; }
     public string Image { get; set; }
     public bool Current { get; set; }
     public string SenderID { get; set; }
      public WWorkspaceArgs() { }
    
    /// <summary>
    /// SenderID is the parent container's _ID, or null when there is no parent.
    /// </summary>
    public WWorkspaceArgs(string image, string title, string id, bool current, WContainer parentContainer) : this(image, title, id, current, parentContainer == null ? null : parentContainer._ID) {}

    public WWorkspaceArgs( string image, string title, string id, bool current, string senderId) {
     Title = title; Id = id; SenderID = senderId; Image = image; Current = current;}

    public string GetJSON() {
      var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
      return (serializer.Serialize(this)).Replace('\'', '"');}}

    /// <summary>
    /// Shows one form at a time. The forms' ParentForm links act as a stack that CloseForm walks
    /// back down.
    /// </summary>
    public class WWorkspace : IHTMLRenderable {
	    public readonly uint Id;
	    public WForm CurrentForm { get { return _CurrentForm; } }

	    public string EncodedId { get { return _EncodedId; } }

	    private WForm _CurrentForm = null;
	    private string _EncodedId = string.Empty;

	    internal WWorkspace(uint Id, WSession Session) {
	    this.Id = Id;
	    _EncodedId = Session.EncodeId(Id);}

    public void SetFocus(Base.HTMLRenderer HTMLDoc) {HTMLDoc.RenderThrowJS("switchWS", _EncodedId);}

    /// <summary>
    /// With no current form the data-option value is null and the div is empty.
    /// </summary>
    public void Render(HTMLRenderer HTMLDoc) { HTMLDoc.Renderer.OpenTag("div", false, EncodedId, @"WWorkspace", null, null, false, HtmlAttribute.New(new string[] { "data-option", _CurrentForm == null ? null : _CurrentForm.GetWorkspaceArgsJSON(HTMLDoc.Context) }));
				    try { if (_CurrentForm != null) _CurrentForm.Render(HTMLDoc); }
				    finally { HTMLDoc.Renderer.CloseTag(); }}

    public void OnFormOpen(HTMLRenderer HTMLDoc, WForm NextForm) { _CurrentForm = NextForm; }

    /// <summary>
    /// Example: A is opened and B is opened over it, so B is current. Closing once makes A current
    /// and disposes B. Closing again leaves no form, so the session closes the workspace and A is
    /// disposed.
    /// </summary>
    public void CloseForm(HTMLRenderer HTMLDoc) {
    WForm Current = _CurrentForm;
			  if (Current != null) {
			    _CurrentForm = _CurrentForm.ParentForm;
				  if (_CurrentForm == null) {HTMLDoc.Context.Session.CloseWorkspace(HTMLDoc, this);}
				  Current.Dispose(HTMLDoc.Context);}}}
}
