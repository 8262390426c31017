using System;
using Browse;
using Listes;
using Templates;

namespace PlanAchat
{
    /// <summary>
    /// Liste des plans d'achats (entplan, recherchée par AvRechFile.table.PlanAchat) ; un plan s'ouvre
    /// dans sa saisie SaisiePLan, qui reçoit son numéro, ou se supprime (mis en quarantaine).
    /// </summary>
    public class PlanDAchat : ManagingWindow
    {
        public PlanDAchat()
        {
            SuspendLayout();
            ORecherche Recherche = new ORecherche();
            Recherche.ColonneRecherche = browse.AjouteColonne("e.libelle", "Plan", 200, ColumnCasing.Style);
            Recherche.OrdreCroissant = true;
            browse.ColonnesRecherche.Add(Recherche);
            browse.AjouteColonne("c.libelle", "Collection", 160, ColumnCasing.Style);
            browse.SqlAddTable = "entplan AS e LEFT JOIN collection AS c ON (c.no_collection = e.no_collection)";
            browse.SqlChampDeReference = "e.no_entplan";
            // Les plans sont créés par leurs commandes (GenPlan) : la liste n'en crée pas
            browse.BCreer = null;
            vButtonCreate.Enabled = false;
            browse.EventModification += delegate(object sender, BrowseEventDataArgs e)
            {
                e.Cancel = true;
                SaisiePLan Saisie = new SaisiePLan(Convert.ToString(e.ChampDeSelection));
                Saisie.Owner = this;
                Saisie.Show();
            };
            // « Supprimer » met les plans choisis en quarantaine (GestionBase.Delete.EntPlan) ; la liste est relue ensuite
            browse.EventSuppression += delegate(object sender, BrowseEventDataArgs e)
            {
                RepGestionBase.Replication.Instructions Plans = new RepGestionBase.Replication.Instructions();
                for (int i = 0; i < e.ChampsDeSelection.Length; i++)
                    Plans.Add(GestionBase.Delete.EntPlan(Convert.ToString(e.ChampsDeSelection[i]), Convert.ToString(e.Quarantaines[i])));
                LienSGBDM.SGBDM.SendToReplicateur(this, Text, DalvaFen.Constantes.RepPriorities.Normal, delegate(RepClient.RepMessage Reponse)
                {
                    if (Reponse.AnswerCode == RepClient.RepMessaging.RepProtocol.OK) browse.GeneListe();
                    else logger.RensarenLogs.logs.AddError(new RepGestionBase.RepException(Reponse));
                }, Plans);
            };
            ClientSize = new System.Drawing.Size(448, 291);
            Intro = "Les plans d'achats d'une collection : les quantités et montants prévus, commandés, vendus et reçus par élément du plan.";
            Name = "PlanDAchat";
            Rights = IOLicence.CSTRights.PLanAchat_read;
            Text = "Fenêtre des plans d'achats";
            ResumeLayout(false);
        }
    }
}
