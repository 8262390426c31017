/*
 * Builds the options panel of the Pririfen export task and converts it to and from the
 * CronArgsPririfen XML. The constructor stacks one row per option through the base class's Add
 * helpers. LoadFromString fills the controls from a deserialised object kept in _data.
 * SaveToString validates the controls, writes them back into that same object and serialises it.
 * PostData does nothing.
 */
using System;
using CronDesigner.LocalControls;
using MelnoBex;
using piu_Pririfen;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace Pririfen
{
    /// <summary>
    /// Options de la tâche « Pririfen exportation » (046 TachePririfen) : les fichiers exportés
    /// (articles du fournisseur, magasins, ventes des derniers jours), les magasins et leurs codes
    /// chez le partenaire, la destination des fichiers.
    /// </summary>
    public class ArgsPririfen : ArgsPririfenBase, ICronConfControl
    {
        private AvTextBox.AvRechFile avFournisseur;
        private VCheckBox vCheckBoxArticle;
        private VCheckBox vCheckBoxMagasin;
        private VCheckBox vCheckBoxVente;
        private VTextBox vTextBoxNbJours;
        private VTextBox vTextBoxDate;
        private AvControl.AvMultiMag avMultiMag;
        private MappingMagasins mappingMagasins;
        private SendWorkControl sendWorkControl;

        /// <summary>
        /// Load and save share this object: SaveToString overwrites only the fields it sets on the
        /// object LoadFromString produced, so every other field keeps its loaded value.
        /// </summary>
        private CronArgsPririfen _data = new CronArgsPririfen();

        /// <summary>
        /// Rows appear on screen in the order of these calls, because each Add call places its
        /// control below the previous one. The destination control accepts only FTP, e-mail or file
        /// delivery, with file-name entry turned off and automatic naming on.
        /// </summary>
        public ArgsPririfen()
        {
            avFournisseur = AddRecherche("Fournisseur", AvTextBox.AvRechFile.table.Fournisseur);
            vCheckBoxArticle = AddCase("Exporter les articles");
            vCheckBoxMagasin = AddCase("Exporter les magasins");
            vCheckBoxVente = AddCase("Exporter les ventes");
            vTextBoxNbJours = AddTexte("Nombre de jours");
            vTextBoxDate = AddTexte("Date (<TODAY> : aujourd'hui)");
            avMultiMag = AddLigne("Magasins", new AvControl.AvMultiMag { Width = 440 }, 150);
            mappingMagasins = AddLigne("Mapping Magasin et associé", new MappingMagasins(), 95);
            sendWorkControl = AddLigne("Destination", new SendWorkControl(), 252);
            sendWorkControl.ConsiderOnly(SendWorkMethods.FTP | SendWorkMethods.EMail | SendWorkMethods.File);
            sendWorkControl.SaisieFilename = false;
            sendWorkControl.AutoName = true;
        }

        public void PostData(string NoProfil)
        {
        }

        public void LoadFromString(string XML)
        {
            // A null result from LoadFromXML falls back to default options, so the assignments
            // below never read from a null object.
            _data = SerializableXml<CronArgsPririfen>.LoadFromXML(XML) ?? new CronArgsPririfen();
            avFournisseur.Choix = _data.No_Fournisseur;
            vCheckBoxArticle.Checked = _data.ExportArticle;
            vCheckBoxMagasin.Checked = _data.ExportMagasin;
            vCheckBoxVente.Checked = _data.ExportVente;
            vTextBoxNbJours.Text = _data.NbJours.ToString();
            vTextBoxDate.Text = _data.Date;
            // The saved stores are applied now and once more when the list is generated. The
            // handler unsubscribes after its first run, so later refreshes keep the user's ticks.
            avMultiMag.LoadListMags(_data.ListeMagasin);
            avMultiMag.BrowseGenerated += new EventHandler(avMultiMag_BrowseGenerated);
            mappingMagasins.Mapping = _data.MappingMagasin;
            sendWorkControl.Destination = _data.URL;
            sendWorkControl.EMail = _data.EmailAddress;
            sendWorkControl.Subject = _data.EmailSubject;
        }

        /// <summary>Les magasins enregistrés sont cochés une fois la liste lue.</summary>
        private void avMultiMag_BrowseGenerated(object sender, EventArgs e)
        {
            avMultiMag.LoadListMags(_data.ListeMagasin);
            avMultiMag.BrowseGenerated -= avMultiMag_BrowseGenerated;
        }

        /// <summary>
        /// Rien n'est rendu sans nombre de jours ou sans destination ; l'exportation des ventes
        /// demande un code partenaire pour chacun des magasins cochés.
        /// </summary>
        public string SaveToString()
        {
            int NbJours;
            // The day count must parse as an int after trimming. "" or "7j" stops the save; "-3"
            // passes, since no range is checked.
            if (!int.TryParse(vTextBoxNbJours.Text.Trim(), out NbJours))
            {
                new ObnoTor.VCtrlHotSpot(vTextBoxNbJours, 0x9000001);
                return "";
            }
            // If the destination control's CheckData fails, an empty string is returned, as on
            // every validation failure here.
            if (!sendWorkControl.CheckData()) return "";
            // Stores and mapping are written into _data before the sales check below, which reads
            // them from there.
            _data.ListeMagasin = avMultiMag.GetListMags();
            _data.MappingMagasin = mappingMagasins.Mapping;
            // With sales export on, each ticked store number must appear as No_Magasin in some
            // mapping entry. For example, ticked stores 01 and 02 with only 01 mapped fails. With
            // no store ticked, TrueForAll returns true and the check passes.
            if (vCheckBoxVente.Checked && !_data.ListeMagasin.TrueForAll(m => _data.MappingMagasin.Exists(c => c.No_Magasin == m)))
            {
                new ObnoTor.VCtrlHotSpot(mappingMagasins, 0x9000001);
                return "";
            }
            _data.No_Fournisseur = avFournisseur.Choix;
            _data.ExportArticle = vCheckBoxArticle.Checked;
            _data.ExportMagasin = vCheckBoxMagasin.Checked;
            _data.ExportVente = vCheckBoxVente.Checked;
            _data.NbJours = NbJours;
            _data.Date = vTextBoxDate.Text.Trim();
            _data.URL = sendWorkControl.Destination;
            _data.EmailAddress = sendWorkControl.EMail;
            _data.EmailSubject = sendWorkControl.Subject;
            // Reaching this line means every check passed, and the whole _data object is
            // serialised. An empty string from an earlier return means nothing was produced.
            return _data.ToXml();
        }
    }
}
