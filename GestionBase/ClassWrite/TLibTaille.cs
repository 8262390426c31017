/*
 * Represents a size label row: label, display order and grid number, plus an internal key. Its
 * write step is built by hand. When the row needs an instruction, it emits an insert into
 * Libtaille if the key is empty, or an update keyed on it otherwise; an empty label also flags the
 * row for quarantine. The constructors assign fields directly, so unlike the setters they leave
 * _Modifier alone and do not lowercase the label. CreateOnLibTaille builds one label by reading it
 * by its key.
 */
using System;
using RepGestionBase.Replication;
using DalvaFen;
using RepGestionSQL;
using GestionBase.ClassWrite.StuctureTable;
using RepGestionBase;
using TemplateObjet;

namespace GestionBase.ClassWrite
{
    public class TLibTaille : TClassWrite
    {
        #region Accesseurs

        public string Libelle
        {
            get
            {
                return _C_Libelle;
            }
            set
            {
                // The label is lowercased and compared, so changing only its case is not a change.
                // A null value throws on ToLower.
                if (_C_Libelle != value.ToLower())
                {
                    _C_Libelle = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Key setter without change tracking. Whether the write is an insert or an update depends
        /// only on whether this key is empty.
        /// </summary>
        public string No_LibTaille
        {
            get
            {
                return _I_No_LibTaille;
            }
            set
            {
                _I_No_LibTaille = value;
            }
        }

        public int Ordre
        {
            get
            {
                return _C_Ordre;
            }
            set
            {
                if (_C_Ordre != value)
                {
                    _C_Ordre = value;
                    _Modifier = true;
                }
            }
        }

        public string No_Grille_Taille
        {
            get
            {
                return _C_No_Grille_Taille;
            }
            set
            {
                // Unlike Libelle, the grid number is compared and stored exactly as given.
                if (_C_No_Grille_Taille != value)
                {
                    _C_No_Grille_Taille = value;
                    _Modifier = true;
                }
            }
        }

        #endregion

        #region Composants

        internal string _C_Libelle = "";
        internal string _I_No_LibTaille = "";
        internal int _C_Ordre;
        internal string _C_No_Grille_Taille = "";

        #endregion

        #region Constructeurs

        public TLibTaille()
            : base()
        {
        }

        /// <summary>
        /// Leaves the key empty, so a later write of this object produces an insert.
        /// </summary>
        public TLibTaille(string Libelle,int Ordre)
            : base()
        {
            _C_Libelle = Libelle;
            _C_Ordre = Ordre;
        }

        public TLibTaille(string Libelle, int Ordre, string No_LibTaille)
            : base()
        {
            _C_Libelle = Libelle;
            _C_Ordre = Ordre;
            _I_No_LibTaille = No_LibTaille;
        }

        public TLibTaille(string Libelle, int Ordre, string No_LibTaille,string No_Grille_Taille)
            : base()
        {
            _C_Libelle = Libelle;
            _C_Ordre = Ordre;
            _I_No_LibTaille = No_LibTaille;
            _C_No_Grille_Taille = No_Grille_Taille;
        }

        #endregion

        #region Fonctions pratiques
        public static TLibTaille CreateOnLibTaille(string No_LibTaille, SQLDirectReader Source)
        {
            TLibTaille result = new TLibTaille();
            result.Traitment = Source;
            // Quotes are doubled and a null key becomes "", as in the other Create helpers.
            result.Read(string.Format("libtaille.no_libtaille = '{0}'", (No_LibTaille ?? "").Replace("'", "''")));
            return result;
        }
        #endregion

        #region Instructions Générales

        public override Instructions InstructionWrite()
        {
            //Nettoyage des liens
            AutoClean();

            //------------------------------------
            Instructions result = new Instructions();

            // When IsCreateInstruction is false, an empty instruction list is returned.
            if (IsCreateInstruction())
            {
                Instruction inst = null;

                //Initialisation des champs
                Fields fields = new Fields();
                fields.Add(new Field("Libelle", _C_Libelle));
                // The order is sent as its decimal text; for example, 3 becomes "3".
                fields.Add(new Field("Ordre", _C_Ordre.ToString()));
                fields.Add(new Field("No_Grille_Taille", _C_No_Grille_Taille));
                // An empty label marks the row as quarantined with "1"; any other label gives "0".
                // For example, a TLibTaille created with "" and order 2 is written with
                // Quarantaine "1".
                if (_C_Libelle.Length == 0)
                {
                    fields.Add(new Field("Quarantaine", 1.ToString()));
                }
                else
                {
                    fields.Add(new Field("Quarantaine", 0.ToString()));
                }

                //Test si création ou mise à jour
                if (_I_No_LibTaille.Length == 0)
                {
                    //Cration
                    inst = new InstructionInsert("Libtaille", fields);

                }
                else
                {
                    //Mise à jour
                    fields.Add(new Field("No_LibTaille", _I_No_LibTaille));
                    // For an update, the key is sent both as the No_LibTaille field and as the row
                    // identifier.
                    inst = new InstructionUpdate("Libtaille", fields, _I_No_LibTaille);

                }
                result.Add(inst);
            }
            return result;
        }
        #endregion

    }
}
