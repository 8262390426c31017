/*
 * Handles one row of a numbered category table, categorie1 to categorie4, chosen by the byte
 * passed to the constructor. The number is range-checked before NewMetier() is called; NewClass
 * uses it to name the table, and LoadFromCategorie uses it for the table alias and key column of
 * its filter. The label is stored trimmed and lowercased, and five optional number columns
 * (no_groupe_taxe, no_saison, no_etiquette, no_gamme_prix, no_grille_taille) are set only to a
 * boxed long or null by the setters and tested by the Is methods. ListCheckData reports an empty
 * label and any of those columns holding 0.
 */
using System;
using LoadResources;
using GestionBase;
using DalvaFen.Constantes;
using RepMetier;

using logger;

namespace norteRo.Metier.BaseSetup
{
    public class MetierCategorie : CMetier
    {
        TClassTable _Categorie = null;
        /// <summary>
        /// Category number 1 to 4; it picks the table categorieN and is read by NewClass.
        /// </summary>
        byte _NumeroCategorie = 0;

        public MetierCategorie(byte NumeroCategorie)
            : this(null, NumeroCategorie)
        {
        }

        public MetierCategorie(System.Collections.Generic.List<PluginMetier> PluginMetiers, byte NumeroCategorie)
            : base(PluginMetiers, false)
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous;
            // Stored and checked before NewMetier() so NewClass sees the final number; 0 or 5
            // throws UEG_Exception with a translated message.
            _NumeroCategorie = NumeroCategorie;
            if (_NumeroCategorie < 1 || _NumeroCategorie > 4)
                throw new UEG_Exception(0x10000A2, new object[] { LoadPack.Translate("La categorie doit être comprise entre 1 et 4") }); ;

