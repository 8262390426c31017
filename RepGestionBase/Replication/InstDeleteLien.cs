/*
 * A delete instruction that matches rows on a named linking field, which is lowercased whenever it
 * is assigned.
 */
using System;
using RepGestionSQL;
using System.Xml;
using System.Xml.Serialization;
using TemplateObjet;

namespace RepGestionBase.Replication
{
    public class InstDeleteLien : InstructionDelete
    {
        [XmlAttribute("ChLieur")]
        public string ChampLieur
        {   get { return _ChampLieur; }
            set { _ChampLieur = value.ToLower(); }
        }
        protected string _ChampLieur = "";

        public InstDeleteLien()
        {   }

        public InstDeleteLien(string table, string Numero, string ChampLieur)
            :base(table, Numero)
        {   _ChampLieur = ChampLieur.ToLower();
        }

        /// <summary>
        /// The base setup runs first so that its _ChampInterne is then replaced by the linking
        /// field.
        /// </summary>
        protected override void _InitEnvironement(Operation Operation)
        {
            base._InitEnvironement(Operation);
            _ChampInterne = _ChampLieur;
        }
    }
}
