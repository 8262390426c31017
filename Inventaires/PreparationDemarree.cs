/*
 * Notice window shown once an inventory preparation has been launched; its single Fermer button
 * just closes it.
 */
using System;
using System.Windows.Forms;
using LoadResources;

namespace Inventaires
{
    public partial class PreparationDemarree : ObnoTor.VForm
    {
        public PreparationDemarree()
        {
            InitializeComponent();
        }

        private void vButtonTemplate1_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
