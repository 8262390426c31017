using System.Collections.Generic;
using TemplateObjet;

namespace Parametrage.Controls.Afficheur
{
    /// <summary>
    /// Suite des messages de l'afficheur client, montrés l'un après l'autre hors vente
    /// (ImpressionDirect.Afficheur.GestionAfficheur). Valeur d'un paramètre ptAfficheur, rangée en XML.
    /// </summary>
    public class Commandes : SerializableXml<Commandes>
    {
        public List<CommandeAffichage> CommandeAffichages = new List<CommandeAffichage>();

        /// <summary>
        /// Messages hors vente : aucun tant que l'utilisateur n'en a pas saisi.
        /// </summary>
        public static Commandes Default()
        {
            return new Commandes();
        }

        /// <summary>
        /// Messages de fin de vente : aucun tant que l'utilisateur n'en a pas saisi.
        /// </summary>
        public static Commandes DefaultFin()
        {
            return new Commandes();
        }
    }

    /// <summary>
    /// Un message de l'afficheur (deux lignes séparées par "\n").
    /// Ligne par ligne (ligne 1 et ligne 2 réglées chacune : alignement ou défilement, clignotement)
    /// ou en défilement des lignes (DefilementGestion). Les durées sont en millisecondes.
    /// </summary>
    public class CommandeAffichage
    {
        public string Text = "";
        public TypeGestionLigne TypeGestionLigne = TypeGestionLigne.UneAUne;

        public TypeAffichage TypeAffichage1 = TypeAffichage.Gauche;
        public int Defilement1 = 0;
        public bool Clignotement1 = false;
        public int CliOff1 = 0;
        public int CliOn1 = 0;

        public TypeAffichage TypeAffichage2 = TypeAffichage.Gauche;
        public int Defilement2 = 0;
        public bool Clignotement2 = false;
        public int CliOff2 = 0;
        public int CliOn2 = 0;

        /// <summary>Durée de chaque ligne quand les lignes défilent.</summary>
        public int DefilementGestion = 0;

        /// <summary>Vrai : le message passe au suivant après Delay ; faux : il reste affiché.</summary>
        public bool Temps = false;
        public int Delay = 0;
    }
}
