/*
 * Lists the groupe_profils rows picked by a SQL condition and not in quarantine, sorted by group
 * name, and opens each one in a record form named by its type string. The record form edits the
 * group's name and, when asked, its rights. It does this through a MetierGroupeProfils object.
 * CreationMetier or ModificationMetier must run first and set _MetierGroupeProfils, because
 * PrepareData, DataLoaded and CheckData all read it. The protected constructors let a derived list
 * and form reuse this code with another condition and form, and without the rights editor.
 */
using System;
using System.Windows.Forms;

using ObnoTor;
using Templates;
using Listes;
using Browse;
using TemplateRecord;
using LienSGBDM;
using LoadResources;
using RepGestionSQL;
using RepMetier;
using norteRo.Metier.BaseSetup;
using MelnoBex;

namespace BaseSetup
{
    /// <summary>
    /// Groupes d'utilisateurs : groupes de droits (groupe_profils dont rights n'est pas '*', les
    /// listes système étant gérées par BaseSetup.Profils.ParamGroupeProfilsSystem). Un profil
    /// coche ses groupes depuis sa fiche (VTabPageGroupes).
    /// </summary>
    public class ParamGroupeProfils : ManagingWindow
    {
        private BrowseColumnHeader browseColumnHeader1;

        /// <summary>
        /// The default list keeps rows whose rights column differs from '*', so rows with rights
        /// '*' are left to the system-list screen.
        /// </summary>
        public ParamGroupeProfils()
            : this("Groupe", "g.rights <> '*'", "BaseSetup.ParamGroupeProfilsModif, BaseSetup",
                "Gestion des groupes d'utilisateurs", "Un groupe d'utilisateurs donne ses droits aux profils qui en font partie.")
        {
        }

        /// <summary>
        /// Liste des groupe_profils retenus par Condition (hors quarantaine), ouverts dans la fiche TypeFormSaisie.
        /// </summary>
        protected ParamGroupeProfils(string Colonne, string Condition, string TypeFormSaisie, string Titre, string Intro)
        {
            // One searchable column on g.groupname, sorted ascending, is the only column of the
            // list.
            browseColumnHeader1 = new BrowseColumnHeader();
            browseColumnHeader1.ChampSQL = "g.groupname";
            browseColumnHeader1.Text = LoadPack.Translate(Colonne);
            browseColumnHeader1.Width = 250;
            browseColumnHeader1.ListView = this.browse;
            ORecherche orecherche = new ORecherche();
            orecherche.ColonneRecherche = browseColumnHeader1;
            orecherche.OrdreCroissant = true;
            this.browse.ColonnesRecherche.Add(orecherche);
            this.browse.Columns.AddRange(new BColumnHeader[] { browseColumnHeader1 });
            this.browse.SqlAddTable = "groupe_profils AS g";
            // Condition is pasted in as raw SQL ahead of the quarantine test, so "g.rights <> '*'"
            // becomes "g.rights <> '*' AND g.quarantaine = 0". A condition containing OR must
            // bring its own parentheses, or the AND binds first.
            this.browse.SqlAddWhere = Condition + " AND g.quarantaine = 0";
            // g.no_groupe_profils is the key column that identifies a row of the list.
            this.browse.SqlChampDeReference = "g.no_groupe_profils";
            // TypeFormSaisie is an assembly-qualified type name ("Namespace.Type, Assembly")
            // resolved at run time, so renaming or moving the form class is not caught by the
            // compiler.
            this.browse.TypeFormSaisie = TypeFormSaisie;
            this.Text = LoadPack.Translate(Titre);
            this.Intro = LoadPack.Translate(Intro);
        }
    }

    /// <summary>
    /// Fiche d'un groupe d'utilisateurs : son nom et ses droits.
    /// </summary>
    public class ParamGroupeProfilsModif : RecordMetier
    {
        private VGroupBox vGroupMain;
        private VLabel vLabelNom;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBox;
        /// <summary>
        /// Stays null when the form is built without rights, which is why PrepareData and
        /// DataLoaded test it before use.
        /// </summary>
        private LanveTo.UserRightsControl userRightsControl;

