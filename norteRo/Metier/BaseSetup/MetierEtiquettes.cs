using System;
using System.Collections.Generic;
using RepMetier;
using RepGestionBase;
using DalvaFen;
using VReport.Etiquette;
using TemplateObjet;
using logger;
using LoadResources;


namespace norteRo.Metier.BaseSetup
{
    /// <summary>
    /// Gère les actions relatives aux métiers des Etiquettes.
    /// </summary>
    public class MetierEtiquettes : CMetier
    {
        /// <summary>
        /// A cache of the parsed xml_def, filled by GetEtiquettes. While it is null, the stored XML
        /// has not been parsed or changed through this object.
        /// </summary>
        private Etiquettes _EtiquettesXmlDef = null;
        private TClassTable _Etiquettes = null;

        /// <summary>
        /// Constructeur du MetierEtiquettes.
        /// </summary>
        public MetierEtiquettes()
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.HighPriority;
            // Before saving, xml_def is rewritten from the cached definition if GetEtiquettes was
            // called; otherwise a null is replaced by the empty string.
            EvAvantSauvegarde +=
                delegate(Object sender, ContexteMetierEventArgs e)
                {
                    if (_EtiquettesXmlDef == null)
                    {
                        if (_Etiquettes["xml_def"] == null)
                            _Etiquettes["xml_def"] = "";
                    }
                    else
                    {
                        // This writes into the row before the save, so the stored row
                        // reflects the cached definition.
                        _Etiquettes["xml_def"] = _EtiquettesXmlDef.ToXml();
                    }
                };
        }


        /// <summary>
        /// Construction en mode Lecture/Ecriture de la classe principale du métier.
        /// </summary>
        /// <param name="Parent">Parent de la classe principale.</param>
        /// <returns>Classes principales du métier.</returns>
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Etiquettes = new TClassTable(Parent, new Ref_Etiquettes(), ContexteCMetier);

