using System.Windows.Forms;
using Listes;
using System;


namespace LanveTo.Saison
{
    /// <summary>
    /// Pop Saison.
    /// </summary>
    partial class PopSaison : Form
    {
        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        public PopSaison()
        {
            this.InitializeComponent();
        }

        // En cas de clique sur la grille.
        private void browseRechercheRapide1_Click(object sender, System.EventArgs e)
        {
            // A single click on a row validates right away; there is no separate confirm button.
            this._Valide();
        }

        // Valider la sélection.
        private void _Valide()
        {
            // Nothing is raised when no valid row is selected.
            if (browseRechercheRapide1.SelectValide())
            {
                // The handler in AvSaison closes this form, so the popup is not closed here.
                if (this.EvGrilleSaison != null) this.EvGrilleSaison(this, new EventArgsSaison((GrilleSaison)browseRechercheRapide1.Items[browseRechercheRapide1.Selected].data[1].donnee));
            }
        }

        // Touche spécial du pop pop-up.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                // Return falls through to the base handling after the event is raised.
                this._Valide();
            }
            if (keyData == Keys.Escape)
            {
                this.Close();
                // Escape closes without raising EvGrilleSaison, so the current season is left
                // unchanged.
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
