/*
 * Displays a database schema as a read-only tree and finds a join path between two tables named by
 * the user. The constructor builds the designer controls, fills the tree from the given InfoTables
 * through LectureShema, then calls EDCalcul once to set the search button's state. Each edit of
 * either text box calls EDCalcul again, so the button is enabled only while both boxes hold a
 * name. A click on it asks the connection's BaseSchema for the shortest left-join path and shows
 * the result, or a no-path message, in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using ObnoTor;
using logger;
using LoadResources;
using DalvaFen;
using Listes;

namespace Rensaren.Utilitaires
{
    /// <summary>
    /// Read-only dialog that shows the database structure and computes the join path between two
    /// tables.
    /// </summary>
    public class FormBaseInfo : VForm
    {
        /// <summary>
        /// Holds the schema tree; its single "Schéma" column is also its tree column, so every
        /// node's text appears there.
        /// </summary>
        private Listes.BListView bListView1;
        private MelnoBex.Templates.VButtonTemplate vButtonTemplate1;
        private Listes.BColumnHeader bColumnHeader1;
        private MelnoBex.VGroupBox vGroupBox1;
        /// <summary>
        /// The "Calculer" button that starts the path search; EDCalcul alone switches it on and
        /// off.
        /// </summary>
        private MelnoBex.VButton vButton1;
        private MelnoBex.VTextBox vTextBox2;
        /// <summary>
        /// Start table name; vTextBox2 holds the end table name, and both TextChanged handlers feed
        /// EDCalcul.
        /// </summary>
        private MelnoBex.VTextBox vTextBox1;
        private MelnoBex.VLabel vLabel2;
        private MelnoBex.VLabel vLabel1;
        /// <summary>
        /// Without arguments, the dialog shows the schema of the current connection list.
        /// </summary>
        public FormBaseInfo()
            : this(LienSGBDM.SGBDM.ListeConnexions.BaseSchema)
        {
        }

        /// <summary>
        /// Dispose releases this container only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// InitializeComponent must run first, because LectureShema and EDCalcul use the list view,
		/// text boxes and button it creates.
		/// </summary>
		public FormBaseInfo(InfoTables infoTables)
        {
            //
            // Requis pour la prise en charge du Concepteur Windows Forms
            //
            InitializeComponent();

            LectureShema(infoTables);
            // Run once after loading so the search button starts disabled while both boxes are
            // empty.
            EDCalcul();
        }

        /// <summary>
        /// This button is also the form's AcceptButton and CancelButton, so Enter and Escape close
        /// the dialog as well.
        /// </summary>
        private void vButtonTemplate1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Builds the tree: a "Base" root, then one node per table with its type, fields, primary
        /// key and, only when present, indexes and upward and downward relations.
        /// </summary>
        private void LectureShema(InfoTables infoTables)
        {
			// The root is added with a null parent, so it is the only top-level node and every
			// table hangs under it.
			BListViewItem BaseItem=new BListViewItem("Base");
            bListView1.Items.AddTree(BaseItem, null);
            foreach (InfoTable table in infoTables)
            {

				BListViewItem TablItem = new BListViewItem(table.Table);
				bListView1.Items.AddTree(TablItem, BaseItem, false);
                // The first child of a table node is the table's type, as text.
                bListView1.Items.AddTree(new BListViewItem(table.TypeTable.ToString()), TablItem);
				BListViewItem ChamItem = new BListViewItem("Champs");
				bListView1.Items.AddTree(ChamItem, TablItem);
				// One line per field, in the order of table.Champs.
				foreach (DescriptionChamp Desc in table.Champs)
				{
					// Placeholders run out of argument order: {2} is NotNull and {3} is Taille
					// with two decimals, so a size of 50 shows as '50.00', or '50,00' under a
					// French culture.
					bListView1.Items.AddTree(new BListViewItem(String.Format("{0} ({1} '{3:n2}')) NoNull = {2}", Desc.Nom, Desc.TypeChamp, Desc.NotNull, Desc.Taille)), ChamItem);
				}
				// The primary key node is added for every table; when its Index array is empty,
				// the node has no children.
				BListViewItem primary = new BListViewItem(String.Format("Clé Primaire : {0} Unique = {1}",table.ClePrimaire.Cle,table.ClePrimaire.Unique));
                bListView1.Items.AddTree(primary, TablItem);
				for (int i = 0; i < table.ClePrimaire.Index.Length; i++)
				{
					// Primary key Index values are positions in table.Champs.
					bListView1.Items.AddTree(new BListViewItem(String.Format("{0} ({1}) NoNull = {2}", table.Champs[table.ClePrimaire.Index[i]].Nom, table.Champs[table.ClePrimaire.Index[i]].TypeChamp, table.Champs[table.ClePrimaire.Index[i]].NotNull)), primary);
				}
				// A table with no indexes gets no "Index" node at all.
				if (table.Index.Count > 0)
				{
					BListViewItem index = new BListViewItem("Index");
					bListView1.Items.AddTree(index, TablItem);
					// The "Index" node is always added when the table has indexes, but its entries
					// are listed only for a TListIndex.
					if (table.Index is DescriptionCles)
					{
						// Entries are listed only when table.Index is a DescriptionCles; otherwise
						// the "Index" node stays empty.
						foreach (DescriptionCle Desc in table.Index)
						{
							BListViewItem element=new BListViewItem(String.Format("{0} Unique = {1}",Desc.Cle,Desc.Unique));
							bListView1.Items.AddTree(element, index);
							// Index values are positions in table.Champs. For example, {2, 0, -1,
							// 5} lists fields 2 and 0, then stops at -1.
							for (int i = 0; i < Desc.Index.Length; i++)
							{
								// A negative entry ends the key's field list, and later entries
								// are never shown.
								if (Desc.Index[i] < 0)
								{
									break;
								}
								bListView1.Items.AddTree(new BListViewItem(String.Format("{0} ({1}) NoNull = {2}", table.Champs[Desc.Index[i]].Nom, table.Champs[Desc.Index[i]].TypeChamp, table.Champs[Desc.Index[i]].NotNull)), element);
							}
						}
					}
				}
				// Each upward relation gets an "Index" node with local fields, a foreign table
				// node with a "ForeignIndex" node, then Update, Delete and Relation lines, in that
				// order.
				if (table.RelationMontante.Count > 0)
				{
					BListViewItem mont = new BListViewItem("Relation Montante");
					bListView1.Items.AddTree(mont, TablItem);
					foreach (DescriptionRelation Desc in table.RelationMontante)
					{
						BListViewItem relation=new BListViewItem(String.Format("{0}", Desc.Name));
						bListView1.Items.AddTree(relation, mont);
						BListViewItem Indrel = new BListViewItem("Index");
						bListView1.Items.AddTree(Indrel, relation);
						// These positions refer to the current table's fields, read until the
						// first negative entry.
						for (int i = 0; i < Desc.Index.Length; i++)
						{
							if (Desc.Index[i] < 0)
							{
								break;
							}
							bListView1.Items.AddTree(new BListViewItem(String.Format("{0} ({1}) NoNull = {2}", table.Champs[Desc.Index[i]].Nom, table.Champs[Desc.Index[i]].TypeChamp, table.Champs[Desc.Index[i]].NotNull)), Indrel);
						}
						BListViewItem ft = new BListViewItem(Desc.ForeignTable);
						bListView1.Items.AddTree(ft, relation);
						BListViewItem Forind = new BListViewItem("ForeignIndex");
						bListView1.Items.AddTree(Forind, ft);
                        // Foreign index positions refer to the foreign table's fields, so names
                        // are read from that table, not from the current one.
                        InfoTable tableFor=infoTables.ReturnObject(Desc.ForeignTable);
						// Unlike the downward branch, this lookup has no try block, so an
						// exception here leaves LectureShema and the constructor.
						for (int i = 0; i < Desc.ForeignIndex.Length; i++)
						{
							if (Desc.ForeignIndex[i] < 0)
							{
								break;
							}
							bListView1.Items.AddTree(new BListViewItem(String.Format("{0} ({1}) NoNull = {2}", tableFor.Champs[Desc.ForeignIndex[i]].Nom, tableFor.Champs[Desc.ForeignIndex[i]].TypeChamp, tableFor.Champs[Desc.ForeignIndex[i]].NotNull)), Forind);
						}
						// These three lines are added after the foreign table node, so they follow
						// it under the relation node.
						bListView1.Items.AddTree(new BListViewItem(string.Format("Update : {0}", Desc.TypeUpdate)), relation);
						bListView1.Items.AddTree(new BListViewItem(string.Format("Delete : {0}", Desc.TypeDelete)), relation);
						bListView1.Items.AddTree(new BListViewItem(string.Format("Relation : {0}", Desc.TypeRelation)), relation);
					}
				}
				// Downward relations use the same node layout as upward relations.
				if (table.RelationDescendante.Count > 0)
				{
					// In this block Desc is the tree node for the group, not a DescriptionRelation
					// as in the upward loop.
					BListViewItem Desc = new BListViewItem("Relation Descendante");
					bListView1.Items.AddTree(Desc, TablItem);
					foreach (DescriptionRelation descend in table.RelationDescendante)
					{
						BListViewItem relation = new BListViewItem(String.Format("{0}", descend.Name));
						bListView1.Items.AddTree(relation, Desc);
						BListViewItem Indrel = new BListViewItem("Index");
						bListView1.Items.AddTree(Indrel, relation);
						for (int i = 0; i < descend.Index.Length; i++)
						{
							if (descend.Index[i] < 0)
							{
								break;
							}
							bListView1.Items.AddTree(new BListViewItem(String.Format("{0} ({1}) NoNull = {2}", table.Champs[descend.Index[i]].Nom, table.Champs[descend.Index[i]].TypeChamp, table.Champs[descend.Index[i]].NotNull)), Indrel);
						}
						BListViewItem ft = new BListViewItem(descend.ForeignTable);
						bListView1.Items.AddTree(ft, relation);
						BListViewItem Forind = new BListViewItem("ForeignIndex");
						bListView1.Items.AddTree(Forind, ft);
                        InfoTable tableFor=infoTables.ReturnObject(descend.ForeignTable);
						for (int i = 0; i < descend.ForeignIndex.Length; i++)
						{
							if (descend.ForeignIndex[i] < 0)
							{
								break;
							}
							// A failure on one foreign field is swallowed so the remaining fields
							// and the Update/Delete/Relation lines of this relation still appear.
							try
							{
								bListView1.Items.AddTree(new BListViewItem(String.Format("{0} ({1}) NoNull = {2}", tableFor.Champs[descend.ForeignIndex[i]].Nom, tableFor.Champs[descend.ForeignIndex[i]].TypeChamp, tableFor.Champs[descend.ForeignIndex[i]].NotNull)), Forind);
							}
							catch
							{
							}
						}
						bListView1.Items.AddTree(new BListViewItem(string.Format("Update : {0}", descend.TypeUpdate)), relation);
						bListView1.Items.AddTree(new BListViewItem(string.Format("Delete : {0}", descend.TypeDelete)), relation);
						bListView1.Items.AddTree(new BListViewItem(string.Format("Relation : {0}", descend.TypeRelation)), relation);
					}
				}
			}
        }


        /// <summary>
        /// Runs only while EDCalcul has enabled the button, that is, when both trimmed names are
        /// non-empty.
        /// </summary>
        private void vButton1_Click(object sender, EventArgs e)
        {
            try
            {
                // The names are trimmed, so " Clients " is searched as "Clients".
                string depart = vTextBox1.Text.Trim();
                string arrivee = vTextBox2.Text.Trim();
                // The path is always computed on the connection's BaseSchema, whatever InfoTables
                // was given to the constructor. An empty string means no path exists.
                string path = LienSGBDM.SGBDM.ListeConnexions.BaseSchema.GetShortestLeftJoins(depart, arrivee);
                if (path == "")
                {
                    // The text names the end table first, so argument {1} appears before {0}.
                    path = LoadPack.StringFormat("Il n'existe aucun moyen d'atteindre {1} depuis {0}", depart, arrivee);
                }
                // The message box is owned by this form and its title names both tables, for
                // example "Chemin de A vers B".
                MessageBox.Show(this, path, LoadPack.StringFormat("Chemin de {0} vers {1}", depart, arrivee));
            }
            catch (Exception err)
            {
                // Errors are only logged, so the user gets no message when the search fails.
                RensarenLogs.logs.AddEntry(LogType.Error,err);
            }
        }

        /// <summary>
        /// Both text boxes call the same check, so the button state follows any edit of either
        /// name.
        /// </summary>
        private void vTextBox1_TextChanged(object sender, EventArgs e)
        {
            EDCalcul();
        }

        private void vTextBox2_TextChanged(object sender, EventArgs e)
        {
            EDCalcul();
        }
        /// <summary>
        /// Sets the search button from the current text of both boxes; it is called by the
        /// constructor and by both TextChanged handlers.
        /// </summary>
        private void EDCalcul()
        {
            // Whitespace-only input counts as empty, so both trimmed names are needed before a
            // search can start.
            if (vTextBox1.Text.Trim().Length>0 && vTextBox2.Text.Trim().Length>0)
                vButton1.Enabled=true;
            else
                vButton1.Enabled=false;                
        }

        /// <summary>
        /// Releases the designer container when disposing explicitly, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
			Listes.ORecherche ORecherche1 = new Listes.ORecherche();
			this.bColumnHeader1 = new Listes.BColumnHeader();
			this.bListView1 = new Listes.BListView();
			this.vButtonTemplate1 = new MelnoBex.Templates.VButtonTemplate();
			this.vGroupBox1 = new MelnoBex.VGroupBox();
			this.vButton1 = new MelnoBex.VButton();
			this.vTextBox2 = new MelnoBex.VTextBox();
			this.vTextBox1 = new MelnoBex.VTextBox();
			this.vLabel2 = new MelnoBex.VLabel();
			this.vLabel1 = new MelnoBex.VLabel();
			this.vGroupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// bColumnHeader1
			// 
			this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader1.FormatChamp = Listes.ColumnCasing.Style;
			this.bColumnHeader1.IconPackImg = null;
			this.bColumnHeader1.ListView = this.bListView1;
			this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader1.PosIndex = 0;
			this.bColumnHeader1.Text = "Schéma";
			this.bColumnHeader1.Width = 600;
			// 
			// bListView1
			// 
			this.bListView1.AllowDrop = true;
			this.bListView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.bListView1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.bListView1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			ORecherche1.ColonneRecherche = this.bColumnHeader1;
			ORecherche1.OrdreCroissant = true;
			this.bListView1.ColonnesRecherche.Add(ORecherche1);
			this.bListView1.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bListView1.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bListView1.ColorGrille = System.Drawing.Color.LightGray;
			this.bListView1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
			this.bListView1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bListView1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
			this.bListView1.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bListView1.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1});
			this.bListView1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bListView1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bListView1.Location = new System.Drawing.Point(12, 64);
			this.bListView1.Name = "bListView1";
			this.bListView1.Size = new System.Drawing.Size(493, 192);
			this.bListView1.TabIndex = 1;
			this.bListView1.TailleHeader = 20;
			this.bListView1.Tailleligne = 18;
			this.bListView1.Text = "bListView1";
			this.vToolTip.SetToolTip(this.bListView1, "");
			this.bListView1.TreeColumn = this.bColumnHeader1;
			// 
			// vButtonTemplate1
			// 
			this.vButtonTemplate1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonTemplate1.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
			this.vButtonTemplate1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButtonTemplate1.IconSize = 32;
			this.vButtonTemplate1.Image = null;
			this.vButtonTemplate1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplate1.ImageFromIconPack = "Fermer";
			this.vButtonTemplate1.Location = new System.Drawing.Point(430, 262);
			this.vButtonTemplate1.MultiLineLabel = true;
			this.vButtonTemplate1.Name = "vButtonTemplate1";
			this.vButtonTemplate1.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplate1.TabIndex = 2;
			this.vButtonTemplate1.Text = "&Fermer";
			this.vToolTip.SetToolTip(this.vButtonTemplate1, "Ferme la fenêtre");
            this.vButtonTemplate1.UseVisualStyleBackColor = true;
			this.vButtonTemplate1.Click += new System.EventHandler(this.vButtonTemplate1_Click);
			// 
			// vGroupBox1
			// 
			this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox1.Controls.Add(this.vButton1);
			this.vGroupBox1.Controls.Add(this.vTextBox2);
			this.vGroupBox1.Controls.Add(this.vTextBox1);
			this.vGroupBox1.Controls.Add(this.vLabel2);
			this.vGroupBox1.Controls.Add(this.vLabel1);
			this.vGroupBox1.Location = new System.Drawing.Point(12, 12);
			this.vGroupBox1.Name = "vGroupBox1";
			this.vGroupBox1.Size = new System.Drawing.Size(492, 46);
			this.vGroupBox1.TabIndex = 0;
			this.vGroupBox1.TabStop = false;
			this.vGroupBox1.Text = "Calcul de chemins de tables";
			this.vToolTip.SetToolTip(this.vGroupBox1, "");
			// 
			// vButton1
			// 
			this.vButton1.IconSize = 32;
			this.vButton1.ImageFromIconPack = null;
			this.vButton1.Location = new System.Drawing.Point(412, 17);
			this.vButton1.MultiLineLabel = true;
			this.vButton1.Name = "vButton1";
			this.vButton1.Size = new System.Drawing.Size(75, 23);
			this.vButton1.TabIndex = 4;
			this.vButton1.Text = "&Calculer";
			this.vToolTip.SetToolTip(this.vButton1, "");
            this.vButton1.UseVisualStyleBackColor = true;
			this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
			// 
			// vTextBox2
			// 
			this.vTextBox2.ForceColor = false;
			this.vTextBox2.Location = new System.Drawing.Point(295, 20);
			this.vTextBox2.Name = "vTextBox2";
			this.vTextBox2.Size = new System.Drawing.Size(100, 20);
			this.vTextBox2.TabIndex = 3;
			this.vToolTip.SetToolTip(this.vTextBox2, "");
			this.vTextBox2.TextChanged += new System.EventHandler(this.vTextBox2_TextChanged);
			// 
			// vTextBox1
			// 
			this.vTextBox1.ForceColor = false;
			this.vTextBox1.Location = new System.Drawing.Point(100, 19);
			this.vTextBox1.Name = "vTextBox1";
			this.vTextBox1.Size = new System.Drawing.Size(100, 20);
			this.vTextBox1.TabIndex = 1;
			this.vToolTip.SetToolTip(this.vTextBox1, "");
			this.vTextBox1.TextChanged += new System.EventHandler(this.vTextBox1_TextChanged);
			// 
			// vLabel2
			// 
			this.vLabel2.AutoSize = true;
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(206, 22);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(83, 13);
			this.vLabel2.TabIndex = 2;
			this.vLabel2.Text = "Table d\'&arrivée :";
			this.vToolTip.SetToolTip(this.vLabel2, "");
			// 
			// vLabel1
			// 
			this.vLabel1.AutoSize = true;
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(6, 23);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(88, 13);
			this.vLabel1.TabIndex = 0;
			this.vLabel1.Text = "Table de &départ :";
			this.vToolTip.SetToolTip(this.vLabel1, "");
			// 
			// FormBaseInfo
			// 
			this.AcceptButton = this.vButtonTemplate1;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.vButtonTemplate1;
			this.ClientSize = new System.Drawing.Size(517, 295);
			this.Controls.Add(this.vGroupBox1);
			this.Controls.Add(this.vButtonTemplate1);
			this.Controls.Add(this.bListView1);
			this.MinimumSize = new System.Drawing.Size(525, 250);
			this.Name = "FormBaseInfo";
			this.Text = "Structure de la base";
			this.vToolTip.SetToolTip(this, "");
			this.vGroupBox1.ResumeLayout(false);
			this.vGroupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
    }
}
