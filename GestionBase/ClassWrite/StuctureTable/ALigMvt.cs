using System;
using RepGestionBase.Replication;

namespace GestionBase.ClassWrite.StuctureTable
{
    /// <summary>
    /// Structure de la table ligmvt : une ligne de mouvement (un critère de modèle) d'une entête
    /// de mouvement, éventuellement rattachée à une ligne de commande. Comme la ligne de commande,
    /// code_ligne est numéroté dans l'entête et ligmulti vient du compteur AutoMulti (index 1),
    /// que les entêtes chaînent d'une ligne à l'autre.
    /// </summary>
    public abstract class ALigMvt : TClassWrite
    {
        internal string _I_No_LigMvt = "";
        internal string _C_No_EntMvt = "%nil%";
        internal string _C_No_Critmod = "%nil%";
        internal string _C_No_Ligcde = "%nil%";
        internal string _C_Code_Ligne = "";
        internal string _C_Ligmulti = "";

        protected ALigMvt()
            : base()
        {
            this.Jointure = "RIGHT";
            _AutoCalCul = new AutoCalCul[] { new AutoCode("code_ligne", "no_entmvt", ""), new AutoMulti("ligmulti") };
        }

        public string No_Entmvt
        {
            get { return _C_No_EntMvt; }
            set
            {
                if (_C_No_EntMvt != value.ToLower())
                {
                    _C_No_EntMvt = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public string No_Critmod
        {
            get { return _C_No_Critmod; }
            set
            {
                if (_C_No_Critmod != value.ToLower())
                {
                    _C_No_Critmod = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public string No_Ligcde
        {
            get { return _C_No_Ligcde; }
            set
            {
                if (_C_No_Ligcde != value.ToLower())
                {
                    _C_No_Ligcde = value.ToLower();
                    _Modifier = true;
                }
            }
        }
    }
}
