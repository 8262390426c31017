/*
 * Renders the user menu: a header button with the avatar, and a hidden panel showing profile
 * details, one entry per plugin web form, and a disconnect link. Clicking an entry retracts the
 * menu and sends a launch event carrying the plugin's type to this element. OnRequest turns that
 * type back into a plugin, then either focuses an existing workspace or creates and opens a new
 * form. The entry ids from the markup loop must match those in the script loop.
 */
using System;
using PlugIns;
using TemplateObjet;
using VB = LoadResources.LoadPack;
using web_ui.Base;
using web_ui.Containers;

namespace web_ui.Controls
{
    public class WMenu : WElement
    {
    public WMenu(HTMLRenderer HTMLDoc)
	    {
		  }

          protected override void OnInit(HTTPContext httpContext)
    {
                    }

    public void CallButtonToHTML(HTMLRenderer HTMLDoc)
    {
       // Fetches the avatar URL for the current user's profile.
       string AvatarUrl = HTMLDoc.Context.Session.GetAvatar(HTMLDoc.Context, HTMLDoc.Context.Session.UserParams.No_Profil, null, "tiny", 96);
		   HTMLDoc.Renderer.OpenTag("div", false, null, "WMenuHeader");
		     try {
		     HTMLDoc.Renderer.Image(AvatarUrl, null, LoadResources.StringAddons.ToLString("Menu"));
		// The handler is bound by class, so every element with WMenuHeader class expands the menu.
		HTMLDoc.Renderer.JS_AtLoad("OnClickDo($('.WMenuHeader'), expandMenu);");}
		  finally {HTMLDoc.Renderer.CloseTag();}}

