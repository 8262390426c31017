/*
 * Holds one member row in memory as internal column fields and exposes each one through a property
 * that tracks changes. Each setter stores the new value only when it differs from the current one,
 * and then raises the inherited _Modifier flag. Assigning an equal value therefore leaves the
 * object unmodified. Surname, first name and e-mail are lowercased before they are compared and
 * stored. Sexe and TypeMailingMembre are enums kept in int fields. After the inherited AutoFields
 * runs, the password column is dropped from the field list unless ModifMotDePasse is set.
 */
using System;
using DalvaFen;

namespace GestionBase.ClassWrite.StuctureTable
{
    /// <summary>
    /// Structure de la table membre : identité, contact, dates d'évènements (jour, mois, année),
    /// critères, accord de mailing, mémo et diaporama d'un membre d'une famille client.
    /// </summary>
    public abstract class AMembre : TClassWrite
    {
        /// <summary>
        /// This field has no property here. The _I_ prefix sets it apart from the _C_ fields, and
        /// every one of those has a property in this class.
        /// </summary>
        internal string _I_No_Membre = "";
        /// <summary>
        /// "%nil%" is what the write classes keep for a link to no record: TBon.SetCarte and
        /// TCP_Carte use it for a missing member. A new member therefore starts linked to no client
        /// family.
        /// </summary>
        internal string _C_No_FamilleClient = "%nil%";
        internal string _C_Nom = "";
        internal string _C_Prenom = "";
        internal string _C_Ident = "";
        internal string _C_Mail = "";
        internal string _C_MotDePasse = "";
        internal string _C_Tel1 = "";
        internal string _C_Tel2 = "";
        internal string _C_Memo = "";
        internal string _C_No_SequencePhoto = "%nil%";
        /// <summary>
        /// Three dates are kept as separate day, month and year integers, all 0 until set. The
        /// setters accept any int, so a month of 13 or a day of 0 is stored unchecked.
        /// </summary>
        internal int _C_JJ1 = 0;
        internal int _C_MM1 = 0;
        internal int _C_AA1 = 0;
        internal int _C_JJ2 = 0;
        internal int _C_MM2 = 0;
        internal int _C_AA2 = 0;
        internal int _C_JJ3 = 0;
        internal int _C_MM3 = 0;
        internal int _C_AA3 = 0;
        internal int _C_Crit1 = 0;
        internal int _C_Crit2 = 0;
        internal int _C_Crit3 = 0;
        /// <summary>
        /// The value is stored as an int and cast to and from Sexe in the property. The default 0
        /// reads back as (Sexe)0, and any int found in the field is returned cast, whether or not
        /// the enum defines it.
        /// </summary>
        internal int _C_Sexe = 0;
        internal int _C_Mailing = 0;

        public string No_FamilleClient
        {
            get { return _C_No_FamilleClient; }
            set
            {
                // The assignment and the _Modifier flag happen only on a real change. Setting the
                // value already held, for example right after a read, does not raise _Modifier.
                // Every other setter here follows the same pattern.
                if (_C_No_FamilleClient != value)
                {
                    _C_No_FamilleClient = value;
                    _Modifier = true;
                }
            }
        }

