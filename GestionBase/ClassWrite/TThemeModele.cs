/*
 * Links a model to a theme. It stores the theme number and the model number behind read-only
 * accessors and holds a TTheme object marked NonWrited. TModele.ListTheme reads _I_No_Theme from
 * each entry to build its link inserts, so this class has no write logic of its own.
 */
using RepGestionBase.Replication;
using DalvaFen;
using RepGestionSQL;
using GestionBase.ClassWrite.StuctureTable;
using RepGestionBase;
using TemplateObjet;

namespace GestionBase.ClassWrite
{
    public class TThemeModele:TClassWrite
    {
        #region Accèsseurs

        public TTheme Theme
        {
            get
            {
                return _Theme;
            }
        }

        public string No_Theme
        {
            get
            {
                return _I_No_Theme;
            }
        }

        public string No_Modele
        {
            get
            {
                return _C_No_Modele;
            }
        }

        #endregion

        #region Composants

        internal string _I_No_Theme = "";
        internal string _C_No_Modele = "";
       
        [NonWrited]
        internal TTheme _Theme = new TTheme();

        #endregion

        #region Conscrteurs

        public TThemeModele()
            : base()
        { 
        }

        /// <summary>
        /// The number is copied into both the link and its theme, and the label goes straight into
        /// the theme field, so no _Modifier is set.
        /// </summary>
        public TThemeModele(string No_Interne,string Libelle)
            :base()
        {
            _I_No_Theme = No_Interne;
            _Theme._I_No_Theme = No_Interne;
            _Theme._C_Libelle = Libelle;           
        }
        #endregion
    }
}
