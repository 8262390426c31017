/*
 * Money-entry cell editor over the numeric editor: it keeps a two-slot array of amount and symbol,
 * syncing the amount slot with the inner numeric box on each read and write, and sets decimal
 * places from the current user's settings.
 */
using System;
using MelnoBex;
using Parametre;
using Listes;

namespace AvTextBox
{
    public class AvRControlMonetaire : AvRControlNumerique
    {
        object[] _Donnee = new object[2] ;
        public override object Donnee
        {
            set
            {
                if (value != null)
                {
                    // Replaces the stored array with the caller's own array; a value that is not
                    // an object array throws on this cast.
                    _Donnee = (object[])value;
                    AvNumerique.ValueDouble = BListView.ConvertDouble(_Donnee[0]);
                }
            }
            get
            {
                // Returns the stored array itself, so callers share it with this control.
                _Donnee[0] = AvNumerique.ValueDouble;
                return _Donnee;
            }
        }

        public AvRControlMonetaire()
        {
            _Donnee[0] = (decimal)0;
            _Donnee[1] = "";
            AvNumerique.DecimalPlaces = Parametre.CurrentUser.Params.Comportement.TailleDecimal;
		}

		public AvRControlMonetaire(VNumericUpDown AvNumerique,string symbole)
        {
            _Donnee[0] = (decimal)0;
            _Donnee[1] = symbole;
            this.AvNumerique.DecimalPlaces = Parametre.CurrentUser.Params.Comportement.TailleDecimal;
        }

		// Win Form Designer

		private
			void InitializeComponent()
		{
			this.SuspendLayout();
			this.Name = "AvRControlMonetaire";
			this.Size = new System.Drawing.Size(150, 39);
			this.ResumeLayout(false);

		}
        public override void SelectEdit(BColumnHeader Column, Int32 Ligne)
        {
            AvNumerique.DecimalPlaces = Parametre.CurrentUser.Params.Comportement.TailleDecimal;
            this.SelectAll();
        }
    }
}
