/*
 * Edits the dated rates of one tax inside a tax group. AddList binds the tax and its group, and
 * Remplit reloads the list from the group after each add or delete. Rates are typed as
 * percentages, divided by 100 before reaching the group, and multiplied back for display. The
 * check box gates the other controls, which Active keeps disabled until a tax is bound.
 */
using System;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using RepMetier;
using RepGestionBase.Replication;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>
    /// Une taxe d'un groupe de taxes (ParamGroupe_TaxeModif) : la case qui l'active et ses taux
    /// datés, chacun s'appliquant à partir de sa date, saisis et montrés en pour cent (la base les tient en fraction).
    /// </summary>
    public class avTauxTaxe : VUserControl
    {
        public VCheckBox vCheckBox1 = new VCheckBox();
        private ListBox vListTaux = new ListBox();
        private DateTimePicker vDate = new DateTimePicker();
        private NumericUpDown vTaux = new NumericUpDown();
        private Button vAjouter = new Button();
        private Button vSupprimer = new Button();
        private MagicNumber _Taxe = null;
        private MetierGroupeTaxe _Metier = null;
        /// <summary>
        /// Set on Validating when the rate box was left blank, so the add button ignores the value
        /// the box still holds.
        /// </summary>
        private bool _Efface = false;

        public avTauxTaxe()
        {
            vCheckBox1.SetBounds(6, 6, 290, 20);
            vListTaux.SetBounds(6, 32, 290, 160);
            vListTaux.FormattingEnabled = true;
            vDate.Format = DateTimePickerFormat.Short;
            vDate.SetBounds(6, 198, 110, 21);
            // With no Maximum set, the NumericUpDown defaults bound the entry to 0 through 100
            // percent.
            vTaux.DecimalPlaces = 2;
            vTaux.SetBounds(122, 198, 70, 21);
            vAjouter.Text = LoadPack.Translate("Ajouter");
            vAjouter.SetBounds(198, 197, 98, 24);
            vSupprimer.Text = LoadPack.Translate("Supprimer");
            vSupprimer.SetBounds(198, 225, 98, 24);
            // Un taux effacé n'ajoute rien : Mono rend à la saisie quittée vide sa dernière valeur
            vTaux.Validating += delegate { _Efface = vTaux.Text.Trim() == ""; };
            vAjouter.Click += delegate
            {
                if (_Efface || vTaux.Text.Trim() == "") return;
                // A typed 5.50 reaches the group as 0.055; the list is then reloaded from the
                // group, not updated in place.
                _Metier.AddTauxTaxe(_Taxe, vDate.Value, vTaux.Value / 100);
                Remplit();
            };
            vSupprimer.Click += delegate
            {
                MetierGroupeTaxe.TauxTaxe Taux = vListTaux.SelectedItem as MetierGroupeTaxe.TauxTaxe;
                if (Taux == null) return;
                // Removes by the rate's MagicRef; the selected row only supplies that key.
                _Metier.DeleteTauxTaxe(_Taxe, Taux.MagicRef);
                Remplit();
            };
            vCheckBox1.CheckedChanged += delegate { Active(); };
            vListTaux.Format += delegate(object sender, ListControlConvertEventArgs e)
            {
                MetierGroupeTaxe.TauxTaxe Taux = (MetierGroupeTaxe.TauxTaxe)e.ListItem;
                // A stored 0.055 shows as "5.50 % du " followed by the short date.
                e.Value = LoadPack.StringFormat("{1:0.00} % du {0:d}", Taux.Date, Taux.Taux * 100);
            };
            Controls.AddRange(new Control[] { vCheckBox1, vListTaux, vDate, vTaux, vAjouter, vSupprimer });
            // No tax is bound yet here, so every control except the check box starts disabled.
            Active();
        }

        /// <summary>Montre les taux de la taxe Taxe du groupe Metier</summary>
        public void AddList(MagicNumber Taxe, MetierGroupeTaxe Metier)
        {
            _Taxe = Taxe;
            _Metier = Metier;
            Remplit();
        }

        private void Remplit()
        {
            vListTaux.Items.Clear();
            if (_Metier != null && _Taxe != null)
                foreach (MetierGroupeTaxe.TauxTaxe Taux in _Metier.GetTauxTaxe(_Taxe))
                    vListTaux.Items.Add(Taux);
            Active();
        }

        private void Active()
        {
            bool Actif = vCheckBox1.Checked && _Taxe != null;
            vListTaux.Enabled = vDate.Enabled = vTaux.Enabled = vAjouter.Enabled = vSupprimer.Enabled = Actif;
        }
    }
}
