/*
 * Sets the published flag of si_critmod rows, for one chosen website, on every variant returned by
 * the shared model-selection query, narrowed by the filter received when launched from the
 * selection menu. RunPlug keeps that filter; the Apply button checks the site, builds the query
 * and starts a background Traitment that reads the rows, collects one instruction per variant and
 * sends the batch to the replicator. Variants already on the site are updated either way, while
 * missing ones are inserted only when publishing, so withdrawing never creates rows.
 * PublishCritmod inherits it unchanged for the menu entry, which passes no filter.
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

namespace iCatalog
{
    /// <summary>
    /// Publication en masse des produits (menu de sélection des modèles) : reçoit la sélection
    /// (TypeParam.Execute, filtre de la liste) et publie ou retire d'un coup toutes ses déclinaisons sur un
    /// site Internet (si_critmod).
    /// </summary>
    public class PublishCritmodDirect : VForm
    {
        /// <summary>
        /// Null unless RunPlug received Execute parameters; null or a blank SQLFilter means no
        /// WHERE clause, so every variant of the query is processed.
        /// </summary>
        private FilterComponent _Filtre = null;

        private VLabel vLabelIntro;
        private VLabel vLabelSite;
        private AvTextBox.AvRechFile avRechFileSite;
        private VCheckBox vCheckBoxPublie;
        private VButton vButtonAppliquer;

        public PublishCritmodDirect()
        {
            InitializeComponent();
        }

        public override void RunPlug(PluginEntry Options, object Param)
        {
            object[] Donnees = Param as object[];
            // Expects an object[] with the TypeParam first and the filter second; any other shape
            // leaves _Filtre unchanged.
            if (Donnees != null && Donnees.Length > 1 && (PluginSelectList.TypeParam)Donnees[0] == PluginSelectList.TypeParam.Execute)
                _Filtre = Donnees[1] as FilterComponent;
            base.RunPlug(Options, Param);
        }

        private void vButtonAppliquer_Click(object sender, EventArgs e)
        {
            // Stops before any query when the site check fails.
            if (!avRechFileSite.CheckMustExist(true))
                return;
            string Site = avRechFileSite.Choix;
            // The site test sits in the ON clause so variants with no row for this site still come
            // back, with a null second column.
            string Sql = "SELECT DISTINCT c.no_critmod, sc.no_si_critmod " + PluginSelectModele.SQL +
                " LEFT JOIN si_critmod AS sc ON (sc.no_critmod = c.no_critmod AND sc.no_si_site = @site)";
            if (_Filtre != null && _Filtre.SQLFilter.Trim() != "")
                Sql += " WHERE " + _Filtre.SQLFilter;
            // Publie, Site and Sql are computed here on the UI thread and captured by the
            // background delegate.
            int Publie = vCheckBoxPublie.Checked ? 1 : 0;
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
                        IDbDataParameter Parametre = Commande.CreateParameter();
                        Parametre.ParameterName = "@site";
                        // The site code must convert to a 64-bit integer, or the conversion throws
                        // inside the worker.
                        Parametre.Value = Convert.ToInt64(Site);
                        Commande.Parameters.Add(Parametre);
                        using (IDataReader Lecteur = Commande.ExecuteReader())
                            while (Lecteur.Read())
                            {
                                // Une déclinaison pas encore présentée sur le site y est ajoutée
                                if (Lecteur.IsDBNull(1))
                                {
                                    // Example: with the box unchecked a missing variant adds
                                    // nothing, while an existing row is updated to published 0.
                                    if (Publie == 1)
                                        Inst.Add(new InstructionInsert("si_critmod", new Field("no_critmod", Convert.ToString(Lecteur[0])),
                                            new Field("no_si_site", Site), new Field("published", Publie)));
                                }
                                else
                                    Inst.Add(new InstructionUpdate("si_critmod", new Field[] { new Field("published", Publie) }, Convert.ToString(Lecteur[1])));
                            }
                    }
                }
                finally
                {
                    // The connection is handed back even if the reader throws, and before
                    // instructions are sent.
                    Contexte.Pool.Delock(Connexion);
                }
                // An empty batch sends nothing to the replicator.
                if (Inst.Count > 0)
                    Contexte.SendToReplicateur(Inst, DalvaFen.Constantes.RepPriorities.HighPriority, DalvaFen.Constantes.JobTypes.Replication, null);
            };
            // Runs in the background, so the click handler returns immediately.
            traitement.BeginExecute(this, new object[0]);
        }

        /// <summary>
        /// The check box starts checked, so the default action is to publish.
        /// </summary>
        private void InitializeComponent()
        {
            this.vLabelIntro = new VLabel();
            this.vLabelSite = new VLabel();
            this.avRechFileSite = new AvTextBox.AvRechFile();
            this.vCheckBoxPublie = new VCheckBox();
            this.vButtonAppliquer = new VButton();
            this.SuspendLayout();
            // 
            // vLabelIntro
            // 
            this.vLabelIntro.Location = new Point(12, 12);
            this.vLabelIntro.Name = "vLabelIntro";
            this.vLabelIntro.Size = new Size(340, 32);
            this.vLabelIntro.Text = "La publication s'applique à tous les produits de la sélection.";
            // 
            // vLabelSite
            // 
            this.vLabelSite.Location = new Point(12, 52);
            this.vLabelSite.Name = "vLabelSite";
            this.vLabelSite.Size = new Size(90, 20);
            this.vLabelSite.Text = "Site Internet";
            // 
            // avRechFileSite
            // 
            this.avRechFileSite.Location = new Point(108, 50);
            this.avRechFileSite.Name = "avRechFileSite";
            this.avRechFileSite.Size = new Size(244, 20);
            this.avRechFileSite.TableToUse = AvTextBox.AvRechFile.table.SitesInternet;
            // 
            // vCheckBoxPublie
            // 
            this.vCheckBoxPublie.Checked = true;
            this.vCheckBoxPublie.Location = new Point(12, 80);
            this.vCheckBoxPublie.Name = "vCheckBoxPublie";
            this.vCheckBoxPublie.Size = new Size(340, 20);
            this.vCheckBoxPublie.Text = "Publier sur le site (décoché : retirer du site)";
            // 
            // vButtonAppliquer
            // 
            this.vButtonAppliquer.Location = new Point(252, 110);
            this.vButtonAppliquer.Name = "vButtonAppliquer";
            this.vButtonAppliquer.Size = new Size(100, 24);
            this.vButtonAppliquer.Text = "Appliquer";
            this.vButtonAppliquer.Click += new EventHandler(this.vButtonAppliquer_Click);
            // 
            // PublishCritmodDirect
            // 
            this.ClientSize = new Size(364, 146);
            this.Controls.Add(this.vLabelIntro);
            this.Controls.Add(this.vLabelSite);
            this.Controls.Add(this.avRechFileSite);
            this.Controls.Add(this.vCheckBoxPublie);
            this.Controls.Add(this.vButtonAppliquer);
            this.Name = "PublishCritmodDirect";
            this.Text = "Publication en masse des produits";
            this.ResumeLayout(false);
        }
    }
}

namespace iCatalog.ManageWebsites
{
    /// <summary>
    /// Publication en masse des produits depuis le menu : sans sélection, elle porte sur tous les
    /// produits.
    /// </summary>
    public class PublishCritmod : PublishCritmodDirect
    {
    }
}
