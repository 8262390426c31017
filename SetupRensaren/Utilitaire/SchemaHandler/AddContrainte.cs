/*
 * Attaches a constraint type name, given as a type-and-assembly string, to five named index
 * entries in a dictionary supplied by the caller. The constructor does all the work, so creating
 * an instance is enough. If any of the five names is absent it throws, and entries updated before
 * that point keep their new value.
 */
using System;
using System.Collections.Generic;

namespace SetupRensaren.Utilitaire.SchemaHandler
{
    class AddContrainte
    {
        Dictionary<String, DalvaFen.DescriptionCle> _DicCles = null;
        public AddContrainte(Dictionary<String, DalvaFen.DescriptionCle> DicCles)
        {
            _DicCles = DicCles;
            _Add("k_magasin_lien", "RepGestionBase.ControlCle.K_Magasin_Lien, RepGestionBase");
            _Add("k_societe_lien", "RepGestionBase.ControlCle.K_Societe_Lien, RepGestionBase");

            _Add("k_magasin_lien_rfs", "RepGestionBase.ControlCle.K_Magasin_Lien_Rfs, RepGestionBase");
            _Add("k_societe_lien_rfs", "RepGestionBase.ControlCle.K_Societe_Lien_Rfs, RepGestionBase");
            _Add("k_ean_type", "RepGestionBase.ControlCle.K_Ean_Type, RepGestionBase");
        }

        void _Add(String Cle, String Contrainte)
        {
            // The name is lowercased before lookup, so the dictionary keys must already be
            // lowercase.
            if (_DicCles.ContainsKey(Cle.ToLower()))
                _DicCles[Cle.ToLower()].Contrainte = Contrainte;
            else
                throw new Exception("0x1000092");
        }
    }
}
