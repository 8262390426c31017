/*
 * Seller version of the objectives entry form. The constructor creates both sets with the seller
 * type before any load, so the base class's loads, saves and copies work on seller objectives. The
 * overrides supply the title and labels and report that this is the seller form. The current store
 * is taken from the seller selected in avVendeur, and the caption and choice also come from
 * avVendeur.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TemplateObjet.API;
using ObnoTor;
using DesignProgress;
using LoadResources;
using Objectif.Object;
using Parametre;
using MelnoBex;
using VReport.Graphs.TypeDonnees;
using Listes;
using RepGestionBase.Replication;
using InfosReaders;
using LienSGBDM;

namespace Objectif
{
    public class SaisieObjectifsVendeur : SaisieObjectifs
    {
        public SaisieObjectifsVendeur()
        {
            _CurrentObjectifs = new ManageObjectifs(ManageObjectifs.TypesObjectif.Vendeur);
            _AN1Objectifs = new ManageObjectifs(ManageObjectifs.TypesObjectif.Vendeur);
        }

        protected override string Titre()
        {
            return LoadPack.Translate("Saisie des objectifs vendeurs");
        }

        protected override string TagLabel()
        {
            return LoadPack.Translate("Vendeur :");
        }

        protected override string TagLabel5()
        {
            return LoadPack.Translate("&Vendeur");
        }

        protected override bool IsVendeur()
        {
            return true;
        }

        /// <summary>
        /// The store comes from the selected seller, and the result is null when no seller is
        /// selected.
        /// </summary>
        protected override InfosMagasin GetCurrentMagasin()
        {
            InfosVendeur iv = avVendeur.SelectedVendeur;
            if (iv == null)
                return null;

            return iv.Magasin;
        }

        protected override void UpdateBrowseName()
        {
            // The name is the styled first name followed by the surname in upper case, trimmed so
            // that an empty first name leaves no leading space. The month and year use the current
            // culture's "y" format.
            InfosVendeur iv = avVendeur.SelectedVendeur;
            if (iv != null)
                listeObjectif1.Text = LoadPack.StringFormat("Objectifs de {0} pour {1}",
                                                            (FormatString.StylePrenom(iv.Prenom) + " " + iv.Nom.ToUpper()).Trim(),
                                                            avDate.Date.ToString("y", LoadPack.CurrentCulture));
            else
                listeObjectif1.Text = LoadPack.Translate("Objectifs vendeurs");
        }

        protected override string Choix()
        {
            return avVendeur.Choix;
        }
    }
}
