/*
 * Shows one checkbox for each value of BalanceClientsOptions and a combo box of the
 * BalanceClientsSorts descriptions, both in Enum.GetValues order. _Options ties each flag to its
 * box. The Args getter writes the boxes and the sort into the held BalanceClientsArgs and returns
 * that same object, while Populate copies the held object into the controls. A caller therefore
 * sets Args and then calls Populate to display it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EditionsSpec.BalanceClients;
using TemplateObjet;

namespace CronDesigner.LocalControls
{
    /// <summary>
    /// Options de la balance clients : les options (soldes nuls, créditeurs, couleur, zéros) et le tri.
    /// </summary>
    /// <remarks>
    /// Args est repris tel quel (filtre et requête des clients compris) ; Populate affiche ses options,
    /// la lecture de Args y reporte la saisie.
    /// </remarks>
    public class BalanceClientsArgsDesigner : MelnoBex.VUserControl
    {
        /// <summary>
        /// Held between Populate and the reading of Args; the setter replaces it, and the getter
        /// updates it in place.
        /// </summary>
        private BalanceClientsArgs _Args = new BalanceClientsArgs();
        private readonly Dictionary<BalanceClientsOptions, MelnoBex.VCheckBox> _Options = new Dictionary<BalanceClientsOptions, MelnoBex.VCheckBox>();
        private MelnoBex.VComboBox vComboBoxSort;

        public BalanceClientsArgsDesigner()
        {
            MelnoBex.VGroupBox vGroupBoxOptions = new MelnoBex.VGroupBox();
            vGroupBoxOptions.Text = LoadResources.LoadPack.Translate("Options");
            // The height matches the layout below: the boxes start at 22 and step by 24, so 4
            // options give 126 pixels, with the last box at 94.
            vGroupBoxOptions.SetBounds(3, 3, 350, 30 + 24 * Enum.GetValues(typeof(BalanceClientsOptions)).Length);
            int Top = 22;
            foreach (BalanceClientsOptions Option in Enum.GetValues(typeof(BalanceClientsOptions)))
            {
                MelnoBex.VCheckBox Case = new MelnoBex.VCheckBox();
                Case.Text = EnumDescription.ReturnDescription(Option);
                Case.SetBounds(12, Top, 320, 20);
                vGroupBoxOptions.Controls.Add(Case);
                _Options.Add(Option, Case);
                Top += 24;
            }

            MelnoBex.VLabel vLabelSort = new MelnoBex.VLabel();
            vLabelSort.Text = LoadResources.LoadPack.Translate("Tri :");
            vLabelSort.SetBounds(6, vGroupBoxOptions.Bottom + 13, 60, 20);
            vComboBoxSort = new MelnoBex.VComboBox();
            vComboBoxSort.DropDownStyle = ComboBoxStyle.DropDownList;
            vComboBoxSort.SetBounds(70, vGroupBoxOptions.Bottom + 10, 283, 21);
            foreach (BalanceClientsSorts Sort in Enum.GetValues(typeof(BalanceClientsSorts)))
                vComboBoxSort.Items.Add(EnumDescription.ReturnDescription(Sort));

            Controls.Add(vGroupBoxOptions);
            Controls.Add(vLabelSort);
            Controls.Add(vComboBoxSort);
        }

        /// <summary>
        /// Options de la balance, avec la saisie reportée
        /// </summary>
        public BalanceClientsArgs Args
        {
            get
            {
                // Starts from no flag, so the saved options are exactly the checked boxes.
                BalanceClientsOptions Options = 0;
                foreach (KeyValuePair<BalanceClientsOptions, MelnoBex.VCheckBox> Option in _Options)
                    if (Option.Value.Checked)
                        Options |= Option.Key;
                _Args.Options = Options;
                // The combo box index matches the position in Enum.GetValues because it was filled
                // in that order. With no selection, Sort keeps its previous value.
                if (vComboBoxSort.SelectedIndex >= 0)
                    _Args.Sort = (BalanceClientsSorts)Enum.GetValues(typeof(BalanceClientsSorts)).GetValue(vComboBoxSort.SelectedIndex);
                return _Args;
            }
            // A null value is replaced by a new BalanceClientsArgs, so the getter and Populate
            // always have an object.
            set { _Args = value == null ? new BalanceClientsArgs() : value; }
        }

        /// <summary>
        /// Affiche les options de Args
        /// </summary>
        public void Populate()
        {
            foreach (KeyValuePair<BalanceClientsOptions, MelnoBex.VCheckBox> Option in _Options)
                Option.Value.Checked = (_Args.Options & Option.Key) == Option.Key;
            // IndexOf gives -1 when Sort is not a listed value, which clears the selection.
            vComboBoxSort.SelectedIndex = Array.IndexOf(Enum.GetValues(typeof(BalanceClientsSorts)), _Args.Sort);
        }
    }
}
