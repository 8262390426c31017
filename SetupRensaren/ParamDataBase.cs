using System;
using System.Drawing;
using System.Windows.Forms;

namespace SetupRensaren
{
    /// <summary>
    /// Choix de la base de données du service de réplication : une nouvelle base ou une base
    /// existante du serveur
    /// </summary>
    public class ParamDataBase : SetupTextElement
    {
        private RadioButton radioButtonNew;
        private RadioButton radioButtonExist;
        private ComboBox comboBoxBases;

        public ParamDataBase()
            : base(Utils.Translate("Base de données"), Utils.Translate("Choisissez la base de données qu'utilisera le service de réplication."), "ImageParamGestionBase.jpg")
        {
            labelText.Height = 40;
            radioButtonNew = new RadioButton();
            radioButtonNew.Text = Utils.Translate("Créer une nouvelle base de données");
            radioButtonNew.SetBounds(30, 100, 300, 20);
            radioButtonNew.Checked = true;
            radioButtonExist = new RadioButton();
            radioButtonExist.Text = Utils.Translate("Utiliser une base de données existante :");
            radioButtonExist.SetBounds(30, 126, 300, 20);
            radioButtonExist.CheckedChanged += new EventHandler(radioButtonExist_CheckedChanged);
            comboBoxBases = new ComboBox();
            comboBoxBases.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxBases.SetBounds(48, 152, 270, 21);
            comboBoxBases.Enabled = false;
            panelLeft.Controls.AddRange(new Control[] { radioButtonNew, radioButtonExist, comboBoxBases });
        }

        /// <summary>
        /// Bases du serveur
        /// </summary>
        public string[] Databases
        {
            get
            {
                string[] Result = new string[comboBoxBases.Items.Count];
                comboBoxBases.Items.CopyTo(Result, 0);
                return Result;
            }
            set
            {
                comboBoxBases.Items.Clear();
                if (value != null)
                    comboBoxBases.Items.AddRange(value);
            }
        }

        private void radioButtonExist_CheckedChanged(object sender, EventArgs e)
        {
            comboBoxBases.Enabled = radioButtonExist.Checked;
        }

        /// <summary>
        /// Page ouverte par la page précédente hors des étapes du composant : on y revient sans
        /// changer d'étape.
        /// </summary>
        public override SetupElement GetPrevious(bool Lookup)
        {
            return _ParentElement;
        }

        /// <summary>
        /// Une base existante doit être choisie ; le nom vide demande la création d'une nouvelle base
        /// </summary>
        public override SetupElement GetNext()
        {
            if (radioButtonExist.Checked)
            {
                if (comboBoxBases.SelectedItem == null)
                {
                    MessageBox.Show(Utils.Translate("Veuillez choisir une base de données."), Utils.Translate("Saisie invalide"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return null;
                }
                SetupWindow.Parametres.BDD_Name = (string)comboBoxBases.SelectedItem;
            }
            else
                SetupWindow.Parametres.BDD_Name = "";
            return new ParamUserBase();
        }
    }
}
