/*
 * Shows one row per brand that has at least one supplier number, pairing a label with a drop-down
 * of those numbers. It also reads the supplier names so the drop-downs can show names instead of
 * numbers: the query starts at the end of the constructor, and its completion handler writes each
 * name into the matching item and repaints the drop-downs. After the dialog closes,
 * SelectedFournisseurs gives the distinct chosen numbers, and the three public read-only values
 * are passed back to the caller unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DalvaFen;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using MelnoBex;
using ObnoTor;
using RepGestionSQL;
using TemplateObjet;

namespace SaisieCodeBarres.MajBar
{
    /// <summary>
    /// Choix du fournisseur de chaque marque d'une saisie qui en a plusieurs, avant sa mise à jour.
    /// ApresParentReactive (VForm) suit sa fermeture, DialogResult OK quand le choix est validé.
    /// </summary>
    public class SelectFournisseurs : VForm
    {
        private readonly Dictionary<string, List<string>> _FournisseursParMarque;
        /// <summary>
        /// Maps each drop-down built in the constructor to its brand key. Its keys are the
        /// drop-downs walked when the names arrive and when the choice is read.
        /// </summary>
        private readonly Dictionary<VComboBox, string> _Choix = new Dictionary<VComboBox, string>();
        private TableLayoutPanel tableMarques;
        private VButton vButtonOk;
        private VButton vButtonAnnuler;

        public readonly string No_EntMvtBar;
        public readonly bool Force_Update;
        public readonly OpRec OpRec;

        /// <summary>
        /// Without an operation argument the dialog is built for OpRec.Reception.
        /// </summary>
        public SelectFournisseurs(Dictionary<string, List<string>> FournisseursParMarque, Dictionary<string, string> NomMarques, string No_EntMvtBar, bool Force_Update)
            : this(FournisseursParMarque, NomMarques, No_EntMvtBar, Force_Update, OpRec.Reception)
        {
        }

        public SelectFournisseurs(Dictionary<string, List<string>> FournisseursParMarque, Dictionary<string, string> NomMarques, string No_EntMvtBar, bool Force_Update, OpRec OpRec)
        {
            _FournisseursParMarque = FournisseursParMarque;
            this.No_EntMvtBar = No_EntMvtBar;
            this.Force_Update = Force_Update;
            this.OpRec = OpRec;

            Text = LoadPack.Translate("Choix des fournisseurs");
            Size = new Size(420, 300);
            tableMarques = new TableLayoutPanel();
            tableMarques.Dock = DockStyle.Fill;
            tableMarques.AutoScroll = true;
            tableMarques.ColumnCount = 2;
            vButtonOk = new VButton();
            vButtonOk.Text = LoadPack.Translate("&Valider");
            vButtonOk.DialogResult = DialogResult.OK;
            vButtonAnnuler = new VButton();
            vButtonAnnuler.Text = LoadPack.Translate("&Annuler");
            vButtonAnnuler.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel boutons = new FlowLayoutPanel();
            boutons.Dock = DockStyle.Bottom;
            boutons.Height = 32;
            boutons.FlowDirection = FlowDirection.RightToLeft;
            // With right-to-left flow the first control added takes the right edge, so Annuler
            // ends up rightmost and Valider sits just to its left.
            boutons.Controls.Add(vButtonAnnuler);
            boutons.Controls.Add(vButtonOk);
            // The fill table is added before the bottom strip so the strip is docked first and the
            // table gets only the space left above it.
            Controls.Add(tableMarques);
            Controls.Add(boutons);
            AcceptButton = vButtonOk;
            CancelButton = vButtonAnnuler;
            vButtonOk.Click += delegate { DialogResult = DialogResult.OK; Close(); };
            vButtonAnnuler.Click += delegate { DialogResult = DialogResult.Cancel; Close(); };

            // Une ligne par marque : son nom et ses fournisseurs (numéros, nommés à la lecture)
            List<string> Tous = new List<string>();
            foreach (KeyValuePair<string, List<string>> Marque in FournisseursParMarque)
            {
                // Une marque sans fournisseur lié n'a rien à choisir
                if (Marque.Value.Count == 0)
                    continue;
                VLabel label = new VLabel();
                label.Text = NomMarques.ContainsKey(Marque.Key) ? NomMarques[Marque.Key] : Marque.Key;
                label.AutoSize = true;
                VComboBox combo = new VComboBox();
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
                combo.Width = 220;
                foreach (string No_Fournisseur in Marque.Value)
                {
                    combo.Items.Add(new FournisseurItem(No_Fournisseur));
                    Tous.Add(No_Fournisseur);
                }
                // Empty brands were skipped above, so each drop-down has at least one item and
                // starts on its first supplier.
                combo.SelectedIndex = 0;
                tableMarques.Controls.Add(label);
                tableMarques.Controls.Add(combo);
                _Choix.Add(combo, Marque.Key);
            }

            SQLReader reader = new SQLReader(string.Format("SELECT no_fournisseur, nom FROM fournisseur WHERE no_fournisseur IN {0}", StringSQL.GenerationINSansEspace(Tous)));
            // Builds a number-to-name map from the rows; a number returned twice keeps its last
            // name. The map reaches the completion handler through ContextReturnData.
            reader.DatasTraitment += delegate (SQLReader Reader, SQLReaderResult Result)
            {
                Dictionary<string, string> Noms = new Dictionary<string, string>();
                while (Result.DataReader.Read())
                    Noms[Convert.ToString(Result.DataReader.GetValue(0))] = Convert.ToString(Result.DataReader.GetValue(1));
                Reader.ContextReturnData = Noms;
            };
            reader.TraitmentComplete += delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // On an error, or when no map came back, the items keep showing their numbers.
                Dictionary<string, string> Noms = Error == null ? Source.ContextReturnData as Dictionary<string, string> : null;
                if (Noms == null)
                    return;
                foreach (VComboBox combo in _Choix.Keys)
                    foreach (FournisseurItem item in combo.Items)
                        if (Noms.ContainsKey(item.No_Fournisseur))
                            item.Nom = Noms[item.No_Fournisseur];
                // Setting Nom does not notify the drop-downs, so they are repainted to show the
                // new ToString text.
                foreach (VComboBox combo in _Choix.Keys)
                    combo.Refresh();
            };
            reader.BeginExecute(this);
        }

        /// <summary>Le fournisseur retenu pour chaque marque.</summary>
        public List<string> SelectedFournisseurs
        {
            get
            {
                // Gives each chosen number once: if brands A {F1, F2} and B {F1} both keep F1, the
                // result is just F1.
                List<string> Result = new List<string>();
                foreach (VComboBox combo in _Choix.Keys)
                    if (combo.SelectedItem != null && !Result.Contains(((FournisseurItem)combo.SelectedItem).No_Fournisseur))
                        Result.Add(((FournisseurItem)combo.SelectedItem).No_Fournisseur);
                return Result;
            }
        }

        private class FournisseurItem
        {
            public readonly string No_Fournisseur;
            public string Nom = "";

            public FournisseurItem(string No_Fournisseur)
            {
                this.No_Fournisseur = No_Fournisseur;
            }

            public override string ToString()
            {
                // Shows the number, for example "F12", until a non-empty name has been applied to
                // the item.
                return Nom != "" ? Nom : No_Fournisseur;
            }
        }
    }
}
