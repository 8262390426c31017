/*
 * Empties the rep_wanted_token and rep_token tables on the master service, refusing to start on a
 * secondary. The deletion happens only after AssureRepIsNotOnline returns without throwing, and
 * the connection is always closed.
 */
using System;

namespace TechUtils.Utilitaires
{
    public class RegenerateTokens : IUtilitaires
    {
        public override string ToString()
        {
            return "Regénération des jetons";
        }

        public override System.Windows.Forms.Form OnUserInterfaceLaunch()
        {
            if (!Configuration.IsMasterRep)
                throw new Exception("Cet utilitaire ne concerne que le service TLR. Vous semblez souhaiter l'utiliser sur un service secondaire ?!");

            // Returning null means no dialog is shown for this utility.
            return null;
        }

        public override void Run(TemplateObjet.ProgressTraitment Traitment)
        {
            try
            {
                AssureRepIsNotOnline(Traitment);
                SqlConnexion(false);
                Log("Destruction des jetons actuels pour regénération...", IUtilitaires.LogType.Step);
                // The two deletes are separate statements, so if the second fails,
                // rep_wanted_token is already emptied.
                System.Data.IDbCommand Cmd = CreateQuery("DELETE FROM rep_wanted_token");
                Cmd.ExecuteNonQuery();
                Cmd = CreateQuery("DELETE FROM rep_token");
                Cmd.ExecuteNonQuery();
            }
            finally
            {
                SqlDeconnexion();
            }

            Log("Regénération terminée !", IUtilitaires.LogType.Titre);
        }
    }
}
