using System;
using System.Collections;
using System.Xml.Serialization;

// Copie locale au programme d'installation des descriptions de schéma (cf. DalvaFen, 069) :
// elles portent les énumérations de SetupRensaren.Utilitaire.DalvaFen (TypeTable, ActionRule, RelationType).
namespace SetupRensaren.Utilitaire.DalvaFen
{
    /// <summary>
    /// Liste ordonnée d'éléments accessibles par position ou par référence.
    /// </summary>
    [Serializable]
    public class TChamps<T> : CollectionBase where T : TChamp
    {
        /// <summary>
        /// Table référence -> élément
        /// </summary>
        [XmlIgnore]
        protected Hashtable _ListeH = new Hashtable();

        public T this[int index]
        {
            get { return (T)List[index]; }
        }

        public int Add(T value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Retourne l'élément de cette référence ou null s'il n'existe pas
        /// </summary>
        public T ReturnObject(string Reference)
        {
            if (Reference == null) return default(T);
            return (T)_ListeH[Reference];
        }

        /// <summary>
        /// Retourne la position de l'élément de cette référence ou -1 s'il n'existe pas
        /// </summary>
        public int ReturnPos(string Reference)
        {
            if (Reference == null || !_ListeH.ContainsKey(Reference)) return -1;
            return List.IndexOf(_ListeH[Reference]);
        }

        /// <summary>
        /// Tri par référence croissante
        /// </summary>
        public virtual void Sort()
        {
            Sort(new TrieParReference());
        }

        private class TrieParReference : IComparer
        {
            public int Compare(object x, object y)
            {
                return ((TChamp)x).Reference.CompareTo(((TChamp)y).Reference);
            }
        }

        public void Sort(IComparer Comparer)
        {
            InnerList.Sort(Comparer);
        }

        #region Maintien de la table des références
        protected override void OnInsertComplete(int index, object value)
        {
            string Ref = ((T)value).Reference;
            if (Ref != null) _ListeH[Ref] = value;
        }
        #endregion
    }

    /// <summary>
    /// Description d'une table.
    /// </summary>
    [Serializable]
    public class InfoTable : TChamp
    {
        [XmlIgnore]
        public string Reference
        {
            get { return Table; }
        }
        /// <summary>
        /// Nom de la table
        /// </summary>
        public string Table;
        /// <summary>
        /// Nom du schema de la table
        /// </summary>
        public string Owner = "";
        public TypeTable TypeTable = TypeTable.Table;
        /// <summary>
        /// description de la cle primaire
        /// </summary>
        public DescriptionCle ClePrimaire = new DescriptionCle();
        /// <summary>
        /// Description des index
        /// </summary>
        public DescriptionCles Index = new DescriptionCles();
        /// <summary>
        /// définition des champs
        /// </summary>
        public DescriptionChamps Champs = new DescriptionChamps();
        /// <summary>
        /// Relations vers les tables dont les clés sont référencées par celle-ci
        /// </summary>
        public DescriptionRelations RelationMontante = new DescriptionRelations();
        /// <summary>
        /// Relations des tables qui référencent celle-ci
        /// </summary>
        public DescriptionRelations RelationDescendante = new DescriptionRelations();

        public override string ToString()
        {
            return Table;
        }
    }

    /// <summary>
    /// Description d'un champ (colonne) d'une table.
    /// </summary>
    [Serializable]
    public class DescriptionChamp : TChamp
    {
        [XmlIgnore]
        public string Reference
        {
            get { return Nom; }
        }
        /// <summary>
        /// Nom du champ (en minuscules)
        /// </summary>
        public string Nom;
        /// <summary>
        /// Type SQL du champ (udt_name)
        /// </summary>
        public string TypeChamp;
        /// <summary>
        /// Taille : longueur, octets, ou précision + échelle/100 pour un numeric
        /// </summary>
        public Decimal Taille;
        public bool NotNull;
    }

    /// <summary>
    /// Description d'une clé (primaire ou index) d'une table
    /// </summary>
    [Serializable]
    public class DescriptionCle : TChamp
    {
        [XmlIgnore]
        public string Reference
        {
            get { return Cle; }
        }
        /// <summary>
        /// Nom de la cle
        /// </summary>
        public string Cle;
        /// <summary>
        /// Index des champs decrivant la clef
        /// </summary>
        public int[] Index;
        public bool Unique;
        /// <summary>
        /// Type de la règle de contrôle attachée à l'index
        /// </summary>
        public string Contrainte = "";
    }

    /// <summary>
    /// Description d'une relation avec une autre table.
    /// </summary>
    [Serializable]
    public class DescriptionRelation : TChamp
    {
        [XmlIgnore]
        public string Reference
        {
            get { return Name; }
        }
        public string Name;
        /// <summary>
        /// Index des champs de la table qui référence la clé étrangère.
        /// </summary>
        public int[] Index;
        /// <summary>
        /// Nom de la table contenant la clé.
        /// </summary>
        public string ForeignTable;
        /// <summary>
        /// Index des champs de l'autre table pour la clé étrangère
        /// </summary>
        public int[] ForeignIndex;
        public ActionRule TypeUpdate = ActionRule.NoAction;
        public ActionRule TypeDelete = ActionRule.NoAction;
        public RelationType TypeRelation = RelationType.None;
    }

    [Serializable]
    public class DescriptionChamps : TChamps<DescriptionChamp>
    {
    }

    [Serializable]
    public class DescriptionCles : TChamps<DescriptionCle>
    {
    }

    [Serializable]
    public class DescriptionRelations : TChamps<DescriptionRelation>
    {
    }
}
