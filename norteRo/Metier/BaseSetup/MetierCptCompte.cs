/*
 * Wraps one cpt_compte row and its child cpt_liencomptarfs rows as a business object. NewClass
 * builds the root table, and the nested Ref_CptCompta construction handler attaches the child
 * collection to it. Getters read columns by name. Setters write them and keep the link columns
 * exclusive: they clear the other targets, set "lien" to match, and delete or rebuild the child
 * rows. Child rows copy sens, no_magasin and no_societe from the parent, and the setters for those
 * values push them down to existing children. LoadFromCptCompte loads a row by id, and
 * ListCheckData turns the current state into numeric error codes.
 */
using System;
using System.Collections.Generic;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;
using DalvaFen;

namespace norteRo.Metier.BaseSetup{

	/// <summary>
	/// Description résumée de MetierCptCompte.
	/// </summary>
	public class MetierCptCompte : RepMetier.CMetier
	{
		/// <summary>
		/// Root row wrapper, null until NewClass assigns it; every accessor below indexes it by
		/// column name, so none can run before that.
		/// </summary>
		private TClassTable _CptCompte = null;

		public MetierCptCompte()
        {
			this.TransactionClient = false;
            this.RepPriorities = DalvaFen.Constantes.RepPriorities.Previous;
		}

		/// <summary>
		/// Keeps the root table in _CptCompte so the accessors can reach it, and returns it as the
		/// only element of the array.
		/// </summary>
		protected override TClassTable[] NewClass(TClassTable Parent,CMetier.ContexteCMetier ContexteCMetier)
		{
            _CptCompte = new TClassTable(Parent, new Ref_CptCompta(), ContexteCMetier);

            return new TClassTable[] { _CptCompte };
		}

        #region Accessor

        //----------------------------------------
        // Lecture de valeurs
        //----------------------------------------
        public string GetCptCompteLibelle()
        {
            // A null column casts to a null string here; ListCheckData only flags an empty string,
            // so a null libelle is not reported.
            return (string)_CptCompte["libelle"];
        }
        public string GetCptCompteCompte()
        {
            return (string)_CptCompte["compte"];
        }
        public DalvaFen.LienCompta GetCptCompteLien()
        {
            // The setters store the enum as an int, which unboxes back into the enum; a null
            // "lien" column throws instead.
            return (DalvaFen.LienCompta)_CptCompte["lien"];
        }
        public DalvaFen.SensCompta GetCptCompteSens()
        {
            return (DalvaFen.SensCompta)_CptCompte["sens"];
        }
        /// <summary>
        /// Returns the raw boxed value so callers can tell unset (null) from a set id; the other No
        /// getters below work the same way.
        /// </summary>
        public object GetCptCompteNoMagasin()
        {
            return _CptCompte["no_magasin"];
        }
        public object GetCptCompteNoSociete()
        {
            return _CptCompte["no_societe"];
        }
        public object GetCptCompteNoFournisseur()
        {
            return _CptCompte["no_fournisseur"];
        }
        public object GetCptCompteNoFamilleClient()
        {
            return _CptCompte["no_familleclient"];
        }
        public object GetCptCompteNoReglement()
        {
            return _CptCompte["no_reglement"];
        }
        public object GetCptCompteNoMembre()
        {
            return _CptCompte["no_membre"];
        }
        public object GetCptCompteNoGroupeTaxe()
        {
            return _CptCompte["no_groupe_taxe"];
        }
        /// <summary>
        /// Same ids and order as GetSousFamille, each turned into its decimal text; the string
        /// overload of SetCptLienComptaRFS parses this form back.
        /// </summary>
        public List<string> GetSousFamilleS()
        {
            List<string> retour = new List<string>();

            foreach (long one in GetSousFamille())
            {
                retour.Add(one.ToString());
            }

            return retour;
        }
        public List<long> GetSousFamille()
        {
            List<long> retour = new List<long>();

            // Skips children whose no_sous_famille is null, so the list can be shorter than the
            // child count; a non-null value must be stored as a long or the unboxing cast throws.
            foreach (TClassTable one in (TClassTable)_CptCompte.GetTables("cpt_liencomptarfs"))
                if (one["no_sous_famille"] != null)
                    retour.Add((long)one["no_sous_famille"]);

            return retour;
        }

