/*
 * Holds the parameters of a cash-register run, saved and loaded as XML through its base class. It
 * covers a date range, lists of stores, a range of register numbers or all registers, a
 * sub-family, several yes/no options, and how stock errors are corrected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;


namespace DalvaFen
{
    public class ParameCaisse : TemplateObjet.SerializableXml<ParameCaisse>
    {
        public DateTime DateDeb;
        public DateTime DateFin;
        public List<string> ListMagasin;
        public Int32 CaisseDeb;
        public Int32 CaisseFin;
        public Boolean AllCaisse;
        public List<int> ListMagasinTra;
        public TOptionAuto OptionAuto;
        public String No_SousFamille;
        public bool NegatifOk = false;
        public bool Retour;
        public bool Lot;
        public bool Cloture;

        /// <summary>
        /// TraAju runs transfers first and then adjustments, and its value 3 is the sum of the
        /// other two.
        /// </summary>
        public enum TOptionAuto : int
        {
            [Description("Ne pas corriger les erreurs de stock")]
            Aucun = 0,
            [Description("Corriger en effectuant des transferts")]
            Transfert = 1,
            [Description("Corriger en effectuant des ajustements")]
            Ajustement = 2,
            [Description("Corriger en effectuant des transferts puis des ajustements")]
            TraAju = 3
        }
    }
}
