/*
 * A user control that passes its title, spinner flag and painting to a GraphicWaiter bound to
 * itself, and starts that waiter once the control has loaded. Both properties read and write the
 * waiter directly, so they work only after the constructor has created it.
 */
using System;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using System.ComponentModel;

namespace DesignProgress
{
	/// <summary>
	/// Log d'attente graphique
	/// </summary>
	public class VPanelWaiter : MelnoBex.VUserControl
	{
		private GraphicWaiter _waiter;
		
		/// <summary>
		/// Spécifie un texte qui sera affiché à l'utilisateur pendant l'opération
		/// </summary>
		[Description("Spécifie un texte qui sera affiché à l'utilisateur pendant l'opération")
		,Category("Design")]
		public string Title
		{
			get
			{
				return (_waiter.Text);
			}
			set
			{
				_waiter.Text=value;
			}
		}

		[Category("Design"),System.ComponentModel.Description("Obtient ou définit si le tournicotton est activé")]
		public bool ShowProgress
		{
			get
			{
				return (_waiter.ShowProgress);
			}
			set
			{
				_waiter.ShowProgress=value;
			}
		}

		private System.ComponentModel.IContainer components = null;

		public VPanelWaiter()
		{
			InitializeComponent();
			// Created after InitializeComponent, so the waiter exists before the Load handler is
			// attached and before any paint.
			_waiter=new GraphicWaiter(this);
			this.Load+=new EventHandler (VPanelWaiter_Load);
		}
		

		private void VPanelWaiter_Load(object sender, EventArgs e)
		{
			_waiter.StartWait();
		}

		/// <summary>
		/// Drawing goes wholly to the waiter with the current background colour; base.OnPaint is
		/// not called, so handlers attached to Paint are not raised.
		/// </summary>
		protected override  void OnPaint(PaintEventArgs e)
		{
			_waiter.Paint(e.Graphics,BackColor);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
	}
}
