/*
 * Provides a drop-down combo box that lists a fixed set of enum types, each shown by a French
 * label. SelectedType reads and writes the selection as a Type instead of as a list item. The
 * constructor fills the list in a fixed order, and the setter searches that list for a matching
 * type.
 */
using System;
using System.Windows.Forms;
using MelnoBex;
using RepMetier;
using ManagedReports;
using Constantes = VReport.Constantes;

using RepGestionBase;

namespace MReportDesigner.UI.Elements
{
    public partial class ComboEnums : VComboBox
    {
        /// <summary>
        /// Returns null when nothing is selected. The cast assumes every item is an EnumsElement,
        /// which holds for the items the constructor adds, so adding any other kind of item would
        /// make it throw.
        /// </summary>
        public Type SelectedType
        {
            get
            {
                if (this.SelectedItem == null) return null;
                return ((EnumsElement)this.SelectedItem).TypeEnum;
            }
            set
            {
                // The selection is cleared first. Assigning null, or a type that is not in the
                // list, therefore leaves nothing selected rather than the previous item.
                this.SelectedItem = null;
                foreach (EnumsElement cur in this.Items)
                {
                    if (value == cur.TypeEnum)
                    {
                        this.SelectedItem = cur;
                        break;
                    }
                }
            }

        }

        public ComboEnums()
        {
            this.InitializeComponent();
            // DropDownList blocks free-text entry, so SelectedItem can only be one of the added
            // items or null.
            this.DropDownStyle = ComboBoxStyle.DropDownList;

            //Months
            this.Items.Add(new EnumsElement(typeof(Constantes.Months), "Mois"));

            //DaysOfWeeks            
            this.Items.Add(new EnumsElement(typeof(Constantes.DaysOfWeeks), "Jours de la semaine"));
            
            //Type Ticket
            this.Items.Add(new EnumsElement(typeof(DalvaFen.TType_Bon), "Type de bons"));
            
            //Type CdeU
            this.Items.Add(new EnumsElement(typeof(DalvaFen.TypeCde), "Type de commande"));

            //Type mvt
            this.Items.Add(new EnumsElement(typeof(DalvaFen.TypeMvt), "Type de mouvement"));

            //Type transfert
            this.Items.Add(new EnumsElement(typeof(DalvaFen.TypeTra), "Type de transfert"));

            //Type de vente
            this.Items.Add(new EnumsElement(typeof(DalvaFen.TTypeVente), "Type de vente"));

            //Type de magasin
            this.Items.Add(new EnumsElement(typeof(Constantes.TypeMag), "Type de magasin"));

            //Sexe
            this.Items.Add(new EnumsElement(typeof(DalvaFen.Sexe), "Sexe"));

            //TypeEcheance
            this.Items.Add(new EnumsElement(typeof(DalvaFen.StatutEcheance), "Statut de l'échéance"));

            //Verrou
            this.Items.Add(new EnumsElement(typeof(DalvaFen.TypeVteCloture), "Verrou"));

            //Tailles magasins
            this.Items.Add(new EnumsElement(typeof(DalvaFen.MagasinTailles), "Tailles de magasin"));

            //Situations geo magasins
            this.Items.Add(new EnumsElement(typeof(DalvaFen.MagasinSituationsGeo), "Situations géographiques de magasin"));
            
        }

        /// <summary>
        /// Pairs an enum type with its display label. ToString returns the label, which the combo
        /// box shows because no DisplayMember is set.
        /// </summary>
        private class EnumsElement
        {
            public Type TypeEnum;
            public string Txt;
            public EnumsElement(Type TypeEnum, string Text)
            {
                this.TypeEnum = TypeEnum;
                this.Txt = Text;
            }

            public override string ToString()
            {
                return Txt;
            }
        }

	}
}
