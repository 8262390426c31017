/*
 * Builds the update of a mailing-list row, lower-casing the label and the recipients and setting
 * no_profil from the current user's profile, so the row takes the profile of whoever saves it.
 */
using DalvaFen;
using RepGestionBase.Replication;
using Parametre;

namespace GestionBase
{
    public partial class Update
    {
        public static InstructionUpdate ListeDiffusion(string libelle, string Destinataires,bool Shared, string no_listediffusion)
        {
            return new InstructionUpdate("listediffusion",new Field[] { new Field("libelle",libelle.ToLower()), 
                                         new Field("shared",Shared),new Field("no_profil",CurrentUser.Params.No_Profil), new Field("destinataires",Destinataires.ToLower())},no_listediffusion);
        }
    }
}
