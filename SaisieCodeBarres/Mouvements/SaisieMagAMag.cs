/*
 * Lets the user enter, for one model taken from the filter, the quantity of each size to move from
 * a sending store to a receiving store within the transfer in progress. SetBrowseContext must come
 * first, since it supplies the LieurFiche, the ManageTransfert and the filter. LoadData then
 * builds the WorkEnvironment for the model, fills both store lists and calls Tailles. Tailles
 * rebuilds the size grid and the _Quantites map whenever either store changes. Valider adds each
 * quantity to the transfer and stops on the first refusal. It then sends the write to the
 * replicator, reloads the transfer by its number and allows closing it on the LieurFiche.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Filters;
using GestionBase.ClassWrite;
using InfosReaders;
using LienSGBDM;
using Listes;
using LoadResources;
using MelnoBex;
using ObnoTor;
using RepClient;
using RepGestionBase.Replication;
using TelleLio.Lieur;
using TemplateObjet;
using zenbeVex;

namespace Mouvements
{
    /// <summary>
    /// Saisie manuelle d'un transfert de magasin à magasin (005 LieurFiche, transfert en cours), contexte
    /// { lieur, transfert, filtre des modèles } : pour le modèle, ses tailles au magasin émetteur, leur stock
    /// après le transfert et la quantité à transférer au magasin récepteur. Valider contrôle les quantités sur
    /// le stock (059 ManageTransfert) et écrit le transfert par la session ; « Clôturer » le clôt ensuite.
    /// </summary>
    public class SaisieMagAMag : FenetreTransfert
    {
        /// <summary>
        /// The lieur, transfer and filter are set by SetBrowseContext; _Environnement stays null
        /// until LoadData builds it.
        /// </summary>
        private LieurFiche _Lieur;
        private ManageTransfert _Transfert;
        private FilterComponent _Filtre;
        private WorkEnvironment _Environnement;
        /// <summary>
        /// Both lists hold the same InfosMagasin objects from SGBDM.Magasins and show each store by
        /// its Libelle.
        /// </summary>
        private VComboBox vMagasinE, vMagasinR;
        private TableLayoutPanel vTailles;
        private VLabel vModele;
        /// <summary>La quantité à transférer de chaque taille (no_libtaille) du magasin émetteur.</summary>
        private readonly Dictionary<string, VNumericUpDown> _Quantites = new Dictionary<string, VNumericUpDown>();

        public SaisieMagAMag()
        {
            Text = LoadPack.Translate("Saisie d'un transfert de magasin à magasin");
            ClientSize = new Size(440, 300);
            vModele = new VLabel { Dock = DockStyle.Top, Height = 22 };
            vMagasinE = new VComboBox { Name = "vMagasinE", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Libelle", Width = 190 };
            vMagasinR = new VComboBox { Name = "vMagasinR", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Libelle", Width = 190 };
            // The stock after transfer and the quantity shown both depend on the pair of stores,
            // so a change in either list rebuilds the whole grid.
            vMagasinE.SelectedIndexChanged += delegate { Tailles(); };
            vMagasinR.SelectedIndexChanged += delegate { Tailles(); };
            FlowLayoutPanel Magasins = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30 };
            Magasins.Controls.AddRange(new Control[] { vMagasinE, new VLabel { Text = "→", AutoSize = true }, vMagasinR });
            // Column 0 holds the size label, column 1 the stock after transfer and column 2 the
            // quantity input, with row 0 used for headers.
            vTailles = new TableLayoutPanel { Name = "vTailles", Dock = DockStyle.Fill, ColumnCount = 3, AutoScroll = true };

            // The Fill grid is added before the Top controls so that vModele docks at the very
            // top, the store bar docks under it and the grid takes what remains.
            Controls.Add(vTailles);
            Controls.Add(Magasins);
            Controls.Add(vModele);
            AjouteBoutons("&Fermer");
        }

        /// <summary>Les tailles du modèle au magasin émetteur : stock après le transfert, quantité à transférer.</summary>
        private void Tailles()
        {
            InfosMagasin MagasinE = vMagasinE.SelectedItem as InfosMagasin, MagasinR = vMagasinR.SelectedItem as InfosMagasin;
            // Selection changes fired while LoadData is still filling the lists arrive with a list
            // unselected, and they are ignored here.
            if (_Environnement == null || MagasinE == null || MagasinR == null) return;
            // Rows and map entries are cleared together so that each key in _Quantites matches
            // exactly one visible row.
            vTailles.Controls.Clear();
            _Quantites.Clear();
            vTailles.Controls.Add(new VLabel { Text = LoadPack.Translate("Taille"), AutoSize = true }, 0, 0);
            vTailles.Controls.Add(new VLabel { Text = LoadPack.Translate("Stock"), AutoSize = true }, 1, 0);
            vTailles.Controls.Add(new VLabel { Text = LoadPack.Translate("A transférer"), AutoSize = true }, 2, 0);
            foreach (TLibTaille Taille in _Environnement.Grille_Taille.LibTailles)
            {
                InfosArticle ArticleE = _Environnement.GetArticleForMagasinAndTaille(MagasinE.NoMagasin, Taille.No_Interne);
                // A size with no article at the sending store gets neither a row nor an entry, so
                // Valider never sees it.
                if (ArticleE == null) continue;
                // The row index follows the count of kept sizes, so skipped sizes leave no gaps;
                // with sizes S, M and L and no M article, S goes on row 1 and L on row 2.
                int Ligne = _Quantites.Count + 1;
                // The input starts at the quantity the transfer already holds for this article
                // towards the receiving store, so reopening shows earlier entries.
                VNumericUpDown Quantite = new VNumericUpDown { Name = "qte" + Taille.Libelle, Minimum = 0, Maximum = 99999, Value = _Transfert.GetQteATransferer(ArticleE, MagasinR) };
                // The key is the size's No_Interne; Dictionary.Add throws if the grid lists the
                // same size twice.
                _Quantites.Add(Taille.No_Interne, Quantite);
                vTailles.Controls.Add(new VLabel { Text = Taille.Libelle, AutoSize = true }, 0, Ligne);
                vTailles.Controls.Add(new VLabel { Text = _Transfert.GetQteEnStockApresTransfert(ArticleE).ToString(), AutoSize = true }, 1, Ligne);
                vTailles.Controls.Add(Quantite, 2, Ligne);
            }
        }

        /// <summary>
        /// Les quantités saisies dans le transfert (refusées au-delà du stock de l'émetteur), puis son écriture
        /// par la session ; le transfert est relu sous son numéro.
        /// </summary>
        protected override void Valider()
        {
            InfosMagasin MagasinE = vMagasinE.SelectedItem as InfosMagasin, MagasinR = vMagasinR.SelectedItem as InfosMagasin;
            // A missing store, or the same store on both sides, returns without a message and
            // leaves the window open.
            if (MagasinE == null || MagasinR == null || MagasinE == MagasinR) return;
            foreach (KeyValuePair<string, VNumericUpDown> Quantite in _Quantites)
            {
                InfosArticle ArticleE = _Environnement.GetArticleForMagasinAndTaille(MagasinE.NoMagasin, Quantite.Key);
                // The receiving article for the same size goes through AssumeExistsArticleR,
                // together with the sending article and the receiving store.
                InfosArticle ArticleR = _Environnement.AssumeExistsArticleR(_Environnement.GetArticleForMagasinAndTaille(MagasinR.NoMagasin, Quantite.Key), ArticleE, MagasinR);
                // Every row is sent, zeros included; the decimal input, bounded from 0 to 99999,
                // is truncated to int.
                if (!_Transfert.NouveauTransfert(ArticleE, ArticleR, (int)Quantite.Value.Value))
                {
                    // Rollback comes before the warning, and the return keeps the window open so
                    // the quantities can be corrected.
                    _Transfert.Rollback();
                    MessageBox.Show(this, LoadPack.StringFormat("La quantité de la taille {0} dépasse le stock du magasin émetteur.", ArticleE.Taille.Libelle), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            ProgressTraitment Ecriture = new ProgressTraitment();
            RepMessage Reponse = SGBDM.SendToReplicateur(Ecriture, _Transfert.Enregistrer(Ecriture, SGBDM.ListeConnexions));
            // Any answer other than OK rolls back and throws the RepException built from the
            // reply, without closing the window.
            if (Reponse.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
            {
                _Transfert.Rollback();
                throw new RepGestionBase.RepException(Reponse);
            }
            // An existing transfer keeps its number; a new one takes the enttra number that the
            // replicator returned as XML in StrErr.
            string No = _Transfert.Exists ? _Transfert.NoTransfert : SerializableXml<NoReturns>.LoadFromXML(Reponse.StrErr).ReturnNo_Interne("enttra");
            _Transfert.ChargerTransfert(Ecriture, SGBDM.ListeConnexions, No);
            // _Valide is set before Close so that GetIfRecordValidated reports the record as
            // validated.
            _Lieur.AllowCloturerTransfert();
            _Valide = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>Context : { le LieurFiche, son transfert en cours, le filtre des modèles }.</summary>
        public override void SetBrowseContext(object Data)
        {
            // Data must be an object array whose first three items are, in order, the lieur, the
            // transfer and the filter; any other shape throws a cast or index exception.
            object[] Contexte = (object[])Data;
            _Lieur = (LieurFiche)Contexte[0];
            _Transfert = (ManageTransfert)Contexte[1];
            _Filtre = (FilterComponent)Contexte[2];
        }

        /// <summary>Le modèle du filtre, entre les magasins de sa ligne dans le transfert (sinon les deux premiers).</summary>
        public override void LoadData(object Reference, bool Clone = false)
        {
            // Only the first model of the filter is used, and an empty result throws here.
            string NoCritmod = EnteteTransfert.Modeles(_Filtre)[0];
            _Environnement = WorkEnvironment.CreateForNoCritmod(new ProgressTraitment(), SGBDM.ListeConnexions, SGBDM.Magasins, _Transfert, NoCritmod);
            vModele.Text = _Environnement.Modele.Libelle + " " + _Environnement.CritMod.Libelle + " (" + _Transfert.LibelleCodeTransfert + ")";
            string NoE = null, NoR = null;
            // When several transfer lines carry this model, the stores of the last matching line
            // are kept.
            foreach (ManageTransfertLigne Ligne in _Transfert.LignesTra)
                if (Ligne.NoCritmod == NoCritmod)
                {
                    NoE = Ligne.NoMagasinE;
                    NoR = Ligne.NoMagasinR;
                }
            foreach (InfosMagasin Magasin in SGBDM.Magasins)
            {
                vMagasinE.Items.Add(Magasin);
                vMagasinR.Items.Add(Magasin);
                // The sending store is the line's store or, with no line, the first store in the
                // list; with stores A, B and C this selects A.
                if (Magasin.NoMagasin == NoE || (NoE == null && vMagasinE.SelectedItem == null)) vMagasinE.SelectedItem = Magasin;
                // The receiving store is the line's store or, with no line, the first store other
                // than the current sending one; with A, B and C this gives A → B.
                if (Magasin.NoMagasin == NoR || (NoR == null && vMagasinR.SelectedItem == null && Magasin != vMagasinE.SelectedItem)) vMagasinR.SelectedItem = Magasin;
            }
            // It is called explicitly because the selection events may have fired while one list
            // was still empty.
            Tailles();
        }

        public override object GetActiveReference()
        {
            // It stays null until SetBrowseContext has provided a transfer.
            return _Transfert == null ? null : _Transfert.NoTransfert;
        }
    }
}
