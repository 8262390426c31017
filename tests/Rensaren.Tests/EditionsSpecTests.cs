using System;
using System.Data;
using System.Linq;
using DalvaFen.Constantes;
using EditionsSpec.Common;
using EditionsSpec.Cron;
using EditionsSpec.Facture;
using EditionsSpec.RawPrinting;
using LienSGBDM;
using PlugIns;
using RepGestionBase.Replication;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>Loyalty cards printed by 051 EditionsSpec.</summary>
    [Collection("Fenêtres")]
    public class EditionsSpecTests
    {
        [Fact]
        public void CardHolderNameIsStyledAsPrinted()
        {
            CarteFidelite.Data carte = new CarteFidelite.Data(" m. ", "dupont ", "jean-PIERRE", "978200588558");
            Assert.Equal("M. Jean-Pierre DUPONT", carte.Fullname);
        }

        [Fact]
        public void DataExportTasksAreOfferedOnlyWithTheirLicenceOption()
        {
            PluginExport plugin = new PluginExport();

            Assert.Equal(new[] { typeof(Export), typeof(ExportPhotos) }, plugin.PluginEntries.Cast<PluginCronTache>().Select(t => t.TacheCronObjectType).ToArray());
            // A licence without the data export option keeps the plug-in out.
            Assert.False(plugin.ControlLicence(new IOLicence.IOLicence()));
            Assert.False(plugin.ControlLicence(null));
        }

        [Fact]
        public void ABillOfADebitLineIsWrittenWithTheLineAttached()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                BehindLicence.Login(Service, "gestion", "demo");
                // A debit of the demo day's till on the loyal customer's card
                const string Nettoyage = "DELETE FROM ligvte WHERE no_ligvte = 990051026; DELETE FROM facture WHERE no_membre = 14745601;";
                BaseLocale.Executer(Service.Daemon.SqlPool, Nettoyage + "INSERT INTO ligvte (no_ligvte, no_entvte, n_debit, no_carte) VALUES (990051026, 83574784, 49153, 14745601)");
                try
                {
                    BillMaker Facture = new BillMaker(new ProgressTraitment(), "16384");
                    IDbConnection Lien = SGBDM.ListeConnexions.GetConnection(null);
                    try { Facture.AddDebit(new ProgressTraitment(), Lien, "990051026"); }
                    finally { SGBDM.ListeConnexions.Delock(Lien); }
                    NoReturns Retours = new ContexteFrontEnd(new ProgressTraitment()).SendToReplicateur(Facture.CreateBill(), RepPriorities.Normal, JobTypes.Replication, null);
                    Assert.Equal(Convert.ToString(Retours.ReturnNoReturn("facture").No_Interne), Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT no_facture FROM ligvte WHERE no_ligvte = 990051026")));
                }
                finally { BaseLocale.Executer(Service.Daemon.SqlPool, Nettoyage); }
            }
        }
    }
}
