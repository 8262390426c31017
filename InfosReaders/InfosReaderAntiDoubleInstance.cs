using System.Collections.Generic;


namespace InfosReaders
{
    /// <summary>
    /// Classe qui permet
    /// de ne pas charger plusieurs fois les mêmes instances d'objets.
    /// permet d'assurer la cohérence entre les instances et permet également de gagner du temps.
    /// </summary>
    public class InfosReaderAntiDoubleInstance
    {
        /// <summary>
        /// Each dictionary is created on first use, so an instance that never sees a given type
        /// allocates nothing for it.
        /// </summary>
        private Dictionary<string, InfosSociete> _societes = null;
        /// <summary>
        /// Retourne l'instance chargée en mémoire pour cette société.
        /// Note : Si l'intsance n'est pas en mémoire, elle sera ajoutée.
        /// </summary>
        /// <param name="societe"></param>
        /// <returns></returns>
        public InfosSociete MakeUnique(InfosSociete societe)
        {
            if (_societes == null) _societes = new Dictionary<string, InfosSociete>();
            // The first instance registered for a number wins; later ones with the same number are
            // dropped and the stored one is returned, even if their data differ.
            if (_societes.ContainsKey(societe.NoSociete)) return _societes[societe.NoSociete];
            else
            {
                // The number is the dictionary key, so a null number throws here; this class has
                // no locking, so one instance must not be shared across threads.
                _societes.Add(societe.NoSociete, societe);
                return societe;
            }
        }
        
        private Dictionary<string, InfosPays> _pays = null;
        /// <summary>
        /// Retourne l'instance chargée en mémoire pour ce pays.
        /// Note : Si l'intsance n'est pas en mémoire, elle sera ajoutée.
        /// </summary>
        /// <param name="pays"></param>
        /// <returns></returns>
        public InfosPays MakeUnique(InfosPays pays)
        {
            if (_pays == null) _pays = new Dictionary<string, InfosPays>();
            // Same first-wins rule, keyed on the country number.
            if (_pays.ContainsKey(pays.NoPays)) return _pays[pays.NoPays];
            else
            {
                _pays.Add(pays.NoPays, pays);
                return pays;
            }
        }

        
        private Dictionary<string, InfosMonnaie> _monnaies = null;
        /// <summary>
        /// Retourne l'instance chargée en mémoire pour cette monnaie.
        /// Note : Si l'intsance n'est pas en mémoire, elle sera ajoutée.
        /// </summary>
        /// <param name="monnaie"></param>
        /// <returns></returns>
        public InfosMonnaie MakeUnique(InfosMonnaie monnaie)
        {
            if (_monnaies == null) _monnaies = new Dictionary<string, InfosMonnaie>();
            // Same first-wins rule, keyed on the currency number.
            if (_monnaies.ContainsKey(monnaie.NoMonnaie)) return _monnaies[monnaie.NoMonnaie];
            else
            {
                _monnaies.Add(monnaie.NoMonnaie, monnaie);
                return monnaie;
            }
        }


        private Dictionary<string, InfosBanque> _banques = null;
        /// <summary>
        /// Retourne l'instance chargée en mémoire pour cette banque.
        /// Note : Si l'intsance n'est pas en mémoire, elle sera ajoutée.
        /// </summary>
        /// <param name="banque"></param>
        /// <returns></returns>
        public InfosBanque MakeUnique(InfosBanque banque)
        {
            if (_banques == null) _banques = new Dictionary<string, InfosBanque>();
            // Same first-wins rule, keyed on the bank number.
            if (_banques.ContainsKey(banque.NoBanque)) return _banques[banque.NoBanque];
            else
            {
                _banques.Add(banque.NoBanque, banque);
                return banque;
            }
        }
        private Dictionary<string, InfosCompteBancaire> _comptes_bancaires = null;
        /// <summary>
        /// Retourne l'instance chargée en mémoire pour ce compte bancaire.
        /// Note : Si l'intsance n'est pas en mémoire, elle sera ajoutée.
        /// </summary>
        /// <param name="compte"></param>
        /// <returns></returns>
        public InfosCompteBancaire MakeUnique(InfosCompteBancaire compte)
        {
            if (_comptes_bancaires == null) _comptes_bancaires = new Dictionary<string, InfosCompteBancaire>();
            // Same first-wins rule, keyed on the bank account number.
            if (_comptes_bancaires.ContainsKey(compte.NoCompteBancaire)) return _comptes_bancaires[compte.NoCompteBancaire];
            else
            {
                _comptes_bancaires.Add(compte.NoCompteBancaire, compte);
                return compte;
            }
        }
    }
}