        //----------------------------------------
        // Modification de valeurs
        //----------------------------------------
        public void SetCptCompteLibelle(string Libelle)
        {
            // Stored trimmed and lower-cased, so "  Ventes " is saved as "ventes" and a blank
            // entry becomes "", which ListCheckData reports as code 1; a null argument throws.
            _CptCompte["libelle"] = Libelle.Trim().ToLower();
        }
        public void SetCptCompteCompte(string Compte)
        {
            _CptCompte["compte"] = Compte.Trim().ToLower();
        }

        public void SetCptCompteLien(DalvaFen.LienCompta LienCompta)
        {
            // Stored as its int value; the lines below clear supplier, client family, store,
            // payment and tax-group before any target is chosen.
            _CptCompte["lien"] = (int)LienCompta;

            //Si ce n'est pas une validité conditionnelle, on supprime les autres lien
            _CptCompte["no_fournisseur"] = null;
            _CptCompte["no_familleclient"] = null;
            _CptCompte["no_magasin"] = null;
            _CptCompte["no_reglement"] = null;
            _CptCompte["no_groupe_taxe"] = null;

            // SousFamille rebuilds the children from an empty list, which leaves a single child
            // with null no_sous_famille; any other link deletes every child.
            if (LienCompta != DalvaFen.LienCompta.SousFamille)
                _NullCptLienComptaRFS();
            else
                SetCptLienComptaRFS(new List<long>());
        }

        public void SetCptCompteSens(DalvaFen.SensCompta SensCompta)
        {
            _CptCompte["sens"] = (int)SensCompta;

            // Pushes the new direction to each child so children keep the parent's sens.
            foreach (TClassTable one in (TClassTable)_CptCompte.GetTables("cpt_liencomptarfs"))
                one["sens"] = (int)SensCompta;
        }
        /// <summary>
        /// Store and company are exclusive: setting one nulls the other, on the root row and on
        /// each child.
        /// </summary>
        public void SetCptCompteNoMagasin(long No_Magasin)
        {
            _CptCompte["no_magasin"] = No_Magasin;
            _CptCompte["no_societe"] = null;

            foreach (TClassTable one in (TClassTable)_CptCompte.GetTables("cpt_liencomptarfs"))
            {
                one["no_magasin"] = No_Magasin;
                one["no_societe"] = null;
            }
        }
        public void SetCptCompteNoSociete(long No_Societe)
        {
            _CptCompte["no_societe"] = No_Societe;
            _CptCompte["no_magasin"] = null;

            foreach (TClassTable one in (TClassTable)_CptCompte.GetTables("cpt_liencomptarfs"))
            {
                one["no_societe"] = No_Societe;
                one["no_magasin"] = null;
            }
        }
        /// <summary>
        /// Setting a supplier makes the row a Fournisseur link: it clears the other targets, sets
        /// "lien" to match and deletes all children; the next four setters repeat this pattern for
        /// their own target.
        /// </summary>
        public void SetCptCompteNoFournisseur(long No_Fournisseur)
        {
            _CptCompte["no_fournisseur"] = No_Fournisseur;
            _CptCompte["no_familleclient"] = null;
            _CptCompte["no_magasin"] = null;
            _CptCompte["no_reglement"] = null;
            _CptCompte["no_groupe_taxe"] = null;
            _CptCompte["lien"] = (int)LienCompta.Fournisseur;
            _NullCptLienComptaRFS();
        }
        public void SetCptCompteNoFamilleClient(long No_FamilleClient)
        {
            _CptCompte["no_fournisseur"] = null;
            _CptCompte["no_familleclient"] = No_FamilleClient;
            _CptCompte["no_magasin"] = null;
            _CptCompte["no_reglement"] = null;
            _CptCompte["no_groupe_taxe"] = null;
            _CptCompte["lien"] = (int)LienCompta.Client;
            _NullCptLienComptaRFS();
        }
        public void SetCptCompteNoReglement(long No_Reglement)
        {
            _CptCompte["no_fournisseur"] = null;
            _CptCompte["no_familleclient"] = null;
            _CptCompte["no_reglement"] = No_Reglement;
            _CptCompte["no_membre"] = null;
            _CptCompte["no_groupe_taxe"] = null;
            _CptCompte["lien"] = (int)LienCompta.Reglements;
            _NullCptLienComptaRFS();
        }
        public void SetCptCompteNoMembre(long No_Membre)
        {
            _CptCompte["no_fournisseur"] = null;
            _CptCompte["no_familleclient"] = null;
            _CptCompte["no_reglement"] = null;
            _CptCompte["no_membre"] = No_Membre;
            _CptCompte["no_groupe_taxe"] = null;
            _CptCompte["lien"] = (int)LienCompta.Membre;
            _NullCptLienComptaRFS();
        }
        public void SetCptCompteNoGroupeTaxe(long No_Groupe_Taxe)
        {
            _CptCompte["no_fournisseur"] = null;
            _CptCompte["no_familleclient"] = null;
            _CptCompte["no_reglement"] = null;
            _CptCompte["no_membre"] = null;
            _CptCompte["no_groupe_taxe"] = No_Groupe_Taxe;
            _CptCompte["lien"] = (int)LienCompta.GroupeTaxe;
            _NullCptLienComptaRFS();
        }
        /// <summary>
        /// Resets the row to LienCompta.Aucun: it nulls the target columns and deletes every child.
        /// </summary>
        public void SetNullCptLienComptaRFS()
        {
            _CptCompte["no_fournisseur"] = null;
            _CptCompte["no_familleclient"] = null;
            _CptCompte["no_reglement"] = null;
            _CptCompte["no_membre"] = null;
            _CptCompte["no_groupe_taxe"] = null;
            _CptCompte["lien"] = (int)LienCompta.Aucun;
            _NullCptLienComptaRFS();
        }
        private void _NullCptLienComptaRFS()
        {
            // Collects the children first so the deletes do not run while the child collection is
            // being enumerated.
            List<TClassTable> _Tables = new List<TClassTable>();

            foreach (TClassTable oneLien in (TClassTable)_CptCompte.GetTables("cpt_liencomptarfs"))
                _Tables.Add(oneLien);

            foreach (TClassTable oneLien in _Tables)
                DeleteCptLienComptaRFS(oneLien.MagicNumber);
        }
        
