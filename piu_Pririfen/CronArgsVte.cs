/*
 * Holds the settings of a sales-data task as public fields that the SerializableXml base type can
 * save and reload as XML. Each field carries a TraductionAttribute label for display, and some
 * also carry a server tooltip or validation attributes.
 */
using System.Collections.Generic;
using TemplateObjet;
using System.Xml.Serialization;
using TemplateObjet.Traduction;
using NetworkLayer.Utilitaires;

namespace piu_Pririfen
{
    public class CronArgsVte : SerializableXml<CronArgsVte>
    {
        [TraductionAttribute("URL")]
        [ToolTipServeurAttribute("URL")]
        public VNWURL URL = new VNWURL();

        [TraductionAttribute("EmailAddress")]
        [ValueRequis]
        [ValueEmail]
        public string EmailAddress = "";

        [TraductionAttribute("Mapping Magasin et associé")]
        public List<CronArgsPririfen.MapMagasin> MappingMagasin = new List<CronArgsPririfen.MapMagasin>();

        [TraductionAttribute("Modification des données de vente")]
        public bool ModifVte = false;

        [TraductionAttribute("Ajouter un code vendeur absent ?")]
        public string No_Vendeur = "";

        [TraductionAttribute("Mettre à jour le stock  (Artémis)")]
        public bool SansModifStock = false;

        [TraductionAttribute("Forcer le code de sous-famille")]
        public string No_Sous_Famille = "";


        [TraductionAttribute("  Forcer la mise à jour")]
        public bool ForceMAJ = false;

        [TraductionAttribute("  Supprimer du fichier de contenu")]
        public bool Suppression = false;

        [TraductionAttribute("Archiver le fichier s'il ne peut être lu")]
        public bool Archive = false;

        [TraductionAttribute("Chemin de destination")]
        [ToolTipServeur("Chemin réseau accessible depuis le serveur d'Artemis,\n en général le \\fichier\\IMPORT\\")]
        public string CheminArchive = "";

    }
}
