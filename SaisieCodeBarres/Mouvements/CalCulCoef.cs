/*
 * Computes a coefficient either as sale price over purchase price or as one plus a margin rate.
 * The result is shown live in a label that is rewritten on every numeric change and on every mode
 * switch. GetValues reads back the three inputs and the chosen mode, and SetValues puts earlier
 * numbers back in the same order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using ObnoTor;

namespace Mouvements.Utilitaires
{
    /// <summary>
    /// Calcul du coefficient d'une saisie : prix de vente sur prix d'achat, ou 1 + taux de marge.
    /// Les valeurs saisies (et le mode, Tag) sont rendues par GetValues pour la prochaine ouverture.
    /// </summary>
    public class CalCulCoef : VForm
    {
        private VRadioButton vRadioPrix;
        private VRadioButton vRadioMarge;
        private VNumericUpDown vNumPA;
        private VNumericUpDown vNumPV;
        private VNumericUpDown vNumMarge;
        private VLabel vLabelCoef;

        public CalCulCoef()
        {
            Text = LoadPack.Translate("Calcul du coefficient");
            ClientSize = new Size(320, 190);
            vRadioPrix = new VRadioButton();
            vRadioPrix.Text = LoadPack.Translate("Prix de vente / prix d'achat");
            vRadioPrix.SetBounds(10, 10, 300, 20);
            vRadioPrix.Checked = true;
            // Nombre adds each field's label and box to the form itself, which is why these boxes
            // are absent from the AddRange below.
            vNumPA = Nombre(30, 35, LoadPack.Translate("Prix d'achat"));
            vNumPV = Nombre(30, 60, LoadPack.Translate("Prix de vente"));
            vRadioMarge = new VRadioButton();
            vRadioMarge.Text = LoadPack.Translate("Taux de marge (%)");
            vRadioMarge.SetBounds(10, 90, 300, 20);
            vNumMarge = Nombre(30, 115, LoadPack.Translate("Taux"));
            vLabelCoef = new VLabel();
            vLabelCoef.SetBounds(10, 150, 150, 20);
            VButton vOk = new VButton();
            vOk.Text = LoadPack.Translate("&Valider");
            vOk.SetBounds(170, 150, 65, 25);
            vOk.Click += delegate { DialogResult = DialogResult.OK; Close(); };
            VButton vAnnuler = new VButton();
            vAnnuler.Text = LoadPack.Translate("&Annuler");
            vAnnuler.SetBounds(245, 150, 65, 25);
            vAnnuler.Click += delegate { DialogResult = DialogResult.Cancel; Close(); };
            Controls.AddRange(new Control[] { vRadioPrix, vRadioMarge, vLabelCoef, vOk, vAnnuler });
            AcceptButton = vOk;
            CancelButton = vAnnuler;
            // Only the first radio button is hooked: both sit on the form, so checking the other
            // one unchecks this one and raises the same event.
            vRadioPrix.CheckedChanged += delegate { AfficheCoef(); };
            // Fills the label once for the starting state, before any value changes.
            AfficheCoef();
        }

        private VNumericUpDown Nombre(int x, int y, string Libelle)
        {
            VLabel label = new VLabel();
            label.Text = Libelle;
            label.SetBounds(x, y + 2, 120, 20);
            VNumericUpDown num = new VNumericUpDown();
            num.DecimalPlaces = 2;
            num.Maximum = 1000000;
            num.SetBounds(x + 130, y, 120, 20);
            // Every box recomputes the label as soon as its value changes, including changes made
            // by SetValues.
            num.ValueChanged += delegate { AfficheCoef(); };
            Controls.Add(label);
            Controls.Add(num);
            return num;
        }

        private void AfficheCoef()
        {
            // The label shows at most four decimals, with trailing zeros dropped, so 1.2500
            // displays as "1.25".
            vLabelCoef.Text = LoadPack.Translate("Coefficient") + " : " + Coef.ToString("0.####");
        }

        /// <summary>Le coefficient calculé (0 quand le prix d'achat manque).</summary>
        public decimal Coef
        {
            get
            {
                // Margin mode: 25 gives 1 + 25/100 = 1.25, with no rounding. Price mode: PA 3 and
                // PV 10 give 3.3333, rounded to four places. PA 0 returns 0 instead of dividing by
                // zero.
                if (vRadioMarge.Checked)
                    return 1 + vNumMarge.Value / 100;
                return vNumPA.Value == 0 ? 0 : Math.Round(vNumPV.Value / vNumPA.Value, 4);
            }
        }

        /// <summary>Reprend les valeurs rendues par GetValues (prix d'achat, prix de vente, taux).</summary>
        public void SetValues(decimal[] Values)
        {
            // An array that is null or has fewer than three values leaves the current inputs as
            // they are.
            if (Values == null || Values.Length < 3)
                return;
            vNumPA.Value = Values[0];
            vNumPV.Value = Values[1];
            vNumMarge.Value = Values[2];
        }

        /// <summary>Les valeurs saisies ; Tag reçoit le mode (0 par les prix, 1 par le taux).</summary>
        public decimal[] GetValues(ref int Tag)
        {
            Tag = vRadioMarge.Checked ? 1 : 0;
            // The order is purchase price, sale price, rate, which are the same indices SetValues
            // reads.
            return new decimal[] { vNumPA.Value, vNumPV.Value, vNumMarge.Value };
        }
    }
}
