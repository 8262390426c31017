/*
 * Holds the XML-serialized arguments of a transfer update. They carry the required transfer
 * number, optional store, line-code range and line-number selectors, options, dates for a new
 * transfer request and supplier orders, and supplier priorities.
 */
using System;
using GestionBase.ClassWrite;
using InfosReaders;
using TemplateObjet;

namespace zenbeVex
{
    public class MiseAJourArgs : SerializableXml<MiseAJourArgs>
    {
        public string NoEntTra = "";
        public string NoMagasinE = null;
        public string NoMagasinR = null;
        public string CodeLigTraDebut = null;
        public string CodeLigTraFin = null;
        public string[] NoLigTras = null;
        public OptionsMiseAJour Options = OptionsMiseAJour.Aucune;
        /// <summary>
        /// Both dates default to the moment the object is constructed.
        /// </summary>
        public DateTime DateNouvelleDemandeTransfert = DateTime.Now;
        public DateTime DateCommandeFournisseur = DateTime.Now;
        public string[] PrioriteFournisseurs = new string[0];

        /// <summary>
        /// A code "A-B" maps to A + B × 16384 (B shifted left 14 bits), for example "5-2" gives
        /// 32773. A code "7" gives 7. Null, or more than one dash, gives 0. A non-numeric part
        /// throws FormatException.
        /// </summary>
        public long CodeLigTraDebutInt64
        {
            get
            {
                if (CodeLigTraDebut == null) return 0;

                string[] tmp = CodeLigTraDebut.Split('-');
                if (tmp.Length == 1)
                    return Convert.ToInt64(tmp[0]);
                else if (tmp.Length == 2)
                    return Convert.ToInt64(tmp[0]) + (Convert.ToInt64(tmp[1]) << 14);
                else
                    return 0;
            }
        }
        /// <summary>
        /// Uses the same encoding as CodeLigTraDebutInt64, so both ends of the range compare on one
        /// scale.
        /// </summary>
        public long CodeLigTraFinInt64
        {
            get
            {
                if (CodeLigTraFin == null) return 0;

                string[] tmp = CodeLigTraFin.Split('-');
                if (tmp.Length == 1)
                    return Convert.ToInt64(tmp[0]);
                else if (tmp.Length == 2)
                    return Convert.ToInt64(tmp[0]) + (Convert.ToInt64(tmp[1]) << 14);
                else
                    return 0;
            }
        }

        public MiseAJourArgs() { }
        public MiseAJourArgs(OptionsMiseAJour options)
        {
            Options = options;
        }
    }
}
