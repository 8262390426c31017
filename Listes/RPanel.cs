/*
 * Provides the search bar of a BListView: a text box whose validated text becomes the list's
 * search field and starts an upper-cased search. The panel must be parented by a BListView,
 * because painting and validation cast Parent to that type.
 */
using System;
using System.Windows.Forms;
using MelnoBex;
using System.Drawing;

namespace Listes
{
	public class RPanel : VPanel
	{
        public VTextBox vTextBoxRecherche;
        public VTooltip Tooltip;
		public RPanel()
		{
			InitializeComponent();
			this.SetStyle(ControlStyles.UserPaint |ControlStyles.AllPaintingInWmPaint |ControlStyles.DoubleBuffer |ControlStyles.OptimizedDoubleBuffer ,true);
			this.SetStyle(ControlStyles.ResizeRedraw , false);	
		}


		/// <summary>
		/// Setting the text puts the caret at its end through Select(value.Length, 1).
		/// </summary>
		public string TextRecherche
		{
			get{ return vTextBoxRecherche.Text;}
			set
			{
				vTextBoxRecherche.Text = value;
				vTextBoxRecherche.Select(value.Length , 1);
			}
		}

		#region Code généré par le Concepteur de composants

		/// <summary> 
		/// Méthode requise pour le support du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
		    this.vTextBoxRecherche = new MelnoBex.VTextBox();
            this.Tooltip = new MelnoBex.VTooltip();
            this.SuspendLayout();
            // 
            // vTextBoxRecherche
            // 
            this.vTextBoxRecherche.ForceColor = false;
            this.vTextBoxRecherche.Location = new System.Drawing.Point(2, 2);
            this.vTextBoxRecherche.Name = "vTextBoxRecherche";
            this.vTextBoxRecherche.Size = new System.Drawing.Size(300, 20);
            this.vTextBoxRecherche.SupportTransparency = false;
            this.vTextBoxRecherche.TabIndex = 0;
            this.vTextBoxRecherche.TabStop = false;
            this.vTextBoxRecherche.TextInterieur = "Rechercher...";
            this.Tooltip.SetToolTip(this.vTextBoxRecherche, "");
            this.vTextBoxRecherche.Validated += new System.EventHandler(this.vTextBoxRecherche_Validated);
            // 
            // Tooltip
            // 
            this.Tooltip.AutoPopDelay = 5000;
            this.Tooltip.ToolTipTitle = "";
            // 
            // RPanel
            // 
            this.Controls.Add(this.vTextBoxRecherche);
            this.Tooltip.SetToolTip(this, "");
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		protected override void OnPaintBackground( PaintEventArgs pevent )
		{ 
			// Nothing is painted, not even the background, while the parent's
			// _ImediateModification is false.
			BListView Parent = (BListView)base.Parent ;
			if (!Parent._ImediateModification)
				return ;
			base.OnPaintBackground (pevent);
		}

		protected override void OnPaint( PaintEventArgs pe )
		{
			BListView Parent = (BListView)base.Parent ;
                      
			if (!Parent._ImediateModification)
				return ;

			// Calls the parent's InitTotal before filling with the list's back colour and drawing
			// the bottom border line.
			Parent.InitTotal();
			using (SolidBrush brush = new SolidBrush(Parent.BackColor))
				pe.Graphics.FillRectangle(brush, pe.ClipRectangle);	
			pe.Graphics.DrawLine(Parent._PenContour, 0, this.Height-2, this.Width, this.Height-2);
		}

		private void vTextBoxRecherche_Validated(object sender, EventArgs e) 
		{
			BListView Parent = (BListView)base.Parent ;
		
			Parent._ChampRecherche = vTextBoxRecherche.Text ;

			// The stored text keeps its case; only the search receives it upper-cased, and focus
			// then returns to the list body.
			Parent.Search(Parent._ChampRecherche.ToUpper());
			Parent.bPanel.Focus();
		}

		internal void FocusEdit() 
		{
			vTextBoxRecherche.Focus();
		}
	}
}