        /// <summary>
        /// Each string goes through Convert.ToInt64, which throws FormatException on non-numeric
        /// text and turns a null entry into 0.
        /// </summary>
        public void SetCptLienComptaRFS(List<string> No_Sous_Familles)
        {
            List<long> l = new List<long>();
            foreach (string s in No_Sous_Familles)
                l.Add(Convert.ToInt64(s));

            SetCptLienComptaRFS(l);
        }
        /// <summary>
        /// Reconciles the children with the requested sub-family ids instead of recreating them
        /// all. Ids that are already present are kept and refreshed, ids no longer wanted are
        /// deleted, and missing ids are added. An empty list keeps or creates one child whose
        /// no_sous_famille is null.
        /// </summary>
        public void SetCptLienComptaRFS(List<long> No_Sous_Familles)
        {
            _CptCompte["no_fournisseur"] = null;
            _CptCompte["no_familleclient"] = null;
            _CptCompte["no_magasin"] = null;
            _CptCompte["no_membre"] = null;
            _CptCompte["no_groupe_taxe"] = null;

            _CptCompte["lien"] = (int)LienCompta.SousFamille;

            // Parent values are read once and copied into every kept or new child; a null "sens"
            // throws on unboxing.
            SensCompta sens = (SensCompta)_CptCompte["sens"];
            object no_magasin = _CptCompte["no_magasin"];
            object no_societe = _CptCompte["no_societe"];

            // arem holds the requested ids with duplicates removed; aass collects the requested
            // ids already present among the children, so they are not added again.
            HashSet<long> arem = new HashSet<long>();
            HashSet<long> aass = new HashSet<long>();
            foreach (long one in No_Sous_Familles) arem.Add(one);

            List<TClassTable> ardel = new List<TClassTable>();
            TClassTables lien = _CptCompte.GetTables("cpt_liencomptarfs");
            TClassTable NouveauRFS = null;
            // Example: children {5, 7} and request [7, 9] give 5 deleted because it is not in
            // arem, 7 kept and refreshed and added to aass, then 9 added below; the result is {7,
            // 9}.
            foreach (TClassTable one in (TClassTable)lien)
            {
                //Test si il existe un lien a NULL
                if (one["no_sous_famille"] == null && No_Sous_Familles.Count == 0)
                    NouveauRFS = one;
                //Delete des anciennes références
                else if ((one["no_sous_famille"] == null && No_Sous_Familles.Count > 0)
                    || (!arem.Contains((long)one["no_sous_famille"])))
                    ardel.Add(one);
                else
                {
                    // A requested id that is already a child keeps its row and only gets the
                    // parent's sens, store and company.
                    aass.Add((long)one["no_sous_famille"]);
                    one["sens"] = (int)sens;
                    one["no_magasin"] = no_magasin;
                    one["no_societe"] = no_societe;
                }
            }
            //Deleting inutilisé
            foreach (TClassTable _one in ardel)
                DeleteCptLienComptaRFS(_one.MagicNumber);
            //Add new
            foreach (long one in No_Sous_Familles)
                if (aass.Contains(one) == false)
                {
                    // Created only for requested ids missing from aass, with the same parent
                    // values as the kept children.
                    TClassTable _one = lien.AddNewClassTable();
                    _one["no_sous_famille"] = one;
                    _one["sens"] = (int)sens;
                    _one["no_magasin"] = no_magasin;
                    _one["no_societe"] = no_societe;
                }
            // Ensures a child with null no_sous_famille exists when nothing was requested. A
            // previously found one is reused and has Restore called on it; otherwise a new one is
            // added.
            if (No_Sous_Familles.Count == 0)
            {
                if (NouveauRFS == null)
                    NouveauRFS = lien.AddNewClassTable();
                else
                    NouveauRFS.Restore();

                NouveauRFS["no_sous_famille"] = null;
                NouveauRFS["sens"] = (int)sens;
                NouveauRFS["no_magasin"] = no_magasin;
                NouveauRFS["no_societe"] = no_societe;
            }
        }

