namespace MReportDesigner.UI.Manager
{
	partial class LevelProperties
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.vComboBoxLib = new MelnoBex.VComboBox();
			this.vLabel1 = new MelnoBex.VLabel();
			this.vGroupBox3 = new MelnoBex.VGroupBox();
			this.vButtonMore = new MelnoBex.VButton();
			this.avComboBoxEnumLibFormat = new MelnoBex.AvComboBoxEnum();
			this.vLabel5 = new MelnoBex.VLabel();
			this.avComboBoxEnum3 = new MelnoBex.AvComboBoxEnum();
			this.vCheckBox2 = new MelnoBex.VCheckBox();
			this.styleProperties1 = new MReportDesigner.UI.Manager.StyleProperties();
			this.conditionProperties1 = new MReportDesigner.UI.Manager.ConditionProperties();
			this.styleProperties2 = new MReportDesigner.UI.Manager.StyleProperties();
			this.conditionProperties2 = new MReportDesigner.UI.Manager.ConditionProperties();
			this.vGroupBoxLimit = new MelnoBex.VGroupBox();
			this.vLabel2 = new MelnoBex.VLabel();
			this.vNumericUpDown1 = new MelnoBex.VNumericUpDown();
			this.vGroupBox3.SuspendLayout();
			this.vGroupBoxLimit.SuspendLayout();
			this.SuspendLayout();
			// 
			// vComboBoxLib
			// 
			this.vComboBoxLib.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vComboBoxLib.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.vComboBoxLib.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.vComboBoxLib.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.vComboBoxLib.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.vComboBoxLib.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.vComboBoxLib.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.vComboBoxLib.FormattingEnabled = true;
			this.vComboBoxLib.Location = new System.Drawing.Point(9, 39);
			this.vComboBoxLib.Name = "vComboBoxLib";
			this.vComboBoxLib.Size = new System.Drawing.Size(269, 21);
			this.vComboBoxLib.TabIndex = 0;
			this.vComboBoxLib.SelectedIndexChanged += new System.EventHandler(this.vComboBoxLib_SelectedIndexChanged);
			// 
			// vLabel1
			// 
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(6, 23);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(116, 13);
			this.vLabel1.TabIndex = 0;
			this.vLabel1.Text = "&Données d\'affichage :";
			// 
			// vGroupBox3
			// 
			this.vGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox3.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox3.Controls.Add(this.vButtonMore);
			this.vGroupBox3.Controls.Add(this.avComboBoxEnumLibFormat);
			this.vGroupBox3.Controls.Add(this.vLabel5);
			this.vGroupBox3.Controls.Add(this.avComboBoxEnum3);
			this.vGroupBox3.Controls.Add(this.vCheckBox2);
			this.vGroupBox3.Controls.Add(this.vComboBoxLib);
			this.vGroupBox3.Controls.Add(this.vLabel1);
			this.vGroupBox3.Location = new System.Drawing.Point(5, 3);
			this.vGroupBox3.Name = "vGroupBox3";
			this.vGroupBox3.Size = new System.Drawing.Size(284, 124);
			this.vGroupBox3.TabIndex = 1;
			this.vGroupBox3.TabStop = false;
			this.vGroupBox3.Text = "Données complémentaires";
			// 
			// vButtonMore
			// 
			this.vButtonMore.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonMore.Enabled = false;
			this.vButtonMore.IconSize = 32;
			this.vButtonMore.ImageFromIconPack = null;
			this.vButtonMore.Location = new System.Drawing.Point(255, 65);
			this.vButtonMore.MultiLineLabel = true;
			this.vButtonMore.Name = "vButtonMore";
			this.vButtonMore.Size = new System.Drawing.Size(24, 23);
			this.vButtonMore.TabIndex = 9;
			this.vButtonMore.Text = "+";
			this.vButtonMore.UseVisualStyleBackColor = true;
			// 
			// avComboBoxEnumLibFormat
			// 
			this.avComboBoxEnumLibFormat.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.avComboBoxEnumLibFormat.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.avComboBoxEnumLibFormat.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.avComboBoxEnumLibFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.avComboBoxEnumLibFormat.DropDownWidth = 208;
			this.avComboBoxEnumLibFormat.Enumeration = "VReport.Constantes.ReportLibFormat";
			this.avComboBoxEnumLibFormat.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.avComboBoxEnumLibFormat.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.avComboBoxEnumLibFormat.FormattingEnabled = true;
			this.avComboBoxEnumLibFormat.Location = new System.Drawing.Point(9, 66);
			this.avComboBoxEnumLibFormat.Name = "avComboBoxEnumLibFormat";
			this.avComboBoxEnumLibFormat.Size = new System.Drawing.Size(240, 21);
			this.avComboBoxEnumLibFormat.TabIndex = 1;
			this.avComboBoxEnumLibFormat.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnumLibFormat_SelectedIndexChanged);
			// 
			// vLabel5
			// 
			this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel5.Location = new System.Drawing.Point(9, 92);
			this.vLabel5.Name = "vLabel5";
			this.vLabel5.Size = new System.Drawing.Size(99, 29);
			this.vLabel5.TabIndex = 2;
			this.vLabel5.Text = "Présentation des données :";
			// 
			// avComboBoxEnum3
			// 
			this.avComboBoxEnum3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.avComboBoxEnum3.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.avComboBoxEnum3.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.avComboBoxEnum3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.avComboBoxEnum3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.avComboBoxEnum3.DropDownWidth = 166;
			this.avComboBoxEnum3.Enumeration = "VReport.Constantes.TextTransformations, VReport";
			this.avComboBoxEnum3.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.avComboBoxEnum3.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.avComboBoxEnum3.FormattingEnabled = true;
			this.avComboBoxEnum3.Location = new System.Drawing.Point(114, 96);
			this.avComboBoxEnum3.Name = "avComboBoxEnum3";
			this.avComboBoxEnum3.Size = new System.Drawing.Size(164, 21);
			this.avComboBoxEnum3.TabIndex = 3;
			this.avComboBoxEnum3.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnum3_SelectedIndexChanged);
			// 
			// vCheckBox2
			// 
			this.vCheckBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vCheckBox2.AutoSize = true;
			this.vCheckBox2.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckBox2.ImageFromIconPack = null;
			this.vCheckBox2.Location = new System.Drawing.Point(181, 16);
			this.vCheckBox2.Name = "vCheckBox2";
			this.vCheckBox2.Size = new System.Drawing.Size(90, 17);
			this.vCheckBox2.TabIndex = 4;
			this.vCheckBox2.Text = "Saut de page";
			this.vCheckBox2.UseVisualStyleBackColor = true;
			this.vCheckBox2.CheckedChanged += new System.EventHandler(this.vCheckBox2_CheckedChanged);
			// 
			// styleProperties1
			// 
			this.styleProperties1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.styleProperties1.BackColor = System.Drawing.SystemColors.Control;
			this.styleProperties1.FontModifOkay = false;
			this.styleProperties1.Location = new System.Drawing.Point(6, 269);
			this.styleProperties1.Name = "styleProperties1";
			this.styleProperties1.Size = new System.Drawing.Size(284, 102);
			this.styleProperties1.Style = null;
			this.styleProperties1.TabIndex = 3;
			this.styleProperties1.Title = "Style && Couleurs";
			// 
			// conditionProperties1
			// 
			this.conditionProperties1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.conditionProperties1.BackColor = System.Drawing.SystemColors.Control;
			this.conditionProperties1.Location = new System.Drawing.Point(6, 377);
			this.conditionProperties1.Name = "conditionProperties1";
			this.conditionProperties1.Size = new System.Drawing.Size(284, 78);
			this.conditionProperties1.TabIndex = 4;
			this.conditionProperties1.Title = "Condition de style";
			this.conditionProperties1.PropertiesChanged += new System.EventHandler(this.conditionProperties1_PropertiesChanged);
			// 
			// styleProperties2
			// 
			this.styleProperties2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.styleProperties2.BackColor = System.Drawing.SystemColors.Control;
			this.styleProperties2.FontModifOkay = false;
			this.styleProperties2.Location = new System.Drawing.Point(5, 461);
			this.styleProperties2.Name = "styleProperties2";
			this.styleProperties2.Size = new System.Drawing.Size(286, 104);
			this.styleProperties2.Style = null;
			this.styleProperties2.TabIndex = 5;
			this.styleProperties2.Title = "Si la condition est vérifiée, appliquer ce style :";
			// 
			// conditionProperties2
			// 
			this.conditionProperties2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.conditionProperties2.BackColor = System.Drawing.SystemColors.Control;
			this.conditionProperties2.Location = new System.Drawing.Point(5, 133);
			this.conditionProperties2.Name = "conditionProperties2";
			this.conditionProperties2.Size = new System.Drawing.Size(284, 76);
			this.conditionProperties2.TabIndex = 1;
			this.conditionProperties2.Title = "Condition d\'affichage";
			this.conditionProperties2.PropertiesChanged += new System.EventHandler(this.conditionProperties2_PropertiesChanged);
			// 
			// vGroupBoxLimit
			// 
			this.vGroupBoxLimit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBoxLimit.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBoxLimit.Controls.Add(this.vLabel2);
			this.vGroupBoxLimit.Controls.Add(this.vNumericUpDown1);
			this.vGroupBoxLimit.Location = new System.Drawing.Point(6, 215);
			this.vGroupBoxLimit.Name = "vGroupBoxLimit";
			this.vGroupBoxLimit.Size = new System.Drawing.Size(284, 48);
			this.vGroupBoxLimit.TabIndex = 2;
			this.vGroupBoxLimit.TabStop = false;
			this.vGroupBoxLimit.Text = "Limite de résultats";
			// 
			// vLabel2
			// 
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(6, 22);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(167, 15);
			this.vLabel2.TabIndex = 1;
			this.vLabel2.Text = "Limiter le nombre de résultats :";
			// 
			// vNumericUpDown1
			// 
			this.vNumericUpDown1.BackColor = System.Drawing.SystemColors.Window;
			this.vNumericUpDown1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vNumericUpDown1.Location = new System.Drawing.Point(179, 19);
			this.vNumericUpDown1.Name = "vNumericUpDown1";
			this.vNumericUpDown1.Size = new System.Drawing.Size(99, 21);
			this.vNumericUpDown1.TabIndex = 0;
			this.vNumericUpDown1.ValueChanged += new System.EventHandler(this.vNumericUpDown1_ValueChanged);
			// 
			// LevelProperties
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.vGroupBoxLimit);
			this.Controls.Add(this.conditionProperties2);
			this.Controls.Add(this.styleProperties2);
			this.Controls.Add(this.conditionProperties1);
			this.Controls.Add(this.styleProperties1);
			this.Controls.Add(this.vGroupBox3);
			this.Name = "LevelProperties";
			this.Size = new System.Drawing.Size(295, 569);
			this.vGroupBox3.ResumeLayout(false);
			this.vGroupBox3.PerformLayout();
			this.vGroupBoxLimit.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private MelnoBex.VComboBox vComboBoxLib;
		private MelnoBex.VLabel vLabel1;
		private MelnoBex.VGroupBox vGroupBox3;
		private StyleProperties styleProperties1;
		private MelnoBex.VCheckBox vCheckBox2;
		private ConditionProperties conditionProperties1;
		private MelnoBex.VLabel vLabel2;
		private MelnoBex.VNumericUpDown vNumericUpDown1;
		private MelnoBex.VLabel vLabel5;
		private StyleProperties styleProperties2;
		private MelnoBex.AvComboBoxEnum avComboBoxEnum3;
		private ConditionProperties conditionProperties2;
		private MelnoBex.AvComboBoxEnum avComboBoxEnumLibFormat;
		private MelnoBex.VButton vButtonMore;
		private MelnoBex.VGroupBox vGroupBoxLimit;
	}
}
