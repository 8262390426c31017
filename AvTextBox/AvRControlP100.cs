using System;
using Listes;

namespace AvTextBox
{
    /// <summary>
    /// Editeur de cellule pour les colonnes au format Pourcentage : la cellule garde une fraction
    /// (0,125), la saisie se fait en pourcentage (12,50).
    /// </summary>
    public class AvRControlP100 : AvRControlNumerique
    {
        public AvRControlP100()
            : base(2)
        {
        }

        public override object Donnee
        {
            set
            {
                AvNumerique.ValueDouble = BListView.ConvertDouble(value) * 100d;
            }
            get
            {
                return Convert.ToDecimal(AvNumerique.ValueDouble) / 100m;
            }
        }

        public override void SelectEdit(BColumnHeader Column, Int32 Ligne)
        {
            AvNumerique.DecimalPlaces = 2;
            this.SelectAll();
        }
    }
}
