using System;
using System.Drawing;
using System.Windows.Forms;
using LienSGBDM;
using LoadResources;
using MelnoBex;
using ObnoTor;
using RepGestionSQL;
using RepMetier;
using TemplateRecord;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>
    /// Fiche d'une ligne d'une table numérotée (niveau1 à 4, categorie1 à 4) : son libellé, dans
    /// vGroupMain où les fiches dérivées ajoutent leurs champs, première page de vContainer où 031
    /// ajoute son onglet Site Internet.
    /// </summary>
    public abstract class ParamLibelleModif : RecordMetier
    {
        protected readonly byte _Niveau;
        readonly string _Table, _TitreCreation, _TitreModification;
        protected VGroupBox vGroupMain = new VGroupBox();
        protected VTextBox vTextBoxLibelle = new VTextBox();

        protected ParamLibelleModif(byte Niveau, string Table, string TitreCreation, string TitreModification)
        {
            _Niveau = Niveau;
            _Table = Table + Niveau;
            _TitreCreation = TitreCreation;
            _TitreModification = TitreModification;
            VLabel LabelLibelle = new VLabel();
            LabelLibelle.Text = LoadPack.Translate("&Libellé");
            LabelLibelle.SetBounds(6, 22, 80, 16);
            vTextBoxLibelle.SetBounds(90, 20, 220, 20);
            vTextBoxLibelle.Name = "vTextBoxLibelle";
            vGroupMain.Dock = DockStyle.Fill;
            vGroupMain.Controls.AddRange(new Control[] { LabelLibelle, vTextBoxLibelle });
            Controls.Add(vGroupMain);
            Size = new Size(320, 54);
            Name = GetType().Name;
            ConteneurFiche.Place(this, "vContainer", "Général");
        }

        protected override string GetSQLTableName() { return _Table; }
        protected override string GetTitleOnCreate() { return LoadPack.Translate(_TitreCreation); }
        protected override string GetTitleOnUpdate() { return LoadPack.Translate(_TitreModification); }

        /// <summary>Seule l'erreur 1 des objets métier (libellé vide) vient de ces fiches : les liens vides y sont écrits null</summary>
        protected override bool CheckData()
        {
            return Metier.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e)
            {
                if (e.Erreur == 1)
                    new VCtrlHotSpot(vTextBoxLibelle, 150994945);
            });
        }
    }

    /// <summary>
    /// Fiche d'une valeur d'un des quatre niveaux de déclinaison (tables niveau1 à niveau4) : son
    /// libellé. Ouverte par la liste du niveau (ParamNiveau1 à 4).
    /// </summary>
    public abstract class ParamNiveauModif : ParamLibelleModif
    {
        MetierNiveau _MetierNiveau = null;

        protected ParamNiveauModif(byte Niveau) : base(Niveau, "niveau", "Création d'un niveau", "Modification d'un niveau")
        {
        }

        protected override CMetier CreationMetier()
        {
            _MetierNiveau = new MetierNiveau(_Niveau);
            return _MetierNiveau;
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            _MetierNiveau = MetierNiveau.LoadFromNiveau(new ContexteFrontEnd(LoadingTraitment), _Niveau, Convert.ToString(_Reference), null);
            return _MetierNiveau;
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierNiveau.SetNiveauLibelle(vTextBoxLibelle.Text);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            vTextBoxLibelle.Text = _MetierNiveau.GetNiveauLibelle();
        }
    }

    public class ParamNiveau1Modif : ParamNiveauModif { public ParamNiveau1Modif() : base(1) { } }
    public class ParamNiveau2Modif : ParamNiveauModif { public ParamNiveau2Modif() : base(2) { } }
    public class ParamNiveau3Modif : ParamNiveauModif { public ParamNiveau3Modif() : base(3) { } }
    public class ParamNiveau4Modif : ParamNiveauModif { public ParamNiveau4Modif() : base(4) { } }
}
