using System.Windows.Forms;
using LoadResources;
using norteRo.Metier.Mouvement;

namespace GestionVte.Solde
{
    /// <summary>
    /// Saisie d'une démarque du solde en masse : utilisée ou non, en pourcentage ou en montant fixe.
    /// Le pourcentage est saisi en pour cent (30 pour 30 %), le calcul le reçoit en fraction.
    /// </summary>
    internal class UserPrixS : UserControl
    {
        private GroupBox _Groupe = new GroupBox();
        private CheckBox _Use = new CheckBox();
        private RadioButton _P100 = new RadioButton();
        private RadioButton _Fixe = new RadioButton();
        private NumericUpDown _Valeur = new NumericUpDown();

        public UserPrixS()
        {
            _Use.Text = LoadPack.Translate("Utiliser");
            _Use.SetBounds(8, 18, 110, 20);
            _P100.Text = LoadPack.Translate("Pourcentage");
            _P100.SetBounds(8, 40, 110, 20);
            _P100.Checked = true;
            _Fixe.Text = LoadPack.Translate("Montant fixe");
            _Fixe.SetBounds(8, 62, 110, 20);
            _Valeur.DecimalPlaces = 2;
            _Valeur.Maximum = 999999999;
            _Valeur.SetBounds(8, 86, 110, 20);
            _Use.CheckedChanged += delegate { _P100.Enabled = _Fixe.Enabled = _Valeur.Enabled = _Use.Checked; };
            _Groupe.Dock = DockStyle.Fill;
            _Groupe.Controls.AddRange(new Control[] { _Use, _P100, _Fixe, _Valeur });
            Controls.Add(_Groupe);
        }

        public string Nom { get { return _Groupe.Text; } set { _Groupe.Text = value; } }
        public bool IsUse { get { return _Use.Checked; } set { _Use.Checked = value; } }
        public bool IsFixe { get { return _Fixe.Checked; } set { _Fixe.Checked = value; _P100.Checked = !value; } }
        public decimal Valeur { get { return _Valeur.Value; } set { _Valeur.Value = value; } }

        /// <summary>
        /// Vrai quand la démarque utilisée semble erronée : pourcentage hors de ]0, 100[ ou montant nul.
        /// </summary>
        public bool IsWarning()
        {
            if (!IsUse)
                return false;
            return IsFixe ? Valeur <= 0 : (Valeur <= 0 || Valeur >= 100);
        }

        public MetierSolde.InfoCalcul GetInfoCalcul()
        {
            return new MetierSolde.InfoCalcul(IsUse, IsFixe, IsFixe ? Valeur : Valeur / 100M);
        }
    }
}
