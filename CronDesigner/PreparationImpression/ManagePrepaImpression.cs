/*
 * Turns stored print-preparation values into display text and records print actions in the archive
 * log. Both formatters read the first reader slot as the enum itself or as a value convertible to
 * int, then keep the enum description's text before the first '='. On any failure they return an
 * empty string. Both Log overloads build one sentence per preparation into a LogWriter and send
 * its instructions to the replicator, throwing a RepException when the answer is not OK.
 */
using System;
using System.Collections.Generic;
using RepGestionBase;
using RepClient;
using ObnoTor;
using TemplateObjet;
using System.Windows.Forms;
using DalvaFen;
using LoadResources;
using LienSGBDM;
using DesignProgress;
using RepGestionBase.Utilitaire;
using Parametre;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;

namespace CronDesigner.PreparationImpression
{
    public class ManagePrepaImpression
    {
        /// <summary>
        /// Méthode statique permettant de récupérer les différents type d'impression
        /// </summary>
        public static String PTypeImpression(IParamsValues UserParam, params Object[] Reader)
        {
            try
            {
                TypeImpression type_prepa;
                // The value may arrive as the enum itself or as a raw number, for example 2 or
                // "2", which Convert.ToInt32 turns into an int before the cast.
                if (Reader[0] is TypeImpression)
                    type_prepa = (TypeImpression)Reader[0];
                else
                    type_prepa = (TypeImpression)Convert.ToInt32(Reader[0]);

                String description = EnumDescription.ReturnDescription(type_prepa);
                // Only the text before the first '=' is kept; a description without '=' comes back
                // whole as tabs[0].
                string[] tabs = description.Split('=');
                // The type label is styled here, while the status label in PStatutImpression is
                // only trimmed.
                return FormatString.Style(tabs[0].Trim());
            }
            catch
            {
                // Any exception, including an empty Reader array or a value that cannot become an
                // int, gives an empty label instead of an error.
                return "";
            }
        }

        /// <summary>
        /// Méthode statique permettant de récupérer les différents statuts d'impression
        /// </summary>
        public static String PStatutImpression(IParamsValues UserParam, params Object[] Reader)
        {
            try
            {
                StatutImpression statut;
                if (Reader[0] is StatutImpression)
                    statut = (StatutImpression)Reader[0];
                else
                    statut = (StatutImpression)Convert.ToInt32(Reader[0]);
                String description = EnumDescription.ReturnDescription(statut);
                string[] tabs = description.Split('=');
                return tabs[0].Trim();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Méthode statique permettant de logger l'action demandée
        /// </summary>
        public static void Log(TypeAction action, string no_prepa, string libelle, int nbpages, VForm parent)
        {
            // The placeholders are out of argument order: {3} is the short date, {4} the styled
            // user name and {5} the page count, which appears right after the label.
            string log = LoadPack.StringFormat("{0} de la préparation n°{1} - {2} ({5} page(s)), le {3}, par le profil {4}.",
                                               EnumDescription.ReturnDescription(action).Split('=')[0].Trim(),
                                               ProcedureFormatage.PCode(Parametre.CurrentUser.Params, no_prepa),
                                               libelle,
                                               DateTime.Now.ToShortDateString(),
                                               FormatString.Style(Parametre.CurrentUser.Params.Username),
                                               nbpages.ToString());
            // The writer is named after the same action label and writes to the archive cron log.
            LogWriter logwriter = new LogWriter(EnumDescription.ReturnDescription(action).Split('=')[0].Trim(), 
                                                TypeLogApplicatif.ArchiveCron);
            logwriter.Add(log, Typeligne.Information);
            DesignProgress.Traitment LogTraitment = new DesignProgress.Traitment();
            // The delegate captures logwriter, so the send happens only when the treatment runs,
            // with the treatment as the source.
            LogTraitment.TraitmentProc += delegate(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
                                          {
                                              RepMessage message = SGBDM.SendToReplicateur(Source, logwriter.InstructionsWrite());
                                              if (message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                                              {
                                                  throw new RepException(message);
                                              }
                                          };
            // The treatment is started against the parent form, and any RepException is thrown
            // from inside that treatment.
            LogTraitment.BeginExecute(parent);

        }

        /// <summary>
        /// Méthode statique permettant de logger l'action demandée sur une ou plusieurs préparations
        /// </summary>
        public static void Log(TemplateObjet.ProgressTraitment LogTraitment, TypeAction action, IEnumerable<ParamsImpression> prepas)
        {
            LogWriter logwriter = new LogWriter(EnumDescription.ReturnDescription(action).Split('=')[0].Trim(),
                                                TypeLogApplicatif.ArchiveCron);
            // Every preparation adds one line to the same writer; an empty sequence still sends a
            // writer with no lines.
            foreach (ParamsImpression prepa in prepas)
            {
                string log = LoadPack.StringFormat("{0} de la préparation n°{1} - {2} ({5} page(s)), le {3}, par le profil {4}.",
                                               EnumDescription.ReturnDescription(action).Split('=')[0].Trim(),
                                               ProcedureFormatage.PCode(Parametre.CurrentUser.Params, prepa.NoPrepa),
                                               prepa.libelle,
                                               DateTime.Now.ToShortDateString(),
                                               FormatString.Style(Parametre.CurrentUser.Params.Username),
                                               prepa.nbpages.ToString());
                logwriter.Add(log, Typeligne.Information);
            }
            // A single send covers all preparations and runs inside the caller's treatment, so a
            // non-OK answer throws straight to the caller.
            RepMessage message = SGBDM.SendToReplicateur(LogTraitment, logwriter.InstructionsWrite());
            if (message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
            {
                throw new RepException(message);
            }

        }
    }
}
