/*
 * Lists how a value is entered: as a percentage, as a fixed amount, or as either, each with a
 * description.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace TelleLio
{
    public enum TypeSaisie
    { 
        [Description("Saisie en pourcentage ou en fixe")]
        PourcentageFixe = 0,
        [Description("Saisie en pourcentage")]
        Pourcentage = 1,
        [Description("Saisie en fixe")]
        Fixe = 2,       

    }

}
