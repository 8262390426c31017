using System;
using System.Collections.Generic;
using RepMetier;
using RepGestionBase;
using DalvaFen;


namespace norteRo.Metier.BaseSetup
{
    /// <summary>
    /// Gère les actions relatives aux métiers des Monnaies et Parités.
    /// </summary>
    public class MetierMonnaiesParites : CMetier
    {
        /// <summary>
        /// Set only by NewClass, so every accessor below assumes the object has been built and
        /// loaded first; before that this field is null.
        /// </summary>
        private TClassTable _Parites = null;

        /// <summary>
        /// Constructeur du MetierMonnaiesParites.
        /// </summary>
        public MetierMonnaiesParites()
        {
            // The constructor only sets the replication mode and priority; the row itself is built
            // later through NewClass.
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.LowPriority;
        }


        /// <summary>
        /// Construction en mode Lecture/Ecriture de la classe principale du métier.
        /// </summary>
        /// <param name="Parent">Parent de la classe principale.</param>
        /// <returns>Classes principales du métier.</returns>
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            // The parites table is the root of this object, and Ref_Parites hangs the monnaies
            // table under it when it is constructed.
            _Parites = new TClassTable(Parent, new Ref_Parites(), ContexteCMetier);

            return new TClassTable[] { _Parites };
        }
        #region classe Ref_Parites
        /// <summary>
        /// Représente la table Parites dans la hierarchie de l'objet Metier.
        /// </summary>
        [Serializable()]
        private class Ref_Parites : TRefTable
        {
            /// <summary>
            /// Représente la table Parites dans la hierarchie de l'objet
            /// Metier.
            /// </summary>
            public Ref_Parites()
                : base("parites")
            {
                base.EvConstruction +=
                    delegate(object sender, TRefTable.EventArgsConstruction e)
                    {
                        // The monnaies row is attached as a child of the parity, which is what
                        // lets GetMonnaiesNom read it through GetTable("monnaies").
                        new TClassTable(e.Parent, new Ref_Monnaies());
                        // These columns can be read here but never written through this object.
                        e.Parent.Comportement.Force(TypeRW.Lecture, "quarantaine", "ptr",
                            "date_debut", "date_fin");
                        // These reads start with flag 1 and parite 1M, so a new row reads as
                        // multi-parity with a neutral rate of 1 rather than 0.
                        e.Parent.SetLecture("flag", 1);
                        e.Parent.SetLecture("parite", 1M);
 
                    };
            }
        }
        #endregion classe Ref_Parites


        #region classe Ref_Monnaies
        /// <summary>
        /// Représente la table Monnaies liée à la parité dans la hierarchie de l'objet Metier.
        /// </summary>
        [Serializable()]
        private class Ref_Monnaies : TRefTable
        {
            /// <summary>
            /// Représente la table Monnaies liée à la parité dans la hierarchie
            /// de l'objet Metier.
            /// </summary>
            public Ref_Monnaies()
                : base("monnaies")
            {
                TypeRW = TypeRW.LectureEcriture;
                base.EvConstruction +=
                    delegate(object sender, TRefTable.EventArgsConstruction e)
                    {
                        // Every currency column is locked first, and then only no_monnaies and nom
                        // are reopened; swapping the order would lock those two as well.
                        e.Parent.Comportement.ForceAll(TypeRW.Lecture);
                        e.Parent.Comportement.Force(TypeRW.LectureEcriture, "no_monnaies");
                        e.Parent.Comportement.Force(TypeRW.LectureEcriture, "nom");
                    };
            }
        }
        #endregion classe Ref_Monnaies


        #region Accesseurs Monnaies-Paritees
        /// <summary>
        /// Renvoie la date de validité des paramètres de parité.
        /// </summary>
        /// <returns>Date de validité des paramètres de parité.</returns>
        public DateTime GetPariteDateValidite()
        {
            // The time part is dropped, so two values on the same day always compare as equal.
            return ((DateTime)_Parites["date_validite"]).Date;
        }


        /// <summary>
        /// Renvoie le numéro de la monnaies secondaire utilisée pour cette parité.
        /// </summary>
        /// <returns>Numéro de la monnaies secondaire.</returns>
        public long GetPariteNoMonnaies()
        {
            return (long)_Parites["no_monnaies"];
        }


