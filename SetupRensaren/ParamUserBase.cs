/*
 * A setup wizard page that collects the database login names and passwords for a read user and a
 * read-write user. Each user has an "exists" or "does not exist" radio pair; choosing "exists"
 * enables that user's name and password boxes, and the other choice disables them. On moving
 * forward, GetNext writes the values into SetupWindow.Parametres, then lets the base class choose
 * the next page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SetupRensaren.Utilitaire;

namespace SetupRensaren
{
    public partial class ParamUserBase : SetupElement
    {
        #region Constructeur

        public ParamUserBase()
        {
            InitializeComponent();
            // The designer starts the name and password controls disabled; setting Checked here
            // raises CheckedChanged, whose handler enables them.
            this.radioButtonRExist.Checked = true;
            this.radioButtonRWExist.Checked = true;

            this.pictureBox.Image = Utils.GetImage("ImageParamUserBase.jpg");
        }

        #endregion

        #region Méthodes publiques

        /// <summary>
        /// The Lookup flag is ignored; going back always returns the parent element.
        /// </summary>
        public override SetupElement GetPrevious(bool Lookup)
        {
            return _ParentElement;
        }

        public override SetupElement GetNext()
        {
            // If the user does not exist yet, its name and password are stored as empty strings,
            // whatever is left in the boxes.
            if (radioButtonRExist.Checked)
            {
                SetupWindow.Parametres.BDD_UserRO = textBoxRNom.Text;
                SetupWindow.Parametres.BDD_PassRO = textBoxRPassword.Text;
            }
            else
            {
                SetupWindow.Parametres.BDD_UserRO = "";
                SetupWindow.Parametres.BDD_PassRO = "";
            }
            
            if (radioButtonRWExist.Checked)
            {
                SetupWindow.Parametres.BDD_UserRW = textBoxRWNom.Text;
                SetupWindow.Parametres.BDD_PassRW = textBoxRWPassword.Text;
            }
            else
            {
                SetupWindow.Parametres.BDD_UserRW = "";
                SetupWindow.Parametres.BDD_PassRW = "";
            }
 
            // The parameters are written before delegating, so later pages already see the chosen
            // credentials.
            return base.GetNext();
        }

        #endregion 

        #region Méthodes privées

        private void radioButtonRExist_CheckedChanged(object sender, EventArgs e)
        {
            this.labelRNom.Enabled = true;
            this.textBoxRNom.Enabled = true;
            this.labelRPassword.Enabled = true;
            this.textBoxRPassword.Enabled = true;

            // The name box gets focus with its text selected, so typing replaces the old value.
            this.textBoxRNom.Focus();
            this.textBoxRNom.SelectAll();
        }

        private void radioButtonRExistNot_CheckedChanged(object sender, EventArgs e)
        {
            this.labelRNom.Enabled = false;
            this.textBoxRNom.Enabled = false;
            this.labelRPassword.Enabled = false;
            this.textBoxRPassword.Enabled = false;
        }

        private void radioButtonRWExist_CheckedChanged(object sender, EventArgs e)
        {
            this.labelRWNom.Enabled = true;
            this.textBoxRWNom.Enabled = true;
            this.labelRWPassword.Enabled = true;
            this.textBoxRWPassword.Enabled = true;

            this.textBoxRWNom.Focus();
            this.textBoxRWNom.SelectAll();
        }

        private void radioButtonRWExistNot_CheckedChanged(object sender, EventArgs e)
        {
            this.labelRWNom.Enabled = false;
            this.textBoxRWNom.Enabled = false;
            this.labelRWPassword.Enabled = false;
            this.textBoxRWPassword.Enabled = false;
        }

        #endregion

    }
}
