/*
 * Themed tool strip. UpdateIU applies the theme background and text colors, then passes the update
 * on through VUserControl.IUpDateIUControl.
 */
#region Using Directives

using System.Windows.Forms;
using Parametre;
using TemplateObjet;

#endregion

namespace MelnoBex
{
	public class VToolStrip : ToolStrip, IUpdateIU
	{

		public VToolStrip():base()
		{
			InitializeComponent();
		}
		#region IUpdateIU Members
		public virtual void UpdateIU(UserConfort UserConfort)
		{
            if (Parametre.Params.DesignMode) return;
			BackColor = CurrentUser.Params.Theme.ParamsCouleurfond1;
			ForeColor = CurrentUser.Params.Theme.ParamsCouleurText;
				
			VUserControl.IUpDateIUControl(this,UserConfort);
		}

		private void InitializeComponent()
		{
		    ParentChanged += new System.EventHandler(VToolStrip_ParentChanged);
		}

		/// <summary>
		/// Each time the strip gets a new parent, it looks up its form. If that form supplies user
		/// comfort settings, the strip re-themes itself at once.
		/// </summary>
		private void VToolStrip_ParentChanged(object sender, System.EventArgs e)
		{
		    IUserConfort UserConfort = FindForm() as IUserConfort;
			if (UserConfort!=null) UpdateIU(UserConfort.UserConfort);	
		}
        #endregion
    }
}
