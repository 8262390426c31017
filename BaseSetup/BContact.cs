/*
 * Fills the rows of an in-memory contact list. The constructor hooks a per-row handler onto the
 * base browser's line-by-line event, and that handler copies one contact's fields into the row's
 * data slots.
 */
using Browse;
using Listes;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>Listes contacts</summary>
    class BContact : BrowseMem<IContact>
    {
        /// <summary>Initializes a new instance of the <see cref="BContact" /> class.</summary>
        public BContact()
            : base()
        {
            // The base browser raises this event once per row it builds, with the source list, the
            // contact for that row and the row to fill.
            this.AppelLigneParLigne += new BrowseMem<IContact>.TAppelLigneParLigne(BContact_AppelLigneParLigne);
        }

        void BContact_AppelLigneParLigne(System.Collections.Generic.List<IContact> Liste, IContact DonneeDansListe, BListViewItem Ligne)
        {
            Ligne.data[0].donnee = DonneeDansListe.Nom;
            Ligne.data[1].donnee = DonneeDansListe.Prenom;
            Ligne.data[2].donnee = DonneeDansListe.Adresse1;
            Ligne.data[3].donnee = DonneeDansListe.Adresse2;
            Ligne.data[4].donnee = DonneeDansListe.Adresse3;
            Ligne.data[5].donnee = DonneeDansListe.Code_Postal;
            Ligne.data[6].donnee = DonneeDansListe.Ville;
            // Column 7 gets a two-element array rather than one value: country first, then
            // province.
            Ligne.data[7].donnee = new object[] {DonneeDansListe.Pays, DonneeDansListe.Province };
            Ligne.data[8].donnee = DonneeDansListe.Tel1;
            Ligne.data[9].donnee = DonneeDansListe.Tel2;
            Ligne.data[10].donnee = DonneeDansListe.Tel3;
            Ligne.data[11].donnee = DonneeDansListe.Fax;
            Ligne.data[12].donnee = DonneeDansListe.Mail1;
            Ligne.data[13].donnee = DonneeDansListe.Mail2;
            // The last two values go into slots just past the visible columns, so they are not
            // shown as cells. With 14 columns, MagicRef lands in slot 14 and the quarantine state,
            // stored as an int, in slot 15.
            Ligne.data[this.Columns.Count].donnee = DonneeDansListe.MagicRef;
            Ligne.data[this.Columns.Count+1].donnee = (int)DonneeDansListe.Quarantaine;
            return;
        }
    }
}
