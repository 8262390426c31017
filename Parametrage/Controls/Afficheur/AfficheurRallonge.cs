/*
 * Two enumerations whose members carry French Description attributes as readable labels:
 * TypeAffichage lists alignment, scroll and blink modes for text, and TypeGestionLigne lists ways
 * to move between lines.
 */
using System.ComponentModel;
using System.Windows.Forms;
using MelnoBex;

namespace Parametrage.Controls.Afficheur
{
    public enum TypeAffichage
    {
        [Description("A gauche")]
        Gauche,
        [Description("A droite")]
        Droite,
        [Description("Au centre")]
        Centrer,
        [Description("Défilement vers la droite")]
        DDroit,
        [Description("Défilement vers la gauche")]
        DGauche,
        [Description("Clignotement")]
        Clignotement
    }


    /// <summary>
    /// UneAUne handles lines one at a time; DBas and DHaut scroll down or up.
    /// </summary>
    public enum TypeGestionLigne
    {
        [Description("Gestion des lignes une par une")]
        UneAUne,
        [Description("Défilement vers le bas")]
        DBas,
        [Description("Défilement vers le haut")]
        DHaut
    }

}
