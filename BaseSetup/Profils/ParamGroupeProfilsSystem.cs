using norteRo.Metier.BaseSetup;
using RepMetier;

namespace BaseSetup.Profils
{
    /// <summary>
    /// Listes système : groupes de profils dont la colonne rights vaut '*' (groupes de diffusion,
    /// voir MetierGroupeProfils.LoadSystemGroupeProfils). Les membres se cochent depuis la fiche
    /// du profil (VTabPageListesDiffusion).
    /// </summary>
    public class ParamGroupeProfilsSystem : ParamGroupeProfils
    {
        public ParamGroupeProfilsSystem()
            : base("Liste", "g.rights = '*'", "BaseSetup.Profils.ParamGroupeProfilsSystemModif, BaseSetup",
                "Gestion des listes système", "Les listes système regroupent des utilisateurs, par exemple pour leur adresser un message.")
        {
        }
    }

    /// <summary>
    /// Fiche d'une liste système : son nom ; une liste créée ici reçoit rights = '*'.
    /// </summary>
    public class ParamGroupeProfilsSystemModif : ParamGroupeProfilsModif
    {
        public ParamGroupeProfilsSystemModif()
            : base("Liste système", "Création d'une liste système", "Modification d'une liste système", false)
        {
        }

        protected override CMetier CreationMetier()
        {
            base.CreationMetier();
            _MetierGroupeProfils.SetGroupeProfilsRights("*");
            return _MetierGroupeProfils;
        }
    }
}
