using DalvaFen;
using RepGestionSQL;
using RepGestionBase.Replication;
using GestionBase.ClassWrite.StuctureTable;

namespace GestionBase.ClassWrite
{
	/// <summary>
	/// Représente une structure d'Article
	/// </summary>
    public class TArticle : AArticle
    {
        #region Constructor
        #endregion

        #region Methods
        /// <summary>
        /// Crée un Article à partir du Critère Modèle, du numéro du magasin 
        /// et du libellé de la taille.
        /// </summary>
        /// <param name="No_CritMod">Numéro du Critère Modèle</param>
        /// <param name="No_Magasin">Numéro du magasin</param>
        /// <param name="No_LibTaille">Numéro du libellé de la taille</param>
        /// <param name="Source">Source de la lecture</param>
        /// <returns>Article lu</returns>
        public static TArticle CreateArticleFromCMT(string No_CritMod, string No_Magasin, string No_LibTaille, SQLDirectReader Source)
        {
            TArticle _Temp = new TArticle();
            _Temp.Traitment = Source;
            _Temp.Read(string.Format("article.no_critmod = '{0}' AND article.no_magasin = '{1}' AND article.no_libtaille = '{2}'", EscapeSql(No_CritMod), EscapeSql(No_Magasin), EscapeSql(No_LibTaille)));
            return _Temp;
        }

        /// <summary>
        /// Double les apostrophes d'une valeur insérée dans une condition SQL.
        /// </summary>
        /// <param name="Value">Valeur à protéger</param>
        /// <returns>Valeur protégée</returns>
        private static string EscapeSql(string Value)
        {
            return Value == null ? null : Value.Replace("'", "''");
        }

        /// <summary>
        /// Créer une liste d'instruction pour mettre à jour les prix d'achat d'un Article d'un magasin.
        /// </summary>
        /// <param name="No_Magasin">Numéro Magasin</param>
        /// <param name="No_Critmod">Numéro Critère Modèle</param>
        /// <param name="PA">Nouveau prix d'achat</param>
        /// <returns>Liste d'instruction</returns>
        public static Instructions ChgPrix(string No_Magasin, string No_Critmod, decimal PA)
        {
            Instructions _Return = new Instructions();
            _Return.Add(
                new InstructionUpdateWithCondition("article",
                    new Field[] {
                        new Field("pa", PA.ToString())
                    },
                    "no_magasin = '{0}' AND no_critmod = '{1}'",
                    new Field[] { new Field("no_magasin", No_Magasin),
                    new Field("no_critmod", No_Critmod) }
                )
                { Erreur = false }
            );
            return _Return;
        }
        #endregion

        #region Properties
        #endregion

        #region Setter

        public void SetCritMod(SCritMod Critmod)
        {
            if (_C_No_Critmod != Critmod.No_Interne)
            {
                this._C_No_Critmod = Critmod.No_Interne;
                this._Modifier = true;
            }
        }

        public void SetNoArticle(string No_Article)
        {
            this._I_No_Article = No_Article;
            this._Modifier = false;
        }

        public void SetQSM(int QteStkAlerte)
        {
            this._C_QSM = QteStkAlerte;
            _Modifier = true;
        }

        #endregion
    }
}
