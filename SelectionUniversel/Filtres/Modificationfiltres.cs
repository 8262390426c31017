/*
 * Edits a saved filter record. The row's profile, name, tables and XML definition are loaded into
 * fields, the filter editor works on an in-memory filter component, and the add, update and delete
 * instructions are built from those values. A new filter takes the current user's profile and an
 * empty table list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using TemplateRecord;

namespace SelectionUniversel.Filtres
{
    /// <summary>
    /// Fiche d'un filtre gardé (mr_filtre), ouverte par la gestion des filtres (ListeFiltre) : son nom et
    /// sa sélection, éditée sur les tables qu'il concerne (concerned_tables, celles de la liste où il a
    /// été gardé : ExtractionWindow.FiltreFenetre) ; écrite par GestionBase.Add/Update/Delete.Filtre.
    /// </summary>
    public class Modificationfiltres : RecordSQLObject
    {
        /// <summary>
        /// Current user's profile for a new filter; replaced by the stored profile when a row is
        /// loaded.
        /// </summary>
        string _No_Profil = Parametre.CurrentUser.Params.No_Profil;
        /// <summary>
        /// Tables the filter applies to; empty for a new filter and written back unchanged.
        /// </summary>
        string _Tables = "";
        VTextBox vTextBoxNom = new VTextBox();
        /// <summary>
        /// The filter being edited, shared with the filters control and read back as XML when
        /// saving.
        /// </summary>
        ExtractionWindow.FrontEndFilterComponent _Filtre = new ExtractionWindow.FrontEndFilterComponent();

        public Modificationfiltres()
        {
            IdTable = "no_mr_filtre";
            // The column order here fixes the indices read in ReceiptSQLData: 0 profile, 1 name, 2
            // tables, 3 XML.
            SqlSelect = "no_profil, nom, concerned_tables, xml_def FROM mr_filtre";
            Name = "Modificationfiltres";
            Size = new Size(600, 400);
            VLabel Libelle = new VLabel();
            Libelle.Text = LoadPack.Translate("Nom du filtre");
            Libelle.SetBounds(8, 11, 110, 20);
            vTextBoxNom.Name = "vTextBoxNom";
            vTextBoxNom.SetBounds(120, 8, 300, 20);
            ExtractionWindow.FiltersControl filtersControl = new ExtractionWindow.FiltersControl();
            filtersControl.Name = "filtersControl";
            filtersControl.SetBounds(8, 36, 584, 356);
            filtersControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            filtersControl.ExtractComponent = _Filtre;
            Controls.AddRange(new Control[] { Libelle, vTextBoxNom, filtersControl });
        }

        protected override string GetSQLTableName() { return "mr_filtre"; }
        protected override string GetTitleOnCreate() { return LoadPack.Translate("Création d'un filtre"); }
        protected override string GetTitleOnUpdate() { return LoadPack.Translate("Modification d'un filtre"); }

        protected override void ReceiptSQLData(string[] SqlData)
        {
            base.ReceiptSQLData(SqlData);
            _No_Profil = SqlData[0];
            vTextBoxNom.Text = SqlData[1];
            _Tables = SqlData[2];
            // The query's tables are set before the XML definition is loaded; with no tables the
            // query is empty rather than a bare FROM.
            _Filtre.FilterQuery(_Tables == "" ? "" : "FROM " + _Tables);
            _Filtre.XMLFilter = SqlData[3];
        }

        protected override bool CheckData()
        {
            if (vTextBoxNom.Text.Trim() != "") return true;
            // A blank name marks the name box and blocks the save.
            new ObnoTor.VCtrlHotSpot(vTextBoxNom, 150994945);
            return false;
        }

        protected override RepGestionBase.Replication.Instruction InstructionAdd()
        {
            // The name is saved trimmed, with the profile and tables as they were loaded.
            return GestionBase.Add.Filtre(_No_Profil, vTextBoxNom.Text.Trim(), _Filtre.XMLFilter, _Tables);
        }

        protected override RepGestionBase.Replication.Instruction InstructionUpdate(string reference)
        {
            return GestionBase.Update.Filtre(reference, _No_Profil, vTextBoxNom.Text.Trim(), _Filtre.XMLFilter, _Tables);
        }

        protected override RepGestionBase.Replication.Instruction InstructionDelete(string reference, string Quarantaine)
        {
            return GestionBase.Delete.Filtre(reference, Quarantaine);
        }
    }
}
