/*
 * Models one critmod row and its subclass SCritMod, which adds the linked level, collection,
 * season, article and gencod objects. Each text setter lowercases its value and sets `_Modifier`
 * only when the stored value really changes, so an unchanged assignment marks nothing for writing.
 * `AutoFields` strips the delivery dates, and optionally the photo sequence, from the field list
 * used to build write instructions. `SCritMod` also holds first and last sale dates, which it
 * cannot set itself; SModele fills them after reading. `SCritMods` is the collection that SModele
 * walks when it writes critmods.
 */
using System;
using System.Collections.Generic;
using System.Data;

using DalvaFen;
using GestionBase;
using RepGestionBase;
using TemplateObjet;

namespace GestionBase.ClassWrite.StuctureTable
{
    public abstract class ACritmod : TClassWrite
    {
        /// <summary>
        /// Internal key of the critmod. An empty string means the row has no key yet, and
        /// SModele.ListCrit then emits an insert instead of an update.
        /// </summary>
        internal string _I_No_CritMod = "";

        internal string _C_No_Modele = "";
        /// <summary>
        /// Reference ids default to the literal text "null", not to a C# null reference, so
        /// comparisons and `Length` checks on them never throw.
        /// </summary>
        internal string _C_No_Collection = "null";
        internal string _C_Libelle = "";
        internal bool _C_Pm = false;
        /// <summary>
        /// Both delivery dates are only exposed read-only here and are removed from written fields
        /// by `AutoFields`, so changing them never reaches a write.
        /// </summary>
        internal System.DateTime _C_Premiere_Date_Liv = DateTime.MinValue;
        internal System.DateTime _C_Derniere_Date_Liv = DateTime.MinValue;
        internal string _C_No_Saison = "null";
        /// <summary>
        /// This same default is restored by `SCritMod.Construction` whenever a read leaves the
        /// column null or empty.
        /// </summary>
        internal string _C_No_SequencePhoto = "%nil%";

        internal string _C_No_Niveau1 = "null";
        internal string _C_No_Niveau2 = "null";
        internal string _C_No_Niveau3 = "null";
        internal string _C_No_Niveau4 = "null";

        /// <summary>
        /// Quarantine decides whether a new critmod is written: SModele.ListCrit skips a critmod
        /// that has no key and is in `TypeQuarantaine.Quarantaine`.
        /// </summary>
        internal TypeQuarantaine _C_Quarantaine = TypeQuarantaine.DeQuarantaine;

        /// <summary>
        /// When false, `AutoFields` removes `no_sequencephoto` so the photo sequence is left out of
        /// the write.
        /// </summary>
        public bool SauvePhoto = true;
        
        public DateTime Premiere_Date_Liv
        {
            get
            {
                return _C_Premiere_Date_Liv;
            }
        }

        public DateTime Derniere_Date_Liv
        {
            get
            {
                return _C_Derniere_Date_Liv;
            }
        }

        public string No_Collection
        {
            get
            {
                return this._C_No_Collection;
            }

            // The comparison is made against the lowercased value, so assigning "ABC" when "abc"
            // is stored leaves `_Modifier` untouched. The value must not be null, since `ToLower`
            // is called on it.
            set
            {
                if (this._C_No_Collection != value.ToLower())
                {
                    this._C_No_Collection = value.ToLower();
                    this._Modifier = true;
                }
            }
        }

        public string Libelle
        {
            get
            {
                return this._C_Libelle;
            }

            set
            {
                if (this._C_Libelle != value.ToLower())
                {
                    this._C_Libelle = value.ToLower();
                    this._Modifier = true;
                }
            }
        }

        public bool Pm
        {
            get
            {
                return this._C_Pm;
            }

            // Flags a change only when the boolean actually flips.
            set
            {
                if (this._C_Pm != value)
                {
                    this._C_Pm = value;
                    this._Modifier = true;
                }
            }
        }

        public string No_Saison
        {
            get
            {
                return this._C_No_Saison;
            }

            set
            {
                if (this._C_No_Saison != value.ToLower())
                {
                    this._C_No_Saison = value.ToLower();
                    this._Modifier = true;
                }
            }
        }

        public string No_SequencePhoto
        {
            get
            {
                return this._C_No_SequencePhoto;
            }

            set
            {
                if (this._C_No_SequencePhoto != value.ToLower())
                {
                    this._C_No_SequencePhoto = value.ToLower();
                    this._Modifier = true;
                }
            }
        }