            NewMetier();
        }
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Categorie = new TClassTable(Parent, new Ref_Categorie(_NumeroCategorie), ContexteCMetier);
            return new TClassTable[] { _Categorie };
        }

        public string GetCategorieLibelle()
        {
            return (string)_Categorie["libelle"];
        }

        /// <summary>
        /// The five number getters return object, either null or the stored value, so callers must
        /// test and cast; the setters only ever store null or a boxed long.
        /// </summary>
        public object GetCategorieNoGroupeTaxe()
        {
            return _Categorie["no_groupe_taxe"];
        }

        public object GetCategorieNoSaison()
        {
            return _Categorie["no_saison"];
        }

        public object GetCategorieNoEtiquette()
        {
            return _Categorie["no_etiquette"];
        }

        public object GetCategorieNoGrammePrix()
        {
            return _Categorie["no_gamme_prix"];
        }

        public object GetCategorieNoGrilleTaille()
        {
            return _Categorie["no_grille_taille"];
        }

        public void SetCategorieLibelle(string Libelle)
        {
            _Categorie["libelle"] = Libelle.Trim().ToLower();
        }

        public void SetCategorieNoGroupeTaxe(object No_Groupe_Taxe)
        {
            // Only null or a boxed long is accepted: passing 5L stores 5, while an int 5 throws
            // UEG_Exception because a boxed int is not a long. The four setters below apply the
            // same rule to their own column.
            if (No_Groupe_Taxe != null && !(No_Groupe_Taxe is long))
                throw new UEG_Exception(0x10000A2, new object[] { LoadPack.Translate("La valeur de No_Groupe_Taxe ne peut être qu'un long ou null") }); ;
            _Categorie["no_groupe_taxe"] = No_Groupe_Taxe;
        }

        public void SetCategorieNoSaison(object No_Saison)
        {
            if (No_Saison != null && !(No_Saison is long))
                throw new UEG_Exception(0x10000A2, new object[] { LoadPack.Translate("La valeur de No_Saison ne peut être qu'un long ou null") }); ;
            _Categorie["no_saison"] = No_Saison;
        }

        public void SetCategorieNoEtiquette(object No_Etiquette)
        {
            if (No_Etiquette != null && !(No_Etiquette is long))
                throw new UEG_Exception(0x10000A2, new object[] { LoadPack.Translate("La valeur de No_Etiquette ne peut être qu'un long ou null") }); ;
            _Categorie["no_etiquette"] = No_Etiquette;
        }

        public void SetCategorieNoGrammePrix(object No_Gramme_Prix)
        {
            if (No_Gramme_Prix != null && !(No_Gramme_Prix is long))
                throw new UEG_Exception(0x10000A2, new object[] { LoadPack.Translate("La valeur de No_Gramme_Prix ne peut être qu'un long ou null") }); ;
            _Categorie["no_gamme_prix"] = No_Gramme_Prix;
        }

        public void SetCategorieNoGrilleTaille(object No_Grille_Taille)
        {
            if (No_Grille_Taille != null && !(No_Grille_Taille is long))
                throw new UEG_Exception(0x10000A2, new object[] { LoadPack.Translate("La valeur de no_saison ne peut être qu'un long ou null") }); ;
            _Categorie["no_grille_taille"] = No_Grille_Taille;
        }

        /// <summary>
        /// Each Is method only tests for non-null, so a stored 0 still counts as set; ListCheckData
        /// is what flags the 0.
        /// </summary>
        public bool IsGroupeTaxe()
        {
            return _Categorie["no_groupe_taxe"] != null;
        }

        public bool IsSaison()
        {
            return _Categorie["no_saison"] != null;
        }

        public bool IsEtiquette()
        {
            return _Categorie["no_etiquette"] != null;
        }

        public bool IsGrammePrix()
        {
            return _Categorie["no_gamme_prix"] != null;
        }

        public bool IsGrilleTaille()
        {
            return _Categorie["no_grille_taille"] != null;
        }

        public static MetierCategorie LoadFromCategorie(RepGestionBase.ContexteMetier Contexte, byte NumeroCategorie, string No_Categorie, System.Collections.Generic.List<PluginMetier> PluginMetiers)
        {
            MetierCategorie Metier = new MetierCategorie(PluginMetiers, NumeroCategorie);
            long Numero;
            // With NumeroCategorie 3 and "12" the alias is "categorie3" and the filter
            // "categorie3.no_categorie3 = 12"; text that fails to parse leaves Numero at 0.
            long.TryParse(No_Categorie, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out Numero);
            Metier.Load(Contexte, new ChampWhere("categorie" + NumeroCategorie.ToString(), "categorie" + NumeroCategorie.ToString() + ".no_categorie" + NumeroCategorie.ToString() + " = " + Numero.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            return Metier;
        }

        public override System.Collections.Generic.List<int> ListCheckData()
        {
            System.Collections.Generic.List<int> RetVal = new System.Collections.Generic.List<int>();

            // Code 0x01 marks an empty label; a null label is not equal to "" and adds nothing.
            if (GetCategorieLibelle() == "")
                RetVal.Add(0x01);
            // Codes 0x02 to 0x06 flag a column that is set but holds 0, while a null column is
            // allowed. The null test comes first because unboxing null to long would throw.
            if (GetCategorieNoGrilleTaille() != null && (long)GetCategorieNoGrilleTaille() == 0)
            {
                RetVal.Add(0x02);
            }
            if (GetCategorieNoEtiquette() != null && (long)GetCategorieNoEtiquette() == 0)
            {
                RetVal.Add(0x03);
            }
            if (GetCategorieNoSaison() != null && (long)GetCategorieNoSaison() == 0)
            {
                RetVal.Add(0x04);
            }
            if (GetCategorieNoGroupeTaxe() != null && (long)GetCategorieNoGroupeTaxe() == 0)
            {
                RetVal.Add(0x05);
            }
            if (GetCategorieNoGrammePrix() != null && (long)GetCategorieNoGrammePrix() == 0)
            {
                RetVal.Add(0x06);
            }

            return RetVal;
        }

        class Ref_Categorie : TRefTable
        {
            public Ref_Categorie(byte NumeroCategorie)
                : base("categorie" + NumeroCategorie.ToString())
            {
                // Building this table, whose name carries the category number such as categorie2,
                // forces its quarantaine column to TypeRW.Lecture.
                EvConstruction += (sender, e) =>
                    {
                        e.Parent.Comportement.Force(DalvaFen.TypeRW.Lecture, "quarantaine");
                    };
            }
        }
    }
}
