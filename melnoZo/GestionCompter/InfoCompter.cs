namespace melnoZo.GestionCompter
{
     /// <summary>
     /// Catalogue entry for a counter type, read from embedded XML resources. Name, which is Nom,
     /// is the key matched against OptionCompter.Nom.
     /// </summary>
     public class InfoCompter : TemplateObjet.SerializableRessouces.IRessourceXML
     {
        public string Name
        {
            get { return Nom; }
        }

        /// <summary>
        /// nom du compteur
        /// </summary>
        public string Nom = "";
        /// <summary>
        /// nbre max de capteurs professionel
        /// </summary>
        public int NbCapteur = 0;

        /// <summary>
        /// nom de classe qui gere le compteur
        /// </summary>
        public string Class = "";

        /// <summary>
        /// true si le fonctionnement est par fichier
        /// si faux, le binding sera indiqué
        /// </summary>
        public bool TypeFile = false;
        /// <summary>
        /// répertoire de recherche des fichiers
        /// </summary>
        public string CheminDefaut = "";
        /// <summary>
        /// filtre sur les fichiers recherchés
        /// </summary>
        public string TypeFichierDefaut = "*.*";
     }

}
