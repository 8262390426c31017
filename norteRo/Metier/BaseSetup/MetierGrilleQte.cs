/*
 * Business object for one quantity grid record (table grille_qte) and its child rows
 * (liste_grille_qte), each of which carries a size position "ordre" and a quantity "qt_liv".
 * NewClass builds the root record through Ref_GrilleQte, whose construction handler attaches the
 * child collection, so every getter and setter depends on it having run first. GetListeGrilleQtes
 * reshapes the child rows into exactly one row per position from 1 to NombreMaxTaille, adding
 * zero-quantity rows for the gaps. Just before saving, the handler registered in the constructor
 * deletes newly created rows left at zero or null quantity. ListCheckData reports numeric error
 * codes for a missing label or size group.
 */
using System;
using System.Collections.Generic;
using LoadResources;
using logger;
using DalvaFen;
using DalvaFen.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace norteRo.Metier.BaseSetup
{
    public class MetierGrilleQte : CMetier
    {
        IParamsValues _ParamsValues = null;
        TClassTable _GrilleQte = null;

        public MetierGrilleQte(IParamsValues ParamsValues)
            : base()
        {
            TransactionClient = false;
            RepPriorities = RepPriorities.Normal;
            _ParamsValues = ParamsValues;
            // Runs before each save and walks every child row flagged IsCreation. A new row with a
            // non-null, non-zero qt_liv has Restore called on it, and any other new row is
            // deleted. As a result, the zero-quantity rows that GetListeGrilleQtes adds for empty
            // positions are deleted unless a quantity was entered. _GrilleQte is dereferenced
            // here, so NewClass must already have run.
            EvAvantSauvegarde += (sender, e) =>
            {
                foreach (TClassTable classTable in _GrilleQte.GetTables("liste_grille_qte"))
                {
                    if (classTable.IsCreation)
                    {
                        // The (int) cast requires qt_liv to hold a boxed int whenever it is not
                        // null.
                        if (classTable["qt_liv"] != null && (int)classTable["qt_liv"] != 0)
                        {
                            classTable.Restore();
                        }
                        else
                        {
                            classTable.Delete();
                        }
                    }
                }
            };
        }
        #region Load
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            // Keeps the root record in the field that every Get/Set method and the save handler
            // read.
            _GrilleQte = new TClassTable(Parent, new Ref_GrilleQte(), ContexteCMetier);
            return new TClassTable[] { _GrilleQte };
        }
        #endregion
        #region Get/Set Data
        //Table Grilles_Qte
        public long GetGrilleQteNoGrilleQte()
        {
            // Unlike the getters below, there is no null check, so unboxing a null no_grille_qte
            // throws instead of returning 0.
            return (long)_GrilleQte["no_grille_qte"];
        }

        public string GetGrilleQteLibelle()
        {
            object val = _GrilleQte["libelle"];
            if (val == null)
            {
                return "";
            }
            return (string)val;
        }

        public long GetGrilleQteNoGroupeTaille()
        {
            object val = _GrilleQte["no_groupe_taille"];
            if (val == null)
                return 0;
            return (long)val;
        }

        //Table Liste_Grille_qte
        public int GetListeGrilleQteQtLiv(MagicNumber MagicListeGrilleQte)
        {
            // Looks up the child row by its magic number and unboxes qt_liv with no null check.
            return (int)_GrilleQte.GetTables("liste_grille_qte")[MagicListeGrilleQte]["qt_liv"];
        }

        public int GetListeGrilleQteOrdre(MagicNumber MagicListeGrilleQte)
        {
            object val = _GrilleQte.GetTables("liste_grille_qte")[MagicListeGrilleQte]["ordre"];
            if (val == null)
                return 0;
            return (int)val;
        }

        #endregion
        #region Set/Get
        public void SetGrilleQteLibelle(string Libelle)
        {
            // Stored trimmed and lowercased, for example " Adulte " becomes "adulte". Libelle must
            // not be null.
            _GrilleQte["libelle"] = Libelle.Trim().ToLower();
        }

        public void SetGrilleQteNoGroupeTaille(long No_Groupe_Taille)
        {
            _GrilleQte["no_groupe_taille"] = No_Groupe_Taille;
        }
        #endregion
        #region Set/Get a syncroniser avec la base
        /// <summary>
        /// Despite the Get prefix, this overload writes Qt_Liv into the child row identified by the
        /// magic number.
        /// </summary>
        public void GetListeGrilleQteQtLiv(MagicNumber MagicListeGrilleQte, int Qt_Liv)
        {
            _GrilleQte.GetTables("liste_grille_qte")[MagicListeGrilleQte]["qt_liv"] = Qt_Liv;
        }

        public void SetLibTailleOrdre(MagicNumber MagicListeGrilleQte, int Ordre)
        {
            // Accepts 1 to NombreMaxTaille inclusive. With a maximum of 10, the values 1 and 10
            // are stored, while 0 or 11 raise a UEG_Exception whose message states the range.
            if (Ordre > 0 && Ordre <= _ParamsValues.Comportement.NombreMaxTaille)
            {
                _GrilleQte.GetTables("liste_grille_qte")[MagicListeGrilleQte]["ordre"] = Ordre;
                return;
            }
            throw new UEG_Exception(16777378, LoadPack.StringFormat("L'ordre doit être comprise entre 1 et {0}", _ParamsValues.Comportement.NombreMaxTaille));
        }
        #endregion
        #region ***VOID
        public List<ListeGrilleQte> GetListeGrilleQtes()
        {
            List<ListeGrilleQte> listeGrilleQtes = new List<ListeGrilleQte>();
            // Maps each ordre value to the first row found with it and is used below to detect
            // gaps.
            Dictionary<int, TClassTable> _dicOrdre = new Dictionary<int, TClassTable>();

            foreach (TClassTable table in _GrilleQte.GetTables("liste_grille_qte"))
            {
                // When two rows share an ordre, the first one met is kept and later ones are
                // deleted. A null ordre would make the (int) cast throw.
                if (!_dicOrdre.ContainsKey((int)table["ordre"]))
                {
                    _dicOrdre.Add((int)table["ordre"], table);
                }
                else
                {
                    table.Delete();
                }
            }
            TClassTables tables = _GrilleQte.GetTables("liste_grille_qte");
            // Builds the result in position order. For example, with a maximum of 3 and existing
            // rows at ordre 1 and 3, it returns row 1, a new row with ordre 2 and qt_liv 0, then
            // row 3. Rows whose ordre lies outside 1..max stay in the collection but are not
            // returned.
            for (int i = 1; i <= _ParamsValues.Comportement.NombreMaxTaille; i++)
            {
                if (!_dicOrdre.ContainsKey(i))
                {
                    TClassTable _NewClassTable = tables.AddNewClassTable();
                    _NewClassTable["ordre"] = i;
                    _NewClassTable["qt_liv"] = 0;
                    listeGrilleQtes.Add(new ListeGrilleQte(_NewClassTable));
                }
                else
                {
                    listeGrilleQtes.Add(new ListeGrilleQte(_dicOrdre[i]));
                }
            }
            return listeGrilleQtes;
        }

        /// <summary>
        /// Adds an empty child row and returns its magic number. Neither ordre nor qt_liv is set
        /// here.
        /// </summary>
        public MagicNumber AddListeGrilleQte()
        {
            TClassTables tables = _GrilleQte.GetTables("liste_grille_qte");
            TClassTable _NewClassTable = tables.AddNewClassTable();
            return _NewClassTable.MagicNumber;
        }


        public void DeleteListeGrilleQte(MagicNumber MagicListeGrilleQte)
        {
            _GrilleQte.GetTables("liste_grille_qte").Delete(MagicListeGrilleQte);
        }

        static public MetierGrilleQte LoadFroGrilleQte(ContexteMetier Contexte, string No_Grille_Qte)
        {
            MetierGrilleQte metierGrilleQte = new MetierGrilleQte(Contexte.UserParam);
            // Null becomes an empty string. Backslashes are doubled and single quotes are doubled,
            // then the value is wrapped in single quotes, so O'Brien becomes 'O''Brien' in the SQL
            // condition.
            string noGrilleQte = "'" + (No_Grille_Qte ?? "").Replace("\\", "\\\\").Replace("'", "''") + "'";
            // Loads the record whose no_grille_qte matches, using a WHERE clause on grille_qte.
            metierGrilleQte.Load(Contexte, new ChampWhere[] { new ChampWhere("grille_qte", String.Format("grille_qte.no_grille_qte = {0}", noGrilleQte), "", "") });
            return metierGrilleQte;
        }

        #endregion
        #region Sauvegarde

        /// <summary>
        /// An empty list means the record passes. Code 1 marks an empty label and code 2 marks a
        /// size group of 0, which includes a null one.
        /// </summary>
        public override List<int> ListCheckData()
        {
            List<int> errors = new List<int>();
            if (GetGrilleQteLibelle() == "")
                errors.Add(1);
            if (GetGrilleQteNoGroupeTaille() == 0)
                errors.Add(2);
            return errors;
        }
        #endregion
        #region Classe ListeGrilleQte
        /// <summary>
        /// Exposes one child row. Every property reads and writes the underlying row directly, so
        /// changes land in the grid that will be saved.
        /// </summary>
        public class ListeGrilleQte : MetierData
        {
            TClassTable _ListeGrilleQte;
            public MagicNumber MagicRef
            {
                get { return _ListeGrilleQte.MagicNumber; }
            }
            internal ListeGrilleQte(TClassTable ListeGrilleQte)
            {
                _ListeGrilleQte = ListeGrilleQte;
            }


            public int Qt_Liv
            {
                // The getter unboxes qt_liv and so needs an int value. The new rows created by
                // GetListeGrilleQtes always have one.
                get { return (int)_ListeGrilleQte["qt_liv"]; }
                set { _ListeGrilleQte["qt_liv"] = value; }
            }

            public int Ordre
            {
                get { return (int)_ListeGrilleQte["ordre"]; }
                set { _ListeGrilleQte["ordre"] = value; }
            }
        }
        #endregion
        #region Classe Ref GrilleQte
        /// <summary>
        /// Describes the grille_qte table. Its construction handler equips each record built from
        /// it.
        /// </summary>
        class Ref_GrilleQte : TRefTable
        {
            public Ref_GrilleQte() : base("grille_qte")
            {
                EvConstruction += (sender, e) =>
                {
                    // Builds the liste_grille_qte collection for the record under construction,
                    // passing that record as parent.
                    new TListeGrilleQtes(e.Parent);
                    // Forces the "quarantaine" field to TypeRW.Aucun on every grid record.
                    e.Parent.Comportement.Force(TypeRW.Aucun, new string[] { "quarantaine" });
                };
            }
        }

        #endregion
        #region Classe Ref ListeGrilleQte
        /// <summary>
        /// Describes the liste_grille_qte table. Its construction handler does nothing.
        /// </summary>
        class Ref_ListeGrilleQte : TRefTable
        {
            public Ref_ListeGrilleQte() : base("liste_grille_qte")
            {
                EvConstruction += (sender, e) =>
                {
                };
            }
        }
        #endregion
        #region Classe TListeGrilleQtes
        class TListeGrilleQtes : TClassTables
        {
            public TListeGrilleQtes(TClassTable Parent)
                : base(Parent, new Ref_ListeGrilleQte())
            {
            }
            /// <summary>
            /// Makes every row created in this collection, including those from AddNewClassTable, a
            /// TListeGrilleQte.
            /// </summary>
            public override TClassTable NewClassTable()
            {
                return new TListeGrilleQte(this, _Parent, _RefTable, _ContexteCMetier);
            }
        }
        #endregion
        #region Classe TListeGrilleQte
        class TListeGrilleQte : TClassTable
        {
            public TListeGrilleQte(TClassTables ParentList, TClassTable Parent, TRefTable RefTable, ContexteCMetier ContexteCMetier)
                : base(ParentList, Parent, RefTable, ContexteCMetier)
            {

            }
            /// <summary>
            /// Adds nothing to the base write and only delegates to it.
            /// </summary>
            protected override void ConstructionWrite(Fields Fields, List<Instruction> EnCours, int Pos)
            {
                base.ConstructionWrite(Fields, EnCours, Pos);
            }
        }
        #endregion
    }
}
