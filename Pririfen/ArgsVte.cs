/*
 * Builds the options panel of the sales import task and maps it to and from CronArgsVte XML. Each
 * row's label is read by reflection from the TraductionAttribute on the CronArgsVte field of the
 * same name. The archive path's tooltip comes from that field's ToolTipServeurAttribute.
 * LoadFromString fills the controls from the deserialised object kept in _data. SaveToString
 * checks the e-mail address first, then copies every control back and serialises _data.
 */
using System;
using System.Reflection;
using CronDesigner.LocalControls;
using MelnoBex;
using piu_Pririfen;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using TemplateObjet.Traduction;

namespace Pririfen
{
    /// <summary>
    /// Options de la tâche « Importation Vente JL » (046 TacheVte) : le serveur FTP ou, sans
    /// serveur, le dossier des fichiers, l'adresse prévenue, les magasins du partenaire et les
    /// options, chacune sous le libellé que CronArgsVte lui donne.
    /// </summary>
    public class ArgsVte : ArgsPririfenBase, ICronConfControl
    {
        private FTPConfigurator ftpConfigurator;
        private VTextBox vTextBoxEmail;
        private MappingMagasins mappingMagasins;
        private VCheckBox vCheckBoxModifVte;
        private AvTextBox.AvRechFile avVendeur;
        private VCheckBox vCheckBoxSansModifStock;
        private AvTextBox.AvRechFile avSousFamille;
        private VCheckBox vCheckBoxForceMAJ;
        private VCheckBox vCheckBoxSuppression;
        private VCheckBox vCheckBoxArchive;
        private VTextBox vTextBoxCheminArchive;

        /// <summary>
        /// Save writes into the object produced by the last load, so fields not set in SaveToString
        /// keep their loaded values.
        /// </summary>
        private CronArgsVte _data = new CronArgsVte();

        public ArgsVte()
        {
            // Each name given to Libelle must exactly match a public field of CronArgsVte that
            // carries a TraductionAttribute. Otherwise GetField or GetCustomAttribute returns
            // null, and the .Texte access throws during construction.
            ftpConfigurator = AddLigne(Libelle("URL"), new FTPConfigurator(), 144);
            vTextBoxEmail = AddTexte(Libelle("EmailAddress"));
            mappingMagasins = AddLigne(Libelle("MappingMagasin"), new MappingMagasins(), 95);
            vCheckBoxModifVte = AddCase(Libelle("ModifVte"));
            avVendeur = AddRecherche(Libelle("No_Vendeur"), AvTextBox.AvRechFile.table.Vendeur);
            vCheckBoxSansModifStock = AddCase(Libelle("SansModifStock"));
            avSousFamille = AddRecherche(Libelle("No_Sous_Famille"), AvTextBox.AvRechFile.table.Sous_famille);
            vCheckBoxForceMAJ = AddCase(Libelle("ForceMAJ"));
            vCheckBoxSuppression = AddCase(Libelle("Suppression"));
            vCheckBoxArchive = AddCase(Libelle("Archive"));
            vTextBoxCheminArchive = AddTexte(Libelle("CheminArchive"));
            // The ToolTip instance is not kept; the text comes from the ToolTipServeurAttribute on
            // CheminArchive, which must be present for the constructor to complete.
            new System.Windows.Forms.ToolTip().SetToolTip(vTextBoxCheminArchive, typeof(CronArgsVte).GetField("CheminArchive").GetCustomAttribute<ToolTipServeurAttribute>().Texte);
        }

        private static string Libelle(string Champ)
        {
            // For example, Libelle("ForceMAJ") returns the Texte of the TraductionAttribute on
            // CronArgsVte.ForceMAJ. It is not translated here; AddLigne and AddCase pass it
            // through LoadPack.Translate.
            return typeof(CronArgsVte).GetField(Champ).GetCustomAttribute<TraductionAttribute>().Texte;
        }

        public void PostData(string NoProfil)
        {
        }

        public void LoadFromString(string XML)
        {
            // A null result falls back to default options, so none of the assignments below reads
            // from a null object.
            _data = SerializableXml<CronArgsVte>.LoadFromXML(XML) ?? new CronArgsVte();
            ftpConfigurator.URL = _data.URL;
            vTextBoxEmail.Text = _data.EmailAddress;
            mappingMagasins.Mapping = _data.MappingMagasin;
            vCheckBoxModifVte.Checked = _data.ModifVte;
            avVendeur.Choix = _data.No_Vendeur;
            vCheckBoxSansModifStock.Checked = _data.SansModifStock;
            avSousFamille.Choix = _data.No_Sous_Famille;
            vCheckBoxForceMAJ.Checked = _data.ForceMAJ;
            vCheckBoxSuppression.Checked = _data.Suppression;
            vCheckBoxArchive.Checked = _data.Archive;
            vTextBoxCheminArchive.Text = _data.CheminArchive;
        }

        /// <summary>
        /// L'adresse prévenue est requise et doit être une adresse électronique (ValueRequis,
        /// ValueEmail) : sinon l'utilisateur en est averti et rien n'est rendu.
        /// </summary>
        public string SaveToString()
        {
            // The MailAddress constructor throws on an empty or malformed address, so building it
            // serves as the check; the instance is discarded.
            try { new System.Net.Mail.MailAddress(vTextBoxEmail.Text.Trim()); }
            catch (Exception)
            {
                // The message distinguishes an empty field from a malformed one. Both end the save
                // with an empty string before any field of _data is touched.
                System.Windows.Forms.MessageBox.Show(LoadResources.LoadPack.Translate(vTextBoxEmail.Text.Trim() == "" ? "Veuillez indiquer l'adresse e-mail." : "L'adresse e-mail n'est pas valide."),
                    LoadResources.LoadPack.Translate("Saisie invalide"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return "";
            }
            // Controls are copied into _data only after the address has passed.
            _data.URL = ftpConfigurator.URL;
            _data.EmailAddress = vTextBoxEmail.Text.Trim();
            _data.MappingMagasin = mappingMagasins.Mapping;
            _data.ModifVte = vCheckBoxModifVte.Checked;
            _data.No_Vendeur = avVendeur.Choix;
            _data.SansModifStock = vCheckBoxSansModifStock.Checked;
            _data.No_Sous_Famille = avSousFamille.Choix;
            _data.ForceMAJ = vCheckBoxForceMAJ.Checked;
            _data.Suppression = vCheckBoxSuppression.Checked;
            _data.Archive = vCheckBoxArchive.Checked;
            _data.CheminArchive = vTextBoxCheminArchive.Text.Trim();
            // Everything is serialised, including fields this panel does not edit.
            return _data.ToXml();
        }
    }
}
