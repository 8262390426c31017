/*
 * Sets up a search text box for choosing a model and its criteria. The constructor first builds
 * sixteen column headers through InitializeComponent. It then fixes the selected field list and
 * forces header formats against the "_v" view alias. ForceFormat has to run after
 * InitializeComponent, because the header fields are null until that method creates them. The
 * Champ override returns the fixed field list and discards outside writes, so only the constructor
 * sets it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Listes;
using Browse;
using DalvaFen;

namespace AvTextBox
{
   public class AvCritmod : AvRecherche
   {
      /// <summary>
      /// Column headers for the result list. The numeric suffix does not follow display order,
      /// which comes from the AddRange order and the PosIndex values set in InitializeComponent.
      /// </summary>
      private BrowseColumnHeader browseColumnHeaderMod1;
      private BrowseColumnHeader browseColumnHeaderMod2;
      private BrowseColumnHeader browseColumnHeaderMod3;
      private BrowseColumnHeader browseColumnHeaderMod4;
      private BrowseColumnHeader browseColumnHeaderMod5;
      private BrowseColumnHeader browseColumnHeaderMod6;
      private BrowseColumnHeader browseColumnHeaderMod7;
      private BrowseColumnHeader browseColumnHeaderMod8;
      private BrowseColumnHeader browseColumnHeaderMod9;
      private BrowseColumnHeader browseColumnHeaderMod10;
      private BrowseColumnHeader browseColumnHeaderMod11;
      private BrowseColumnHeader browseColumnHeaderMod12;
      private BrowseColumnHeader browseColumnHeaderMod13;
      private BrowseColumnHeader browseColumnHeaderMod14;
      private BrowseColumnHeader browseColumnHeaderMod15;
      private BrowseColumnHeader browseColumnHeaderMod16;

      /// <summary>
      /// Hidden from the property grid and never serialized, so the designer cannot store a value.
      /// The empty setter drops any assignment, which keeps the field list written in the
      /// constructor.
      /// </summary>
      [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public override string Champ
      {
         get
         {
            return base.Champ;
         }
         set
         {
         }
      }

      private System.ComponentModel.IContainer components = null;

      public AvCritmod()
      {
         InitializeComponent();

         //ON DEFINI LA PROCEDURE DE FORMATAGE
         ProStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PModele);
         PremierMembre = true;
         // Written through base because this class's own Champ setter ignores every value.
         base.Champ = "m.code_modele, m.libelle, c.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle";

         // The "_v" argument matches the alias given to the view in SqlAddTable.
         // browseColumnHeaderMod12 gets no forced format and keeps its designer Date formatting.
         AutoFormat.ForceFormat(browseColumnHeaderMod1, FormatHeaderType.Code_Modele, "_v");
         AutoFormat.ForceFormat(browseColumnHeaderMod2, FormatHeaderType.Niveau1, "_v");
         AutoFormat.ForceFormat(browseColumnHeaderMod3, FormatHeaderType.Niveau2, "_v");
         AutoFormat.ForceFormat(browseColumnHeaderMod4, FormatHeaderType.Niveau3, "_v");
         AutoFormat.ForceFormat(browseColumnHeaderMod9, FormatHeaderType.Niveau4, "_v");
         AutoFormat.ForceFormat(browseColumnHeaderMod13, FormatHeaderType.Categorie1, "_v");
         AutoFormat.ForceFormat(browseColumnHeaderMod14, FormatHeaderType.Categorie2, "_v");
         AutoFormat.ForceFormat(browseColumnHeaderMod15, FormatHeaderType.Categorie3, "_v");
         AutoFormat.ForceFormat(browseColumnHeaderMod16, FormatHeaderType.Categorie4, "_v");
         AutoFormat.ForceFormat(browseColumnHeaderMod11, FormatHeaderType.Saison, "_v");
         AutoFormat.ForceFormat(browseColumnHeaderMod10, FormatHeaderType.Collection, "_v");
         AutoFormat.ForceFormat(browseColumnHeaderMod5, FormatHeaderType.Sous_famille, "_v");
         AutoFormat.ForceFormat(browseColumnHeaderMod6, FormatHeaderType.Marque, "_v");
         AutoFormat.ForceFormat(browseColumnHeaderMod8, FormatHeaderType.Critere, "_v");
         AutoFormat.ForceFormat(browseColumnHeaderMod7, FormatHeaderType.Modele, "_v");
      }

      #region Code généré par le Concepteur de composants

      /// <summary> 
      /// Nettoyage des ressources utilisées.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // Nothing in this class assigns components, so the guard skips and only base.Dispose is
         // reached.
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvCritmod));
         this.browseColumnHeaderMod1 = new Browse.BrowseColumnHeader();
         this.browseColumnHeaderMod7 = new Browse.BrowseColumnHeader();
         this.browseColumnHeaderMod2 = new Browse.BrowseColumnHeader();
         this.browseColumnHeaderMod3 = new Browse.BrowseColumnHeader();
         this.browseColumnHeaderMod4 = new Browse.BrowseColumnHeader();
         this.browseColumnHeaderMod9 = new Browse.BrowseColumnHeader();
         this.browseColumnHeaderMod5 = new Browse.BrowseColumnHeader();
         this.browseColumnHeaderMod13 = new Browse.BrowseColumnHeader();
         this.browseColumnHeaderMod14 = new Browse.BrowseColumnHeader();
         this.browseColumnHeaderMod15 = new Browse.BrowseColumnHeader();
         this.browseColumnHeaderMod16 = new Browse.BrowseColumnHeader();
         this.browseColumnHeaderMod6 = new Browse.BrowseColumnHeader();
         this.browseColumnHeaderMod8 = new Browse.BrowseColumnHeader();
         this.browseColumnHeaderMod10 = new Browse.BrowseColumnHeader();
         this.browseColumnHeaderMod11 = new Browse.BrowseColumnHeader();
         this.browseColumnHeaderMod12 = new Browse.BrowseColumnHeader();
         this.SuspendLayout();
         // 
         // vBRecherche
         // 
         this.vBRecherche.Location = new System.Drawing.Point(207, 0);
         // 
         // vSaisieText
         // 
         this.vSaisieText.Size = new System.Drawing.Size(206, 21);
         // 
         // browseColumnHeaderMod1
         // 
         this.browseColumnHeaderMod1.ChampSQL = "code_modele";
         this.browseColumnHeaderMod1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.browseColumnHeaderMod1.ColForeColor = System.Drawing.Color.Black;
         this.browseColumnHeaderMod1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod1.ForeColor = System.Drawing.SystemColors.ControlText;
         this.browseColumnHeaderMod1.IconPackImg = null;
         this.browseColumnHeaderMod1.ImageIndex = 0;
         this.browseColumnHeaderMod1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
         this.browseColumnHeaderMod1.PosIndex = 0;
         this.browseColumnHeaderMod1.Text = "Code modèle";
         this.browseColumnHeaderMod1.Width = 90;
         // 
         // browseColumnHeaderMod7
         // 
         this.browseColumnHeaderMod7.ChampSQL = "mod_libelle";
         this.browseColumnHeaderMod7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.browseColumnHeaderMod7.ColForeColor = System.Drawing.Color.Black;
         this.browseColumnHeaderMod7.ColonneEdit = true;
         this.browseColumnHeaderMod7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod7.ForeColor = System.Drawing.SystemColors.ControlText;
         this.browseColumnHeaderMod7.IconPackImg = null;
         this.browseColumnHeaderMod7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
         this.browseColumnHeaderMod7.PosIndex = 6;
         this.browseColumnHeaderMod7.Text = "Libellé";
         this.browseColumnHeaderMod7.Width = 100;
         // 
         // browseColumnHeaderMod2
         // 
         this.browseColumnHeaderMod2.ChampSQL = "niveau1";
         this.browseColumnHeaderMod2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.browseColumnHeaderMod2.ColForeColor = System.Drawing.Color.Black;
         this.browseColumnHeaderMod2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod2.ForeColor = System.Drawing.SystemColors.ControlText;
         this.browseColumnHeaderMod2.IconPackImg = null;
         this.browseColumnHeaderMod2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
         this.browseColumnHeaderMod2.PosIndex = 1;
         this.browseColumnHeaderMod2.Text = "Niveau 1";
         this.browseColumnHeaderMod2.Width = 60;
         // 
         // browseColumnHeaderMod3
         // 
         this.browseColumnHeaderMod3.ChampSQL = "niveau2";
         this.browseColumnHeaderMod3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.browseColumnHeaderMod3.ColForeColor = System.Drawing.Color.Black;
         this.browseColumnHeaderMod3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod3.ForeColor = System.Drawing.SystemColors.ControlText;
         this.browseColumnHeaderMod3.IconPackImg = null;
         this.browseColumnHeaderMod3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
         this.browseColumnHeaderMod3.PosIndex = 2;
         this.browseColumnHeaderMod3.Text = "Niveau 2";
         this.browseColumnHeaderMod3.Width = 60;
         // 
         // browseColumnHeaderMod4
         // 
         this.browseColumnHeaderMod4.ChampSQL = "niveau3";
         this.browseColumnHeaderMod4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.browseColumnHeaderMod4.ColForeColor = System.Drawing.Color.Black;
         this.browseColumnHeaderMod4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod4.ForeColor = System.Drawing.SystemColors.ControlText;
         this.browseColumnHeaderMod4.IconPackImg = null;
         this.browseColumnHeaderMod4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
         this.browseColumnHeaderMod4.PosIndex = 3;
         this.browseColumnHeaderMod4.Text = "Niveau 3";
         this.browseColumnHeaderMod4.Width = 60;
         // 
         // browseColumnHeaderMod9
         // 
         this.browseColumnHeaderMod9.ChampSQL = "niveau4";
         this.browseColumnHeaderMod9.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod9.ColForeColor = System.Drawing.Color.Black;
         this.browseColumnHeaderMod9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod9.ForeColor = System.Drawing.SystemColors.ControlText;
         this.browseColumnHeaderMod9.IconPackImg = null;
         this.browseColumnHeaderMod9.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
         this.browseColumnHeaderMod9.PosIndex = 8;
         this.browseColumnHeaderMod9.Text = "Niveau 4";
         this.browseColumnHeaderMod9.Width = 60;
         // 
         // browseColumnHeaderMod5
         // 
         this.browseColumnHeaderMod5.ChampSQL = "code_rfs";
         this.browseColumnHeaderMod5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.browseColumnHeaderMod5.ColForeColor = System.Drawing.Color.Black;
         this.browseColumnHeaderMod5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod5.ForeColor = System.Drawing.SystemColors.ControlText;
         this.browseColumnHeaderMod5.IconPackImg = null;
         this.browseColumnHeaderMod5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
         this.browseColumnHeaderMod5.PosIndex = 4;
         this.browseColumnHeaderMod5.Text = "Sous famille";
         this.browseColumnHeaderMod5.Width = 75;
         // 
         // browseColumnHeaderMod13
         // 
         this.browseColumnHeaderMod13.ChampSQL = "categorie1";
         this.browseColumnHeaderMod13.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod13.ColForeColor = System.Drawing.Color.Black;
         this.browseColumnHeaderMod13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod13.ForeColor = System.Drawing.SystemColors.ControlText;
         this.browseColumnHeaderMod13.IconPackImg = null;
         this.browseColumnHeaderMod13.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
         this.browseColumnHeaderMod13.PosIndex = 6;
         this.browseColumnHeaderMod13.Text = "Catégorie 1";
         this.browseColumnHeaderMod13.Width = 60;
         // 
         // browseColumnHeaderMod14
         // 
         this.browseColumnHeaderMod14.ChampSQL = "categorie2";
         this.browseColumnHeaderMod14.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod14.ColForeColor = System.Drawing.Color.Black;
         this.browseColumnHeaderMod14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod14.ForeColor = System.Drawing.SystemColors.ControlText;
         this.browseColumnHeaderMod14.IconPackImg = null;
         this.browseColumnHeaderMod14.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
         this.browseColumnHeaderMod14.PosIndex = 7;
         this.browseColumnHeaderMod14.Text = "Catégorie 2";
         this.browseColumnHeaderMod14.Width = 60;
         // 
         // browseColumnHeaderMod15
         // 
         this.browseColumnHeaderMod15.ChampSQL = "categorie3";
         this.browseColumnHeaderMod15.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod15.ColForeColor = System.Drawing.Color.Black;
         this.browseColumnHeaderMod15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod15.ForeColor = System.Drawing.SystemColors.ControlText;
         this.browseColumnHeaderMod15.IconPackImg = null;
         this.browseColumnHeaderMod15.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
         this.browseColumnHeaderMod15.PosIndex = 8;
         this.browseColumnHeaderMod15.Text = "Catégorie 3";
         this.browseColumnHeaderMod15.Width = 60;
         // 
         // browseColumnHeaderMod16
         // 
         this.browseColumnHeaderMod16.ChampSQL = "categorie4";
         this.browseColumnHeaderMod16.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod16.ColForeColor = System.Drawing.Color.Black;
         this.browseColumnHeaderMod16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod16.ForeColor = System.Drawing.SystemColors.ControlText;
         this.browseColumnHeaderMod16.IconPackImg = null;
         this.browseColumnHeaderMod16.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
         this.browseColumnHeaderMod16.PosIndex = 9;
         this.browseColumnHeaderMod16.Text = "Catégorie 4";
         this.browseColumnHeaderMod16.Width = 60;
         // 
         // browseColumnHeaderMod6
         // 
         this.browseColumnHeaderMod6.ChampSQL = "marque_nom";
         this.browseColumnHeaderMod6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.browseColumnHeaderMod6.ColForeColor = System.Drawing.Color.Black;
         this.browseColumnHeaderMod6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod6.ForeColor = System.Drawing.SystemColors.ControlText;
         this.browseColumnHeaderMod6.IconPackImg = null;
         this.browseColumnHeaderMod6.ImageIndex = 0;
         this.browseColumnHeaderMod6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
         this.browseColumnHeaderMod6.PosIndex = 5;
         this.browseColumnHeaderMod6.Text = "Marque";
         this.browseColumnHeaderMod6.Width = 75;
         // 
         // browseColumnHeaderMod8
         // 
         this.browseColumnHeaderMod8.ChampSQL = "crit_libelle";
         this.browseColumnHeaderMod8.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.browseColumnHeaderMod8.ColForeColor = System.Drawing.Color.Black;
         this.browseColumnHeaderMod8.ColonneEdit = true;
         this.browseColumnHeaderMod8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod8.ForeColor = System.Drawing.SystemColors.ControlText;
         this.browseColumnHeaderMod8.IconPackImg = null;
         this.browseColumnHeaderMod8.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
         this.browseColumnHeaderMod8.PosIndex = 7;
         this.browseColumnHeaderMod8.Text = "Critère";
         this.browseColumnHeaderMod8.Width = 100;
         // 
         // browseColumnHeaderMod10
         // 
         this.browseColumnHeaderMod10.ChampSQL = "col_libelle";
         this.browseColumnHeaderMod10.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.browseColumnHeaderMod10.ColForeColor = System.Drawing.Color.Black;
         this.browseColumnHeaderMod10.ColonneEdit = true;
         this.browseColumnHeaderMod10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod10.ForeColor = System.Drawing.SystemColors.ControlText;
         this.browseColumnHeaderMod10.IconPackImg = null;
         this.browseColumnHeaderMod10.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
         this.browseColumnHeaderMod10.PosIndex = 0;
         this.browseColumnHeaderMod10.Text = "Collection";
         this.browseColumnHeaderMod10.Width = 60;
         // 
         // browseColumnHeaderMod11
         // 
         this.browseColumnHeaderMod11.ChampSQL = "saison";
         this.browseColumnHeaderMod11.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.browseColumnHeaderMod11.ColForeColor = System.Drawing.Color.Black;
         this.browseColumnHeaderMod11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod11.ForeColor = System.Drawing.SystemColors.ControlText;
         this.browseColumnHeaderMod11.IconPackImg = null;
         this.browseColumnHeaderMod11.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
         this.browseColumnHeaderMod11.PosIndex = 14;
         this.browseColumnHeaderMod11.Text = "Saison";
         this.browseColumnHeaderMod11.Width = 50;
         // 
         // browseColumnHeaderMod12
         // 
         this.browseColumnHeaderMod12.ChampSQL = "Derniere_Date_Liv";
         this.browseColumnHeaderMod12.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
         this.browseColumnHeaderMod12.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.browseColumnHeaderMod12.ColForeColor = System.Drawing.Color.Black;
         this.browseColumnHeaderMod12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.browseColumnHeaderMod12.ForeColor = System.Drawing.SystemColors.ControlText;
         this.browseColumnHeaderMod12.FormatChamp = Listes.ColumnCasing.Date;
         this.browseColumnHeaderMod12.IconPackImg = null;
         this.browseColumnHeaderMod12.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
         this.browseColumnHeaderMod12.PosIndex = 15;
         this.browseColumnHeaderMod12.Text = "Date de dernière livraison";
         this.browseColumnHeaderMod12.Width = 90;
         // 
         // Columns
         // 
         this.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeaderMod1,
            this.browseColumnHeaderMod7,
            this.browseColumnHeaderMod2,
            this.browseColumnHeaderMod3,
            this.browseColumnHeaderMod4,
            this.browseColumnHeaderMod9,
            this.browseColumnHeaderMod5,
            this.browseColumnHeaderMod13,
            this.browseColumnHeaderMod14,
            this.browseColumnHeaderMod15,
            this.browseColumnHeaderMod16,
            this.browseColumnHeaderMod6,
            this.browseColumnHeaderMod8,
            this.browseColumnHeaderMod10,
            this.browseColumnHeaderMod11,
            this.browseColumnHeaderMod12});
         // 
         // AvCritmod
         // 
         this.FormSize = new System.Drawing.Size(500, 300);
         this.Name = "AvCritmod";
         this.RefInterne = "c.no_critmod";
         this.Size = new System.Drawing.Size(228, 21);
         this.SqlAddTable = "_view_critere As _v";
         this.SqlChampDeReference = "no_critmod";
         this.Table = resources.GetString("$this.Table");
         this.Titre = "Sélection d\'un modèle et de ses critères";
         this.ResumeLayout(false);

      }

      #endregion

      #endregion
   }
}
