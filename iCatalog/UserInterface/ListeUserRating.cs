/*
 * Shows the comments internet users left on models, read-only, since creation and modification are
 * hidden. Deleting selected rows builds one replication instruction per row and sends them as one
 * batch to the replicator. The list is read again only when the replicator answers OK; any other
 * answer is logged as an error in the shared journal.
 */
using Listes;

namespace iCatalog.UserInterface
{
    /// <summary>
    /// Commentaires laissés par les internautes sur les modèles (si_userrating)
    /// </summary>
    public class ListeUserRating : Templates.ManagingWindow
    {
        public ListeUserRating()
        {
            // The LEFT JOINs keep a rating even when its site, model or member row is absent, in
            // which case those columns come out empty.
            this.browse.SqlAddTable = "si_userrating AS u LEFT JOIN si_site AS s ON (s.no_si_site = u.no_si_site) LEFT JOIN modele AS m ON (m.no_modele = u.no_modele) LEFT JOIN membre AS mb ON (mb.no_membre = u.no_membre)";
            this.browse.SqlChampDeReference = "u.no_si_userrating";
            // Columns are given as triples of SQL expression, header and format; "u.published <>
            // 0" turns the stored flag into a boolean column.
            Clients.ListeOngletMembre.AjouteColonnes(this.browse, "u.date_rating", "Date", ColumnCasing.Date,
                "s.libelle", "Site Internet", ColumnCasing.Normal, "m.libelle", "Modèle", ColumnCasing.Upper,
                "mb.nom", "Client", ColumnCasing.Upper, "u.rate", "Note", ColumnCasing.Entier,
                "u.libelle", "Titre", ColumnCasing.Normal, "u.avis", "Avis", ColumnCasing.Normal, "u.published <> 0", "Publié", ColumnCasing.Boolean);
            this.vButtonCreate.Visible = false;
            this.vButtonModify.Visible = false;
            this.Intro = "Consulter dans cette fenêtre les commentaires des internautes.";
            this.Name = "ListeUserRating";
            this.Rights = IOLicence.CSTRights.SICatalogue_write;
            this.Text = "Commentaires internet";
            this.browse.EventSuppression += new EventData(this.browse_EventSuppression);
        }

        /// <summary>Les commentaires supprimés sont mis en quarantaine (GestionBase.Delete.CommentUser), la liste relue ensuite</summary>
        private void browse_EventSuppression(object sender, BrowseEventDataArgs e)
        {
            RepGestionBase.Replication.Instructions Instrs = new RepGestionBase.Replication.Instructions();
            // ChampsDeSelection and Quarantaines are read at the same index, so each selected key
            // goes with the quarantine value at its position.
            for (int i = 0; i < e.ChampsDeSelection.Length; i++)
                Instrs.Add(GestionBase.Delete.CommentUser(e.ChampsDeSelection[i].ToString(), e.Quarantaines[i].ToString()));
            // With an empty selection nothing is sent and Supprimes is never called.
            if (Instrs.Count > 0)
                LienSGBDM.SGBDM.SendToReplicateur(this, this.Text, DalvaFen.Constantes.RepPriorities.Normal, new LienSGBDM.SGBDM.SendToReplicateurEndOperationHandler(this.Supprimes), Instrs);
        }

        /// <summary>
        /// Called by SendToReplicateur once the replicator answers the whole batch.
        /// </summary>
        private void Supprimes(RepClient.RepMessage Message)
        {
            if (Message.AnswerCode == RepClient.RepMessaging.RepProtocol.OK)
                this.browse.GeneListe();
            else
                logger.RensarenLogs.logs.AddError(new RepGestionBase.RepException(Message));
        }
    }
}