        /// <summary>
        /// Adds a child with only no_sous_famille set. It does not copy sens, store or company and
        /// does not change "lien". The returned MagicNumber is the handle DeleteCptLienComptaRFS
        /// takes.
        /// </summary>
        public MagicNumber AddCptLienComptaRFS(long No_Sous_Famille)
        {
            TClassTables lien = _CptCompte.GetTables("cpt_liencomptarfs");
            TClassTable cpt_liencomptarfs = lien.AddNewClassTable();
            cpt_liencomptarfs["no_sous_famille"] = No_Sous_Famille;
            return cpt_liencomptarfs.MagicNumber;
        }
        /// <summary>
        /// Deletes the child by its MagicNumber through the child collection; the other removal
        /// paths in this class end here.
        /// </summary>
        public void DeleteCptLienComptaRFS(MagicNumber MagicCptLienComptaRFS)
        {
            TClassTables lien = _CptCompte.GetTables("cpt_liencomptarfs");
            lien.Delete(MagicCptLienComptaRFS);
        }

        //----------------------------------------
        // Retours sur type.
        //----------------------------------------
        public bool IsMagasin()
        {
            // These type checks test only for null, so an id of 0 still counts as set.
            return (_CptCompte["no_magasin"] != null);
        }
        public bool IsSociete()
        {
            return (_CptCompte["no_societe"] != null);
        }
        public bool IsFournisseur()
        {
            return (_CptCompte["no_fournisseur"] != null);
        }
        public bool IsFamilleClient()
        {
            return (_CptCompte["no_familleclient"] != null);
        }
        public bool IsReglement()
        {
            return (_CptCompte["no_reglement"] != null);
        }
        public bool IsMembre()
        {
            return (_CptCompte["no_membre"] != null);
        }
        public bool IsGroupeTaxe()
        {
            return (_CptCompte["no_groupe_taxe"] != null);
        }
        public bool IsLienComptaRFS()
        {
            return IsLienComptaRFS(false); 
        }
        /// <summary>
        /// More than one child gives true. No children gives the value of Zero. One child gives
        /// true unless its no_sous_famille is null: one child with 12 is true, one null child is
        /// false.
        /// </summary>
        public bool IsLienComptaRFS(bool Zero)
        {
            TClassTables lien = _CptCompte.GetTables("cpt_liencomptarfs");
            if (lien.Count > 1 || (lien.Count == 0 && Zero == true))
                return true;
            if (lien.Count == 0)
                return false;
            // Only the first child is inspected; the break ends the loop after it.
            foreach (TClassTable one in (TClassTable)lien)
            {
                if (one["no_sous_famille"] == null)
                    return false;
                break;
            }
            return true;
        }

