/*
 * Themed tool strip container. InitializeComponent gives the four edge panels and the content
 * panel their docking, orientation, row margins and starting sizes. Outside design mode, UpdateIU
 * paints the container and all five panels with the theme background. It then passes the update to
 * each panel through VUserControl.IUpDateIUControl.
 */
#region Using Directives

using System.Windows.Forms;
using Parametre;
using TemplateObjet;

#endregion

namespace MelnoBex
{
	public class VToolStripContainer : ToolStripContainer, IUpdateIU
	{

		public VToolStripContainer():base()
		{
			InitializeComponent();
		}
		#region Component Designer generated code
		private void InitializeComponent()
		{			
			//
			// BottomToolStripPanel
			// 
			BottomToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
			BottomToolStripPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			BottomToolStripPanel.Location = new System.Drawing.Point(0, 175);
			BottomToolStripPanel.Name = "";
			BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
			BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			BottomToolStripPanel.Size = new System.Drawing.Size(150, 0);
			//
			// ContentPanel
			// 
			ContentPanel.BackColor = System.Drawing.SystemColors.Control;
			ContentPanel.Size = new System.Drawing.Size(150, 175);
			//
			// LeftToolStripPanel
			// 
			LeftToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
			LeftToolStripPanel.Dock = System.Windows.Forms.DockStyle.Left;
			LeftToolStripPanel.Location = new System.Drawing.Point(0, 0);
			LeftToolStripPanel.Name = "";
			LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Vertical;
			LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			LeftToolStripPanel.Size = new System.Drawing.Size(0, 175);
			//
			// RightToolStripPanel
			// 
			RightToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
			RightToolStripPanel.Dock = System.Windows.Forms.DockStyle.Right;
			RightToolStripPanel.Location = new System.Drawing.Point(150, 0);
			RightToolStripPanel.Name = "";
			RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Vertical;
			RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			RightToolStripPanel.Size = new System.Drawing.Size(0, 175);
			//
			// TopToolStripPanel
			// 
			TopToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
			TopToolStripPanel.Dock = System.Windows.Forms.DockStyle.Top;
			TopToolStripPanel.Location = new System.Drawing.Point(0, 0);
			TopToolStripPanel.Name = "";
			TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
			TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			TopToolStripPanel.Size = new System.Drawing.Size(150, 0);

		}
		#endregion

		#region IUpdateIU Members
        public virtual void UpdateIU(UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode) return;
            BackColor = CurrentUser.Params.Theme.ParamsCouleurfond1;
			BottomToolStripPanel.BackColor = CurrentUser.Params.Theme.ParamsCouleurfond1;
			TopToolStripPanel.BackColor = CurrentUser.Params.Theme.ParamsCouleurfond1;
			LeftToolStripPanel.BackColor = CurrentUser.Params.Theme.ParamsCouleurfond1;
			RightToolStripPanel.BackColor = CurrentUser.Params.Theme.ParamsCouleurfond1;
			ContentPanel.BackColor = CurrentUser.Params.Theme.ParamsCouleurfond1;

			// Only the five panels are passed to IUpDateIUControl, not the container itself.
			VUserControl.IUpDateIUControl(BottomToolStripPanel,UserConfort);
			VUserControl.IUpDateIUControl(LeftToolStripPanel,UserConfort);
			VUserControl.IUpDateIUControl(TopToolStripPanel,UserConfort);
			VUserControl.IUpDateIUControl(RightToolStripPanel,UserConfort);
			VUserControl.IUpDateIUControl(ContentPanel,UserConfort);
        }
		#endregion
	}
}
