using System.Collections.Generic;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;

namespace norroZo.Edition.PluginMetier
{
    /// <summary>
    /// Description résumée de PM_MrElementRight.
    /// </summary>
    public class PM_MrElementRight : RepMetier.PluginMetier
    {
        /// <summary>
        /// Serialises rebuilding the element index after a load; AddMrElementRight reads and adds
        /// to the same dictionary under this lock.
        /// </summary>
        private readonly object _Mutex;

        public PM_MrElementRight()
            : base("profil")
        {
            this._Mutex = new object();
            this._Table = "mr_element_right";
            this._PMrElementRight = new PMrElementRight();
            // After every load the index is rebuilt from scratch, so rows added or removed by the
            // load are reflected and stale magic numbers are dropped.
            EvApresLoad += delegate(object sender, CMetier.ContexteMetierForLoadEventArgs e)
            {
                lock (_Mutex)
                {
                    this._DicSiSite.Clear();
                    foreach (TClassTable NiveauVac in (TClassTable)this._Parent.GetTables(_Table))
                    {
                        long IdSite = (long)NiveauVac["no_mr_element"];
                        // Only the first row per element is indexed; a later duplicate
                        // no_mr_element keeps the earlier row's magic number.
                        if (!this._DicSiSite.ContainsKey(IdSite))
                            this._DicSiSite.Add(IdSite, NiveauVac.MagicNumber);
                    }
                }
            };
        }

        #region Pluginmétier table
        private class PMrElementRight : TPluginTable
        {
            public PMrElementRight()
            {
            }

            public override void EvConstruction(object sender, TRefTable.EventArgsConstruction e)
            {
                TClassTables TableMrElementRight = new TClassTables(e.Parent, new Ref_MrElementRight());
            }
        }
        #endregion

        #region table
        private class Ref_MrElementRight : TRefTable
        {
            public Ref_MrElementRight()
                : base("mr_element_right")
            {
                this.TypeInsWrite = TypeInsWrite.Normal;
                this.EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
                {
                    // Takes "quarantaine" out of reading and writing for this table.
                    e.Parent.Comportement.Force(TypeRW.Aucun, "quarantaine");
                    // New rows start with can = 0, so a right is denied until it is set.
                    e.Parent["can"] = 0;
                };
            }
        }
        #endregion

        #region members
        private PMrElementRight _PMrElementRight = null;
        private string _Table = "";
        /// <summary>
        /// Maps no_mr_element to the magic number of its row; one entry per element, not per
        /// profile.
        /// </summary>
        private Dictionary<long, MagicNumber> _DicSiSite = new Dictionary<long, MagicNumber>();
        #endregion

        #region propriétés de base
        /// <summary>
        /// Retourne la table representée par le plugin table
        /// </summary>
        protected internal override TPluginTable PluginTable
        {
            get
            {
                return this._PMrElementRight;
            }
        }
        #endregion

        #region propriétés

        /// <summary>
        /// Retourne la valeur dans la table:mr_element_right du champ CAN en fonction de magic siste passée en paramètre
        /// </summary>
        /// <param name="MagicSiMagasin">La clé de l'enregistrement</param>
        /// <returns></returns>
        public bool GetMrElementRightCan(MagicNumber MagicSiMagasin)
        {
            TClassTable l = ((TClassTable)this._Parent.GetTables(_Table))[MagicSiMagasin];
            // Profile 16384 is always allowed whatever "can" holds; a null no_profil falls through
            // to the "can" check.
            if (l["no_profil"]!=null && (long)l["no_profil"] == 16384)
            {
                return true;
            }
            else 
                return (((int)l["can"]) > 0);
        }

        /// <summary>
        /// Retourne la valeur dans la table:mr_element_right du champ NO_PROFIL en fonction de magic siste passée en paramètre
        /// </summary>
        /// <param name="MagicSiMagasin">La clé de l'enregistrement</param>
        /// <returns></returns>
        public long GetMrElementRightNoProfil(MagicNumber MagicSiMagasin)
        {
            return (long)((TClassTable)this._Parent.GetTables(_Table))[MagicSiMagasin]["no_profil"];
        }

        /// <summary>
        /// Retourne la valeur dans la table:mr_element_right du champ NO_MR_ELEMENT en fonction de magic siste passée en paramètre
        /// </summary>
        /// <param name="MagicSiMagasin">La clé de l'enregistrement</param>
        /// <returns></returns>
        public long GetMrElementRightNoMrElement(MagicNumber MagicSiMagasin)
        {
            return (long)((TClassTable)this._Parent.GetTables(_Table))[MagicSiMagasin]["no_mr_element"];
        }

        /// <summary>
        /// ajouter un élément
        /// </summary>
        /// <param name="No_Mr_Element">Le NO_MR_ELEMENT de l'élément</param>
        /// <returns>Le magicSiste de l'élément</returns>
        public MagicNumber AddMrElementRight(long No_Mr_Element)
        {
            TClassTables cvac = this._Parent.GetTables(_Table);
            lock (_Mutex)
            {
                if (this._DicSiSite.ContainsKey(No_Mr_Element))
                {
                    return this._DicSiSite[No_Mr_Element];
                }
                else
                {
                    TClassTable lvac = cvac.AddNewClassTable();
                    // Indexes the row before no_mr_element is set, so the dictionary already holds it
                    // even if the assignment fails.
                    this._DicSiSite.Add(No_Mr_Element, lvac.MagicNumber);
                    lvac["no_mr_element"] = No_Mr_Element;
                    return lvac.MagicNumber;
                }
            }
        }
        #endregion



        #region méthodes de la classe
        /// <summary>
        /// Change la variable Can d'un element en fonction de son CleSISite
        /// </summary>
        /// <param name="MagicSiMagasin">Clé d'enregistrement</param>
        /// <param name="Can">Valeur Can à appliquer</param>
        public void SetMrElementRightCan(MagicNumber MagicSiMagasin, bool Can)
        {
            TClassTable l = ((TClassTable)this._Parent.GetTables(_Table))[MagicSiMagasin];
            // For profile 16384, "can" is forced to 1 and the Can argument is ignored, matching
            // the read side.
            if (l["no_profil"] != null && (long)l["no_profil"] == 16384)
            {
                l["can"] = 1;
            }
            else
                l["can"] = (Can ? 1 : 0);
        }
        /// <summary>
        /// Change la variable no_profil d'un element en fonction de son CleSiste
        /// </summary>
        /// <param name="MagicSiMagasin">Clé d'enregistrement</param>
        /// <param name="No_Profil">Numero du profil</param>
        public void SetMrElementRightNoProfil(MagicNumber MagicSiMagasin, long No_Profil)
        {
            ((TClassTable)this._Parent.GetTables(_Table))[MagicSiMagasin]["no_profil"] = No_Profil;
        }
        /// <summary>
        /// Change la variable no_mr_element d'un element en fonction de son CleSiste
        /// </summary>
        /// <param name="MagicSiMagasin">Clé d'enregistrement</param>
        /// <param name="No_Mr_Element">No de l'élément</param>
        public void SetMrElementRightNoMrElement(MagicNumber MagicSiMagasin, long No_Mr_Element)
        {
            ((TClassTable)this._Parent.GetTables(_Table))[MagicSiMagasin]["no_mr_element"] = No_Mr_Element ;
        }
        
        #endregion
    }
}
