using System;
using System.ComponentModel;
using System.Windows.Forms;
using LoadResources;
using Parametre;
using TemplateObjet;

namespace MelnoBex
{
    /// <summary>
    /// Case à cocher qui signale chaque changement d'état par DataChanged et peut afficher une image de l'IconPack.
    /// </summary>
    public class VCheckBox : CheckBox, IHotModifiableCtrl, IUpdateIU
    {
        #region IHotModifiableCtrl Members
        [Browsable(true), Description("Evénement produit lorsque la valeur principale du contrôle change"), Category("Rensaren Event")]
        public event EventHandler DataChanged;

        public void SelectToCorrect()
        {
            Focus();
        }

        public void OnDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }
        #endregion

        private string _IconPackImg = null;
        [Browsable(true), Description("Image puisée dans l'IconPack"),
        DefaultValue(null), Editor(typeof(LoadPackImageDesigner), typeof(System.Drawing.Design.UITypeEditor)),
        Category("Apparence")]
        public string ImageFromIconPack
        {
            get { return _IconPackImg; }
            set
            {
                _IconPackImg = value;
                if (_IconPackImg != null && _IconPackImg.Trim() != "")
                {
                    if (Params.DesignMode)
                        Image = null;
                    else
                        Image = LoadPack.Images(_IconPackImg, 16);
                }
            }
        }

        public VCheckBox()
        {
            CheckStateChanged += new EventHandler(VCheckBox_CheckStateChanged);
        }

        private void VCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            OnDataChanged();
        }

        public virtual void UpdateIU(UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode) return;
            ForeColor = CurrentUser.Params.Theme.ParamsCouleurText;
        }
    }
}
