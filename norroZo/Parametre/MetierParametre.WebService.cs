// norroZo.Parametre.MetierParametre, partie service web : lecture par le contexte du service web
// (WebServiceCore.ContexteWebService, RensarenWebService.GetParams) et par le service de réplication
// (RepDaemon, paramètres de l'utilisateur d'une liaison).
using TemplateObjet.ParamsControl;

namespace norroZo.Parametre
{
    public partial class MetierParametre
    {
        #region Lecture par le service web
        /// <summary>
        /// Service web : paramètres société et magasin (pas de fichier local).
        /// </summary>
        public static MetierParametre LoadFromRepMagasin(WebServiceCore.ContexteWebService Contexte, IOLicence.IOLicence Licence, ParamsSet Set, string No_Magasin)
        {
            MetierParametre m = new MetierParametre(Licence, Set, new ParamLocationParam(ParamLocation.COMPANY, ParamLocation.DataBase), No_Magasin, "", false);
            m.LireBase(Contexte);
            return m;
        }

        public static MetierParametre LoadFromRepMagasinProfil(RepGestionBase.ContexteMetier Contexte, IOLicence.IOLicence Licence, ParamsSet Set, string No_Magasin, string No_Profil)
        {
            MetierParametre m = new MetierParametre(Licence, Set, new ParamLocationParam(ParamLocation.COMPANY, ParamLocation.DataBase, ParamLocation.User), No_Magasin, No_Profil, false);
            m.LireBase(Contexte);
            return m;
        }
        #endregion
    }
}
