/*
 * Wraps a quick-search browse grid in a popup form. Assigning Liste hands the list to the grid and
 * calls GeneListeNonThread. A grid click or the Return key raises EvGrilleNiveau with the selected
 * item, and Escape closes the popup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Listes;

namespace AvControl.GrilleNiveau
{
    internal partial class PopGrilleNiveau : Form
    {
        [Description("Evénement de sélection")]
        [Browsable(true)]
        [Category("PopGrilleNiveau")]
        public event EventHandler<EventArgsGrilleNiveau> EvGrilleNiveau = null;

        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<GrilleNiveau> Liste
        {
            get
            {
                return browseRechercheRapide1.Liste;
            }
            set
            {
                browseRechercheRapide1.Liste = value;
                // Runs after the assignment, so the grid works from the new list.
                browseRechercheRapide1.GeneListeNonThread();
            }
        }

        public PopGrilleNiveau()
        {
            InitializeComponent();
        }

        private void browseRechercheRapide1_Click(object sender, EventArgs e)
        {
            _Valide();
        }

        private void _Valide()
        {
            // The event fires only when SelectValide returns true. The item is read from the
            // second data cell of the selected row and cast to GrilleNiveau.
            if (browseRechercheRapide1.SelectValide())
            {
                if (EvGrilleNiveau != null)
                    EvGrilleNiveau(this, new EventArgsGrilleNiveau((GrilleNiveau)browseRechercheRapide1.Items[browseRechercheRapide1.Selected].data[1].donnee));
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Return raises the event but still falls through to base processing. Escape instead
            // returns true, which marks the key as handled.
            if (keyData == Keys.Return)
            {
                _Valide();
            }

            if (keyData == Keys.Escape)
            {
                this.Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
