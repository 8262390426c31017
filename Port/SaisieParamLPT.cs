/*
 * Dialog for choosing the parallel port name stored in a TOptionLPT. The combo box lists a
 * translated "none" entry first, then every LPT1 to LPT8 name that the probe finds. The option's
 * current name is preselected, with a fallback to the first entry. Validating writes the selected
 * text back into that same option object, and cancelling leaves it unchanged.
 */
using logger;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObnoTor;
using MelnoBex.Templates;
using Port.OpenPort;

namespace Port
{
    public partial class SaisieParamLPT : VForm
    {
        private TOptionLPT _OptionLPT = null;

        public SaisieParamLPT()
        {
            InitializeComponent();

            vComboBox1.Items.Add(LoadResources.LoadPack.Translate("Aucun"));
            foreach (String NomPort in ListePortLPT())
            {
                vComboBox1.Items.Add(NomPort);
            }
        }

        /// <summary>
        /// Saisie du parametrage port parallele
        /// </summary>
        /// <param name="OptionLPT">Option port parallele a saisir</param>
        public SaisieParamLPT(TOptionLPT OptionLPT)
            : this()
        {
            _OptionLPT = OptionLPT;
            // If PortName is not among the listed items, the selection does not match it, so the
            // check below falls back to index 0, the "none" entry.
            vComboBox1.SelectedItem = _OptionLPT.PortName;
            if ((string)vComboBox1.SelectedItem != _OptionLPT.PortName)
            {
                vComboBox1.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Bouton annuler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vAnnule_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Liste des port disponible LPT
        /// </summary>
        /// <returns></returns>
        public static List<string> ListePortLPT()
        {
            List<string> _Port = new List<string>();
            for (int i = 1; i <= 8; i++)
            {
                try
                {
                    // A port that exists but is held elsewhere reports unavailable and is still
                    // listed, so the list holds ports that are present, not only free ones. If one
                    // probe throws, that name is skipped and the loop goes on.
                    if (xPort.IsPortAvailable("LPT"+i) != xPort.PortStatus.absent)
                    {
                        // Il existe
                        _Port.Add("LPT"+i);
                    }
                }
                catch
                {
                }
            }
            return _Port;
        }

        /// <summary>
        /// Bouton valide
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vOk_Click(object sender, EventArgs e)
        {
            // Stores the chosen item as it is, so picking the first entry saves the translated
            // "none" text as the port name. Only the constructor that takes an option sets
            // _OptionLPT.
            _OptionLPT.PortName = (string)vComboBox1.SelectedItem;
            this.Close();
        }
    }
}
