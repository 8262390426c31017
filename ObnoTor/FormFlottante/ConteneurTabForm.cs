using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using MelnoBex;
using System.Collections.Generic;

namespace ObnoTor.FormFlottante
{
	/// <summary>
	/// Représente le contrôle permettant la liaison avec un FormFlottant
	/// </summary>
	public class ConteneurTabForm : VTabControl
	{
		/// <summary>
		/// Image représentant l'insertion des tab form
		/// </summary>
		public ImageList ImageListTabForm;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Gère les opérations de la mécanique des tabform
		/// </summary>
		private TabForms _TabForms;
		/// <summary>
		/// Collection des tabform
		/// </summary>
		[Browsable(false)]
		public TabForms TabForms
		{
			get
			{
				return _TabForms;
			}
		}

		internal bool _Fermeture = false;
		private Control _LastUpdatingControl = null;
		/// <summary>
		/// Initialise une nouvelle instance de ConteneurTabForm.
		/// </summary>
		public ConteneurTabForm()
		{
			//Création du gestionnaire
			_TabForms = new TabForms(this);

			InitializeComponent();

			ImageListTabForm.Images.Add(LoadResources.LoadPack.Images("Attachment"));
			ImageListTabForm.Images.Add(LoadResources.LoadPack.Images("Annuler"));

			this.MouseClick += new MouseEventHandler(ConteneurTabForm_MouseClick);

		}

		private void ConteneurTabForm_MouseClick(object sender, MouseEventArgs e)
		{
			Point P = e.Location;

			foreach (TabForm tf in this.TabForms)
				try
				{
					if (tf.CanCloseTab)
					{
						// The close icon is hit-tested in a 16x16 box offset 8,2 from the tab's
						// top-left; tabs not in TabPages are skipped.
						int X = this.TabPages.IndexOf(tf._TabPageInsert);
						if (X >= 0)
						{
							Rectangle R = this.GetTabRect(X);
							R.Offset(8, 2);
							R.Width = 16;
							R.Height = 16;
							if (R.Contains(P))
							{
								TabPages.Remove(tf._TabPageInsert);
								this.TabForms.Remove(tf);
								// Breaking right after Remove avoids continuing to enumerate a
								// modified collection; other exceptions are swallowed.
								break;
							}
						}
					}
				}
				catch{}
		}

		/// <summary>
		/// Produit lors du changement de sélection d'un tab
		/// </summary>
		/// <param name="e">Arguments de l'événement</param>
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			// Re-publishing the last control lets tab forms recompute visibility when the selected
			// tab changes.
			if (_LastUpdatingControl != null) PublishContextChanged(_LastUpdatingControl);
			base.OnSelectedIndexChanged(e);	
		}
		/// <summary>
		/// Informe de la mise à jour d'un contrôle connu
		/// </summary>
		/// <param name="Control">Contrôle</param>
		public void PublishContextChanged(Control Control)
		{
			if (_Fermeture) return;

			lock (_TabForms)
			{
				foreach (TabForm tf in _TabForms)
					tf.ContextControlChanged(Control, tf._DansBaladeuse||tf._TabPageInsert == this.SelectedTab);
				_LastUpdatingControl = Control;
			}
		}

		/// <summary>
		/// Produit un retour de contrôle
		/// </summary>
		/// <param name="Control">Contrôle à retourner</param>
		public void ReturnControls(Control Control)
		{

			lock (_TabForms)
			{
				foreach (TabForm tf in _TabForms)
				{
					tf.ReturnControl(Control);
				}
			}
		}

	
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ImageListTabForm = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// ImageListTabForm
			// 
			this.ImageListTabForm.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.ImageListTabForm.ImageSize = new System.Drawing.Size(16, 16);
			this.ImageListTabForm.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ConteneurTabForm
			// 
			this.ImageList = this.ImageListTabForm;
			this.ResumeLayout(false);

		}
	}
}
