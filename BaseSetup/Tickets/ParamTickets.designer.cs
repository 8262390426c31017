namespace BaseSetup.Tickets
{
  partial class ParamTickets
  {
    /// <summary> 
    /// Variable nécessaire au concepteur.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Nettoyage des ressources utilisées.
    /// </summary>
    /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Code généré par le Concepteur de composants

    /// <summary> 
    /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
    /// le contenu de cette méthode avec l'éditeur de code.
    /// </summary>
    private void InitializeComponent()
    {
      this.browseColumnHeaderLib = new Browse.BrowseColumnHeader();
      this.browseColumnHeaderMagasins = new Browse.BrowseColumnHeader();
      ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).BeginInit();
      this.vTabControl.SuspendLayout();
      this.vTabPageMain.SuspendLayout();
      this.SuspendLayout();
      // 
      // vToolTip
      // 
      this.vToolTip.SetToolTip(this.vSeparator1, "");
      this.vToolTip.SetToolTip(this.vSeparator2, "");
      // 
      // vLabelTxt
      // 
      this.vLabelTxt.Text = "Gérez ici les étiquettes.";
      this.vToolTip.SetToolTip(this.vLabelTxt, "");
      // 
      // vButtonClose
      // 
      this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
      // 
      // vButtonSelect
      // 
      this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l\'élément");
      // 
      // vButtonCreate
      // 
      this.vToolTip.SetToolTip(this.vButtonCreate, "Crée un nouvel enregistrement");
      // 
      // vButtonModify
      // 
      this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l\'enregistrement actuellement sélectionné");
      // 
      // vButtonDelete
      // 
      this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l\'enregistrement actuellement sélectionné");
      // 
      // vPictureBox
      // 
      this.vToolTip.SetToolTip(this.vPictureBox, "");
      // 
      // vTabControl
      // 
      this.vToolTip.SetToolTip(this.vTabControl, "");
      // 
      // vTabPageMain
      // 
      this.vToolTip.SetToolTip(this.vTabPageMain, "");
      // 
      // browse
      // 
      this.browse.Columns.AddRange(new Listes.BColumnHeader[] {this.browseColumnHeaderLib, this.browseColumnHeaderMagasins});
      this.browse.SqlAddTable = "ticket AS t LEFT JOIN magasin AS m ON (t.no_magasin = m.no_magasin)";
      this.browse.SqlChampDeReference = "t.no_ticket";
      this.browse.TailleHeader = 20;
      this.browse.Tailleligne = 18;
      this.browse.TailleSupHeader = 20;
      this.vToolTip.SetToolTip(this.browse, "");
      this.browse.TypeFormSaisie = "BaseSetup.TicketDesigner,BaseSetup";
      // 
      // browseColumnHeaderLib
      // 
      this.browseColumnHeaderLib.ChampSQL = "t.libelle";
      this.browseColumnHeaderLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.browseColumnHeaderLib.ColForeColor = System.Drawing.Color.Black;
      this.browseColumnHeaderLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.browseColumnHeaderLib.ForeColor = System.Drawing.SystemColors.ControlText;
      this.browseColumnHeaderLib.IconPackImg = null;
      this.browseColumnHeaderLib.ListView = this.browse;
      this.browseColumnHeaderLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.browseColumnHeaderLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.browseColumnHeaderLib.Text = "Libellé";
      this.browseColumnHeaderLib.Width = 250;
      // 
      // browseColumnHeaderMagasins
      // 
      this.browseColumnHeaderMagasins.ChampSQL = "coalesce(m.no_magasin, \'Tous\')";
      this.browseColumnHeaderMagasins.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.browseColumnHeaderMagasins.ColForeColor = System.Drawing.Color.Black;
      this.browseColumnHeaderMagasins.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.browseColumnHeaderMagasins.ForeColor = System.Drawing.SystemColors.ControlText;
      this.browseColumnHeaderMagasins.IconPackImg = null;
      this.browseColumnHeaderMagasins.ListView = this.browse;
      this.browseColumnHeaderMagasins.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.browseColumnHeaderMagasins.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.browseColumnHeaderMagasins.Text = "Magasin";
      this.browseColumnHeaderMagasins.Width = 120;
      // 
      // ParamTickets
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(448, 286);
      this.Intro = "Gérez ici les étiquettes.";
      this.Name = "ParamTickets";
      this.Text = "Fenêtre des tickets";
      this.vToolTip.SetToolTip(this, "");
      ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
      this.vTabControl.ResumeLayout(false);
      this.vTabPageMain.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    private Browse.BrowseColumnHeader browseColumnHeaderLib;
    private Browse.BrowseColumnHeader browseColumnHeaderMagasins;
  }
}
