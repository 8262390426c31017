using System;
using System.Linq;


namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Separator set for the interchange; its characters drive every segment writer and the
    /// escaping.
    /// </summary>
    class UNA : IWriteEDI
    {
        /// <summary>
        /// le séparateur doit être le '.' il est définie statiquement afin de le forcer
        /// </summary>
        public readonly System.Globalization.NumberFormatInfo NumberFormatInfo;

        /// <summary>
        /// obtention de si il faut ecrire le UNA ou pas
        /// </summary>
        private bool _Write = false;

        /// <summary>
        /// caractère de fin de segment
        /// </summary>
        public readonly char FinSegment = '\'';
        /// <summary>
        /// caractère de saut de page
        /// </summary>
        public readonly char Separateur = '+';
        /// <summary>
        /// caractère de subdivision de la page
        /// </summary>
        public readonly char SerparateurInterne = ':';
        /// <summary>
        /// caractère de joker pour les caractère interdient
        /// </summary>
        public readonly char Jokere = '?';
        /// <summary>
        /// caractère du decimalle
        /// </summary>
        public readonly char Decimaux = '.';

        /// <summary>
        /// creation standard
        /// </summary>
        public UNA()
        {
	        // Invariant culture is cloned so the decimal setting doesn't depend on the machine's
	        // regional settings.
	        NumberFormatInfo = (System.Globalization.NumberFormatInfo)System.Globalization.NumberFormatInfo.
                InvariantInfo.Clone();
            NumberFormatInfo.CurrencyDecimalSeparator = Decimaux.ToString();
            NumberFormatInfo.CurrencyGroupSeparator = "";
        }

        /// <summary>
        /// creation avec seteur
        /// </summary>
        public UNA(char FinSegment,
        char Separateur,
        char SerparateurInterne,
        char Jokere,
        char Decimaux): this()
        {
            this.FinSegment = FinSegment;
            this.Separateur = Separateur;
            this.SerparateurInterne = SerparateurInterne;
            this.Jokere = Jokere;
            this.Decimaux = Decimaux;
            // Only explicit separators cause the UNA header to be written; the default set writes
            // nothing.
            _Write = true;
        }

        /// <summary>
        /// ecrit l'UNA ou null
        /// </summary>
        public string WriteEDI()
        {
            // The header layout is fixed: component separator, element separator, decimal mark,
            // release character, a space, then terminator.
            if(_Write)
                return "UNA" + SerparateurInterne + Separateur + Decimaux + Jokere + ' ' + FinSegment;
            else
                return null;
        }

        /// <summary>
        /// Filtre la string afin d'accepter les caractères speciaux
        /// Ne met pas le total ensuite
        /// </summary>
        public string FiltreService(string Donnees, int Max)
        {
            // The release character itself is escaped first, so a '?' in the data is doubled in the
            // output.
            Donnees = Donnees.Replace(Jokere.ToString(), Jokere.ToString() + Jokere);
            Donnees = Donnees.Replace(FinSegment.ToString(), Jokere.ToString() + FinSegment);
            Donnees = Donnees.Replace(Separateur.ToString(), Jokere.ToString() + Separateur);
            Donnees = Donnees.Replace(SerparateurInterne.ToString(), Jokere.ToString() + SerparateurInterne);

	        // A leading minus doesn't count toward the length: "-12.50" with Max 5 keeps all 6
	        // characters.
	        if(Donnees.Length > 0 && Donnees[0] == '-')
		        Max++;

            // Cutting happens after escaping; a '?' split from the character it escapes is dropped,
            // so "ab?+cd" at Max 3 yields "ab".
            string Resultat = Donnees.Substring(0, Math.Min(Max, Donnees.Length));
            if((Resultat.Length - Resultat.TrimEnd(Jokere).Length) % 2 == 1)
                Resultat = Resultat.Substring(0, Resultat.Length - 1);
            return Resultat;
        }

        /// <summary>
        /// Trims the trailing separators, but keeps a separator escaped by the release character.
        /// </summary>
        public string TrimEndService(string Donnees, params char[] Separateurs)
        {
            string Resultat = Donnees.TrimEnd(Separateurs);
            if(Resultat.Length < Donnees.Length && (Resultat.Length - Resultat.TrimEnd(Jokere).Length) % 2 == 1)
                Resultat = Donnees.Substring(0, Resultat.Length + 1);
            return Resultat;
        }

        /// <summary>
        /// renvoi un décimals
        /// </summary>
        public string StringDecimal(decimal donnee)
        {
	        // Always two decimals and no grouping: 1234.5m gives "1234.50".
	        return String.Format(NumberFormatInfo, "{0:#0.00}", donnee);
        }

        /// <summary>
        /// permet d'envoyer l'UNA sur un bloque
        /// </summary>
        public void SetUNA(UNA UNA)
        {
        }
    }
}
