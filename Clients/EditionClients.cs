using System.Windows.Forms;
using LoadResources;

namespace Clients
{
    /// <summary>
    /// Fenêtre des entrées « Edition des factures » et « Balance clients » : les options de l'édition
    /// et le bouton Imprimer, qui construit l'édition de 051 et en ouvre l'aperçu, d'où elle s'imprime.
    /// </summary>
    public abstract class EditionClients : ObnoTor.VForm
    {
        protected EditionClients(string Titre, Control Options)
        {
            Text = Titre;
            ClientSize = new System.Drawing.Size(620, 460);
            Options.Dock = DockStyle.Fill;
            MelnoBex.VButton vButtonImprimer = new MelnoBex.VButton();
            vButtonImprimer.Name = "vButtonImprimer";
            vButtonImprimer.Text = LoadPack.Translate("&Imprimer");
            vButtonImprimer.Dock = DockStyle.Bottom;
            vButtonImprimer.Click += delegate { LienSGBDM.Impressions.VReporter.BuildAndPreview(this, Edition(), LoadPack.CurrentCulture); };
            Controls.Add(Options);
            Controls.Add(vButtonImprimer);
        }

        /// <summary>L'édition, selon les options choisies</summary>
        protected abstract VReport.VReport Edition();
    }

    /// <summary>Factures des ventes que le filtre choisit (toutes sans filtre), émises selon les paramètres de l'utilisateur</summary>
    public class EditionFactures : EditionClients
    {
        readonly ExtractionWindow.FrontEndFilterComponent _Filtre = new ExtractionWindow.FrontEndFilterComponent();

        public EditionFactures() : this(new ExtractionWindow.FiltersControl()) { }

        EditionFactures(ExtractionWindow.FiltersControl Filtres) : base(LoadPack.Translate("Edition des factures"), Filtres)
        {
            _Filtre.FilterQuery(EditionsSpec.Facture.Factures.GetFilterQuery(""));
            Filtres.ExtractComponent = _Filtre;
        }

        protected override VReport.VReport Edition()
        {
            return new EditionsSpec.Facture.Factures(Parametre.CurrentUser.Params, _Filtre);
        }
    }

    /// <summary>Balance clients selon ses options et son tri, dans les filtres de la session</summary>
    public class EditionBalanceClients : EditionClients
    {
        readonly CronDesigner.LocalControls.BalanceClientsArgsDesigner _Options;

        public EditionBalanceClients() : this(new CronDesigner.LocalControls.BalanceClientsArgsDesigner()) { }

        EditionBalanceClients(CronDesigner.LocalControls.BalanceClientsArgsDesigner Options) : base(LoadPack.Translate("Balance clients"), Options)
        {
            _Options = Options;
            _Options.Populate();
        }

        protected override VReport.VReport Edition()
        {
            return new EditionsSpec.BalanceClients.BalanceClients(Parametre.CurrentUser.Params, Parametre.CurrentUser.Params.XmlFilter, LienSGBDM.SGBDM.ListeConnexions, _Options.Args);
        }
    }
}
