/*
 * Attaches fixed constraint handler type names, in Type, Assembly form, to five known indexes. The
 * constructor does all the work, changing the passed DescriptionCle objects in place. Each name
 * must exist; otherwise a UEG_Exception carrying that name is thrown and the remaining entries are
 * skipped.
 */
using System;
using System.Collections.Generic;

namespace DalvaFen.SchemaHandler
{
    class AddContrainte
    {
        Dictionary<String, DescriptionCle> _DicCles = null;

        public AddContrainte(Dictionary<String, DescriptionCle> DicCles)
        {
            _DicCles = DicCles;
            _Add("k_magasin_lien", "RepGestionBase.ControlCle.K_Magasin_Lien, RepGestionBase");
            _Add("k_societe_lien", "RepGestionBase.ControlCle.K_Societe_Lien, RepGestionBase");
            _Add("k_magasin_lien_rfs", "RepGestionBase.ControlCle.K_Magasin_Lien_Rfs, RepGestionBase");
            _Add("k_societe_lien_rfs", "RepGestionBase.ControlCle.K_Societe_Lien_Rfs, RepGestionBase");
            _Add("k_ean_type", "RepGestionBase.ControlCle.K_Ean_Type, RepGestionBase");
        }

        /// <summary>
        /// The key is lowercased before lookup, so the dictionary must be keyed in lowercase, as
        /// Npgsql_Handler builds it.
        /// </summary>
        private void _Add(String Cle, String Contrainte)
        {
            if (_DicCles.ContainsKey(Cle.ToLower()))
            {
                _DicCles[Cle.ToLower()].Contrainte = Contrainte;
            }
            else
                throw new logger.UEG_Exception(0x01000092, new object[] { Cle });
        }
    }
}
