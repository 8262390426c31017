using System;
using System.ComponentModel;
using System.Windows.Forms;
using Parametre;
using TemplateObjet;

namespace MelnoBex
{
    public class VDateTimePicker : DateTimePicker, IHotModifiableCtrl, IUpdateIU
    {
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

        public VDateTimePicker()
        {
            ValueChanged += new EventHandler(VDateTimePicker_ValueChanged);
        }

        private void VDateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            OnDataChanged();
        }

        public virtual void UpdateIU(UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode) return;
            CalendarForeColor = CurrentUser.Params.Theme.ParamsCouleurSaisie;
        }
    }
}
