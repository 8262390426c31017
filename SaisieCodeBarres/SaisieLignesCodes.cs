/*
 * Records scanned codes and their quantities against a header row through the replication service,
 * with subclasses supplying the header number and the three write instructions. Each add or delete
 * is sent asynchronously and ends in ApresEcriture, which on the first successful write stores the
 * new header number, then refilters the grid and resets the entry fields. The grid is filtered on
 * the current header number, so that number must be set before FiltreLignes runs. When the form
 * closes, a background task flags the header and asks the saisie list to refresh it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Browse;
using DesignProgress;
using LectureCodeBarres;
using LienSGBDM;
using Listes;
using LoadResources;
using MelnoBex;
using ObnoTor;
using RepClient;
using RepGestionBase.Replication;
using TemplateObjet;

namespace SaisieCodeBarres
{
    /// <summary>
    /// Saisie des codes barres d'une entête (réception, retour) : chaque code lu est écrit avec sa
    /// quantité ; le premier crée l'entête ; une ligne lue par erreur se supprime. À la fermeture
    /// l'entête est marquée à mettre à jour et la liste des saisies propose sa mise à jour.
    /// </summary>
    public abstract class SaisieLignesCodes : VForm
    {
        protected ControlCode controlCodeBarres;
        protected VNumericUpDown vNumQte;
        protected Browse.Browse browseCb;
        protected FlowLayoutPanel vPanelSaisie;
        /// <summary>
        /// Header table name: it gives the line column t.no_&lt;table&gt; used in the filter, the
        /// table whose number is read back after the first write, and the table flagged on close.
        /// </summary>
        private readonly string _TableEntete;
        /// <summary>
        /// Chooses which grid of the saisie list is regenerated on close, and is passed to
        /// AskForMAJ.
        /// </summary>
        private readonly ListeSaisie.ListeSaisieType _TypeSaisie;

        /// <param name="TableEntete">table de l'entête (entrecbar...), sa clé no_ + le nom</param>
        /// <param name="TableLignes">table des codes lus (reccode...), alias t</param>
        protected SaisieLignesCodes(string Titre, string TableEntete, string TableLignes, ListeSaisie.ListeSaisieType TypeSaisie)
        {
            _TableEntete = TableEntete;
            _TypeSaisie = TypeSaisie;
            Text = Titre;
            ClientSize = new Size(640, 420);

            vPanelSaisie = new FlowLayoutPanel();
            vPanelSaisie.Dock = DockStyle.Top;
            vPanelSaisie.Height = 34;
            controlCodeBarres = new ControlCode();
            controlCodeBarres.Champs = "code";
            controlCodeBarres.KeepDisplay = true;
            controlCodeBarres.TypeRecherche = TypeRecherche.Article;
            controlCodeBarres.TextInterieur = "Rechercher par codes...";
            controlCodeBarres.Width = 160;
            vNumQte = Nombre(LoadPack.Translate("Quantité"), 0);
            // Negative quantities can be entered, down to -100000; zero is refused in Ajouter, and
            // Nombre caps the maximum at 1000000.
            vNumQte.Minimum = -100000;
            vNumQte.Value = 1;
            VButton vAjouter = new VButton();
            vAjouter.Text = LoadPack.Translate("&Ajouter");
            vAjouter.Click += delegate { Ajouter(); };
            VButton vSupprimer = new VButton();
            vSupprimer.Text = LoadPack.Translate("&Supprimer");
            vSupprimer.Dock = DockStyle.Bottom;
            vPanelSaisie.Controls.Add(controlCodeBarres);
            vPanelSaisie.Controls.Add(vNumQte);

            browseCb = new Browse.Browse();
            browseCb.Dock = DockStyle.Fill;
            // Lines are read under alias t and keyed on t.no_<TableLignes>.
            browseCb.SqlAddTable = TableLignes + " AS t";
            browseCb.SqlChampDeReference = "t.no_" + TableLignes;
            browseCb.AjouteColonne("t.code", "Code barres", 160, ColumnCasing.Normal);
            browseCb.AjouteColonne("t.qte_d", "Quantité", 80, ColumnCasing.Entier);
            // The grid owns the delete button, and its EventSuppression is routed to Supprimer.
            browseCb.BSupprimer = vSupprimer;
            browseCb.EventSuppression += delegate (object sender, BrowseEventDataArgs e) { Supprimer(e); };

            VButton vFermer = new VButton();
            vFermer.Text = LoadPack.Translate("&Fermer");
            vFermer.Dock = DockStyle.Bottom;
            vFermer.Click += delegate { Close(); };
            // Controls are docked from the last added to the first, so the Fill grid, added first,
            // gets the space left by the top panel and the bottom buttons.
            Controls.Add(browseCb);
            Controls.Add(vPanelSaisie);
            Controls.Add(vSupprimer);
            Controls.Add(vFermer);
            vPanelSaisie.Controls.Add(vAjouter);
            // Enter in the form triggers Ajouter, so a code followed by Enter is recorded without
            // clicking.
            AcceptButton = vAjouter;

            // The grid is filled once the form is visible, using whatever header number the
            // subclass already holds; focus then goes to the code field.
            Shown += delegate { FiltreLignes(); controlCodeBarres.Focus(); };
            // Closing the form in any way triggers the update request.
            FormClosing += delegate { DemandeMiseAJour(); };
        }

        /// <summary>
        /// Adds a caption and a numeric box to the entry panel and returns the box; Decimales sets
        /// its decimal places, the maximum is 1000000, and the minimum is left to the caller.
        /// </summary>
        protected VNumericUpDown Nombre(string Libelle, int Decimales)
        {
            VLabel label = new VLabel();
            label.Text = Libelle;
            label.AutoSize = true;
            label.Margin = new Padding(6, 6, 0, 0);
            VNumericUpDown num = new VNumericUpDown();
            num.DecimalPlaces = Decimales;
            num.Maximum = 1000000;
            num.Width = 80;
            vPanelSaisie.Controls.Add(label);
            vPanelSaisie.Controls.Add(num);
            return num;
        }

        /// <summary>Numéro de l'entête, "" tant qu'elle n'est pas créée.</summary>
        protected abstract string Reference { get; set; }
        /// <summary>L'entête avec sa première ligne.</summary>
        protected abstract Instruction InstructionEntete(string Code, int Qte);
        /// <summary>Une ligne de l'entête existante.</summary>
        protected abstract Instruction InstructionLigne(string Code, int Qte);
        /// <summary>La suppression (mise en quarantaine) d'une ligne lue.</summary>
        protected abstract Instruction InstructionSuppression(string No, string Quarantaine);
        /// <summary>La liste des saisies à rafraîchir (null hors de la liste).</summary>
        protected abstract ListeSaisie ToRefresh { get; }

        private void FiltreLignes()
        {
            // While no header exists the filter uses '0'; quotes in the number are doubled, and
            // quarantined lines are left out. Example: table entrecbar with Reference 12 gives
            // t.no_entrecbar = '12' AND t.quarantaine = 0.
            browseCb.SqlAddWhere = string.Format("t.no_{0} = '{1}' AND t.quarantaine = 0", _TableEntete,
                (Reference == "" ? "0" : Reference).Replace("'", "''"));
            browseCb.GeneListe();
        }

        private void Ajouter()
        {
            // A blank code or a zero quantity does nothing.
            if (controlCodeBarres.Text.Trim() == "" || vNumQte.Value == 0)
                return;
            string Code = controlCodeBarres.Text.Trim();
            int Qte = Convert.ToInt32(vNumQte.Value);
            // The first code creates the header with its line; later codes add lines to the
            // existing header.
            Instruction instruc = Reference == "" ? InstructionEntete(Code, Qte) : InstructionLigne(Code, Qte);
            // The write is sent asynchronously, and ApresEcriture runs with the answer.
            SGBDM.SendToReplicateur(this, LoadPack.Translate("Ajout du code barres"), new SGBDM.SendToReplicateurEndOperationHandler(ApresEcriture), instruc);
        }

        private void Supprimer(BrowseEventDataArgs e)
        {
            Instructions instrucs = new Instructions();
            // One suppression per selected row, its key and quarantine value taken at the same
            // index; all go in one batch, so a single answer reaches ApresEcriture.
            for (int i = 0; i < e.ChampsDeSelection.Length; i++)
                instrucs.Add(InstructionSuppression(Convert.ToString(e.ChampsDeSelection[i]), Convert.ToString(e.Quarantaines[i])));
            SGBDM.SendToReplicateur(this, LoadPack.Translate("Suppression de codes barres"), new SGBDM.SendToReplicateurEndOperationHandler(ApresEcriture), instrucs);
        }

        /// <summary>
        /// Handles the answer to every add and delete sent from this form.
        /// </summary>
        private void ApresEcriture(RepMessage Message)
        {
            // A refused write raises an exception carrying the service's error text, and the entry
            // fields keep their values.
            if (Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new logger.UEG_Exception((uint)GestionBase.DelosException.ErreurInterne, Message.StrErr);
            // On the first successful write the answer text is XML listing the created numbers;
            // the header's number is taken from it for _TableEntete before refiltering, so the new
            // lines show.
            if (Reference == "")
                Reference = SerializableXml<NoReturns>.LoadFromXML(Message.StrErr).ReturnNo_Interne(_TableEntete);
            FiltreLignes();
            // Code cleared and quantity back to 1 for the next scan.
            controlCodeBarres.Text = "";
            vNumQte.Value = 1;
            controlCodeBarres.Focus();
        }

        /// <summary>L'entête existante est marquée à mettre à jour, puis la liste la propose.</summary>
        private void DemandeMiseAJour()
        {
            // No header was created, so there is nothing to flag.
            if (Reference == "")
                return;
            Traitment Demande = new Traitment();
            Demande.TraitmentProc += delegate (Traitment Source, ProgressStats Stats)
            {
                // Sets the header's maj field to 0, sent from inside the background task.
                SGBDM.SendToReplicateur(Source, new InstUpdateNoInterne(_TableEntete, new Field("maj", 0), Reference));
            };
            Demande.TraitmentComplete += delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // Only on success and when opened from the saisie list: the grid matching the type
                // (reception, supplier return, otherwise the inventory one) is regenerated, then
                // the header is offered for update.
                if (Error == null && ToRefresh != null)
                {
                    (_TypeSaisie == ListeSaisie.ListeSaisieType.Reception ? ToRefresh.browseRec
                        : _TypeSaisie == ListeSaisie.ListeSaisieType.RetourFournisseur ? ToRefresh.browseRet : ToRefresh.browseInv).GeneListe();
                    ToRefresh.AskForMAJ(_TypeSaisie, Reference);
                }
            };
            // Runs attached to the owning form when there is one, otherwise to this form.
            Demande.BeginExecute(Owner ?? this);
        }
    }
}
