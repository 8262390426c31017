using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Listes;
using ObnoTor;

namespace TemplateRecord
{
	/// <summary>
	/// Description résumée de RecordTemplateContainer.
	/// </summary>
	public class RecordObjectContainer : VForm, IBrowseRecordFormTemplateContainer
	{
		protected RecordObjectControl Child = null;

		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Parameterless form used without a hosted child.
		/// </summary>
		public RecordObjectContainer ()
			:base()
		{
			// Cet appel est requis par le Concepteur Windows Form.
			Init();
			SetCanGetBack(false);
		}

		public RecordObjectContainer (RecordObjectControl Child)
		{
			this.Child = Child;
			Init();
			SuspendLayout();


			try
			{
				// Gives the area the child occupies; deltaX and deltaY are the space taken by
				// borders and other elements around it.
				Rectangle DockableRect = GetDockableElement();

				int deltaX = this.Width-DockableRect.Width;
				int deltaY=this.Height-DockableRect.Height;
				
				this.Child.Dock = DockStyle.None;
				this.Child.Anchor= AnchorStyles.None;
				// The window is sized so the child keeps its own size, e.g. a 300x150 child with
				// deltas 16x39 gives a 316x189 window.
				this.Size = new Size(this.Child.Width + deltaX, this.Child.Height + deltaY);
				Controls.Add(Child);
				this.Child.Location = new Point(DockableRect.X,DockableRect.Y);

				// Anchoring on all sides is set after placement so later window resizes stretch
				// the child.
				this.Child.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left |AnchorStyles.Right;

				if(! Child._IsResizable)
				{
					FormBorderStyle = FormBorderStyle.FixedDialog;
					// Pinning min and max to the current size lets the block below turn them into
					// fixed window limits.
					Child.MinimumSize = Child.Size;
					Child.MaximumSize = Child.Size;
					this.MaximizeBox = false;
					this.MinimizeBox = false;
				}
				else
				{
					FormBorderStyle = FormBorderStyle.Sizable;
				
					// Valeurs modifiable avec les match criteria
					this.MaximizeBox = true;
					this.MinimizeBox = true;
				}
				

				// Le fait d'être en dock fill puis de changer le Size ne change pas le minimum et maximum size.
				if( Child.MinimumSize.Width > 0)
					MinimumSize = new Size( Child.MinimumSize.Width + deltaX + DockableRect.X,Child.MinimumSize.Height + deltaY + DockableRect.Y);
				// Maximum limit is applied only when the child has a positive maximum height.
				if( Child.MaximumSize.Height > 0)
					MaximumSize = new Size(Child.MaximumSize.Width + deltaX + DockableRect.X,Child.MaximumSize.Height + deltaY + DockableRect.Y);
				
				// Le fait de passer par le child va set le maximum et le minimum size 
				// du container alors qu il faut nettoyer pour les dockfill
				Child.MinimumSize = new Size(0,0);
				// The child's limits are cleared after being carried to the window, otherwise they
				// would constrain the child when the window resizes.
				Child.MaximumSize = new Size(0,0);

				NomDeSauveGarde = Child.GetType().Name;

				this.Child.TabIndex = 0;
			}
			finally
			{
				// Layout resumes even if sizing throws part way through.
				ResumeLayout(true);
			}
		}


		protected internal virtual Rectangle GetDockableElement() 
		{
			return new Rectangle(0,0,this.Width,this.Height);
		}

		protected virtual void Init()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
		}

        protected override string GetNameForPlugin()
        {
            // Name and modification state come from the hosted child when there is one.
            if( Child != null )
                return Child.GetType().ToString();
            else
                return base.GetType().ToString();
        }
        protected override bool ContainHasBeenModified()
        {
            if( Child != null )
                return Child.ContainHasBeenModified();
            else
                return base.ContainHasBeenModified();
        }


		#region Implantation de IBrowseRecordFormTemplateContainer
		
		IBrowseRecordFormTemplate IBrowseRecordFormTemplateContainer.GetContain()
		{
			return Child;
		}

		#endregion


		#region Gestion du getBack
		public virtual void SetCanGetBack(bool Value)
		{
		}

		public virtual bool GetCanGetBack()
		{
			return false;
		}

		public void SetTitle(string Title)
		{
			Text=Title;
		}
		public virtual void InitGetBack()
		{
		}

		#endregion

		#region Gestion des actions valider
		public virtual void EnableValider()
		{
		}
		public virtual void DisableValider()
		{
		}
		#endregion
	
		
		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// RecordTemplateContainer
			// 
			this.ClientSize = new System.Drawing.Size(300, 147);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "RecordObjectContainer";
			this.Text = "Titre fenêtre";
			vToolTip.SetToolTip(this, "");
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RecordObjectContainer_FormClosed);
			this.ResumeLayout(false);
		}
		#endregion

	



		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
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

		private void RecordObjectContainer_FormClosed(object sender, FormClosedEventArgs e)
		{
			// After closing, the child reference is dropped, so later calls fall back to the base
			// implementations.
			Child = null;
		}
	}
}
