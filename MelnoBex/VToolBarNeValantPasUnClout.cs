/*
 * Themed legacy toolbar. Outside design mode, UpdateIU copies the parent's background and applies
 * the theme text color. It then passes the update on through VUserControl.IUpDateIUControl.
 */
#region Using Directives

using System.Windows.Forms;
using Parametre;
using TemplateObjet;

#endregion

namespace MelnoBex
{
	public class VToolBarNeValantPasUnClout : ToolBar, IUpdateIU
	{

        internal const int __TailleDropDownButton = 12;

		#region Constructor 
		//Constructeur
		
		public VToolBarNeValantPasUnClout():base()
		{
			InitializeComponent();
		

		}
        private void InitializeComponent()
        {
        }
        public virtual void UpdateIU(UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode) return;
            // The background is read from the parent, so a parent must be set when UpdateIU runs.
            BackColor = Parent.BackColor;
            ForeColor = CurrentUser.Params.Theme.ParamsCouleurText;
            VUserControl.IUpDateIUControl(this,UserConfort);
        }
		#endregion
	}
}
