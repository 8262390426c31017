/*
 * Shows store mapping records in an in-memory list and writes edits straight back into them. Each
 * row keeps its RefMagasins record in cell 6. The checkbox in column 0 mirrors Magasin.Actif, and
 * columns 1 to 5 mirror five Magasin code fields. Check decides whether enough mappings exist for
 * a given export type and shows a hotspot warning when none do. Every handler closes any open
 * warning.
 */
using System;
using System.Collections.Generic;
using Listes;
using ObnoTor.VirtualForms;
using RepGestionBase;
using ObnoTor;
using AvControl;
using System.Windows.Forms;

using TemplateObjet.API;

using mellaNia;
using TemplateObjet;

namespace Referencier.Utilitaires
{
    class BMagasin : BrowseMem<RefMagasins>
    {
        /// <summary>
        /// The warning currently shown, if any. Filling, editing, ticking or checking the list
        /// closes it and sets this back to null.
        /// </summary>
        private VCtrlHotSpot _VCtrlHotSpot1 = null;
        /// <summary>
        /// Initialise le tableau des correspondances de magasins
        /// </summary>
        public BMagasin()
        {
            AppelLigneParLigne += new TAppelLigneParLigne(BMagasin_AppelLigneParLigne);
            EvCheckBoxChange += new EventHandler<EventArgsCheckBox>(BMagasin_EvCheckBoxChange);
            ValideChampSaisie += new BListView.PEdit(BMagasin_ValideChampSaisie);
        }

        private void BMagasin_ValideChampSaisie(object sender, EventArgsEdit e)
        {
            // Cell 6 holds the record stored by BMagasin_AppelLigneParLigne. The Index of the
            // edited column picks which Magasin field receives the typed value, and columns
            // outside 1 to 5 are ignored.
            RefMagasins data = (RefMagasins)Items[e.Ligne].data[6].donnee;
            switch (Columns[e.Colonne].Index)
            {
                case 1:
                    data.Magasin.IdentificationDuMagasin = (string)e.ControlSaisie.Donnee;
                    break;
                case 2:
                    data.Magasin.CodeInterne_API = (string)e.ControlSaisie.Donnee;
                    break;
                case 3:
                    data.Magasin.CodeArticle_ZZZ = (string)e.ControlSaisie.Donnee;
                    break;
                case 4:
                    data.Magasin.CodeVte_FG = (string)e.ControlSaisie.Donnee;
                    break;
                case 5:
                    data.Magasin.Code_X47 = (string)e.ControlSaisie.Donnee;
                    break;
            }
            if (_VCtrlHotSpot1 != null)
                _VCtrlHotSpot1.Close();
            _VCtrlHotSpot1 = null;
        }

        private void BMagasin_EvCheckBoxChange(object sender, EventArgsCheckBox e)
        {
            RefMagasins DonneeDansListe;
            // Every row is resynced from its checkbox, not only the row that changed, so Actif
            // follows the displayed state for the whole list.
            foreach (BListViewItem Item in Items)
            {
                DonneeDansListe = (RefMagasins)Item.data[6].donnee;
                DonneeDansListe.Magasin.Actif = Item.data[0].Check == System.Windows.Forms.CheckState.Checked;
            }
            if (_VCtrlHotSpot1 != null)
                _VCtrlHotSpot1.Close();
            _VCtrlHotSpot1 = null;
        }

        private void BMagasin_AppelLigneParLigne(List<RefMagasins> Liste, RefMagasins DonneeDansListe, BListViewItem Ligne)
        {
            // Column 0 shows the code, name, city and company together and also carries the Actif
            // checkbox.
            Ligne.data[0].donnee = new object[] { DonneeDansListe.Code_Magasin, DonneeDansListe.Nom, DonneeDansListe.Ville, DonneeDansListe.Societe};
            if (DonneeDansListe.Magasin.Actif)
                Ligne.data[0].Check = System.Windows.Forms.CheckState.Checked;
            else
                Ligne.data[0].Check = System.Windows.Forms.CheckState.Unchecked;
            Ligne.data[1].donnee = DonneeDansListe.Magasin.IdentificationDuMagasin;
            Ligne.data[2].donnee = DonneeDansListe.Magasin.CodeInterne_API;
            Ligne.data[3].donnee = DonneeDansListe.Magasin.CodeArticle_ZZZ;
            Ligne.data[4].donnee = DonneeDansListe.Magasin.CodeVte_FG;
            Ligne.data[5].donnee = DonneeDansListe.Magasin.Code_X47;
            // Stores the record itself so the edit, checkbox and Check handlers can reach it from
            // the row.
            Ligne.data[6].donnee = DonneeDansListe;
            if (_VCtrlHotSpot1 != null)
                _VCtrlHotSpot1.Close();
            _VCtrlHotSpot1 = null;
        }

        public bool Check(mellaNia.ExportationEDI.TypeExportEdit TypeExportEdit)
        {
            if (_VCtrlHotSpot1 != null)
                _VCtrlHotSpot1.Close();
            _VCtrlHotSpot1 = null;

            // Once set to true, the loop never resets it, so a single qualifying row makes the
            // whole list valid.
            bool ValueResult = false;
            RefMagasins DonneeDansListe;
            foreach (BListViewItem Item in Items)
            {
                DonneeDansListe = (RefMagasins)Item.data[6].donnee;
                // An active store with a non-empty identification is enough on its own.
                if (DonneeDansListe.Magasin.Actif)
                {
                    if (DonneeDansListe.Magasin.IdentificationDuMagasin != "")
                        ValueResult = true;
                }
                // These codes count even on inactive stores: for Invrpt_35, either CodeInterne_API
                // or CodeArticle_ZZZ qualifies; for Slsrpt, either CodeVte_FG or Code_X47. Any
                // other export type depends only on the active-store rule.
                switch (TypeExportEdit)
                {
                    case mellaNia.ExportationEDI.TypeExportEdit.Invrpt_35:
                        if (DonneeDansListe.Magasin.CodeInterne_API != ""
                            || DonneeDansListe.Magasin.CodeArticle_ZZZ != "")
                            ValueResult = true;
                        break;
                    case mellaNia.ExportationEDI.TypeExportEdit.Slsrpt:
                        if (DonneeDansListe.Magasin.CodeVte_FG != ""
                            || DonneeDansListe.Magasin.Code_X47 != "")
                            ValueResult = true;
                        break;
                }
            }
            // Without any correspondence the warning is shown and false is returned to the caller.
            if (!ValueResult)
                _VCtrlHotSpot1 = new VCtrlHotSpot(this, LoadResources.LoadPack.Translate("Vous devez spécifier des correspondances de magasins."));
            return ValueResult;
        }
    }
}
