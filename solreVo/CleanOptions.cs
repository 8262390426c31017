/*
 * Builds, in code, the settings panel of the end-of-season cleanup task, and converts it to and
 * from the XML of CronArgsTFS through ICronConfControl. LoadFromString parses the stored XML,
 * falling back to defaults, then fills the collection list from the database and sets every box
 * and number. SaveToString reads the controls back into a new CronArgsTFS. The list shows
 * collection labels, while _Collections holds the matching numbers at the same indexes, and only
 * those numbers are saved. The client filter lives in _FiltreClient, which is shared between the
 * filter control that edits it and the saved XML.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;
using solreVo;
using TemplateObjet;

namespace CleanBase
{
    /// <summary>
    /// Réglages de la tâche « Travaux de fin de saison » (048 TacheTFS) : ce que le nettoyage met en
    /// quarantaine (articles des collections choisies, bons, cartes prépayées, achats et comptes,
    /// fichiers de codes barres, journaux, clients filtrés, photos, historique) avec l'âge de chacun,
    /// et la resynchronisation qui suit.
    /// </summary>
    public class CleanOptions : VUserControl, ICronConfControl
    {
        private VCheckBox vCheckBoxArticle;
        /// <summary>
        /// Items are collection labels; the number of each sits at the same index in _Collections.
        /// </summary>
        private CheckedListBox checkedListBoxCollections;
        private VCheckBox vCheckBoxRelicatCde;
        private VCheckBox vCheckBoxTableArticle;
        private VCheckBox vCheckBoxBon;
        private NumericUpDown numericMoisBon;
        private VCheckBox vCheckBoxCarteP;
        private NumericUpDown numericMoisCarteP;
        private VCheckBox vCheckBoxAchatCompte;
        private NumericUpDown numericMoisAchatCompte;
        private VCheckBox vCheckBoxBarres;
        private NumericUpDown numericMoisBarres;
        private VCheckBox vCheckBoxJournaux;
        private NumericUpDown numericMoisJournaux;
        private VCheckBox vCheckBoxHistorique;
        private NumericUpDown numericAnnee;
        private VCheckBox vCheckBoxPhoto;
        private VCheckBox vCheckBoxClient;
        private ExtractionWindow.FiltersControl filtersControl;
        private VCheckBox vCheckBoxResync;
        private readonly ExtractionWindow.FrontEndFilterComponent _FiltreClient = new ExtractionWindow.FrontEndFilterComponent();
        /// <summary>Numéros des collections de la liste, dans son ordre</summary>
        private readonly List<string> _Collections = new List<string>();

        public CleanOptions()
        {
            // Options at Left 3 are top-level choices; those at Left 20 are indented under the
            // collection option. Each checkbox with a count shares its Top with the number box
            // AddNombre places, so both sit on one row.
            vCheckBoxArticle = AddCheck("Articles et mouvements des collections :", 3, 0);
            checkedListBoxCollections = new CheckedListBox();
            checkedListBoxCollections.CheckOnClick = true;
            checkedListBoxCollections.SetBounds(20, 27, 300, 94);
            Controls.Add(checkedListBoxCollections);
            vCheckBoxRelicatCde = AddCheck("Garder les commandes qui ont un reliquat", 20, 125);
            vCheckBoxTableArticle = AddCheck("Articles sans stock de ces collections", 20, 149);
            vCheckBoxBon = AddCheck("Bons émis depuis plus de (mois) :", 3, 179);
            numericMoisBon = AddNombre(179);
            vCheckBoxCarteP = AddCheck("Cartes prépayées émises depuis plus de (mois) :", 3, 205);
            numericMoisCarteP = AddNombre(205);
            vCheckBoxAchatCompte = AddCheck("Achats et comptes clients de plus de (mois) :", 3, 231);
            numericMoisAchatCompte = AddNombre(231);
            vCheckBoxBarres = AddCheck("Fichiers de codes barres de plus de (mois) :", 3, 257);
            numericMoisBarres = AddNombre(257);
            vCheckBoxJournaux = AddCheck("Journaux de plus de (mois) :", 3, 283);
            numericMoisJournaux = AddNombre(283);
            vCheckBoxHistorique = AddCheck("Historique de plus de (années) :", 3, 309);
            numericAnnee = AddNombre(309);
            vCheckBoxPhoto = AddCheck("Photos qui ne servent plus", 3, 335);
            vCheckBoxClient = AddCheck("Clients choisis par le filtre :", 3, 361);
            // The client query is set on the filter component before it is attached to
            // filtersControl, so the control edits filters over that query; its XMLFilter is what
            // SaveToString stores.
            _FiltreClient.FilterQuery(Clean.QueryClient);
            filtersControl = new ExtractionWindow.FiltersControl();
            filtersControl.SetBounds(20, 385, 460, 160);
            filtersControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            filtersControl.ExtractComponent = _FiltreClient;
            Controls.Add(filtersControl);
            vCheckBoxResync = AddCheck("Resynchroniser la base après le nettoyage", 3, 551);
            // MinimumSize equal to this size lets the panel grow but not shrink below its 486x576
            // layout; only filtersControl, anchored left and right, stretches with it.
            Size = new System.Drawing.Size(486, 576);
            MinimumSize = Size;
        }

        private VCheckBox AddCheck(string Libelle, int Left, int Top)
        {
            VCheckBox Case = new VCheckBox();
            Case.Text = LoadPack.Translate(Libelle);
            // Width 340 - Left makes every checkbox end at x 340, just before the number boxes at
            // 346; for example, Left 20 gives a width of 320.
            Case.SetBounds(Left, Top, 340 - Left, 20);
            Controls.Add(Case);
            return Case;
        }

        private NumericUpDown AddNombre(int Top)
        {
            NumericUpDown Nombre = new NumericUpDown();
            // Minimum stays at NumericUpDown's default of 0, so each month or year count ranges
            // from 0 to 1200.
            Nombre.Maximum = 1200;
            Nombre.SetBounds(346, Top, 60, 20);
            Controls.Add(Nombre);
            return Nombre;
        }

        /// <summary>Les collections de la base, cochées si elles sont dans Choisies</summary>
        private void ListerCollections(List<string> Choisies)
        {
            // Both lists are cleared together so that an item's index in the CheckedListBox keeps
            // matching its number in _Collections.
            checkedListBoxCollections.Items.Clear();
            _Collections.Clear();
            // Quarantined collections are left out, so a collection saved as chosen but since
            // quarantined is not shown and drops out of the next save; for example, saved
            // {"12","40"} with 40 quarantined reloads with only 12 checked.
            SQLDirectReader Reader = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, "SELECT no_collection, libelle FROM collection WHERE quarantaine = 0 ORDER BY date_debut, libelle");
            Reader.DatasTraitment += delegate(SQLDirectReader Lecteur, SQLReaderResult Resultat)
            {
                while (Resultat.DataReader.Read())
                {
                    _Collections.Add(Resultat.DataReader.GetString(0));
                    // Column 0, the number, decides the check state; column 1, the label, is what
                    // the user sees.
                    checkedListBoxCollections.Items.Add(Resultat.DataReader.GetString(1), Choisies.Contains(Resultat.DataReader.GetString(0)));
                }
            };
            Reader.Execute(new ProgressTraitment());
        }

        public void PostData(string NoProfil)
        {
        }

        public string SaveToString()
        {
            CronArgsTFS Data = new CronArgsTFS();
            Data.TraitementArticle = vCheckBoxArticle.Checked;
            // CheckedIndices are list positions, mapped to numbers through _Collections; with rows
            // numbered "7","3","9", checking the last two saves "3" and "9". The list is filled
            // only by LoadFromString, so a save before any load records no collections.
            foreach (int Index in checkedListBoxCollections.CheckedIndices)
                Data.ListeDesCollection.Add(_Collections[Index]);
            Data.RelicatCde = vCheckBoxRelicatCde.Checked;
            Data.TraitementTableArticle = vCheckBoxTableArticle.Checked;
            Data.TraitementBon = vCheckBoxBon.Checked;
            Data.MoisBon = (int)numericMoisBon.Value;
            Data.TraitementCarteP = vCheckBoxCarteP.Checked;
            Data.MoisCarteP = (int)numericMoisCarteP.Value;
            Data.TraitmentAchatCompte = vCheckBoxAchatCompte.Checked;
            Data.MoisAchatCompte = (int)numericMoisAchatCompte.Value;
            Data.Barres = vCheckBoxBarres.Checked;
            Data.MoisBarres = (int)numericMoisBarres.Value;
            Data.Journaux = vCheckBoxJournaux.Checked;
            Data.MoisJournaux = (int)numericMoisJournaux.Value;
            Data.Historique = vCheckBoxHistorique.Checked;
            Data.Annee = (int)numericAnnee.Value;
            Data.Photo = vCheckBoxPhoto.Checked;
            Data.TraiementClient = vCheckBoxClient.Checked;
            // The filter is taken from the shared component, so it holds whatever filtersControl
            // last edited.
            Data.FiltreXMLClient = _FiltreClient.XMLFilter;
            Data.GeneralResyncAfterTraitment = vCheckBoxResync.Checked;
            return Data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            // A null result is replaced by a fresh CronArgsTFS so that every control is still set,
            // to that class's defaults.
            CronArgsTFS Data = SerializableXml<CronArgsTFS>.LoadFromXML(XML);
            if (Data == null) Data = new CronArgsTFS();
            vCheckBoxArticle.Checked = Data.TraitementArticle;
            // Collections are re-read from the database on each load, with the saved numbers as
            // the ones to check.
            ListerCollections(Data.ListeDesCollection);
            vCheckBoxRelicatCde.Checked = Data.RelicatCde;
            vCheckBoxTableArticle.Checked = Data.TraitementTableArticle;
            vCheckBoxBon.Checked = Data.TraitementBon;
            // NumericUpDown accepts only values inside the 0 to 1200 range set by AddNombre, so
            // each stored count must lie within it.
            numericMoisBon.Value = Data.MoisBon;
            vCheckBoxCarteP.Checked = Data.TraitementCarteP;
            numericMoisCarteP.Value = Data.MoisCarteP;
            vCheckBoxAchatCompte.Checked = Data.TraitmentAchatCompte;
            numericMoisAchatCompte.Value = Data.MoisAchatCompte;
            vCheckBoxBarres.Checked = Data.Barres;
            numericMoisBarres.Value = Data.MoisBarres;
            vCheckBoxJournaux.Checked = Data.Journaux;
            numericMoisJournaux.Value = Data.MoisJournaux;
            vCheckBoxHistorique.Checked = Data.Historique;
            numericAnnee.Value = Data.Annee;
            vCheckBoxPhoto.Checked = Data.Photo;
            vCheckBoxClient.Checked = Data.TraiementClient;
            // The filter is restored into the component shared with filtersControl, which is also
            // the source that SaveToString reads.
            _FiltreClient.XMLFilter = Data.FiltreXMLClient;
            vCheckBoxResync.Checked = Data.GeneralResyncAfterTraitment;
        }
    }
}