        /// <summary>
        /// Renvoie la parité.
        /// </summary>
        /// <returns>Valeur de la parité.</returns>
        public decimal GetPariteParite()
        {
            return (decimal)_Parites["parite"];
        }


        /// <summary>
        /// Renvoie le flag du champ multiparite.
        /// </summary>
        /// <returns>MultiParité.</returns>
        public bool GetPariteMultiParite()
        {
            // Only bit 0 of flag carries the multi-parity setting; the higher bits belong to other
            // settings and are ignored here.
            return (((int)_Parites["flag"] & 1) == 1);
        }


        /// <summary>
        /// Renvoie le nom de la monnaie.
        /// </summary>
        /// <returns>Nom de la monnaie secondaire.</returns>
        public string GetMonnaiesNom()
        {
            return (string)_Parites.GetTable("monnaies")["nom"];
        }


        /// <summary>
        /// Défini la date de validité des paramètres de parité.
        /// </summary>
        /// <param name="Date_Validite">Date de validité des paramètres de parité.</param>
        public void SetPariteDateValidite(DateTime Date_Validite)
        {
            _Parites["date_validite"] = Date_Validite.Date;
        }


        /// <summary>
        /// Défini le numéro de la monnaie secondaire utilisée pour cette parité.
        /// </summary>
        /// <param name="No_Monnaies">Numéro de la monnaie secondaire.</param>
        public void SetPariteNoMonnaies(long No_Monnaies)
        {
            _Parites["no_monnaies"] = No_Monnaies;
        }


        /// <summary>
        /// Défini la valeur de la parité.
        /// </summary>
        /// <param name="Parite">Valeur de la parité.</param>
        public void SetPariteParite(decimal Parite)
        {
            _Parites["parite"] = Parite;
        }


        /// <summary>
        /// Défini la valeur du flag multiparite.
        /// </summary>
        /// <param name="MultiParite">MultiParité.</param>
        public void SetPariteMultiParite(bool MultiParite)
        {
            // Read-modify-write keeps every bit except bit 0. For example, flag 6 with true gives
            // 7, and flag 7 with false gives 6.
            int Flag = (int)_Parites["flag"];

            if (MultiParite)
                Flag = ((Flag >> 1) << 1) + 1;
            else
                Flag = (Flag >> 1) << 1;

            _Parites["flag"] = Flag;
        }
        #endregion Accesseurs Monnaies-Parites


        /// <summary>
        /// Charge l'objet Metier des Monnaies-Parites à partir d'un numéro de Monnaies-Paritees.
        /// </summary>
        /// <param name="Contexte">Contexte Metier à utiliser.</param>
        /// <param name="No_Parites">Numéro de la parité à charger.</param>
        /// <returns>Objet Metier Monnaies-Paritees.</returns>
        public static MetierMonnaiesParites LoadFromParite(ContexteMetier Contexte, string No_Parites)
        {
            long NoParites;
            // If the text does not parse, TryParse leaves 0, so the query asks for no_parites = 0
            // instead of raising an error. Because the value is a long, only digits can reach the
            // WHERE clause.
            long.TryParse(No_Parites, out NoParites);

            MetierMonnaiesParites Monnaies = new MetierMonnaiesParites();
            Monnaies.Load(Contexte,
                new ChampWhere("parites",
                    string.Format("parites.no_parites = {0}", NoParites)));

            return Monnaies;
        }


        /// <summary>
        /// Retourne les types d'erreurs possibles.
        /// </summary>
        /// <returns>Liste des types d'erreurs possibles.</returns>
        public override List<int> ListCheckData()
        {
            // Returns error codes instead of throwing: 1 means no currency was chosen and 2 means
            // the rate is zero. An empty list means the data is valid.
            List<int> Lst = new List<int>();

            // Vérification du numéro de la Monnaie.
            if (GetPariteNoMonnaies() == 0)
                Lst.Add(1);

            // Vérification de la Parité.
            if (GetPariteParite() == 0)
                Lst.Add(2);

            return Lst;
        }
    }
}
