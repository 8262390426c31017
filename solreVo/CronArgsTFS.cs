/*
 * Holds the settings that TacheTFS receives as its configuration. The boolean fields switch kinds
 * of processing on and off, and several of them have an integer field beside them. The initial
 * values written here are the defaults. TacheTFS itself reads only GeneralResyncAfterTraitment;
 * the whole object is passed to Clean.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

using TemplateObjet;

namespace solreVo
{
    public class CronArgsTFS : SerializableXml<CronArgsTFS>
    {
        public bool TraitementArticle = false;
        public bool TraitementTableArticle = false;
        /// <summary>
        /// TacheTFS.Run reads this only after Clean.Traitement returns without throwing, so a
        /// failed cleaning pass never leads to a general resync.
        /// </summary>
        public bool GeneralResyncAfterTraitment = false;
        public List<string> ListeDesCollection = new List<string>();
        public bool RelicatCde = false;
        public bool TraitementBon = false;
        public int MoisBon = 0;
        public bool TraitementCarteP = false;
        public int MoisCarteP = 0;
        public bool TraitmentAchatCompte = false;
        public int MoisAchatCompte = 0;
        public bool TraiementClient = false;
        public string FiltreXMLClient = "";
        public bool Photo = false;
        public bool Barres = false;
        public int MoisBarres = 0;
        public bool Journaux = false;
        public int MoisJournaux = 0;
        public bool Historique = false;
        /// <summary>
        /// This field starts at 10, while every other integer field starts at 0.
        /// </summary>
        public int Annee = 10;
    }
}
