using System;
using System.ComponentModel;
using System.Windows.Forms;
using Listes;

namespace Objectif.Object
{
	/// <summary>
	/// Browse whose rows are keyed by date, one row per open day of the month.
	/// </summary>
	public class NewListeObjectif : BrowseMem<DateTime>
	{
		private System.ComponentModel.IContainer components = null;

		public NewListeObjectif()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur de composants
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
