using System;
using GestionBase.ClassWrite;

using RepGestionSQL;

namespace Referencier.Parametrages
{
    /// <summary>
    /// Classe des paramètres du référencier (table "Param_Referencier")
    /// </summary>
    public class TParam_Referencier : TClassWrite
    {
        #region Variable

        /// <summary>
        /// Identifiant du paramètre du référencier
        /// </summary>
        internal string _I_No_Param_Referencier = "";
        /// <summary>
        /// These fields hold the raw values and have no null default, unlike the identifier.
        /// </summary>
        internal string _C_No_Fournisseur;
        internal string _C_Libelle;
        internal string _C_DonneeXml;

        #endregion

        #region Propriétés

        /// <summary>
        /// Obtient/Définit le No du fournisseur pour le paramètrage
        /// </summary>
        public string No_Fournisseur
        {
            get { return _C_No_Fournisseur; }
            set
            {
                // Assigning an equal value leaves _Modifier untouched, so only a real change marks
                // the record for writing.
                if (_C_No_Fournisseur != value)
                {
                    _C_No_Fournisseur = value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Obtient/Définit le libellé du paramètre
        /// </summary>
        public string Libelle
        {
            get { return _C_Libelle; }
            set
            {
                if (_C_Libelle != value)
                {
                    _C_Libelle = value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Obtient/Définit le résultat venant d'un document XML
        /// </summary>
        public string DonneeXml
        {
            get { return _C_DonneeXml; }
            set
            {
                if (_C_DonneeXml != value)
                {
                    _C_DonneeXml = value;
                    _Modifier = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Créer un objet TParam_Referencier à partir de son identifiant
        /// </summary>
        /// <param name="No_Param_Referencier">Identifiant du paramètre du référencier</param>
        /// <param name="Traitment">Lecteur SQL à utiliser</param>
        /// <returns>Objet de type TParam_Referencier</returns>
        public static TParam_Referencier CreateOnReferencier(string No_Param_Referencier, SQLDirectReader Traitment)
        {
            TParam_Referencier param = new TParam_Referencier();
            param.Traitment = Traitment;
            // A null id is read as an empty string, and quotes are doubled because the value is
            // inserted into the SQL filter text.
            param.Read(string.Format("param_referencier.no_param_referencier = '{0}'", (No_Param_Referencier ?? "").Replace("'", "''")));

            // The object is returned even when no row matches, so callers must not assume it was
            // found.
            return param;
        }
    }
}