        public string Nom
        {
            get { return _C_Nom; }
            set
            {
                // The value is lowercased before both the comparison and the storage, so "Abc"
                // over a stored "abc" is not a change. A null value throws here, because ToLower
                // is called on it.
                if (_C_Nom != value.ToLower())
                {
                    _C_Nom = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public string Prenom
        {
            get { return _C_Prenom; }
            set
            {
                if (_C_Prenom != value.ToLower())
                {
                    _C_Prenom = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public string Ident
        {
            get { return _C_Ident; }
            set
            {
                if (_C_Ident != value)
                {
                    _C_Ident = value;
                    _Modifier = true;
                }
            }
        }

        public string Mail
        {
            get { return _C_Mail; }
            set
            {
                // This uses the same lowercasing as Nom, so addresses are always held in lowercase
                // whatever the input case.
                if (_C_Mail != value.ToLower())
                {
                    _C_Mail = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public string Tel1
        {
            get { return _C_Tel1; }
            set
            {
                if (_C_Tel1 != value)
                {
                    _C_Tel1 = value;
                    _Modifier = true;
                }
            }
        }

        public string Tel2
        {
            get { return _C_Tel2; }
            set
            {
                if (_C_Tel2 != value)
                {
                    _C_Tel2 = value;
                    _Modifier = true;
                }
            }
        }

        public string Memo
        {
            get { return _C_Memo; }
            set
            {
                if (_C_Memo != value)
                {
                    _C_Memo = value;
                    _Modifier = true;
                }
            }
        }

        public string No_SequencePhoto
        {
            get { return _C_No_SequencePhoto; }
            set
            {
                if (_C_No_SequencePhoto != value)
                {
                    _C_No_SequencePhoto = value;
                    _Modifier = true;
                }
            }
        }

        public int JJ1
        {
            get { return _C_JJ1; }
            set
            {
                if (_C_JJ1 != value)
                {
                    _C_JJ1 = value;
                    _Modifier = true;
                }
            }
        }

        public int MM1
        {
            get { return _C_MM1; }
            set
            {
                if (_C_MM1 != value)
                {
                    _C_MM1 = value;
                    _Modifier = true;
                }
            }
        }

        public int AA1
        {
            get { return _C_AA1; }
            set
            {
                if (_C_AA1 != value)
                {
                    _C_AA1 = value;
                    _Modifier = true;
                }
            }
        }

        public int JJ2
        {
            get { return _C_JJ2; }
            set
            {
                if (_C_JJ2 != value)
                {
                    _C_JJ2 = value;
                    _Modifier = true;
                }
            }
        }

        public int MM2
        {
            get { return _C_MM2; }
            set
            {
                if (_C_MM2 != value)
                {
                    _C_MM2 = value;
                    _Modifier = true;
                }
            }
        }

        public int AA2
        {
            get { return _C_AA2; }
            set
            {
                if (_C_AA2 != value)
                {
                    _C_AA2 = value;
                    _Modifier = true;
                }
            }
        }

        public int JJ3
        {
            get { return _C_JJ3; }
            set
            {
                if (_C_JJ3 != value)
                {
                    _C_JJ3 = value;
                    _Modifier = true;
                }
            }
        }

        public int MM3
        {
            get { return _C_MM3; }
            set
            {
                if (_C_MM3 != value)
                {
                    _C_MM3 = value;
                    _Modifier = true;
                }
            }
        }

        public int AA3
        {
            get { return _C_AA3; }
            set
            {
                if (_C_AA3 != value)
                {
                    _C_AA3 = value;
                    _Modifier = true;
                }
            }
        }

        public int Crit1
        {
            get { return _C_Crit1; }
            set
            {
                if (_C_Crit1 != value)
                {
                    _C_Crit1 = value;
                    _Modifier = true;
                }
            }
        }

        public int Crit2
        {
            get { return _C_Crit2; }
            set
            {
                if (_C_Crit2 != value)
                {
                    _C_Crit2 = value;
                    _Modifier = true;
                }
            }
        }

        public int Crit3
        {
            get { return _C_Crit3; }
            set
            {
                if (_C_Crit3 != value)
                {
                    _C_Crit3 = value;
                    _Modifier = true;
                }
            }
        }

        public Sexe Sexe
        {
            get { return (Sexe)_C_Sexe; }
            set
            {
                if (_C_Sexe != (int)value)
                {
                    _C_Sexe = (int)value;
                    _Modifier = true;
                }
            }
        }

        public string MotDePasse
        {
            get { return _C_MotDePasse; }
            set
            {
                if (_C_MotDePasse != value)
                {
                    _C_MotDePasse = value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// This is not a column field; it only steers AutoFields. Its setter does not raise
        /// _Modifier, and nothing in this class clears it, so once set it stays set for later
        /// writes of the same object.
        /// </summary>
        private bool _ModifMotDePasse = false;

        /// <summary>
        /// Le mot de passe n'est écrit que si ce drapeau est levé : une autre écriture du membre
        /// laisse en base celui qui s'y trouve.
        /// </summary>
        public bool ModifMotDePasse
        {
            get { return _ModifMotDePasse; }
            set { _ModifMotDePasse = value; }
        }

        /// <summary>
        /// Runs the inherited AutoFields on the list first. Only then, if ModifMotDePasse is false,
        /// does it take out the "motdepasse" entry, found by its column name. With the flag set,
        /// the list stays as the base left it.
        /// </summary>
        public override void AutoFields(RepGestionBase.Replication.Fields fields)
        {
            base.AutoFields(fields);
            if (!_ModifMotDePasse)
                fields.Remove(fields.ReturnObject("motdepasse"));
        }

        /// <summary>
        /// This follows the same int-backed enum pattern as Sexe, on the _C_Mailing field.
        /// </summary>
        public TypeMailingMembre TypeMailingMembre
        {
            get { return (TypeMailingMembre)_C_Mailing; }
            set
            {
                if (_C_Mailing != (int)value)
                {
                    _C_Mailing = (int)value;
                    _Modifier = true;
                }
            }
        }
    }
}