    protected override void ToHTML(HTMLRenderer HTMLDoc) {
       string AvatarUrl = HTMLDoc.Context.Session.GetAvatar(HTMLDoc.Context, HTMLDoc.Context.Session.UserParams.No_Profil, null, "tiny", 96);
			// The overlay starts hidden and uses the fixed id WMenu. A click on it retracts the
			// menu, while the inner panel carries this element's _ID for events.
			HTMLDoc.Renderer.OpenTag("div", false, "WMenu", @"WMenu", null, null, false, HtmlAttribute.New(new string[] { "style", @"display: none;" }));
			try {
			  HTMLDoc.Renderer.JS_AtLoad(@"OnClickDo($('#WMenu'), retractMenu);");
				HTMLDoc.Renderer.OpenTag("div", false, null, @"background", "");
				HTMLDoc.Renderer.OpenTag("div", false, _ID, @"menu-general");
				try {
				  HTMLDoc.Renderer.OpenTag("div", false, null, "menu-head");
					try {
						HTMLDoc.Renderer.OpenTag("p", false, null, "full-desc");
						try {
						HTMLDoc.Renderer.Image(AvatarUrl, "menu-profil-picture");
						// Placeholder {0} is the username with words capitalised, {1} the
						// description of the session's program type, and {2} the client's remote
						// IP address.
						HTMLDoc.Renderer.TranslateAndWriteValue(LoadResources.StringAddons.ToLString(@"Vous êtes actuellement connecté avec le profil [[{0}]] depuis [[[{2}]]]. Vous utilisez un jeton de type [[[{1}]]]"), TemplateObjet.API.FormatString.UcWords(HTMLDoc.Context.Session.UserParams.Username), EnumDescription.ReturnDescription(HTMLDoc.Culture, HTMLDoc.Context.Session.InternalSession.ProgramType), HTMLDoc.Response.Request.RemoteEndpoint.Address.ToString());}
						finally {HTMLDoc.Renderer.CloseTag();}
						HTMLDoc.Renderer.OpenTag("p", false, null, "mini-desc");
						try {HTMLDoc.Renderer.Image(AvatarUrl, "menu-profil-picture");
						HTMLDoc.Renderer.WriteValue(TemplateObjet.API.FormatString.UcWords(HTMLDoc.Context.Session.UserParams.Username) + " // " + TemplateObjet.EnumDescription.ReturnDescription(HTMLDoc.Culture, HTMLDoc.Context.Session.InternalSession.ProgramType));} 
						finally {HTMLDoc.Renderer.CloseTag();}}
					finally {HTMLDoc.Renderer.CloseTag();}
					HTMLDoc.Renderer.OpenTag("div", false, null, "menu-content");
					try {HTMLDoc.Renderer.OpenTag("ul", false, null);
						// Entries get ids menuEntry0, menuEntry1 and so on, in the order of this
						// array.
						try {PluginWebForm[] WebForms = PluginManager.DefaultManager.GetPluginWebForms();
							int index = 0;
							foreach ( PluginWebForm item in WebForms) {
							HTMLDoc.Renderer.OpenTag("li", false, null);
							try { HTMLDoc.Renderer.OpenTag("span", false, "menuEntry" + index++, "clickable");
							try { HTMLDoc.Renderer.AAImage("/iw/imgs/" + item.IconName + ".png", "menu-logo");
							 HTMLDoc.Renderer.OpenTag("span", false, null, @"menu-title", item.WebFormName.Translate(HTMLDoc.Culture));}
							finally {HTMLDoc.Renderer.CloseTag();}}
							finally {HTMLDoc.Renderer.CloseTag();}}
							// The index is reset so the script loop binds the same ids in the same
							// order. The third plugin, for example, is menuEntry2 in both loops.
							index = 0;
							foreach (PluginWebForm item in WebForms)
							HTMLDoc.Renderer.JS_AtLoad(@"OnClickDo($('#menuEntry" + index++ + @"'), function() { retractMenu(); sendEvent('" + _ID + @"', 'launch', 'plugin=" + item.CallEntry.ToString() + @"', true); } );");}
						finally {HTMLDoc.Renderer.CloseTag();}}
					finally {HTMLDoc.Renderer.CloseTag();}
					HTMLDoc.Renderer.OpenTag("div", false, null, "menu-foot");
					// Disconnecting only sends the browser to /login.
					try {HTMLDoc.Renderer.JS_AtLoad(@"OnClickDo($('#disconnect'), function () { window.location = '/login'; });");
						HTMLDoc.Renderer.OpenTag("p", true, "disconnect", @"clickable");
						try {HTMLDoc.Renderer.WriteValue(VB.Translate(HTMLDoc.Culture, "Déconnexion"));} 
						finally {HTMLDoc.Renderer.CloseTag();}}
					finally {HTMLDoc.Renderer.CloseTag();}}
				finally {HTMLDoc.Renderer.CloseTag();}}
			finally {HTMLDoc.Renderer.CloseTag();}
      // On touch devices taps are mapped to the same expand, retract and click actions.
      HTMLDoc.Renderer.JS_AtLoad(@"if (supportsTouch) $('.WMenuHeader').hammer({ prevent_default: true }).bind('tap', function (e) { expandMenu(); });");
      HTMLDoc.Renderer.JS_AtLoad(@"if (supportsTouch) $('#WMenu').hammer({ prevent_default: true }).bind('tap', function (e) { retractMenu(); });");
      HTMLDoc.Renderer.JS_AtLoad(@"if (supportsTouch) $('#WMenu').find('.clickable').hammer({ prevent_default: true }).bind('tap', function (e) { $(this).click(); });");
     }

    public override void OnRequest(HTMLRenderer HTMLDoc)
	    {
		    switch (HTMLDoc.Response.Request.QueryData["event"])
				{
				case "launch":
				  // An unknown plugin value answers Not Found and opens nothing.
				  PluginWebForm PlugIn = PluginManager.DefaultManager.GetPluginWebFormForType(HTMLDoc.Response.Request.QueryData["plugin"]);
					if (PlugIn == null) {
					  HTMLDoc.Response.ResponseCode = EmbeddedHttpServer.Constants.HttpResponseCode.NotFound;
					    break;}
					
					// For a one-time plugin, a workspace whose current form has exactly the
					// plugin's type is focused instead of opening another.
					if (PlugIn.LaunchOneTime) {
					foreach (WWorkspace ws in HTMLDoc.Context.Session.GetWorkspaces()) {
					if (ws.CurrentForm.GetType() == PlugIn.CallEntry) {
					  ws.SetFocus(HTMLDoc);
						return;}}}
					
				  // The form is built through its parameterless constructor. A type that is not a
				  // WForm answers Not Found; otherwise Open without a parent gives it a new
				  // workspace.
				  WForm form = Activator.CreateInstance(PlugIn.CallEntry) as WForm;
					if (form == null) HTMLDoc.Response.ResponseCode = EmbeddedHttpServer.Constants.HttpResponseCode.NotFound;
					else form.Open(HTMLDoc);	
				  break;
				default:
				    base.OnRequest(HTMLDoc);
				    break;}
    }
}
}