        /// <summary>
        /// Virtual so SCritMod can also push the new id into its linked level object, whose
        /// `_Modifier` SModele.ListCrit inspects.
        /// </summary>
        public virtual string No_Niveau1
        {
            get
            {
                return this._C_No_Niveau1;
            }

            set
            {
                if (this._C_No_Niveau1 != value.ToLower())
                {
                    this._C_No_Niveau1 = value.ToLower();
                    this._Modifier = true;
                }
            }
        }

        public virtual string No_Niveau2
        {
            get
            {
                return this._C_No_Niveau2;
            }

            set
            {
                if (this._C_No_Niveau2 != value.ToLower())
                {
                    this._C_No_Niveau2 = value.ToLower();
                    this._Modifier = true;
                }
            }
        }

        public virtual string No_Niveau3
        {
            get
            {
                return this._C_No_Niveau3;
            }

            set
            {
                if (this._C_No_Niveau3 != value.ToLower())
                {
                    this._C_No_Niveau3 = value.ToLower();
                    this._Modifier = true;
                }
            }
        }

        public virtual string No_Niveau4
        {
            get
            {
                return this._C_No_Niveau4;
            }

            set
            {
                if (this._C_No_Niveau4 != value.ToLower())
                {
                    this._C_No_Niveau4 = value.ToLower();
                    this._Modifier = true;
                }
            }
        }

        /// <summary>
        /// Compared by enum value; assigning the current state does not mark the row changed.
        /// </summary>
        public TypeQuarantaine Quarantaine
        {
            get
            {
                return _C_Quarantaine;
            }

            set
            {
                if (this._C_Quarantaine != value)
                {
                    this._C_Quarantaine = value;
                    this._Modifier = true;
                }
            }
        }

        /// <summary>
        /// Read-only; the key is set through `SetNoInterne` or `SCritMod.SetNo_Critmod`, which both
        /// write the same field.
        /// </summary>
        public String No_Critmod
        {
            get { return _I_No_CritMod; }
        }

        public String No_Modele
        {
            get { return _C_No_Modele; }
            // Unlike the other text setters, this one stores the value as given, without
            // lowercasing it.
            set
            {
                if (_C_No_Modele != value)
                {
                    _C_No_Modele = value;
                    _Modifier = true;
                }
            }
        }

        public void SetNoInterne(string No_Interne)
        {
            _I_No_CritMod = No_Interne;
        }

        /// <summary>
        /// Removes each named entry only if `ReturnObject` found it, so a field list that lacks
        /// these names is left as it is.
        /// </summary>
        public override void AutoFields(RepGestionBase.Replication.Fields fields)
        {
            base.AutoFields(fields);
            RepGestionBase.Replication.Field W_Field = fields.ReturnObject("premiere_date_liv");

            if (W_Field != null)
                fields.Remove(W_Field);

            W_Field = fields.ReturnObject("derniere_date_liv");
            if (W_Field != null)
                fields.Remove(W_Field);

            if (!SauvePhoto)
            {
                W_Field = fields.ReturnObject("no_sequencephoto");

                if (W_Field != null)
                    fields.Remove(W_Field);
            }
        }
    }
}
namespace GestionBase.ClassWrite
{
    using RepGestionSQL;
    using GestionBase.ClassWrite.StuctureTable;
    using RepGestionBase.Replication;

    /// <summary>
    /// Concrete critmod. The `RIGHT` join, the linked level objects and the sale dates let SModele
    /// read, write and date each critmod.
    /// </summary>
    public class SCritMod : ACritmod
    {
        /// <summary>
        /// Stay `MinValue` unless SModele's date query finds a last sale date for this critmod that
        /// differs from its fallback value.
        /// </summary>
        internal System.DateTime _PerDateVte = DateTime.MinValue;
        internal System.DateTime _DerDateVte = DateTime.MinValue;
        public DateTime DerDateVte
        {
            get
            {
                return _DerDateVte;
            }
        }

        public DateTime PerDateVte
        {
            get
            {
                return _PerDateVte;
            }
        }

        /// <summary>
        /// Holds the critmod's articles, whose instructions SModele.ListCrit nests under or beside
        /// the critmod's own instruction.
        /// </summary>
        [NonReaded]
        internal RArticles _Articles = new RArticles();

