/*
 * A tab page that is visible only while it is the current tab of its WTabForms parent. That
 * parent's combo shows its title, icon and explanations.
 */
using LoadResources;
using web_ui.Base;

namespace web_ui.Controls
{
    public class WTabForm : WContainer {
    public override bool IsVisible { get {
    WTabForms p = _Parent as WTabForms;
			  if (p != null && p.CurrentForm == this) return true;
			  return false;} 
    }

    public LString Title = LString.Empty;
    public string Icon = "";
    public LString Explainations = LString.Empty;
    public WTabForm(LString title, LString explainations = null) {
    Title = title;
		  // A null explanation becomes empty.
		  if (explainations == null) Explainations = LString.Empty;
		  else Explainations = explainations;
		  }

    protected override void ToHTML(HTMLRenderer HTMLDoc) { base.ToHTML(HTMLDoc);  } 
  }
}
