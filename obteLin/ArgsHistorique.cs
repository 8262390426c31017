/*
 * Edits the history task's settings: a period chosen from a fixed drop-down list, and a
 * permanent-history checkbox. The settings are stored as XML. SaveToString reads both controls
 * into a CronArgsHistorique, and LoadFromString fills the controls back from one.
 */
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using obteLin;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace Historique
{
    /// <summary>
    /// Réglages de la tâche « Travaux d'historique » (055 TacheHistorique) : la période de récolte
    /// (jour, semaine ou mois) et l'historique permanent des modèles de la saison.
    /// </summary>
    public class ArgsHistorique : VUserControl, ICronConfControl
    {
        private VComboBox vComboBoxRecolte;
        private VCheckBox vCheckBoxPermanent;

        /// <summary>
        /// The order of these entries must match the numeric values of TypeDeRecolte, because the
        /// selected index is cast straight to that enum and back.
        /// </summary>
        private static readonly string[] Periodes = new string[] { "Chaque jour", "Chaque semaine (du dimanche au samedi)", "Chaque mois" };

        public ArgsHistorique()
        {
            VLabel Label = new VLabel();
            Label.Text = LoadPack.Translate("Période de récolte :");
            Label.SetBounds(3, 6, 120, 20);
            vComboBoxRecolte = new VComboBox();
            vComboBoxRecolte.DropDownStyle = ComboBoxStyle.DropDownList;
            vComboBoxRecolte.SetBounds(126, 3, 260, 21);
            foreach (string Periode in Periodes)
                vComboBoxRecolte.Items.Add(LoadPack.Translate(Periode));
            vCheckBoxPermanent = new VCheckBox();
            vCheckBoxPermanent.Text = LoadPack.Translate("Historique permanent des modèles de la saison");
            vCheckBoxPermanent.SetBounds(126, 30, 330, 20);
            Controls.AddRange(new Control[] { Label, vComboBoxRecolte, vCheckBoxPermanent });
            Size = new System.Drawing.Size(430, 60);
        }

        public void PostData(string NoProfil)
        {
        }

        public string SaveToString()
        {
            CronArgsHistorique Data = new CronArgsHistorique();
            // With nothing selected, SelectedIndex is -1. Max turns that into 0, so the first
            // period is saved.
            Data.TypeDeRecolte = (TypeDeRecolte)System.Math.Max(0, vComboBoxRecolte.SelectedIndex);
            Data.HPermanent = vCheckBoxPermanent.Checked;
            return Data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            CronArgsHistorique Data = SerializableXml<CronArgsHistorique>.LoadFromXML(XML);
            // If no object comes back from the XML, a default CronArgsHistorique sets the controls
            // instead.
            if (Data == null) Data = new CronArgsHistorique();
            vComboBoxRecolte.SelectedIndex = (int)Data.TypeDeRecolte;
            vCheckBoxPermanent.Checked = Data.HPermanent;
        }
    }
}
