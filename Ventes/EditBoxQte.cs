/*
 * Edits an integer quantity. Values round-trip between an Int32 and text with thousand separators,
 * and the abandon keyword is also accepted.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using TemplateObjet.API;
using TemplateObjet.ParamsControl;

namespace Ventes
{
	/// <summary>
	/// Description résumée de EditBoxQte.
	/// </summary>
	public class EditBoxQte : EditBoxVte
	{
		//Constructeur
		public EditBoxQte()
		{}

		private object _Donnee  = 0;

		public override object Donnee
		{
			get 
			{ return _Donnee ; }
			set 
			{
                // Numeric input is stored as an Int32 and shown with group separators, so 1234
                // reads "1,234" under en-US. Anything else, such as the abandon text, is stored
                // and shown as given.
                if (FormatString.IsNumeric(value.ToString()))
                {
                    _Donnee = Convert.ToInt32(value);
                    _Edit.Text = String.Format("{0:n0}", _Donnee);
                }
                else
                {
                    _Donnee = value;
                    _Edit.Text = _Donnee.ToString();
                }
			}
		}

        
        public override bool OnValidating()
		{ 
			string Text=_Edit.Text.Trim() ;
			try
			{
                // AllowThousands lets the text produced by "{0:n0}" parse back to the same number.
                _Donnee = Int32.Parse(Text, NumberStyles.Integer | NumberStyles.AllowThousands);
                return true;
 
			}
			catch
			{
                if (Text.ToUpper() == OVentes.Abandon) //Abandonner
				{
					_Donnee = Text ;
					return true;
				}

				// The field still holds the last good value, so the setter restores the displayed
				// text.
				Donnee = _Donnee ;  //on restore lavaleur prédente
			}
			return false ;
		}

		public override void Defaut()
		{
            // This goes through the setter, so the edit shows "0" as well.
            Donnee = 0;
		}
	}
}
