/*
 * Edits one param_referencier row: its label, its supplier and its import settings (OptionImp),
 * which are stored as XML in DonneeXml. On opening, the row is loaded or created, the XML is
 * parsed (or replaced with defaults when empty), and the first import type is shown. Choosing a
 * type binds that type's field positions and options to the two grids. On save, CheckData
 * validates the label and supplier, and Implementation writes them back along with _OptionImp
 * serialized to XML.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GestionBase.ClassWrite;
using LoadResources;
using mellaNia.Common;
using RepGestionSQL;

namespace Referencier.Parametrages
{
    /// <summary>
    /// Fiche d'un référencier (table param_referencier, ouverte par ListeReferencier) : son libellé,
    /// son fournisseur et ses paramètres d'importation (OptionImp, enregistrés en XML dans donneexml),
    /// par type d'importation : la position des champs dans le fichier et les options.
    /// </summary>
    public class ParamReferencier : TemplateRecord.RecordTClassWrite
    {
        /// <summary>
        /// The row object returned to the base record for writing.
        /// </summary>
        private TParam_Referencier _Param = null;
        /// <summary>
        /// Settings currently shown; replaced as a whole by _Affiche each time a row is opened or
        /// created.
        /// </summary>
        private OptionImp _OptionImp = new OptionImp();

        private MelnoBex.VLabel vLabelLibelle;
        private MelnoBex.VTextBox vLibelle;
        private MelnoBex.VLabel vLabelFournisseur;
        private AvTextBox.AvRechFile avFournisseur;
        private MelnoBex.VLabel vLabelType;
        private System.Windows.Forms.ComboBox vTypes;
        private Objects.BInfoChamp bInfoChamp;
        private Objects.BInfoParam bInfoParam;

        public ParamReferencier()
        {
            InitializeComponent();
            foreach (TImp Type in Enum.GetValues(typeof(TImp)))
            {
                // Les types simples seulement (un bit), sans les regroupements All, Bons, Structure
                int Valeur = (int)Type;
                // Keeps only single-bit values: 4 gives 4 & 3 = 0 and is kept, while 6 gives 6 & 5
                // = 4 and is skipped, as is 0.
                if (Valeur == 0 || (Valeur & (Valeur - 1)) != 0) continue;
                vTypes.Items.Add(new TypeImportation(Type));
            }
            vTypes.SelectedIndexChanged += new EventHandler(vTypes_SelectedIndexChanged);
            // Decides per row which editor the Valeur cell uses, since options of different kinds
            // share one column.
            bInfoParam.EvColonneEdit += new Listes.BListView.PEdit(bInfoParam_EvColonneEdit);
        }

        /// <summary>Un type d'importation de la liste, affiché par sa description</summary>
        private class TypeImportation
        {
            public readonly TImp Type;
            public TypeImportation(TImp Type) { this.Type = Type; }
            public override string ToString() { return TemplateObjet.EnumDescription.ReturnDescription(Type); }
        }

        /// <summary>Les champs et options du type choisi</summary>
        private void vTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (vTypes.SelectedItem == null) return;
            // The indexer returns the InfoImportation of the chosen type from the current
            // settings.
            InfoImportation Info = _OptionImp[((TypeImportation)vTypes.SelectedItem).Type];
            bInfoChamp.Liste = Info.InfoChamps;
            bInfoParam.Liste = Info.InfoParams;
            // Regenerates both grids synchronously, so they show the new lists before the handler
            // returns.
            bInfoChamp.GeneListeNonThread();
            bInfoParam.GeneListeNonThread();
        }

        /// <summary>La valeur d'une option se saisit avec l'éditeur de son type de paramètre</summary>
        private void bInfoParam_EvColonneEdit(object sender, Listes.EventArgsEdit e)
        {
            // Ignores edits outside the existing rows or with no column.
            if (e.Ligne < 0 || e.Ligne >= bInfoParam.Items.Count || e.Column == null) return;
            // The InfoParam sits in the data slot just past the visible columns, at index
            // Columns.Count.
            InfoParam Info = bInfoParam.Items[e.Ligne].data[bInfoParam.Columns.Count].donnee as InfoParam;
            if (Info == null) return;
            e.Column.TypeSaisie = bInfoParam.ReturnSaisisseur(TagTParam.Return(Info.OptionImportion));
            // An editor code of 0 means the option has no editor, so the edit is refused.
            e.Valide = e.Column.TypeSaisie != 0;
        }

        protected override string GetSQLTableName()
        {
            return "param_referencier";
        }

        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate("Création d'un référencier");
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate("Modification d'un référencier");
        }

        protected override TClassWrite CreationTClassWrite()
        {
            _Param = new TParam_Referencier();
            return _Param;
        }

        protected override TClassWrite ModificationTClassWrite(SQLDirectReader LoadingTraitment)
        {
            // Reads the row whose key is the record's _Reference.
            _Param = TParam_Referencier.CreateOnReferencier(Convert.ToString(_Reference), LoadingTraitment);
            return _Param;
        }

        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();
            // A new profile starts from default settings for every type.
            _Affiche(new OptionImp());
        }

        protected override void DataLoaded(object LoadedData)
        {
            TParam_Referencier Param = (TParam_Referencier)LoadedData;
            vLibelle.Text = Param.Libelle;
            avFournisseur.Choix = Param.No_Fournisseur;
            // Uses the same empty or "%nil%" test as the importer; either case yields default
            // settings instead of a parse.
            _Affiche(string.IsNullOrEmpty(Param.DonneeXml) || Param.DonneeXml == "%nil%" ? new OptionImp() : OptionImp.LoadFromXML(Param.DonneeXml));
            // Les options lues, telles que la fiche les écrit (le type affiché reçoit ses champs et options) : la fiche fermée sans changement ne demande rien
            Param._C_DonneeXml = _OptionImp.ToXml();
        }

        private void _Affiche(OptionImp OptionImp)
        {
            _OptionImp = OptionImp;
            ((Objects.SBouton)bInfoParam.ControlSaisies[5]).No_Param_Referencier = Convert.ToString(_Reference);
            // Going through -1 forces SelectedIndexChanged even when index 0 was already selected,
            // so the grids bind to the new OptionImp.
            vTypes.SelectedIndex = -1;
            vTypes.SelectedIndex = 0;
        }

        protected override bool CheckData()
        {
            // Every check runs before returning, so all invalid fields are flagged at once.
            bool Value = true;
            if (vLibelle.Text.Trim() == "")
            {
                new ObnoTor.VCtrlHotSpot(vLibelle, LoadPack.Translate("Vous devez renseigner le libellé du référencier."));
                Value = false;
            }
            if (!avFournisseur.CheckMustExist(true))
                Value = false;
            return Value;
        }

        protected override void Implementation(TClassWrite TModule)
        {
            TParam_Referencier Param = (TParam_Referencier)TModule;
            Param.Libelle = vLibelle.Text.Trim();
            Param.No_Fournisseur = avFournisseur.Choix;
            // The whole settings object, for all types, is serialized back into the row.
            Param.DonneeXml = _OptionImp.ToXml();
        }

        /// <summary>
        /// Texte de la cellule « Valeur » (la ligne de BInfoParam : l'option dans un tableau), tel que
        /// son éditeur le montre : la description d'un choix, le dialogue d'un bouton, sinon la valeur.
        /// </summary>
        private static string _TexteValeur(TemplateObjet.ParamsControl.IParamsValues UserParams, object[] Ligne)
        {
            // The grid row's array holds the InfoParam at index 0.
            InfoParam Info = (InfoParam)Ligne[0];
            // Button options show the name of the dialog they open rather than a stored value.
            if (TagTParam.Return(Info.OptionImportion) == TypeParam.Bouton)
                return TemplateObjet.EnumDescription.ReturnDescription(TagBouton.Return(Info.OptionImportion));
            // Enum values show their description; anything else uses Convert.ToString, so a null
            // value shows as an empty cell.
            return Info.Donnee is Enum ? TemplateObjet.EnumDescription.ReturnDescription(Info.Donnee) : Convert.ToString(Info.Donnee);
        }

        private void InitializeComponent()
        {
            this.vLabelLibelle = new MelnoBex.VLabel();
            this.vLibelle = new MelnoBex.VTextBox();
            this.vLabelFournisseur = new MelnoBex.VLabel();
            this.avFournisseur = new AvTextBox.AvRechFile();
            this.vLabelType = new MelnoBex.VLabel();
            this.vTypes = new System.Windows.Forms.ComboBox();
            this.bInfoChamp = new Objects.BInfoChamp();
            this.bInfoParam = new Objects.BInfoParam();
            Listes.BColumnHeader cChamp = new Listes.BColumnHeader();
            Listes.BColumnHeader cColonne = new Listes.BColumnHeader();
            Listes.BColumnHeader cDebut = new Listes.BColumnHeader();
            Listes.BColumnHeader cFin = new Listes.BColumnHeader();
            Listes.BColumnHeader cOption = new Listes.BColumnHeader();
            Listes.BColumnHeader cValeur = new Listes.BColumnHeader();
            this.SuspendLayout();
            this.vLabelLibelle.Location = new System.Drawing.Point(8, 8);
            this.vLabelLibelle.Size = new System.Drawing.Size(120, 21);
            this.vLabelLibelle.Text = "Libellé";
            this.vLibelle.Location = new System.Drawing.Point(136, 8);
            this.vLibelle.Name = "vLibelle";
            this.vLibelle.Size = new System.Drawing.Size(240, 20);
            this.vLabelFournisseur.Location = new System.Drawing.Point(8, 34);
            this.vLabelFournisseur.Size = new System.Drawing.Size(120, 21);
            this.vLabelFournisseur.Text = "Fournisseur";
            this.avFournisseur.Location = new System.Drawing.Point(136, 34);
            this.avFournisseur.Name = "avFournisseur";
            this.avFournisseur.Size = new System.Drawing.Size(240, 21);
            this.avFournisseur.TableToUse = AvTextBox.AvRechFile.table.Fournisseur;
            this.vLabelType.Location = new System.Drawing.Point(8, 60);
            this.vLabelType.Size = new System.Drawing.Size(120, 21);
            this.vLabelType.Text = "Type d'importation";
            this.vTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vTypes.Location = new System.Drawing.Point(136, 60);
            this.vTypes.Name = "vTypes";
            this.vTypes.Size = new System.Drawing.Size(240, 21);
            cChamp.Text = "Champ"; cChamp.Width = 200;
            cColonne.Text = "Colonne"; cColonne.Width = 70; cColonne.FormatChamp = Listes.ColumnCasing.Entier; cColonne.ColonneEdit = true; cColonne.TypeSaisie = 1;
            cDebut.Text = "Début"; cDebut.Width = 70; cDebut.FormatChamp = Listes.ColumnCasing.Entier; cDebut.ColonneEdit = true; cDebut.TypeSaisie = 1;
            cFin.Text = "Fin"; cFin.Width = 70; cFin.FormatChamp = Listes.ColumnCasing.Entier; cFin.ColonneEdit = true; cFin.TypeSaisie = 1;
            this.bInfoChamp.Columns.AddRange(new Listes.BColumnHeader[] { cChamp, cColonne, cDebut, cFin });
            this.bInfoChamp.Location = new System.Drawing.Point(8, 88);
            this.bInfoChamp.Name = "bInfoChamp";
            this.bInfoChamp.SaisieBox = true;
            this.bInfoChamp.Size = new System.Drawing.Size(268, 300);
            cOption.Text = "Option"; cOption.Width = 160;
            cValeur.Text = "Valeur"; cValeur.Width = 100; cValeur.ColonneEdit = true;
            cValeur.FormatChamp = Listes.ColumnCasing.ProcString; cValeur.procStyle = _TexteValeur;
            this.bInfoParam.Columns.AddRange(new Listes.BColumnHeader[] { cOption, cValeur });
            this.bInfoParam.Location = new System.Drawing.Point(284, 88);
            this.bInfoParam.Name = "bInfoParam";
            this.bInfoParam.SaisieBox = true;
            this.bInfoParam.Size = new System.Drawing.Size(268, 300);
            this.Controls.Add(this.vLabelLibelle);
            this.Controls.Add(this.vLibelle);
            this.Controls.Add(this.vLabelFournisseur);
            this.Controls.Add(this.avFournisseur);
            this.Controls.Add(this.vLabelType);
            this.Controls.Add(this.vTypes);
            this.Controls.Add(this.bInfoChamp);
            this.Controls.Add(this.bInfoParam);
            this.Name = "ParamReferencier";
            this.Size = new System.Drawing.Size(560, 396);
            this.ResumeLayout(false);
        }
    }
}
