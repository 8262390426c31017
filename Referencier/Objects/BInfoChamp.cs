/*
 * Lists InfoChamp items in an editable browse. Each row shows a type description with the user's
 * category and level labels filled in, then the column, start and end numbers. One numeric entry
 * control is added, and edits that pass its validation are written back as integers into the
 * InfoChamp stored in the row.
 */
using System;
using System.Collections.Generic;
using Listes;
using TemplateObjet;

namespace Referencier.Objects
{
    public partial class BInfoChamp : BrowseMem<mellaNia.Common.InfoChamp>
    {
        public BInfoChamp() : base() {
            InitializeComponent();
            AppelLigneParLigne += new BrowseMem<mellaNia.Common.InfoChamp>.TAppelLigneParLigne(_AppelLigneParLigne);
            ControlSaisies.Add(new AvTextBox.AvRControlNumerique());
            ValideEdit += new BListView.PEdit(vBChamps_ValideEdit);
        }

        /// <summary>
        /// Does nothing in design mode; otherwise it refreshes through the base and then calls
        /// GeneListeNonThread.
        /// </summary>
        public override void UpdateIU(TemplateObjet.UserConfort UserConfort) {
            if (Parametre.Params.DesignMode)
                return;
            base.UpdateIU(UserConfort);
            this.GeneListeNonThread();
        }

        private void _AppelLigneParLigne(List<mellaNia.Common.InfoChamp> Liste, mellaNia.Common.InfoChamp DonneeDansListe, BListViewItem Ligne)
        {
            string texte = EnumDescription.ReturnDescription(DonneeDansListe.TypeChamp);
            // Each tag is replaced by the current user's label, so a description "Code <Cat1>"
            // with Categorie1 set to "Rayon" shows as "Code Rayon"; text without these tags is
            // left as is.
            texte = texte.Replace("<Cat1>", Parametre.CurrentUser.Params.Comportement.Categorie1);
            texte = texte.Replace("<Cat2>", Parametre.CurrentUser.Params.Comportement.Categorie2);
            texte = texte.Replace("<Cat3>", Parametre.CurrentUser.Params.Comportement.Categorie3);
            texte = texte.Replace("<Cat4>", Parametre.CurrentUser.Params.Comportement.Categorie4);
            texte = texte.Replace("<Niv1>", Parametre.CurrentUser.Params.Comportement.Niveau1);
            texte = texte.Replace("<Niv2>", Parametre.CurrentUser.Params.Comportement.Niveau2);
            texte = texte.Replace("<Niv3>", Parametre.CurrentUser.Params.Comportement.Niveau3);
            texte = texte.Replace("<Niv4>", Parametre.CurrentUser.Params.Comportement.Niveau4);

            Ligne.data[0].Donnee = texte;
            Ligne.data[1].Donnee = DonneeDansListe.Colonne;
            Ligne.data[2].Donnee = DonneeDansListe.Debut;
            Ligne.data[3].Donnee = DonneeDansListe.Fin;
            // The InfoChamp goes in the cell after the shown ones, where vBChamps_ValideEdit reads
            // it back through data[Columns.Count].
            Ligne.data[4].Donnee = DonneeDansListe;
        }

        private void vBChamps_ValideEdit(object sender, EventArgsEdit e)
        {
            // Nothing is written unless the entry control at index 1 validates; column 0, the
            // description, matches no case and is never changed here.
            if (ControlSaisies[1].OnValidating())
            {
                mellaNia.Common.InfoChamp infochamp =
                    Items[e.Ligne].data[Columns.Count].donnee as mellaNia.Common.InfoChamp;

                switch (e.Column.Index)
                {
                    case 1: infochamp.Colonne = Convert.ToInt32(ControlSaisies[1].Donnee); break;
                    case 2: infochamp.Debut = Convert.ToInt32(ControlSaisies[1].Donnee); break;
                    case 3: infochamp.Fin = Convert.ToInt32(ControlSaisies[1].Donnee); break;
                }
            }
        }
    }
}
