/*
 * Plain data carriers: DonneeCarteInterne groups member, card, sale and payment values as public
 * fields, and OptionCPXml wraps one OptionCP for XML serialization through its generic base.
 */
using System;
using TemplateObjet;
using DalvaFen;

namespace GestionBase.ClassWrite
{
    public class DonneeCarteInterne
    {
        public String No_Membre = "";
        public DateTime DateDeb;
        public String MotDePasse = "";
        public OptionCP Option;
        public String Code = "";
        public String No_CP_Param = "";
        /// <summary>
        /// Has no initializer, so unlike the other strings it is null until assigned.
        /// </summary>
        public String No_CP_Carte;
        public DateTime Date_Vte;
        public decimal Montant = 0;
        public TModReg ModReg = null;
    }
    public class OptionCPXml : SerializableXml<OptionCPXml>
    {
        public OptionCP OptionCP = new OptionCP();
        public OptionCPXml() : base() { }
    }
    
}
