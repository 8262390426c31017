/*
 * Lists the alerts that are not in quarantine and lets the user add or remove one. Ajouter and
 * Supprimer each build a single replication instruction and hand it to Envoyer. Envoyer sends it
 * to the replicator inside a background Traitment and regenerates the list only when the send
 * succeeded. A new alert is saved with its filter, type, coefficient and day count, the filter
 * being the one chosen through the filter button and stored as XML.
 */
using System;
using System.Windows.Forms;
using DesignProgress;
using ExtractionWindow;
using GestionBase;
using LienSGBDM;
using Listes;
using LoadResources;
using norteRo.StockMini;
using ObnoTor;
using Parametre;
using RepClient;
using RepGestionBase.Replication;
using TemplateObjet;

namespace StockIdeal.StockAlerte
{
    /// <summary>
    /// Saisie dynamique des alertes : chaque alerte (table alerte) compare, pour les articles de son
    /// filtre, les ventes depuis sa date au stock multiplié par le coefficient ; le serveur
    /// (ScanStockIdealAlerts) met en alerte les articles qui la déclenchent, pendant nb_jours (0 = sans fin).
    /// La liste montre les alertes ; Ajouter en crée une avec les valeurs saisies, Supprimer retire
    /// celle sélectionnée.
    /// </summary>
    public class Alertes : VForm
    {
        private Browse.Browse browseAlertes;
        private MelnoBex.VTextBox vTextBoxLibelle;
        private ComboBox comboBoxType;
        private MelnoBex.VNumericUpDown vNumericCoefficient;
        private MelnoBex.VNumericUpDown vNumericJours;
        private FrontEndFilterComponent frontEndFilterComponent1;
        private FiltreBouton vButtonFiltre;
        private MelnoBex.VButton vButtonAjouter;
        private MelnoBex.VButton vButtonSupprimer;

        public Alertes()
        {
            Text = LoadPack.Translate("Saisie dynamique des alertes");
            Size = new System.Drawing.Size(800, 500);

            browseAlertes = new Browse.Browse();
            browseAlertes.AjouteColonne("al.libelle", "Alerte", 250, ColumnCasing.Normal);
            browseAlertes.AjouteColonne("al.date", "Date", 100, ColumnCasing.Date);
            browseAlertes.AjouteColonne("al.nb_jours", "Jours", 60, ColumnCasing.Entier);
            browseAlertes.SqlAddTable = "alerte AS al";
            // ChampDeReference then yields al.no_alerte for the selected row, which Supprimer
            // passes to Delete.Alerte.
            browseAlertes.SqlChampDeReference = "al.no_alerte";
            browseAlertes.SqlAddWhere = "al.quarantaine = 0";
            browseAlertes.Dock = DockStyle.Fill;

            FlowLayoutPanel saisie = new FlowLayoutPanel();
            saisie.Dock = DockStyle.Bottom;
            saisie.Height = 64;
            vTextBoxLibelle = new MelnoBex.VTextBox();
            vTextBoxLibelle.Width = 200;
            comboBoxType = new ComboBox();
            comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxType.Width = 280;
            // The item order is the alert type: index 0 (reach) and 1 (do not reach) are the
            // numbers stored as type_alerte, so the stored values follow this order.
            comboBoxType.Items.Add(LoadPack.Translate("Atteindre un % de ventes par rapport au stock"));
            comboBoxType.Items.Add(LoadPack.Translate("Ne pas atteindre un % de ventes par rapport au stock"));
            // Selecting the first type up front keeps SelectedIndex from being -1 when Ajouter
            // reads it.
            comboBoxType.SelectedIndex = 0;
            vNumericCoefficient = new MelnoBex.VNumericUpDown();
            vNumericCoefficient.DecimalPlaces = 2;
            vNumericCoefficient.Width = 70;
            vNumericJours = new MelnoBex.VNumericUpDown();
            // At most 3650 days, about ten years.
            vNumericJours.Maximum = 3650;
            vNumericJours.Width = 60;
            frontEndFilterComponent1 = new FrontEndFilterComponent();
            // The filter works on the restocking base article query, built from the current user's
            // parameters. Its XMLFilter is what Ajouter stores in the filtre column.
            frontEndFilterComponent1.FilterQuery(ManageReappro.GetBaseQuery(CurrentUser.Params));
            vButtonFiltre = new FiltreBouton();
            vButtonFiltre.FilterComponent = frontEndFilterComponent1;
            vButtonAjouter = new MelnoBex.VButton();
            vButtonAjouter.Text = LoadPack.Translate("Ajouter");
            vButtonAjouter.Click += new EventHandler(vButtonAjouter_Click);
            vButtonSupprimer = new MelnoBex.VButton();
            vButtonSupprimer.Text = LoadPack.Translate("Supprimer");
            vButtonSupprimer.Click += new EventHandler(vButtonSupprimer_Click);
            saisie.Controls.AddRange(new Control[] {
                new Label() { Text = LoadPack.Translate("Libellé"), AutoSize = true }, vTextBoxLibelle, comboBoxType,
                new Label() { Text = LoadPack.Translate("Coefficient"), AutoSize = true }, vNumericCoefficient,
                new Label() { Text = LoadPack.Translate("Jours"), AutoSize = true }, vNumericJours,
                vButtonFiltre, vButtonAjouter, vButtonSupprimer });

            // The Fill list is added before the Bottom panel, so the panel, later in the
            // collection, is docked first and the list takes the remaining space.
            Controls.Add(browseAlertes);
            Controls.Add(saisie);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The list is generated once the form loads, and again by Envoyer after each
            // successful change.
            browseAlertes.GeneListe();
        }

        private void vButtonAjouter_Click(object sender, EventArgs e)
        {
            ParamsAlerte Param = new ParamsAlerte();
            // The combo index is saved twice, in type_alerte and inside the XML of valeur with the
            // coefficient; for example, type 1 and coefficient 1.50 both end up in that XML.
            Param.TypeAlerte = comboBoxType.SelectedIndex;
            Param.Coefficient = vNumericCoefficient.Value;
            // The date is today's, formatted for SQL; it is the start from which the alert's sales
            // are counted.
            Envoyer(new InstructionInsert("alerte",
                new Field("libelle", vTextBoxLibelle.Text),
                new Field("date", DalvaFen.StringSQL.FormatSQLDateTime(DateTime.Today)),
                new Field("filtre", frontEndFilterComponent1.XMLFilter),
                new Field("nb_jours", (int)vNumericJours.Value),
                new Field("type_alerte", comboBoxType.SelectedIndex),
                new Field("valeur", Param.ToXml())));
        }

        private void vButtonSupprimer_Click(object sender, EventArgs e)
        {
            // Nothing is sent unless a row is validly selected.
            if (browseAlertes.SelectValide())
                Envoyer(Delete.Alerte(Convert.ToString(browseAlertes.ChampDeReference), "0"));
        }

        private void Envoyer(Instruction Inst)
        {
            Traitment Envoi = new Traitment();
            Envoi.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                // One instruction per send. Any answer other than OK throws a RepException, which
                // fails the Traitment, and the completion handler then skips the refresh.
                Instructions Instructs = new Instructions();
                Instructs.Add(Inst);
                RepMessage Reponse = SGBDM.SendToReplicateur(Source, Instructs);
                if (Reponse.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                    throw new RepGestionBase.RepException(Reponse);
            };
            Envoi.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error == null) browseAlertes.GeneListe();
            };
            Envoi.BeginExecute(this);
        }
    }
}
