/*
 * Store version of the objectives entry form. The constructor creates both sets with the store
 * type before any load, and the base class's load and copy code takes its type from
 * _CurrentObjectifs, so every set created later is a store set too. The overrides supply the title
 * and labels, report that this is not the seller form, find the current store by _NoEntite, build
 * the grid caption from avMagasin and avDate, and return avMagasin's choice.
 */
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using LoadResources;
using MelnoBex;
using DesignProgress;
using VReport.Graphs.TypeDonnees;
using Objectif.Object;
using TemplateObjet.API;
using Listes;
using Parametre;
using RepGestionBase.Replication;
using InfosReaders;
using LienSGBDM;

namespace Objectif
{
    public class SaisieObjectifsMagasin : SaisieObjectifs
    {
        public SaisieObjectifsMagasin()
        {
            _CurrentObjectifs = new ManageObjectifs(ManageObjectifs.TypesObjectif.Magasin);
            _AN1Objectifs = new ManageObjectifs(ManageObjectifs.TypesObjectif.Magasin);
        }

        protected override string Titre()
        {
            return LoadPack.Translate("Saisie des objectifs magasins");
        }

        protected override string TagLabel()
        {
            return LoadPack.Translate("Magasin :");
        }

        protected override string TagLabel5()
        {
            return LoadPack.Translate("&Magasin");
        }

        protected override bool IsVendeur()
        {
            return false;
        }

        protected override InfosMagasin GetCurrentMagasin()
        {
            // Returns whatever SGBDM.Magasins.GetByNo yields for the current entity number.
            return SGBDM.Magasins.GetByNo(_NoEntite);
        }

        protected override void UpdateBrowseName()
        {
            // The caption combines the store's text for the user's settings with the month and
            // year of avDate, using the "y" format of the current culture. When no store is
            // selected, a generic caption is used.
            InfosMagasin magasin = avMagasin.SelectedMagasin;
            if (magasin != null)
                listeObjectif1.Text = LoadPack.StringFormat("Objectifs du magasin {0} pour {1}",
                                                            magasin.ToString(CurrentUser.Params),
                                                            avDate.Date.ToString("y", LoadPack.CurrentCulture));
            else
                listeObjectif1.Text = LoadPack.StringFormat("Objectifs magasins");
        }

        protected override string Choix()
        {
            return avMagasin.Choix;
        }
    }
}
