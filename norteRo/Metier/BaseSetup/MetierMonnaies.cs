using System;
using System.Collections.Generic;
using RepMetier;
using RepGestionBase;
using DalvaFen;
using logger;


namespace norteRo.Metier.BaseSetup
{
    /// <summary>
    /// Gère les actions relatives aux métiers des Monnaies.
    /// </summary>
    public class MetierMonnaies : CMetier
    {
        /// <summary>
        /// Set only by NewClass; the accessors below assume it is already built.
        /// </summary>
        private TClassTable _Monnaies = null;

        /// <summary>
        /// Constructeur du MetierMonnaies.
        /// </summary>
        public MetierMonnaies()
        {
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
            _Monnaies = new TClassTable(Parent, new Ref_Monnaies(), ContexteCMetier);

            return new TClassTable[] { _Monnaies };
        }
        #region classe Ref_Monnaies
        /// <summary>
        /// Représente la table Monnaies dans la hierarchie de l'objet Metier.
        /// </summary>
        [Serializable()]
        private class Ref_Monnaies : TRefTable
        {
            /// <summary>
            /// Représente la table Monnaies dans la hierarchie de l'objet
            /// Metier.
            /// </summary>
            public Ref_Monnaies()
                : base("monnaies")
            {
                base.EvConstruction +=
                    delegate(object sender, TRefTable.EventArgsConstruction e)
                    {
                        e.Parent.Comportement.Force(TypeRW.Lecture, "quarantaine");
                        // A new currency starts with flag 1, so it reads as multi-parity until
                        // that is changed.
                        e.Parent.SetLecture("flag", 1);
                    };
            }
        }
        #endregion classe Ref_Monnaies


        #region Accesseurs Monnaies-Paritees
        /// <summary>
        /// Renvoie le nom de la monnaie.
        /// </summary>
        /// <returns>Nom de la monnaie secondaire.</returns>
        public string GetMonnaiesNom()
        {
            return (string)_Monnaies["nom"];
        }

        /// <summary>
        /// Renvoie le symbole de la monnaie.
        /// </summary>
        /// <returns>Symbole de la monnaie secondaire.</returns>
        public string GetMonnaiesSymbole()
        {
            return (string)_Monnaies["symbole"];
        }

        /// <summary>
        /// Renvoie le code international de la monnai.
        /// </summary>
        /// <returns>Code international de la monnai.</returns>
        public string GetMonnaiesCodeInt()
        {
            return (string)_Monnaies["code_int"];
        }


        /// <summary>
        /// Renvoie le flag du champ multiparite.
        /// </summary>
        /// <returns>MultiParité.</returns>
        public bool GetMonnaiesMultiParite()
        {
            // Only bit 0 is tested; the other bits of flag are kept by the setter below.
            return (((int)_Monnaies["flag"] & 1) == 1);
        }


        /// <summary>
        /// Défini le nom de la monnaie.
        /// </summary>
        /// <param name="Nom">Nom de la monnaie secondaire.</param>
        public void SetMonnaiesNom(string Nom)
        {
            // Names are stored trimmed and lower-cased, so the check for an empty name in
            // ListCheckData also catches input made only of spaces.
            _Monnaies["nom"] = Nom.Trim().ToLower();
        }


        /// <summary>
        /// Défini le symbole de la monnaie.
        /// </summary>
        /// <param name="Symbole">Symbole de la monnaie secondaire.</param>
        public void SetMonnaiesSymbole(string Symbole)
        {
            _Monnaies["symbole"] = Symbole.Trim().ToLower();
        }

        /// <summary>
        /// Défini le code international de la monnai.
        /// </summary>
        /// <param name="Code_Int">Code international de la monnai.</param>
        public void SetMonnaiesCodeInt(string Code_Int)
        {
            // The empty string is allowed and means there is no code. Any other value must convert
            // to an int, otherwise error 16777378 is thrown before the field is written.
            if (Code_Int!="")
            {
                try
                {
                    // Conversion is only a test; the stored value stays text, trimmed and
                    // lower-cased. Surrounding spaces are accepted because Convert.ToInt32
                    // tolerates them.
                    Convert.ToInt32(Code_Int);
                }
                catch
                {
                    throw new UEG_Exception(16777378, LoadResources.LoadPack.Translate("La valeur de Code_Int doit être un entier"));
                }
            }
            _Monnaies["code_int"] = Code_Int.Trim().ToLower();
        }


        /// <summary>
        /// Défini la valeur du flag multiparite.
        /// </summary>
        /// <param name="MultiParite">MultiParité.</param>
        public void SetMonnaiesMultiParite(bool MultiParite)
        {
            // Only bit 0 is changed. For example, 4 with true gives 5, and 5 with false gives 4.
            int Flag = (int)_Monnaies["flag"];

            if (MultiParite)
                Flag = ((Flag >> 1) << 1) + 1;
            else
                Flag = (Flag >> 1) << 1;

            _Monnaies["flag"] = Flag;
        }
        #endregion Accesseurs Monnaies-Parites


        /// <summary>
        /// Charge l'objet Metier des Monnaies à partir d'un numéro de Monnaies.
        /// </summary>
        /// <param name="Contexte">Contexte Metier à utiliser.</param>
        /// <param name="No_Monnaies">Numéro du Monnaies à charger.</param>
        /// <returns>Objet Metier Monnaies.</returns>
        public static MetierMonnaies LoadFromMonnaies(ContexteMetier Contexte, string No_Monnaies)
        {
            long NoMonnaies;
            // Text that cannot be parsed becomes 0, and the query then searches for no_monnaies =
            // 0.
            long.TryParse(No_Monnaies, out NoMonnaies);

            MetierMonnaies Monnaies = new MetierMonnaies();
            Monnaies.Load(Contexte,
                new ChampWhere("monnaies",
                    string.Format("monnaies.no_monnaies = {0}", NoMonnaies)));

            return Monnaies;
        }


        /// <summary>
        /// Retourne les types d'erreurs possibles.
        /// </summary>
        /// <returns>Liste des types d'erreurs possibles.</returns>
        public override List<int> ListCheckData()
        {
            // Code 1 means an empty name. Code 2 means the international code does not parse as an
            // int, which can only happen if the value was stored without going through
            // SetMonnaiesCodeInt.
            List<int> Lst = new List<int>();

            // Vérification du Nom de la Monnaie.
            if (GetMonnaiesNom() == "")
                Lst.Add(1);

            // Vérification du Numero
            if (GetMonnaiesCodeInt() != "")
            {
                try
                {
                    int i = Convert.ToInt32(GetMonnaiesCodeInt());
                }
                catch 
                {
                    Lst.Add(2);
                }
            }

            return Lst;
        }
    }
}
