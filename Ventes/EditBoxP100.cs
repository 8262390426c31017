/*
 * Percentage input box: the Donnee setter turns a decimal fraction into text in the culture's
 * percent format, and OnValidating reads the typed text back into a fraction. Both sides remove
 * the currency group separator and map "." to the currency decimal separator before parsing. Text
 * that does not parse is kept as it is only when it equals OVentes.Abandon; any other failed parse
 * restores the last accepted value.
 */
namespace Ventes
{
    using System;

    public class EditBoxP100 : EditBoxVte
    {
        private object _Donnee = 0;
        public override object Donnee
        {
            get
            {
                return this._Donnee;
            }
            set
            {
                string Taux = value.ToString();
                Taux = Taux.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator, "").Trim();
                Taux = Taux.Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);
                if (TemplateObjet.API.FormatString.IsNumeric(Taux))
                {
                    this._Donnee = System.Convert.ToDecimal(Taux, System.Globalization.NumberFormatInfo.CurrentInfo);
                    // The "p" format multiplies by 100, so a stored 0.15 shows as about 15 % in
                    // the current culture.
                    base._Edit.Text = base._Edit.Text = string.Format("{0:p}", this._Donnee);
                }
                else
                {
                    this._Donnee = value;
                    base._Edit.Text = this._Donnee.ToString();
                }
            }
        }
        public override bool OnValidating()
        {
            bool rx;
            string Taux;

            Taux = base._Edit.Text.Trim();
            try
            {
                Taux = Taux.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator, "").Trim();
                Taux = Taux.Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);
                Taux = Taux.Replace('%', ' ').Trim();
                // Dividing by 100 undoes the percent display: "15 %" becomes "15" and then 0.15,
                // the form the setter expects.
                this._Donnee = System.Convert.ToDecimal(Taux, System.Globalization.NumberFormatInfo.CurrentInfo) / 100;
                rx = true;
            }
            catch
            {
                if (Taux.ToUpper() == Ventes.OVentes.Abandon)
                {
                    this._Donnee = Taux;
                    rx = true;
                }
                else
                {
                    // Writing through the property redraws the box with the previous value.
                    Donnee = this._Donnee;
                    rx = false;
                }
            }
            return rx;
        }

        public override void Defaut()
        {
            Donnee = 0D;
        }
    }
}
