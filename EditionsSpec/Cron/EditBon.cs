/*
 * Scheduled task that builds a printable set of order, delivery or transfer documents from the
 * task's configuration and mails it as a PDF. Run loads the task filters and picks the document
 * class that matches the configured type. It then applies the XML filter and parameters, builds
 * the report in the configured culture and adjusts its drawing flags before handing the result to
 * CronUtils.SendPDF. Errors raised while building are wrapped in one translated exception;
 * rendering and sending happen outside that block.
 */
using System;
using RepGestionBase;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using NetworkLayer;
using RepGestionSQL;
using System.Data;
using VReport.Formaters;
using Filters;
using System.Globalization;
using LoadResources;
using DalvaFen;
using EditionsSpec.Bons;
using VReport.Constantes;
using EditionsSpec.Common;

namespace EditionsSpec.Cron
{
    public class EditBon : CronTacheWithArgs<CronArgsBon>
    {
        protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTacheRunOutArgs OutArgs)
		{
			OutArgs.IsError = false;
			PrintableFormater PFormatToFile = null;

			try 
			{
                // The usine value returned by LoadFilters is passed to the filter component
                // created below.
                string usine = base.LoadFilters(CronTraitment, SqlConnection);
				
                Bons.Bons Bon = null;

                Filters.UserFilterComponent filters = new Filters.UserFilterComponent(new SqlDirectConnection(Environment.Daemon.SqlPool, SqlConnection), Environment.UserParams, usine);

                switch (_Configuration.TBon)
                {
                    case TypeBon.Commande:
                        Bon = new BonsCommande(Environment.UserParams, filters, _Configuration.NoCollection, _Configuration.NoBons);
                        break;
                    case TypeBon.Mouvement:
                        Bon = new BonsLivraison(Environment.UserParams, filters, _Configuration.NoCollection, _Configuration.NoBons);
                        break;
                    case TypeBon.Transfert:
                        // Transfer documents also receive the TraPrixHT and TraPrixReception
                        // settings, which the other two types do not take.
                        Bon = new BonsTransfert(Environment.UserParams, filters, _Configuration.NoCollection, _Configuration.NoBons);
                        ((BonsTransfert)Bon).PrixHT = _Configuration.TraPrixHT;
                        ((BonsTransfert)Bon).PrixReception = _Configuration.TraPrixReception;
                        break;
                }

                // Any TBon value that the switch does not handle leaves Bon null and stops the
                // task, with the type name in the message.
                if (Bon == null) throw new Exception(_Configuration.TBon.ToString() + " : " + LoadPack.Translate("Le type de bon est inconnu sur le service de réplication"));

                Bon.TypeBon = _Configuration.TEditionBon;

                Bon.Filter.XMLFilter = _Configuration.ReportOptions.Filters;
                Bon.Params = _Configuration.Options;

                PFormatToFile = (PrintableFormater)Bon.Build(new SqlDirectConnection(Environment.Daemon.SqlPool, SqlConnection), CronTraitment, CultureInfo.GetCultureInfoByIetfLanguageTag(_Configuration.ReportOptions.RenderCultureCode));
                // On efface l'entête dupliquée d'un rapport classique, puis on définit les impressaitudes dans les rapports spé
                PFormatToFile.BaseReport.Options &= ~(ReportOptions.MiseEnLigne_Agrafee | ReportOptions.MiseEnLigne_Classeur | ReportOptions.DrawEntete | ReportOptions.DrawPartiesCommandes | ReportOptions.DrawAllDatasLines | ReportOptions.DrawFooterMaxLines);
                
                // ApplyOptions runs after the flags are cleared, so the clearing cannot undo
                // anything the task's report options set.
                _Configuration.ReportOptions.ApplyOptions(PFormatToFile.BaseReport);
			} 
			catch (Exception ex) 
			{
                throw new Exception(LoadPack.Translate("Erreur lors du calcul de l'analyse"), ex);
			}
			
			// On rend le rapport PDF
            CronUtils.SendPDF(CronTraitment, SqlConnection, this, Environment, PFormatToFile, _Configuration.ReportOptions);

            OutArgs.Message = "";
		}
    }
}