        [NonWrited]
        internal LNiveau1 _Niveau1 = new LNiveau1();
        [NonWrited]
        internal LNiveau2 _Niveau2 = new LNiveau2();
        [NonWrited]
        internal LNiveau3 _Niveau3 = new LNiveau3();
        [NonWrited]
        internal LNiveau4 _Niveau4 = new LNiveau4();
        [NonWrited]
        internal LCollection _Collection = new LCollection();
        [NonWrited]
        internal LSaison _Saison = new LSaison();

        /// <summary>
        /// Null until assigned; SModele.ListCrit tests for null and for a zero count before
        /// emitting gencod instructions.
        /// </summary>
        [NonWrited]
        [NonReaded]
        internal TGencods _Gencods = null;

        public RArticles Articles
        {
            get
            {
                return _Articles;
            }
        }

        public TGencods Gencods
        {
            get
            {
                return _Gencods;
            }

            set
            {
                _Gencods = value;
            }
        }

        public LSaison Saison
        {
            get
            {
                return _Saison;
            }
        }

        public LCollection Collection
        {
            get
            {
                return _Collection;
            }
        }

        public LNiveau1 Niveau1
        {
            get
            {
                return _Niveau1;
            }
        }

        public LNiveau2 Niveau2
        {
            get
            {
                return _Niveau2;
            }
        }

        public LNiveau3 Niveau3
        {
            get
            {
                return _Niveau3;
            }
        }

        public LNiveau4 Niveau4
        {
            get
            {
                return _Niveau4;
            }
        }

        public override string No_Niveau1
        {
            get
            {
                return this._C_No_Niveau1;
            }

            set
            {
                // Besides storing the lowercased id, this copies it into the linked level object's
                // key so both refer to the same row.
                if (this._C_No_Niveau1 != value.ToLower())
                {
                    this._C_No_Niveau1 = value.ToLower();
                    this._Niveau1._I_No_Niveau1 = this._C_No_Niveau1;
                    this._Modifier = true;
                }
            }
        }

        public override string No_Niveau2
        {
            get
            {
                return this._C_No_Niveau2;
            }

            set
            {
                if (this._C_No_Niveau2 != value.ToLower())
                {
                    this._C_No_Niveau2 = value.ToLower();
                    this._Niveau2._I_No_Niveau2 = this._C_No_Niveau2;
                    this._Modifier = true;
                }
            }
        }

        public override string No_Niveau3
        {
            get
            {
                return this._C_No_Niveau3;
            }

            set
            {
                if (this._C_No_Niveau3 != value.ToLower())
                {
                    this._C_No_Niveau3 = value.ToLower();
                    this._Niveau3._I_No_Niveau3 = this._C_No_Niveau3;
                    this._Modifier = true;
                }
            }
        }

        public override string No_Niveau4
        {
            get
            {
                return this._C_No_Niveau4;
            }

            set
            {
                if (this._C_No_Niveau4 != value.ToLower())
                {
                    this._C_No_Niveau4 = value.ToLower();
                    this._Niveau4._I_No_Niveau4 = this._C_No_Niveau4;
                    this._Modifier = true;
                }
            }
        }

        public SCritMod()
        {
            // Set in the constructor so every SCritMod carries this join setting before any read.
            Jointure = "RIGHT";
        }

        /// <summary>
        /// Runs the base read first, then replaces a null or empty photo sequence with the same
        /// default used by the field initializer.
        /// </summary>
        public override void Construction(IDataReader Reader, HashTableClone ListeChampRequete, List<ITClassWrites> ListSDs)
        {
            base.Construction(Reader, ListeChampRequete, ListSDs);

            if (_C_No_SequencePhoto == null || _C_No_SequencePhoto == "")
            {
                _C_No_SequencePhoto = "%nil%";
            }
        }

        /// <summary>
        /// Same effect as `SetNoInterne`: both assign `_I_No_CritMod`.
        /// </summary>
        public void SetNo_Critmod(string No_Critmod)
        {
            _I_No_CritMod = No_Critmod;
        }


    }
}

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Typed collection of SCritMod used by SModele.CritMods.
    /// </summary>
    public class SCritMods : TClassWrites<SCritMod>
    {
    }
}