        /// <summary>
        /// A failed TryParse leaves 0, so the query then filters on no_cpt_compte = 0. The where
        /// clause embeds the parsed long, not the raw string.
        /// </summary>
        public static MetierCptCompte LoadFromCptCompte(ContexteMetier Contexte, string No_Cpt_Compte)
        {
            MetierCptCompte Cpt_Compte = new MetierCptCompte();

            long NoCptCompte;
            long.TryParse(No_Cpt_Compte, out NoCptCompte);

            Cpt_Compte.Load(Contexte,
                                new ChampWhere("cpt_compte",
                                                "cpt_compte.no_cpt_compte = " + NoCptCompte,
                                                "",
                                                ""));
            return Cpt_Compte;
        }
        /// <summary>
        /// Returns error codes in the order they are checked: 1 empty libelle, 2 empty compte, 3
        /// bad link target, 4 no store or company, 5 inconsistent children. An empty list means no
        /// error was found.
        /// </summary>
        public override List<int> ListCheckData()
        {
            List<int> RetourGlobal = new List<int>();
            if (GetCptCompteLibelle() == "")
                RetourGlobal.Add(1);
            if (GetCptCompteCompte() == "")
                RetourGlobal.Add(2);
            // Code 3 is added only when a target id is explicitly 0, or when a SousFamille link
            // has no children; a null target is not reported. Aucun matches no case.
            switch (GetCptCompteLien())
            {
                case LienCompta.Client:
                    if (GetCptCompteNoFamilleClient() != null && (long)GetCptCompteNoFamilleClient() == 0)
                        RetourGlobal.Add(3);
                    break;

                case LienCompta.Fournisseur:
                    if (GetCptCompteNoFournisseur() != null && (long)GetCptCompteNoFournisseur() == 0)
                        RetourGlobal.Add(3);
                    break;

                case LienCompta.Membre:
                    if (GetCptCompteNoMembre() != null && (long)GetCptCompteNoMembre() == 0)
                        RetourGlobal.Add(3);
                    break;

                case LienCompta.GroupeTaxe:
                    if (GetCptCompteNoGroupeTaxe() != null && (long)GetCptCompteNoGroupeTaxe() == 0)
                        RetourGlobal.Add(3);
                    break;

                case LienCompta.Reglements:
                    if (GetCptCompteNoReglement() != null && (long)GetCptCompteNoReglement() == 0)
                        RetourGlobal.Add(3);
                    break;

                case LienCompta.SousFamille:
                    if (_CptCompte.GetTables("cpt_liencomptarfs").Count == 0)
                        RetourGlobal.Add(3);
                    break;
            }
            // Code 4 requires both store and company to be null or 0; the null test runs first so
            // the long unboxing cast never sees null.
            if ((GetCptCompteNoMagasin() == null || (long)GetCptCompteNoMagasin() == 0)
                && (GetCptCompteNoSociete() == null || (long)GetCptCompteNoSociete() == 0))
                RetourGlobal.Add(4);

            // Children exist but IsLienComptaRFS is false, which is the case of a single child
            // with null no_sous_famille, such as the one SetCptLienComptaRFS leaves after an empty
            // list.
            if (!IsLienComptaRFS() && _CptCompte.GetTables("cpt_liencomptarfs").Count != 0)
                RetourGlobal.Add(5);

            return RetourGlobal;
        }
        #endregion

        //----------------------------------------
        // Classes de références.
        //----------------------------------------
        class Ref_CptCompta : RepMetier.TRefTable
        {
            /// <summary>
            /// Reference for cpt_compte. The construction handler runs on each built parent: it
            /// creates the cpt_liencomptarfs child collection and forces "quarantaine" to
            /// TypeRW.Lecture.
            /// </summary>
            public Ref_CptCompta()
                : base("cpt_compte")
            {
                EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
                {
                    // The local variable is not used afterwards; the accessors above reach this
                    // collection by its table name through GetTables.
                    TClassTables CptCompta = new TClassTables(e.Parent, new Ref_Cpt_LienComptaRFS());
                    e.Parent.Comportement.Force(TypeRW.Lecture, "quarantaine");
                    e.Parent.SetLecture("libelle", "");
                };
            }
        }
        class Ref_Cpt_LienComptaRFS : RepMetier.TRefTable
        {
            /// <summary>
            /// Reference for the child cpt_liencomptarfs rows: TypeInsWrite is set to Lien and the
            /// construction handler is empty.
            /// </summary>
            public Ref_Cpt_LienComptaRFS()
                : base("cpt_liencomptarfs")
            {
                TypeInsWrite = RepMetier.TypeInsWrite.Lien;
                EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
                {
                };
            }
        }

    }


}
