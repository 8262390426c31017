/*
 * Lists InfoParam import options in a browse whose second cell is edited with a control chosen by
 * the parameter's type. The constructor adds nine entry controls in a fixed order, and
 * ReturnSaisisseur maps a TypeParam to a number in that same order. Each row hands the parameter
 * to its control wrapped in a one-element array, which SNumeric, SText and SEnum unpack.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Listes;
using TemplateObjet;

namespace Referencier.Objects
{
    public partial class BInfoParam : BrowseMem<mellaNia.Common.InfoParam>
    {
        public BInfoParam() : base()
        {
            InitializeComponent();
            AppelLigneParLigne += new BrowseMem<mellaNia.Common.InfoParam>.TAppelLigneParLigne(_AppelLigneParLigne);
            // The order of these additions matches the numbers in ReturnSaisisseur: Entier gives 1
            // and SNumeric is added first, and ChequeCad gives 9 while the TType_Bon enum is added
            // ninth.
            ControlSaisies.Add(new SNumeric());
            ControlSaisies.Add(new SText());
            ControlSaisies.Add(new SEnum(typeof(mellaNia.Common.TBool)));
            ControlSaisies.Add(new SEnum(typeof(mellaNia.Common.TSeparateur)));
            ControlSaisies.Add(new SBouton());
            ControlSaisies.Add(new SEnum(typeof(mellaNia.Common.TEncoding)));
            ControlSaisies.Add(new SEnum(typeof(mellaNia.Common.TDate)));
            ControlSaisies.Add(new SEnum(typeof(mellaNia.Common.NormeEDI)));
            ControlSaisies.Add(new SEnum(typeof(DalvaFen.TType_Bon)));
        }

        /// <summary>
        /// As in BInfoChamp, nothing happens in design mode; otherwise the base refreshes and
        /// GeneListeNonThread follows.
        /// </summary>
        public override void UpdateIU(TemplateObjet.UserConfort UserConfort) {
            if (Parametre.Params.DesignMode)
                return;
            base.UpdateIU(UserConfort);
            this.GeneListeNonThread();
        }

        private void _AppelLigneParLigne(List<mellaNia.Common.InfoParam> Liste, mellaNia.Common.InfoParam DonneeDansListe, BListViewItem Ligne)
        {
            // The option's description gets the user's category and level labels in place of the
            // <CatN> and <NivN> tags.
            string texte = EnumDescription.ReturnDescription(DonneeDansListe.OptionImportion);
            texte = texte.Replace("<Cat1>", Parametre.CurrentUser.Params.Comportement.Categorie1);
            texte = texte.Replace("<Cat2>", Parametre.CurrentUser.Params.Comportement.Categorie2);
            texte = texte.Replace("<Cat3>", Parametre.CurrentUser.Params.Comportement.Categorie3);
            texte = texte.Replace("<Cat4>", Parametre.CurrentUser.Params.Comportement.Categorie4);
            texte = texte.Replace("<Niv1>", Parametre.CurrentUser.Params.Comportement.Niveau1);
            texte = texte.Replace("<Niv2>", Parametre.CurrentUser.Params.Comportement.Niveau2);
            texte = texte.Replace("<Niv3>", Parametre.CurrentUser.Params.Comportement.Niveau3);
            texte = texte.Replace("<Niv4>", Parametre.CurrentUser.Params.Comportement.Niveau4);

            Ligne.data[0].Donnee = texte;
            // The parameter is wrapped in an array because the S entry controls cast their value
            // to object[] and read the InfoParam from element 0.
            Ligne.data[1].Donnee = new object[] { DonneeDansListe };
            Ligne.data[2].Donnee = DonneeDansListe;
        }

        public int ReturnSaisisseur(mellaNia.Common.TypeParam TypeParam)
        {
            switch (TypeParam)
            {
                case mellaNia.Common.TypeParam.Entier: return 1;
                case mellaNia.Common.TypeParam.String: return 2;
                case mellaNia.Common.TypeParam.Boolean: return 3;
                case mellaNia.Common.TypeParam.Separateur: return 4;
                case mellaNia.Common.TypeParam.Bouton: return 5;
                case mellaNia.Common.TypeParam.Encoding: return 6;
                case mellaNia.Common.TypeParam.Date: return 7;
                case mellaNia.Common.TypeParam.NormeEDI: return 8;
                case mellaNia.Common.TypeParam.ChequeCad: return 9;
                // Any TypeParam not listed here gives 0.
                default: return 0;
            }
        }
    }
}