            return new TClassTable[] { _Etiquettes };
        }
        #region classe Ref_Etiquettes
        /// <summary>
        /// Représente la table Etiquettes dans la hierarchie de l'objet Metier.
        /// </summary>
        [Serializable()]
        private class Ref_Etiquettes : TRefTable
        {
            /// <summary>
            /// Représente la table Etiquettes dans la hierarchie de l'objet
            /// Metier.
            /// </summary>
            public Ref_Etiquettes()
                : base("etiquette")
            {
                base.EvConstruction +=
                    delegate(object sender, TRefTable.EventArgsConstruction e)
                    {
                        e.Parent.Comportement.Force(TypeRW.Lecture, "quarantaine");
 
                    };
            }
        }
        #endregion classe Ref_Etiquettes


        #region Accesseurs Etiquettes
        /// <summary>
        /// Renvoie la désignation de l'étiquette.
        /// </summary>
        /// <returns>Désignation de l'étiquette.</returns>
        public string GetEtiquettesLibelle()
        {
            return (string)_Etiquettes["libelle"];
        }


        /// <summary>
        /// Renvoie le taux de réduction.
        /// </summary>
        /// <returns>Taux de réduction.</returns>
        public double GetEtiquettesReduction()
        {
            return Convert.ToDouble(_Etiquettes["reduction"]);
        }

        
        /// <summary>
        /// Renvoie le décalage de début d'édition.
        /// </summary>
        /// <returns>Décalage de début d'édition.</returns>
        public double GetEtiquettesDebutEdition()
        {
            return Convert.ToDouble(_Etiquettes["debut_edition"]);
        }


        /// <summary>
        /// Renvoie le décalage en 1/100 de mm.
        /// </summary>
        /// <remarks>
        /// Le décalage s'ajoute aux paramètres d'espacement.
        /// </remarks>
        /// <returns>Décalage en 1/100 de mm.</returns>
        public double GetEtiquettesDecalage()
        {
            return Convert.ToDouble(_Etiquettes["decalage"]);
        }


        /// <summary>
        /// Renvoie le type d'étiquettes.
        /// </summary>
        /// <returns>Type d'étiquette.</returns>
        public TypeEtiquette GetEtiquettesTypeEtiquette()
        {
            return (TypeEtiquette)_Etiquettes["typeetiquette"];
        }


        /// <summary>
        /// Renvoie l'instance de la définition XML des étiquettes.
        /// </summary>
        /// <returns>Définition XML des étiquettes.</returns>
        public Etiquettes GetEtiquettes()
        {
            // Once parsed, the same instance is always returned, so changes made by the caller are
            // kept and written back by the save handler.
            if (_EtiquettesXmlDef != null)
                return _EtiquettesXmlDef;

            object Xml = _Etiquettes["xml_def"];
            if ((Xml != null) && (((string)Xml).Length > 0))
            {
                // If the XML cannot be parsed, this throws 33554593 and leaves the cache null, so
                // the next call tries again.
                _EtiquettesXmlDef = SerializableXml<Etiquettes>.LoadFromXML((string)Xml);
                if (_EtiquettesXmlDef == null)
                    throw new UEG_Exception(33554593);
            }
            else
                _EtiquettesXmlDef = new Etiquettes();

            return _EtiquettesXmlDef;
        }


        /// <summary>
        /// Défini la désignation de l'étiquette.
        /// </summary>
        /// <param name="Libelle">Désignation de l'étiquette.</param>
        public void SetEtiquettesLibelle(string Libelle)
        {
            _Etiquettes["libelle"] = Libelle.Trim().ToLower();
        }


        /// <summary>
        /// Défini le taux de réduction.
        /// </summary>
        /// <param name="Reduction">Taux de réduction.</param>
        public void SetEtiquettesReduction(double Reduction)
        {
            _Etiquettes["reduction"] = Convert.ToDouble(Reduction);
        }

        /// <summary>
        /// Défini le décalage de début d'édition.
        /// </summary>
        /// <param name="Debut_Edition">Décalage de début d'édition.</param>
        public void SetEtiquettesDebutEdition(double Debut_Edition)
        {
            _Etiquettes["debut_edition"] = Convert.ToDouble(Debut_Edition);
        }


        /// <summary>
        /// Défini le décalage en 1/100 de mm.
        /// </summary>
        /// <remarks>
        /// Le décalage s'ajoute aux paramètres d'espacement.
        /// </remarks>
        /// <param name="Decalage">Décalage en 1/100 de mm.</param>
        public void SetEtiquettesDecalage(double Decalage)
        {
            _Etiquettes["decalage"] = Convert.ToDouble(Decalage);
        }

        /// <summary>
        /// Défini le type d'étiquettes.
        /// </summary>
        /// <param name="TypeEtiquette">Type d'étiquette.</param>
        public void SetEtiquettesTypeEtiquette(TypeEtiquette TypeEtiquette)
        {
            // Stored as an int; GetEtiquettesTypeEtiquette casts the stored value straight back to
            // the enum.
            _Etiquettes["typeetiquette"] = (int)TypeEtiquette;
        }
        #endregion Accesseurs Monnaies-Parites


        /// <summary>
        /// Charge l'objet Metier des Etiquettes à partir d'un numéro Etiquette.
        /// </summary>
        /// <param name="Contexte">Contexte Metier à utiliser.</param>
        /// <param name="No_Etiquettes">Numéro du Etiquettes à charger.</param>
        /// <returns>Objet Metier Etiquettes.</returns>
        public static MetierEtiquettes LoadFromEtiquettes(ContexteMetier Contexte, string No_Etiquettes)
        {
            long NoEtiquettes;
            // Text that cannot be parsed gives 0, which loads no_etiquette = 0.
            long.TryParse(No_Etiquettes, out NoEtiquettes);

            MetierEtiquettes Etiquettes = new MetierEtiquettes();
            Etiquettes.Load(Contexte,
                new ChampWhere("etiquette",
                    string.Format("etiquette.no_etiquette = {0}", NoEtiquettes)));

            return Etiquettes;
        }


        /// <summary>
        /// Retourne les types d'erreurs possibles.
        /// </summary>
        /// <returns>Liste des types d'erreurs possibles.</returns>
        public override List<int> ListCheckData()
        {
            List<int> Lst = new List<int>();

            // Vérification de la Désignation de l'Etiquette.
            if (GetEtiquettesLibelle() == "")
                Lst.Add(1);

            return Lst;
        }

    }
}
