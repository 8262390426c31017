/*
 * Provides a reusable block of four search boxes (size grid, label, season, tax group) and the
 * category record form that uses it for levels 1 to 4. The form creates or loads a MetierCategorie
 * for its level and keeps it in _MetierCategorie. It fills the label and the four choices from
 * that object on load and writes them back before saving. An empty choice maps to a null link and
 * back.
 */
using System;
using System.Windows.Forms;
using AvTextBox;
using LienSGBDM;
using LoadResources;
using MelnoBex;
using RepGestionSQL;
using RepMetier;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>
    /// Choix de la grille de tailles, de l'étiquette, de la saison et du groupe de taxes proposés aux
    /// modèles, posés l'un sous l'autre (fiches des sous-familles et des catégories).
    /// </summary>
    public class ChoixProposes
    {
        public readonly AvRechFile avGrille = new AvRechFile();
        public readonly AvRechFile avEtiquette = new AvRechFile();
        public readonly AvRechFile avSaison = new AvRechFile();
        public readonly AvRechFile avGroupeTaxe = new AvRechFile();

        /// <summary>Pose les choix dans Parent à partir de Haut ; rend la hauteur occupée</summary>
        public int Place(Control Parent, int Haut)
        {
            // The three arrays run in parallel by index, so an entry added to one must be added at
            // the same place in the other two.
            AvRechFile[] Choix = new AvRechFile[] { avGrille, avEtiquette, avSaison, avGroupeTaxe };
            AvRechFile.table[] Tables = new AvRechFile.table[] { AvRechFile.table.Grille_tailles, AvRechFile.table.Etiquette, AvRechFile.table.Saison, AvRechFile.table.GroupeTaxes };
            string[] Libelles = new string[] { "Grille de tailles", "Etiquette", "Saison", "Groupe de taxes" };
            for (int i = 0; i < Choix.Length; i++)
            {
                VLabel Label = new VLabel();
                Label.Text = LoadPack.Translate(Libelles[i]);
                // Rows are 26 pixels apart, with labels 2 pixels lower to line up with the boxes;
                // with Haut 46 the boxes sit at 46, 72, 98 and 124, and the method returns 104.
                Label.SetBounds(6, Haut + 2 + 26 * i, 104, 16);
                Choix[i].TableToUse = Tables[i];
                Choix[i].SetBounds(110, Haut + 26 * i, 200, 21);
                Parent.Controls.Add(Label);
                Parent.Controls.Add(Choix[i]);
            }
            return 26 * Choix.Length;
        }
    }

    /// <summary>
    /// Fiche d'une catégorie (tables categorie1 à categorie4) : son libellé et ce qu'elle propose aux
    /// modèles. Ouverte par la liste de la catégorie (ParamCategorie1 à 4).
    /// </summary>
    public abstract class ParamCategorieModif : ParamLibelleModif
    {
        MetierCategorie _MetierCategorie = null;
        ChoixProposes Proposes = new ChoixProposes();

        protected ParamCategorieModif(byte Niveau) : base(Niveau, "categorie", "Création d'une catégorie", "Modification d'une catégorie")
        {
            // The form grows by the height of the four rows, which start 46 pixels down in
            // vGroupMain.
            Height += Proposes.Place(vGroupMain, 46);
        }

        protected override CMetier CreationMetier()
        {
            // Creation and loading both keep the business object in _MetierCategorie, which
            // PrepareData and DataLoaded then use.
            _MetierCategorie = new MetierCategorie(_Niveau);
            return _MetierCategorie;
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            _MetierCategorie = MetierCategorie.LoadFromCategorie(new ContexteFrontEnd(LoadingTraitment), _Niveau, Convert.ToString(_Reference), null);
            return _MetierCategorie;
        }

        /// <summary>Un choix vide est l'absence de lien (null), que la catégorie accepte</summary>
        static object Lien(AvRechFile Choix)
        {
            // ChoixNo 0 becomes null and any other number is passed boxed; No reverses this, so a
            // null link shows as an empty choice (0).
            return Choix.ChoixNo == 0 ? null : Choix.ChoixNo;
        }

        static long No(object Lien)
        {
            return Lien == null ? 0 : Convert.ToInt64(Lien);
        }

        protected override void PrepareData()
        {
            // The base class runs first, then the label and the four links are copied onto the
            // business object.
            base.PrepareData();
            _MetierCategorie.SetCategorieLibelle(vTextBoxLibelle.Text);
            _MetierCategorie.SetCategorieNoGrilleTaille(Lien(Proposes.avGrille));
            _MetierCategorie.SetCategorieNoEtiquette(Lien(Proposes.avEtiquette));
            _MetierCategorie.SetCategorieNoSaison(Lien(Proposes.avSaison));
            _MetierCategorie.SetCategorieNoGroupeTaxe(Lien(Proposes.avGroupeTaxe));
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            vTextBoxLibelle.Text = _MetierCategorie.GetCategorieLibelle();
            Proposes.avGrille.ChoixNo = No(_MetierCategorie.GetCategorieNoGrilleTaille());
            Proposes.avEtiquette.ChoixNo = No(_MetierCategorie.GetCategorieNoEtiquette());
            Proposes.avSaison.ChoixNo = No(_MetierCategorie.GetCategorieNoSaison());
            Proposes.avGroupeTaxe.ChoixNo = No(_MetierCategorie.GetCategorieNoGroupeTaxe());
        }
    }

    /// <summary>
    /// Each derived form only fixes the level passed to the shared constructor.
    /// </summary>
    public class ParamCategorie1Modif : ParamCategorieModif { public ParamCategorie1Modif() : base(1) { } }
    public class ParamCategorie2Modif : ParamCategorieModif { public ParamCategorie2Modif() : base(2) { } }
    public class ParamCategorie3Modif : ParamCategorieModif { public ParamCategorie3Modif() : base(3) { } }
    public class ParamCategorie4Modif : ParamCategorieModif { public ParamCategorie4Modif() : base(4) { } }
}
