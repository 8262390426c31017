using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LoadResources;
using ObnoTor;
using PlugIns;
using TemplateObjet;
using DesignProgress;

namespace StockIdeal.StockAlerte
{
    /// <summary>
    /// Saisie manuelle des stocks idéaux : les modèles (du filtre passé par les travaux sur listes de
    /// modèles, sinon tous) en haut, la grille magasins x tailles du modèle choisi en dessous ;
    /// Enregistrer envoie les quantités saisies au réplicateur.
    /// </summary>
    public class SaisieManuelle : VForm
    {
        private SelectionUniversel.AvListeRecherCriteres avListeRecherCriteres1;
        private BrowseStockIdeal browseStockIdeal1;
        private MelnoBex.VButton vButtonEnregistrer;

        public SaisieManuelle()
        {
            Text = LoadPack.Translate("Saisie manuelle des stocks idéaux");
            Size = new System.Drawing.Size(900, 600);

            avListeRecherCriteres1 = new SelectionUniversel.AvListeRecherCriteres();
            avListeRecherCriteres1.Name = "avListeRecherCriteres1";
            avListeRecherCriteres1.Dock = DockStyle.Top;
            avListeRecherCriteres1.Height = 180;
            avListeRecherCriteres1.EvNewSelectModele += new EventHandler(avListeRecherCriteres1_EvNewSelectModele);

            browseStockIdeal1 = new BrowseStockIdeal();
            browseStockIdeal1.Name = "browseStockIdeal1";
            browseStockIdeal1.Dock = DockStyle.Fill;
            browseStockIdeal1.AvListeRecherCriteres = avListeRecherCriteres1;

            vButtonEnregistrer = new MelnoBex.VButton();
            vButtonEnregistrer.Name = "vButtonEnregistrer";
            vButtonEnregistrer.Text = LoadPack.Translate("Enregistrer");
            vButtonEnregistrer.Dock = DockStyle.Bottom;
            vButtonEnregistrer.Click += new EventHandler(vButtonEnregistrer_Click);

            Controls.Add(browseStockIdeal1);
            Controls.Add(avListeRecherCriteres1);
            Controls.Add(vButtonEnregistrer);
        }

        /// <summary>
        /// Param : { type de liste, filtre des modèles } quand la fenêtre vient des travaux sur listes,
        /// le numéro du critère modèle quand elle vient du menu d'une liste de modèles (005 LieurFiche).
        /// </summary>
        public override void RunPlug(PluginEntry Options, object Param)
        {
            object[] Context = Param as object[];
            avListeRecherCriteres1.SetFilterComponent(Context != null && Context.Length > 1 ? Context[1] as Filters.FilterComponent : null);
            base.RunPlug(Options, Param);
            if (Param is string)
                avListeRecherCriteres1.SetForceSelection((string)Param);
        }

        private void avListeRecherCriteres1_EvNewSelectModele(object sender, EventArgs e)
        {
            if (avListeRecherCriteres1.Choix == "")
                browseStockIdeal1.ResetBrowse();
            else
                browseStockIdeal1.LoadBrowseStockIdeal(this, avListeRecherCriteres1.Choix);
        }

        private void vButtonEnregistrer_Click(object sender, EventArgs e)
        {
            if (avListeRecherCriteres1.Choix == "") return;
            Traitment Sauvegarde = new Traitment(LoadPack.Translate("Enregistrement des stocks idéaux..."));
            Sauvegarde.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                browseStockIdeal1.Enregistrer(Source, new Dictionary<string, BrowseStockIdeal._Donnee_Ref>(), new List<string>());
            };
            Sauvegarde.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error == null)
                {
                    browseStockIdeal1.HasBeenAModification = false;
                    avListeRecherCriteres1.HasBeenAModification = false;
                }
            };
            Sauvegarde.BeginExecute(this);
        }
    }
}
