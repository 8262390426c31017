/*
 * Builds the header of a model transfer and, on validation, turns it into a ManageTransfert stored
 * as the LieurFiche's current transfer. SetBrowseContext has to run first, since LoadData reads
 * the filter and Valider uses both the filter and the LieurFiche. LoadData fills the lists and
 * preselects the values. Valider checks the choice and builds the transfer, with one line per
 * model matched by the filter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DalvaFen;
using Filters;
using InfosReaders;
using LienSGBDM;
using Listes;
using LoadResources;
using MelnoBex;
using ObnoTor;
using Parametre;
using RepGestionSQL;
using TelleLio.Lieur;
using TemplateObjet;
using zenbeVex;

namespace Mouvements
{
    /// <summary>
    /// Entête d'un transfert de modèles (005 LieurFiche « Transférer ce modèle »), contexte { lieur, filtre
    /// des modèles } : type (manuel, c'est-à-dire direct, automatique, rapide), magasins émetteur et récepteur, date, collection
    /// (celle du modèle) et libellé. Valider fait le transfert en cours du lieur (059 ManageTransfert), avec
    /// la ligne du modèle entre les deux magasins ; Annuler n'en laisse aucun.
    /// </summary>
    public class EnteteTransfert : FenetreTransfert
    {
        private LieurFiche _Lieur;
        private FilterComponent _Filtre;
        private VComboBox vType, vMagasinE, vMagasinR, vCollection;
        private VDateTimePicker vDate;
        private VTextBox vLibelle;

        public EnteteTransfert()
        {
            Text = LoadPack.Translate("Transfert des modèles");
            ClientSize = new Size(420, 230);
            vType = Liste("vType");
            // The items are the OpTra values themselves; the Format handler only changes the
            // displayed text, so Valider can cast SelectedItem back to OpTra.
            vType.Items.AddRange(new object[] { OpTra.TransfertDirect, OpTra.TRANSFERTAUTO, OpTra.TRANSFERTRAPIDE });
            vType.Format += delegate(object sender, ListControlConvertEventArgs e) { e.Value = LoadPack.Translate(((OpTra)e.ListItem).ReturnDescription()); };
            vMagasinE = Liste("vMagasinE");
            vMagasinR = Liste("vMagasinR");
            vCollection = Liste("vCollection");
            // Shops are shown by Libelle. Collections are KeyValuePair items shown by Value, the
            // label, while Key holds the collection number.
            vMagasinE.DisplayMember = vMagasinR.DisplayMember = "Libelle";
            vCollection.DisplayMember = "Value";
            vDate = new VDateTimePicker();
            vDate.Format = DateTimePickerFormat.Short;
            vLibelle = new VTextBox();
            vLibelle.Name = "vLibelle";

            TableLayoutPanel Champs = new TableLayoutPanel();
            Champs.Dock = DockStyle.Fill;
            Champs.ColumnCount = 2;
            Champs.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130));
            Champs.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // The two arrays are read in parallel, so row i gets label i and control i; they must
            // keep the same length and order.
            string[] Libelles = { "Type de transfert", "Magasin émetteur", "Magasin récepteur", "Date", "Collection", "Libellé" };
            Control[] Controles = { vType, vMagasinE, vMagasinR, vDate, vCollection, vLibelle };
            for (int i = 0; i < Controles.Length; i++)
            {
                Champs.Controls.Add(new VLabel { Text = LoadPack.Translate(Libelles[i]), AutoSize = true, Anchor = AnchorStyles.Left }, 0, i);
                Controles[i].Dock = DockStyle.Fill;
                Champs.Controls.Add(Controles[i], 1, i);
            }

            Controls.Add(Champs);
            AjouteBoutons("&Annuler");
        }

        private static VComboBox Liste(string Nom)
        {
            return new VComboBox { Name = Nom, DropDownStyle = ComboBoxStyle.DropDownList };
        }

        /// <summary>Les critères modèles du filtre (la requête de LieurFiche, sur critmod).</summary>
        internal static List<string> Modeles(FilterComponent Filtre)
        {
            List<string> Nos = new List<string>();
            // The filter's SQL is appended after WHERE, so it must be a condition on critmod. The
            // handler fills the list during Execute, and the list is returned once Execute has
            // finished.
            SQLDirectReader Lecture = new SQLDirectReader(SGBDM.ListeConnexions, "SELECT no_critmod FROM critmod WHERE " + Filtre.SQLFilter);
            Lecture.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult Resultat)
            {
                while (Resultat.DataReader.Read())
                    Nos.Add(Convert.ToString(Resultat.DataReader.GetValue(0)));
            };
            Lecture.Execute(new ProgressTraitment());
            return Nos;
        }

        /// <summary>Context : { le LieurFiche, le filtre des modèles à transférer }.</summary>
        public override void SetBrowseContext(object Data)
        {
            // Data must be an object array with the LieurFiche at index 0 and the FilterComponent
            // at index 1; otherwise the casts throw.
            _Lieur = (LieurFiche)((object[])Data)[0];
            _Filtre = (FilterComponent)((object[])Data)[1];
        }

        /// <summary>
        /// Un nouveau transfert manuel, du jour, du premier magasin qui n'est pas un dépôt vers un dépôt (sinon un
        /// autre magasin), dans la collection du modèle (sinon celle du comportement).
        /// </summary>
        public override void LoadData(object Reference, bool Clone = false)
        {
            // Index 0 is TransfertDirect, the first type added in the constructor.
            vType.SelectedIndex = 0;
            vDate.Value = DateTime.Today;
            foreach (InfosMagasin Magasin in SGBDM.Magasins)
            {
                vMagasinE.Items.Add(Magasin);
                vMagasinR.Items.Add(Magasin);
            }
            // Only the first matched model decides the collection. The filter must match at least
            // one model, or indexing the empty list throws.
            string NoCritmod = Modeles(_Filtre)[0];
            string Collection = CurrentUser.Params.Comportement.CollectionDefaut;
            // Convert.ToInt64 lets only a number into the SQL. The third column is true for the
            // model's collection and null when the subquery finds no row, hence the IsDBNull test
            // below.
            SQLDirectReader Lecture = new SQLDirectReader(SGBDM.ListeConnexions,
                "SELECT no_collection::text, libelle, no_collection = (SELECT no_collection FROM critmod WHERE no_critmod = " + Convert.ToInt64(NoCritmod) + ") FROM collection WHERE quarantaine = 0 ORDER BY libelle");
            Lecture.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult Resultat)
            {
                while (Resultat.DataReader.Read())
                {
                    vCollection.Items.Add(new KeyValuePair<string, string>(Resultat.DataReader.GetString(0), Resultat.DataReader.GetString(1)));
                    if (!Resultat.DataReader.IsDBNull(2) && Resultat.DataReader.GetBoolean(2)) Collection = Resultat.DataReader.GetString(0);
                }
            };
            Lecture.Execute(new ProgressTraitment());
            // If neither the model's collection nor the default one is among the non-quarantined
            // collections, nothing is selected and Valider refuses to continue.
            foreach (KeyValuePair<string, string> Item in vCollection.Items)
                if (Item.Key == Collection) vCollection.SelectedItem = Item;
            // The emitter is the first shop that is not a depot; if every shop is a depot it stays
            // empty.
            foreach (InfosMagasin Magasin in SGBDM.Magasins)
                if (vMagasinE.SelectedItem == null && !Magasin.IsDepot) vMagasinE.SelectedItem = Magasin;
            // Each later depot overwrites the receiver, so the last depot other than the emitter
            // wins, or else the first other shop. Example: shops M1, M2, D1, D2, where D1 and D2
            // are depots, give emitter M1, then receiver M2, then D1, then D2.
            foreach (InfosMagasin Magasin in SGBDM.Magasins)
                if (Magasin != vMagasinE.SelectedItem && (vMagasinR.SelectedItem == null || Magasin.IsDepot)) vMagasinR.SelectedItem = Magasin;
        }

        /// <summary>
        /// Le transfert en cours du lieur, la ligne de chaque modèle du filtre entre les deux magasins ; deux
        /// magasins distincts et une collection sont demandés.
        /// </summary>
        protected override void Valider()
        {
            InfosMagasin MagasinE = vMagasinE.SelectedItem as InfosMagasin, MagasinR = vMagasinR.SelectedItem as InfosMagasin;
            if (MagasinE == null || MagasinR == null || MagasinE == MagasinR || vCollection.SelectedItem == null)
            {
                MessageBox.Show(this, LoadPack.Translate("Choisissez une collection et deux magasins différents."), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ProgressTraitment Lecture = new ProgressTraitment();
            RepGestionBase.Utilitaire.OptionTra Options = new RepGestionBase.Utilitaire.OptionTra(CurrentUser.Params);
            Options.Lecture(Lecture, SGBDM.ListeConnexions);
            ManageTransfert Transfert = new ManageTransfert(CurrentUser.Params, InfosCollection.CreateFromNo(Lecture, SGBDM.ListeConnexions, ((KeyValuePair<string, string>)vCollection.SelectedItem).Key), Options);
            Transfert.TypeTransfert = (OpTra)vType.SelectedItem;
            // Only a direct transfer is entered as a manual one; the automatic and quick types use
            // TypeTra.Transfert.
            Transfert.MethodeSaisie = Transfert.TypeTransfert == OpTra.TransfertDirect ? TypeTra.TRANSFERTMANUEL : TypeTra.Transfert;
            Transfert.DateTransfert = vDate.Value.Date;
            Transfert.CoefPA = 1;
            Transfert.Libelle = vLibelle.Text;
            // The filter is queried again here, so each model it matches at this moment gets one
            // line from the emitter to the receiver, with its CritMod loaded for this transfer.
            foreach (string NoCritmod in Modeles(_Filtre))
                Transfert.CreerNouvelleLigne(MagasinE, MagasinR, WorkEnvironment.CreateForNoCritmod(Lecture, SGBDM.ListeConnexions, SGBDM.Magasins, Transfert, NoCritmod).CritMod);
            _Lieur.TransfertEnCours = Transfert;
            _Valide = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        public override object GetActiveReference()
        {
            // Null when no context was given or the LieurFiche has no current transfer.
            return _Lieur == null || _Lieur.TransfertEnCours == null ? null : _Lieur.TransfertEnCours.NoTransfert;
        }
    }
}
