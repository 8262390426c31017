/*
 * Sets the mailing flag on every member of a client selection. RunPlug keeps the selection's
 * filter. Appliquer turns that filter into a SELECT over the same joins as the client list and
 * reads the member numbers on a background task. It then sends one update per member to the
 * replicator. RunPlug must come first, or the query covers every member.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DesignProgress;
using Filters;
using LienSGBDM;
using MelnoBex;
using ObnoTor;
using PlugIns;
using RepGestionBase.Replication;
using TemplateObjet;

namespace Clients.Masse
{
    /// <summary>
    /// Modification massive des clients (menu de sélection des clients) : reçoit la sélection de la liste des clients
    /// (TypeParam.ListClient, filtre, comme PluginSelectList.Launch la donne, ou TypeParam.Execute, filtre, des travaux sur listes) et inscrit ou retire d'un coup tous ses clients des mailings.
    /// </summary>
    public class ModificationMassif : VForm
    {
        /// <summary>
        /// Tables de la liste des clients (ListeClients), sur lesquelles porte son filtre
        /// </summary>
        private const string Tables = "membre AS m LEFT JOIN familleclient AS ac ON (ac.no_familleclient = m.no_familleclient) LEFT JOIN magasin AS mag ON (mag.no_magasin = ac.no_magasin) " +
            "LEFT JOIN adresses AS ad ON (ad.no_adresses = ac.no_adresses) LEFT JOIN pays AS p ON (p.no_pays = ad.no_pays) LEFT JOIN carte AS cc ON (cc.no_membre = m.no_membre) " +
            "LEFT JOIN codecarte AS ccod ON (ccod.no_carte = cc.no_carte) LEFT JOIN code AS cod ON (cod.no_code = ccod.no_code)";

        /// <summary>
        /// Stays null unless RunPlug receives a matching parameter; null or a blank filter means no
        /// WHERE clause.
        /// </summary>
        private FilterComponent _Filtre = null;

        private VLabel vLabelIntro;
        private VCheckBox vCheckBoxMailing;
        private VButton vButtonAppliquer;

        public ModificationMassif()
        {
            InitializeComponent();
        }

        public override void RunPlug(PluginEntry Options, object Param)
        {
            object[] Donnees = Param as object[];
            // The filter is taken only from an array with at least two entries whose first entry
            // is ListClient or Execute; other parameters leave it unchanged.
            if (Donnees != null && Donnees.Length > 1 && ((PluginSelectList.TypeParam)Donnees[0] == PluginSelectList.TypeParam.ListClient || (PluginSelectList.TypeParam)Donnees[0] == PluginSelectList.TypeParam.Execute))
                _Filtre = Donnees[1] as FilterComponent;
            base.RunPlug(Options, Param);
        }

        private void vButtonAppliquer_Click(object sender, EventArgs e)
        {
            // DISTINCT is needed because the card and code LEFT JOINs repeat a member once per
            // card or code row.
            string Sql = "SELECT DISTINCT m.no_membre FROM " + Tables;
            if (_Filtre != null && _Filtre.SQLFilter.Trim() != "")
                Sql += " WHERE " + _Filtre.SQLFilter;
            // The checkbox is read on the UI thread before the task starts: checked gives "1",
            // unchecked gives "0".
            string Mailing = vCheckBoxMailing.Checked ? "1" : "0";
            Traitment traitement = new Traitment();
            traitement.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                ContexteFrontEnd Contexte = new ContexteFrontEnd(Source);
                Instructions Inst = new Instructions();
                IDbConnection Connexion = Contexte.Pool.GetConnection(Source);
                try
                {
                    using (IDbCommand Commande = Connexion.CreateCommand())
                    {
                        Commande.CommandText = Sql;
                        // Each row read adds one membre update, keyed by the member number as
                        // text, that writes the chosen mailing value.
                        using (IDataReader Lecteur = Commande.ExecuteReader())
                            while (Lecteur.Read())
                                Inst.Add(new InsUpdateMagic("membre", new Field[] { new Field("mailing", Mailing) }, Convert.ToString(Lecteur[0])));
                    }
                }
                finally
                {
                    // The pooled connection is given back even when the query or the read throws.
                    Contexte.Pool.Delock(Connexion);
                }
                // An empty selection sends nothing to the replicator.
                if (Inst.Count > 0)
                    Contexte.SendToReplicateur(Inst, DalvaFen.Constantes.RepPriorities.HighPriority, DalvaFen.Constantes.JobTypes.Replication, null);
            };
            traitement.BeginExecute(this, new object[0]);
        }

        private void InitializeComponent()
        {
            this.vLabelIntro = new VLabel();
            this.vCheckBoxMailing = new VCheckBox();
            this.vButtonAppliquer = new VButton();
            this.SuspendLayout();
            // 
            // vLabelIntro
            // 
            this.vLabelIntro.Location = new Point(12, 12);
            this.vLabelIntro.Name = "vLabelIntro";
            this.vLabelIntro.Size = new Size(300, 32);
            this.vLabelIntro.Text = "Les modifications s'appliquent à tous les clients de la sélection.";
            // 
            // vCheckBoxMailing
            // 
            this.vCheckBoxMailing.Location = new Point(12, 50);
            this.vCheckBoxMailing.Name = "vCheckBoxMailing";
            this.vCheckBoxMailing.Size = new Size(300, 20);
            this.vCheckBoxMailing.Text = "Inclure dans les mailings";
            // 
            // vButtonAppliquer
            // 
            this.vButtonAppliquer.Location = new Point(212, 80);
            this.vButtonAppliquer.Name = "vButtonAppliquer";
            this.vButtonAppliquer.Size = new Size(100, 24);
            this.vButtonAppliquer.Text = "Appliquer";
            this.vButtonAppliquer.Click += new EventHandler(this.vButtonAppliquer_Click);
            // 
            // ModificationMassif
            // 
            this.ClientSize = new Size(324, 116);
            this.Controls.Add(this.vLabelIntro);
            this.Controls.Add(this.vCheckBoxMailing);
            this.Controls.Add(this.vButtonAppliquer);
            this.Name = "ModificationMassif";
            this.Text = "Modification massive des clients";
            this.ResumeLayout(false);
        }
    }
}
