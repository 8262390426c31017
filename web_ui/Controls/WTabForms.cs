/*
 * Holds tab pages behind a selection combo. Adding WTabForm children rebuilds the combo's items.
 * Choosing an item finds the tab with the matching _ID, makes it current, and replaces the content
 * div on the page through jQuery empty and append. Rendering draws the combo, then only the
 * current tab.
 */
using System.Collections.Generic;
using LoadResources;
using web_ui.Base;
using web_ui.Controls.Events;
using web_ui.Controls.WList;

namespace web_ui.Controls
{
    public class WTabForms : WContainer {
    private readonly WManualSelectionList _SelCombo;
    public WManualSelectionList SelectionCombo { get { return _SelCombo; } }

    public WTabForm CurrentForm { get { return _CurrentForm; } }

    private readonly List<WTabForm> _TabForms = new List<WTabForm>();
    private WTabForm _CurrentForm = null;
    public WTabForms(HTTPContext httpContext) {
    _SelCombo = new WManualSelectionList(httpContext, new LocalizableString("Sélection de la feuille de données"), false, new WManualSelectionList.Item[0]);
    // An empty selection or an unknown id sets the current tab to null, but the page content is
    // left unchanged.
    _SelCombo.SelectChange += args => {
        WTabForm found = null;
        if (args.SelectedItemsRef.Length > 0) {
        foreach (WTabForm tabForm in _TabForms) {
       if (tabForm._ID == args.SelectedItemsRef[0]) { found = tabForm; break; }}}
       _CurrentForm = found;
			  if (found != null) {
        args.HTMLDoc.RenderThrowJQuery(_ID, "empty");
        args.HTMLDoc.RenderThrowJQuery(_ID, "append", found);}}; 		}

      protected override void OnInit(HTTPContext httpContext) {
      // The combo is initialised and parented only on the first Init, while it has no parent.
      if (_SelCombo.Parent == null) { _SelCombo.Init(httpContext); _SelCombo.SetParent(httpContext, this);}
      base.OnInit(httpContext);}

      private void RecomputeConnector() {
      _SelCombo.ClearData();
      int i = 0;
      // The whole item list is rebuilt in order each time. With tabs A, B and C, the items get
      // indexes 0, 1 and 2.
      foreach (var tabforms in _TabForms) _SelCombo.Add(new ConnectorWTabForm(i++, tabforms));}

      private class ConnectorWTabForm : WManualSelectionList.Item {
      public WTabForm TabForm { get { return Tag as WTabForm; } }

      /// <summary>
      /// An empty or null icon falls back to the default bullet image.
      /// </summary>
      public ConnectorWTabForm(int index, WTabForm form) : base(index, form.Title, form._ID, !(form.Icon == "" || form.Icon == null) ? form.Icon : "/iw/imgs/puce.png", form.Explainations, form) {}

      /// <summary>
      /// The id is the tab's _ID, which SelectChange compares against.
      /// </summary>
      public override object GetId() { return (Tag as WTabForm)._ID;}}

      public override void Add(HTTPContext httpContext, params WElement[] elements) {
      bool refresh = false;
		  if (elements != null)
		    foreach (WElement element in elements) {
		   if (element is WTabForm) {
		   _TabForms.Add((WTabForm)element);
			 refresh = true;}}
			 // Only additions that include a WTabForm rebuild the combo. All elements still go to
			 // the base container.
			 if (refresh) RecomputeConnector();
			 base.Add(httpContext, elements);}

      protected override void ToHTML(HTMLRenderer HTMLDoc) {
      if (_SelCombo.Parent == this)_SelCombo.Render(HTMLDoc);
	    HTMLDoc.Renderer.OpenTag("div", false, _ID);
			  try {WTabForm TabForm = _CurrentForm;
					  if (TabForm != null) TabForm.Render(HTMLDoc);} 
					  finally {HTMLDoc.Renderer.CloseTag();}} 
    }
}
