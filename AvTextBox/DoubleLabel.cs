/*
 * Display-only pair of labels: a 60-pixel name label docked left and a data label filling the
 * remaining width. Both labels are exposed read-only, and the control is made non-selectable.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MelnoBex ;

namespace AvTextBox
{
	/// <summary>
	///	Double label contenu
	/// </summary>
	public class DoubleLabel : MelnoBex.VUserControl
	{
		private MelnoBex.VLabel nom;
		private MelnoBex.VLabel donnee;

		[Category("Label")]
		[Description("Retourne ou définit le premier label (le nom)")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		public MelnoBex.VLabel Nom
		{
			get	{ return nom; }
		}

		[Description("Retourne ou définit le second label (la donnée)")]
		[Category("Label")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		public MelnoBex.VLabel Donnee
		{
			get	{ return donnee; }
		}

		private System.ComponentModel.Container components = null;

		public DoubleLabel()
		{
			InitializeComponent();
			// Clearing Selectable keeps the control from being treated as a focus target.
			SetStyle(ControlStyles.Selectable, false );
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Code généré par le Concepteur de composants

		/// <summary>
		/// donnee is added before nom. Docking handles the last-added control first, so nom takes
		/// the left strip and donnee fills the rest.
		/// </summary>
		private void InitializeComponent()
		{
			this.nom = new MelnoBex.VLabel();
			this.donnee = new MelnoBex.VLabel();
			this.SuspendLayout();

			#region nom

			this.nom.Dock = System.Windows.Forms.DockStyle.Left;
			this.nom.Location = new System.Drawing.Point(0, 0);
			this.nom.Name = "nom";
			this.nom.Size = new System.Drawing.Size(60, 16);
			this.nom.TabIndex = 0;
			this.nom.Text = "Nom";

			#endregion

			#region donnee

			this.donnee.Dock = System.Windows.Forms.DockStyle.Fill;
			this.donnee.Location = new System.Drawing.Point(60, 0);
			this.donnee.Name = "donnee";
			this.donnee.Size = new System.Drawing.Size(118, 16);
			this.donnee.TabIndex = 1;
			this.donnee.Text = "Donnee";

			#endregion

			#region DoubleLabel

			this.Controls.Add(this.donnee);
			this.Controls.Add(this.nom);
			this.Name = "DoubleLabel";
			this.Size = new System.Drawing.Size(178, 16);
			this.ResumeLayout(false);

			#endregion
		}
		#endregion
	}
}
