/*
 * Registers a plugin with two web forms, a product sheet and an analyses page, and mounts embedded
 * images under "/iw/imgs" when initialised in the web service context. The analyses form lists
 * reports from the mr_report table, sorted by label, and reloads a preview pane whenever the
 * selection changes.
 */
using System;
using System.Linq;


using EmbeddedHttpServer;
using LoadResources;
using PlugIns;
using web_ui;
using web_ui.Common;
using web_ui.Connectors;
using web_ui.Containers;
using web_ui.Controls;
using WebServiceCore;
using ManagedReports;
using ManagedReports.Elements;
using VReport.Constantes;
using IOLicence;

namespace waReports
{
    public class PluginReports : Plugin
    {
        protected override PluginEntry[] GetEntries()
        {
            return new PluginEntry[] { new PluginWebForm(typeof(waReports.FicheProduit.WFormFicheProduit), StringAddons.ToLString("Fiche produits"), "fstock-logo", true),
                                       new PluginWebForm(typeof(waReports.Reports.Reports), StringAddons.ToLString("Analyses"), "analyses-logo", true)};
        }

        public override void OnInitContext(object context)
        {
            base.OnInitContext(context);

            // Recupere le contexte du plugin Web Service
            RensarenWebService rensarenWebService = context as RensarenWebService;

            // The "as" cast yields null for any other context type, so the images are registered
            // only under the web service.
            if (rensarenWebService != null)
            {
                // Affectation des images 
                rensarenWebService.AddResourcesFromManifest("/iw/imgs", "waReports.images");
            }
        }

    }

    namespace Reports
    {
        public class Reports :WForm
        {
            #region LoadResources.LString

            public override LoadResources.LString Title { get { return StringAddons.ToLString("Analyses"); } }
            #endregion

            public override string Icon
            {
                get { return "/iw/imgs/analyses-logo.png"; }
            }

            /// <summary>
            /// ConnectorDesc for list
            /// </summary>
            public static ConnectorDesc GetAnalysesListDesc()
            {
                // The same element serves as the displayed column and as the sort key, so both
                // stay on "mr_report.libelle".
                EMSQLElement NOMR_Elem = new EMSQLElement();
                NOMR_Elem.Title = new LocalizableString("Libellé");
                NOMR_Elem.Name = NOMR_Elem.Title;
                NOMR_Elem.Type = ElementFieldType.Reference;
                NOMR_Elem.SQLField.SQLField = "mr_report.libelle";
                LocalizableString title = new LocalizableString("Sélection de rapports");
                LocalizableString blockTitle = new LocalizableString("");
                LocalizableString emptyListMessage = new LocalizableString("");


                ConnectorDesc.From[] from = new ConnectorDesc.From[] { new ConnectorDesc.From("mr_report.no_mr_report", "mr_report", null) };
                // The label field sits at index 2, and the first two slots are left null.
                ConnectorDesc.Field[] field = new ConnectorDesc.Field[] { null, null, new ConnectorDesc.Field(null, "", null, DataOperation.None, TextTransformation.None, ValueTransformation.None, null, null, null, NOMR_Elem, false, true, true, false, 2, 0) };
                return new ConnectorDesc(from, field, title, blockTitle, emptyListMessage, null, new ConnectorDesc.SortingField[] { new ConnectorDesc.SortingField(NOMR_Elem, true) });
            }

            protected override void OnConstruct(web_ui.Base.HTTPContext httpContext)
            {
                // The selection list must be set up here before SelectionList is configured or
                // subscribed to below.
                base.SetSelectionList(httpContext, GetAnalysesListDesc(), false);
                this.SelectionList.ListType = ListType.CONNECTOR;

                // The preview is added after the selection list, and the handler below keeps a
                // reference to it.
                WReportPreview preview = new WReportPreview();

                this.Add(httpContext, preview);

                // Only the first selected item's reference is passed on, so a multiple selection
                // previews a single report.
                this.SelectionList.SelectChange += (args) =>
                {
                    preview.LoadReport(args.HTMLDoc, args.FirstSelectedItemRef);
                };



            }

        }

    }

}
