/*
 * Exports accounting journals to a temporary text file, emails it as an attachment, then flags the
 * exported entries through the replication layer. Run builds one shared Data context (writer,
 * connection, configuration, user parameters), lets each configured journal exporter append its
 * lines to that writer, and reads back the keys the exporters left in DicEnt. Those keys become
 * update instructions that SendToReplicateur submits in one Operation. Errors are not thrown to
 * the caller but reported through OutArgs, and FormatCompta only selects which header line is
 * written.
 */
namespace valsaNo
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Text;
    using LoadResources;
    using NetworkLayer;
    using NetworkLayer.Comm;
    using NetworkLayer.Utilitaires;
    using DalvaFen;
    using RepGestionBase.Replication;
    using RepGestionBase.Utilitaire.TacheCron;
    using TemplateObjet;

    public class TacheCompta : CronTacheWithArgs<CronArgsCompta>
    {
        public TacheCompta() : base()
        {
        }

        protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTacheRunOutArgs OutArgs)
        {
            // Starts as success; only the catch block below switches it to an error.
            OutArgs.IsError = false;
            try
            {
                String flux = Environment.Daemon.GetNewTmpFilename();
                try
                {
                    StreamWriter w = null;
                    // The UTF8 option selects UTF-8; otherwise the writer uses the platform's
                    // default encoding.
                    if (_Configuration.UTF8)
                        w = new StreamWriter(flux, false, Encoding.UTF8);
                    else
                        w = new StreamWriter(flux, false, Encoding.Default);

                    // A single Data instance is handed to every exporter, so all journals write
                    // into the same file and add their keys to the same DicEnt.
                    Data d = new Data();
                    d.CronArgsCompta = _Configuration;
                    d.CronTraitment = CronTraitment;
                    d.Flux = w;
                    d.SqlConnection = SqlConnection;
                    d.UserParam = Environment.UserParams;
                    try
                    {
                        // The header is written only when Entete is set, and its layout depends on
                        // the chosen format.
                        if (d.CronArgsCompta.Entete)
                        {
                            switch (d.CronArgsCompta.Format)
                            {
                                case FormatCompta.Normal:
                                    d.Flux.WriteLine(Data.GetTextASCII(LoadPack.Translate("Journal;Date;Jour;npiece;Libellé;Compte;Crédit;Débit;Info1;Info2;Info3")));
                                    break;
                                case FormatCompta.EBP:
                                    d.Flux.WriteLine(Data.GetTextASCII(LoadPack.Translate("Compteur ligne,Date,Journal,Compte,,Libellé,\"\",Montant,Sens,,Monnaies")));
                                    break;
                            }
                        }
                        ExportJournal j = null;

                        // Journals run in the order of ListJournaux, so their lines appear in the
                        // file in that order.
                        foreach (JournauxCompta jr in _Configuration.ListJournaux)
                        {
                            switch (jr)
                            {
                                case JournauxCompta.Vente: j = new JVenteClient(d); break;
                                case JournauxCompta.Frais: j = new JFrais(d); break;
                                case JournauxCompta.Reglement: j = new JReglementClient(d); break;
                                case JournauxCompta.Facture: j = new JFacture(d); break;
                                case JournauxCompta.VenteSimple: j = new JVenteSimple(d); break;
                                case JournauxCompta.Cash: j = new JEspece(d); break;
                            }
                            j.Traitement();
                        }
                    }
                    finally
                    {
                        // The writer is closed before the mail is sent so the attached file is
                        // complete and no longer locked.
                        w.Close();
                    }
                    // Builds the HTML mail body with translated paragraphs.
                    StringBuilder b = new StringBuilder();
                    b.AppendLine("<p class=\"hello\">");
                    b.AppendLine(LoadPack.Translate("Bonjour,"));
                    b.AppendLine("</p>");
                    b.AppendLine("<p>");
                    b.AppendLine(LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un export de données de comptabilité.", LoadPack.ProductName));
                    b.AppendLine("</p>");
                    b.AppendLine("<p>");
                    b.AppendLine(LoadPack.Translate("Cette exportation étant terminée, vous en trouverez, jointe à ce message électronique, une copie au format CSV."));
                    b.AppendLine("</p>");
                    b.AppendLine("<p class=\"sign\">");
                    b.AppendLine(LoadPack.Translate("Le robot de tâches automatisées."));
                    b.AppendLine("</p>");

                    String s = _Configuration.EmailSubject;
                    // An empty subject falls back to a translated default; a null subject is
                    // passed on unchanged.
                    if (s == "")
                        s = LoadPack.Translate("Exportation de données de comptabilité terminée");
                    // The attachment is renamed from the temporary path to "Compta-" plus the
                    // current local date as yyyyMMdd, a dash, the time as HHmmss on a 24-hour
                    // clock, and the configured extension. Entries are flagged only after this
                    // call returns, so a failed send leaves them unflagged.
                    SendFiles(CronTraitment, SqlConnection, _Configuration.URL, _Configuration.EmailAddress, NoProfil, "", s, b.ToString(), new String[] { flux }, new String[] { String.Format("Compta-{0:yyyyMMdd-HHmmss}.{1}", DateTime.Now, d.CronArgsCompta.Extension) }, false, false);
                    Instructions instructions = new Instructions();

                    // Each key is a prefix, a dash and an identifier: "v-12" updates row 12 of
                    // entvte and "l-12" row 12 of entmvt, setting compta to true. Prefix "f" or
                    // any other prefix leaves the table name empty.
                    foreach (String k in d.DicEnt.Keys)
                    {
                        // Only the first two parts are used, so l[1] must exist.
                        String[] l = k.Split('-');
                        String t = "";
                        switch (l[0])
                        {
                            case "v":
                                t = "entvte";
                                break;
                            case "l":
                                t = "entmvt";
                                break;
                            case "f":
                                break;
                        }

                        instructions.Add(new InstructionUpdate(t, new Field[] { new Field("compta", true) }, l[1]));
                    }
                    // All updates are submitted together as one batch.
                    SendToReplicateur(CronTraitment, instructions, SqlConnection);
                }
                finally 
                {
                    // The temporary file is deleted whether the export and the mail succeeded or
                    // not.
                    File.Delete(flux);
                }
            }
            catch (Exception x)
            {
                // The full exception text, stack trace included, becomes the task's message.
                OutArgs.IsError = true;
                OutArgs.Message = x.ToString();
            }
        }

        /// <summary>
        /// Wraps the instructions in a new Operation and runs it with this task's Environment and
        /// connection; Run ignores the returned value.
        /// </summary>
        public NoReturns SendToReplicateur(ProgressTraitment Source, Instructions Instructions, IDbConnection SqlConnection)
        {
            Operation o = new Operation();
            o.Instructions.Add(Instructions);

            return o.TraitementOperation(Source, Environment, SqlConnection);
        }
    }

    /// <summary>Représente le format du fichier à exporter.</summary>
    public enum FormatCompta
    {
        /// <summary>Format normal qui est par défaut.</summary>
        [Description("Normal")]
        Normal,
        /// <summary>Format de fichier au format EBP.</summary>
        [Description("EBP")]
        EBP
    }
}
