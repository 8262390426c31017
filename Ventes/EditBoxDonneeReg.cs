/*
 * Edits one payment-related value whose meaning is set by ComportementReglement flags kept next to
 * it in a two-slot array. The same flag tests appear in four places, in the same order: the hint
 * shown on focus, PTDonneeReg turning the value into display text, OnValidating parsing the text
 * back, and Defaut resetting it. The order is Date, then any Devise bit, then an exact match on
 * the Type_Reglement bits. Assigning Donnee always re-renders the text, and OnValidating relies on
 * this to put the previous value back after bad input.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

using MelnoBex;
using DalvaFen;

using TemplateObjet.API;
using TemplateObjet.ParamsControl;

namespace Ventes
{
	/// <summary>
	/// Description résumée de EditBoxDonneeReg.
	/// </summary>
	public class EditBoxDonneeReg : EditBoxVte
	{
		/// <summary>
		/// One instance is shared by the Enter and Leave handlers, so Leave hides the hint that
		/// Enter showed on the same form.
		/// </summary>
		private VTooltip	_ToolTip		= new VTooltip();
		/// <summary>
		/// Slot 0 holds the value and slot 1 holds the ComportementReglement flags that choose its
		/// format. The Donnee setter replaces the whole array, so flags arrive together with the
		/// value.
		/// </summary>
		private object[]	_Donnee			= new object[2] ;

		//Constructeur
		public EditBoxDonneeReg()
		{
			_Edit.Enter				+= new EventHandler(_Edit_Enter);
			_Edit.Leave				+= new EventHandler(_Edit_Leave);

			// Until a caller assigns Donnee, the box behaves as FraisCaisse with an empty value.
			_Donnee[1] = ComportementReglement.FraisCaisse ; 
			_Donnee[0]="" ;
		}
        
        //Evenements de la fenêtre tooltip
        private void _Edit_Leave(object sender, EventArgs e)
        {
            System.Windows.Forms.Form LeForm		= _Edit.FindForm();
            _ToolTip.Hide(LeForm);
        }

        /// <summary>
        /// Picks the hint with the same priority as PTDonneeReg and shows it at the edit's position
        /// on the form.
        /// </summary>
        private void _Edit_Enter(object sender, EventArgs e)
        {
            System.Windows.Forms.Form LeForm		= _Edit.FindForm();
            Point pAfficherEn						= new Point();
            // Location is relative to the edit's parent, so it is converted to screen coordinates
            // and then to the form's client coordinates. The hint then lands on the edit even when
            // the edit is nested in containers.
            pAfficherEn								= _Edit.Parent.PointToScreen(_Edit.Location);
            pAfficherEn								= LeForm.PointToClient(pAfficherEn);
            string sMessage							= "";

            ComportementReglement comportementReglement =(ComportementReglement)_Donnee[1] ;
            if ((comportementReglement & ComportementReglement.Date) == ComportementReglement.Date)
            {
                sMessage = LoadResources.LoadPack.Translate("Entrer la date de remise en banque");
            }
            else 
            {
                // Any Devise bit selects the currency prompt, whatever the payment type bits are.
                if ((comportementReglement & ComportementReglement.Devise) != ComportementReglement.Normal )
                {
                    sMessage = LoadResources.LoadPack.Translate("Entrer le montant du réglement dans la devise");
                }
                else
                {
                    if ((comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Remise)
                    {
                        sMessage = LoadResources.LoadPack.Translate("Entrer le pourcentage de remise");
                    }
                    else
                    {
                        if ((comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.FraisCaisse)
                        {
                            sMessage = LoadResources.LoadPack.Translate("Entrer le motif des frais de caisse");
                        }
                        else
                        {
                            // Types such as Cheque or CarteCredit match no branch here, so an
                            // empty message is shown.
                            if ((comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.ReChargeCarte)
                            {
                                sMessage = LoadResources.LoadPack.Translate("Entrer le codes barres de la carte à recharger");
                            }
                        }
                    }
                }
            }
            _ToolTip.Show(sMessage, LeForm, pAfficherEn, Int32.MaxValue); 
        }

		public override object Donnee
		{
			get{ return _Donnee ; }
			// The value must be an object[] with the flags in slot 1; the cast throws otherwise.
			// The edit text is rebuilt at once from the new array.
			set
			{
				_Donnee = (object[])value ;
                _Edit.Text=PTDonneeReg(Parametre.CurrentUser.Params, _Donnee);
			}
		}

        /// <summary>
        /// Returns the display text for a value and flags pair. A Remise value of 0.15 goes through
        /// "{0:p}" and gives the current culture's percent form of 15. Card, room, transfer and
        /// cheque types are formatted as bar codes. Flags matching no branch give an empty string.
        /// </summary>
        public static string PTDonneeReg(IParamsValues UserParam, object[] Reader)
		{
			object			Data=Reader[0] ;
			ComportementReglement		Vat=(ComportementReglement)Reader[1] ;

            if ((Vat & ComportementReglement.Date) == ComportementReglement.Date)
                return (Listes.BListView.ReturnDate(Data)) ;

            if ((Vat & ComportementReglement.Devise) != 0)
                return (Listes.BListView.ReturnDouble0(Data)) ;

            if ((Vat & ComportementReglement.Type_Reglement) == ComportementReglement.Remise)
                return ((string.Format("{0:p}", Data))) ;

            if ((Vat & ComportementReglement.Type_Reglement) == ComportementReglement.FraisCaisse)
                return (Data.ToString()) ;

            if ((Vat & ComportementReglement.Type_Reglement) == ComportementReglement.ReChargeCarte
                || (Vat & ComportementReglement.Type_Reglement) == ComportementReglement.CarteCredit
                || (Vat & ComportementReglement.Type_Reglement) == ComportementReglement.Rooms
                || (Vat & ComportementReglement.Type_Reglement) == ComportementReglement.Virement
                || (Vat & ComportementReglement.Type_Reglement) == ComportementReglement.ABireon
                || (Vat & ComportementReglement.Type_Reglement) == ComportementReglement.ARireon
                || (Vat & ComportementReglement.Type_Reglement) == ComportementReglement.Cheque)
                return (FormatString.FormatageCodeBarre(Data.ToString())) ;

            return "" ;
		}

		/// <summary>
		/// Parses the trimmed text into slot 0, following the same priority as PTDonneeReg, and
		/// returns true on success. Any exception thrown by a conversion falls into the catch
		/// block.
		/// </summary>
		public override bool OnValidating()
		{  
			string Text=_Edit.Text.Trim() ;
            try
            {
                ComportementReglement comportementReglement = (ComportementReglement)_Donnee[1];

                if ((comportementReglement & ComportementReglement.Date) == ComportementReglement.Date)
                {
                    _Donnee[0] = FormatDate.GetDate(Text);
                    return true;
                }

                if ((comportementReglement & ComportementReglement.Devise) != ComportementReglement.Normal)
                {
                    // Group separators are removed and "." is mapped to the culture's decimal
                    // separator. In a comma-decimal culture, "12.50" therefore becomes "12,50"
                    // before Convert.ToDecimal.
                    Text = Text.Replace(NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator, "").Trim() ;
                    Text = Text.Replace(".", NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);
                    _Donnee[0] = Convert.ToDecimal(Text, NumberFormatInfo.CurrentInfo);
                    return true;
                }

                if ((comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Remise)
                {
                    Text = Text.Replace(NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator, "").Trim() ;
                    Text = Text.Replace(".", NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);
                    // The percent sign is dropped and the number is divided by 100, so "15 %" is
                    // stored as 0.15, which PTDonneeReg displays as a percent again.
                    Text = Text.Replace('%', ' ').Trim();
                    _Donnee[0] = Convert.ToDecimal(Text, NumberFormatInfo.CurrentInfo) / 100;
                    return true;
                }
                if ((comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.FraisCaisse)
                {
                    _Donnee[0] = Text;
                    return true;
                }
                if ((comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.ReChargeCarte
                    || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.CarteCredit
                    || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Rooms
                    || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Virement
                    || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.ABireon
                    || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.ARireon
                    || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Cheque)
                {
                    _Donnee[0] = FormatString.SuppressionEspace(Text);
                    return true;
                }
            }
            catch
            {
                // The abandon keyword is accepted in any letter case and stored as text instead of
                // a number.
                if (Text.ToUpper() == OVentes.Abandon) //Abandonner
				 {
					_Donnee[0] = Text ;
					return true;
				}

				// Slot 0 is unchanged after the failed parse, so reassigning through the setter
				// rewrites the edit text from the last good value.
				Donnee = _Donnee ;  //on restore lavaleur prédente
			}
			// This is also reached when the flags match no branch, and in that case the text is
			// not rewritten.
			return false ;
		}
        
   
		public override void Defaut()
		{
			// The checks are not exclusive, so a later match overwrites an earlier one. With both
			// Date and Devise set, the value ends at 0. A Remise default of 1 displays as 100
			// percent. Only slot 0 changes; the edit text is left as it is.
			ComportementReglement ComportementReglement=(ComportementReglement)(_Donnee[1]) ;

            if ((ComportementReglement & ComportementReglement.Date) == ComportementReglement.Date)
				_Donnee[0] = DateTime.MinValue ;

            if ((ComportementReglement & ComportementReglement.Devise) != 0)
				_Donnee[0] = 0 ;
            
            if ((ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Remise)
                _Donnee[0] = 1;

            if ((ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.FraisCaisse
                || (ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.ReChargeCarte
                || (ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.CarteCredit
                || (ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Rooms
                || (ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Virement
                || (ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.ABireon
                || (ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.ARireon
                || (ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Cheque)
                _Donnee[0] = "";
		}
    }
}