        /// <summary>
        /// Protected so a derived form can change the object right after calling
        /// base.CreationMetier.
        /// </summary>
        protected MetierGroupeProfils _MetierGroupeProfils = null;
        /// <summary>
        /// Kept untranslated and passed through LoadPack.Translate each time a title is asked for.
        /// </summary>
        private readonly string _TitreCreation, _TitreModification;

        public ParamGroupeProfilsModif()
            : this("Groupe d'utilisateurs", "Création d'un groupe d'utilisateurs", "Modification d'un groupe d'utilisateurs", true)
        {
        }

        /// <param name="AvecDroits">La fiche porte l'éditeur des droits du groupe</param>
        protected ParamGroupeProfilsModif(string Titre, string TitreCreation, string TitreModification, bool AvecDroits)
        {
            _TitreCreation = TitreCreation;
            _TitreModification = TitreModification;
            vGroupMain = new VGroupBox();
            vLabelNom = new VLabel();
            schemaTextBox = new LienSGBDM.UIs.SchemaTextBox();
            // Without rights, no rights control is created and the form shrinks to the name box
            // alone.
            if (AvecDroits)
            {
                userRightsControl = new LanveTo.UserRightsControl();
                // A group's rights are those a central token may hold
                userRightsControl.RestrictToToken = IOLicence.TokenKind.Central;
            }
            vGroupMain.SuspendLayout();
            SuspendLayout();
            vLabelNom.Text = LoadPack.Translate("Nom");
            vLabelNom.SetBounds(9, 20, 200, 16);
            schemaTextBox.Champs = "groupname";
            schemaTextBox.FileSchema = TableSchema;
            // The name box is 382 wide next to the rights editor and 222 wide without it, matching
            // the two client sizes set below.
            schemaTextBox.SetBounds(9, 40, AvecDroits ? 382 : 222, 20);
            schemaTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            vGroupMain.Controls.Add(vLabelNom);
            vGroupMain.Controls.Add(schemaTextBox);
            if (AvecDroits)
            {
                userRightsControl.SetBounds(9, 68, 382, 320);
                userRightsControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                vGroupMain.Controls.Add(userRightsControl);
            }
            vGroupMain.Dock = DockStyle.Fill;
            vGroupMain.Text = LoadPack.Translate(Titre);
            Controls.Add(vGroupMain);
            ClientSize = AvecDroits ? new System.Drawing.Size(400, 400) : new System.Drawing.Size(237, 69);
            vGroupMain.ResumeLayout(false);
            ResumeLayout(false);
        }

        protected override string GetSQLTableName()
        {
            return "groupe_profils";
        }

        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate(_TitreCreation);
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate(_TitreModification);
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // The record's reference is handed to the loader as a string.
            _MetierGroupeProfils = MetierGroupeProfils.LoadFromGroupeProfils(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(this._Reference));
            return _MetierGroupeProfils;
        }

        protected override CMetier CreationMetier()
        {
            _MetierGroupeProfils = new MetierGroupeProfils();
            return _MetierGroupeProfils;
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            // The name is copied from the text box as typed, with no trimming.
            _MetierGroupeProfils.SetGroupeProfilsGroupName(schemaTextBox.Text);
            // Without the rights control, the rights loaded or set at creation are left untouched,
            // so a system list keeps its '*'.
            if (userRightsControl != null) _MetierGroupeProfils.SetGroupeProfilsRights(userRightsControl.UserRights);
        }

        protected override void DataLoaded(object LoadedData)
        {
            schemaTextBox.Text = _MetierGroupeProfils.GetGroupeProfilsGroupName();
            if (userRightsControl != null) userRightsControl.UserRights = _MetierGroupeProfils.GetGroupeProfilsRights();
        }

        protected override bool CheckData()
        {
            return _MetierGroupeProfils.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e)
            {
                // Only error 1 gets a marker, on the name box; other error codes raise no marker
                // here.
                if (e.Erreur == 1) new VCtrlHotSpot(schemaTextBox, 150994945);
            });
        }
    }
}
