/*
 * A user control that edits a Point as two numeric spinners for X and Y, each limited by the
 * designer to 0..10000, placed beside a caption label. Point reads and writes the spinners'
 * integer values. A change in either spinner raises this control's DataChanged, with the control
 * itself as sender.
 */
#region Using Directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using MelnoBex;

#endregion

namespace Parametrage.Controls
{
	public class ControlPoint : VUserControl
	{
		private System.ComponentModel.IContainer components = null;
		private MelnoBex.VNumericUpDown vNumericUpDown1;
		private MelnoBex.VNumericUpDown vNumericUpDown2;
		private MelnoBex.VLabel vLabel1;
		private MelnoBex.VLabel vLabel2;
		private MelnoBex.VLabel vLabel3; 


		public ControlPoint()
		{
			InitializeComponent();
		}

		#region Propriétés

		public string Label
		{
			set
			{
				vLabel1.Text = value; 
			}
		}

		/// <summary>
		/// Hidden from the property grid and from designer serialization, so generated designer
		/// code never stores a Point; it always reflects the two spinners.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Point Point
		{
			get
			{
				// X comes from the first spinner and Y from the second, for example spinners at 12
				// and 40 give Point(12, 40).
				return new Point(vNumericUpDown1.ValueInt,vNumericUpDown2.ValueInt);
			}
			set
			{
				vNumericUpDown1.ValueInt = value.X;
				vNumericUpDown2.ValueInt = value.Y; 
			}
		}
		#endregion Propriétés
		

		#region Disposed
		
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

		#endregion Dispose

		#region Code généré par le Concepteur de composants
		private void InitializeComponent()
		{
            this.vNumericUpDown1 = new MelnoBex.VNumericUpDown();
            this.vNumericUpDown2 = new MelnoBex.VNumericUpDown();
            this.vLabel1 = new MelnoBex.VLabel();
            this.vLabel2 = new MelnoBex.VLabel();
            this.vLabel3 = new MelnoBex.VLabel();
            this.SuspendLayout();
            // 
            // vNumericUpDown1
            // 
            this.vNumericUpDown1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vNumericUpDown1.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDown1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDown1.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vNumericUpDown1.Location = new System.Drawing.Point(236, 0);
            this.vNumericUpDown1.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.vNumericUpDown1.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNumericUpDown1.Name = "vNumericUpDown1";
            this.vNumericUpDown1.SelectionLength = 0;
            this.vNumericUpDown1.SelectionStart = 0;
            this.vNumericUpDown1.Size = new System.Drawing.Size(60, 20);
            this.vNumericUpDown1.TabIndex = 2;
            this.vNumericUpDown1.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNumericUpDown1.ValueDouble = 0;
            this.vNumericUpDown1.ValueInt = 0;
            this.vNumericUpDown1.DataChanged += new System.EventHandler(this.vNumericUpDown1_DataChanged);
            // 
            // vNumericUpDown2
            // 
            this.vNumericUpDown2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vNumericUpDown2.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDown2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDown2.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vNumericUpDown2.Location = new System.Drawing.Point(329, 0);
            this.vNumericUpDown2.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.vNumericUpDown2.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNumericUpDown2.Name = "vNumericUpDown2";
            this.vNumericUpDown2.SelectionLength = 0;
            this.vNumericUpDown2.SelectionStart = 0;
            this.vNumericUpDown2.Size = new System.Drawing.Size(60, 20);
            this.vNumericUpDown2.TabIndex = 4;
            this.vNumericUpDown2.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNumericUpDown2.ValueDouble = 0;
            this.vNumericUpDown2.ValueInt = 0;
            this.vNumericUpDown2.DataChanged += new System.EventHandler(this.vNumericUpDown2_DataChanged);
            // 
            // vLabel1
            // 
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(0, 0);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(203, 20);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel2
            // 
            this.vLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(209, 0);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(21, 20);
            this.vLabel2.TabIndex = 1;
            this.vLabel2.Text = "X :";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel3
            // 
            this.vLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(302, 0);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(21, 20);
            this.vLabel3.TabIndex = 3;
            this.vLabel3.Text = "Y :";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ControlPoint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vLabel3);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vNumericUpDown2);
            this.Controls.Add(this.vNumericUpDown1);
            this.Name = "ControlPoint";
            this.Size = new System.Drawing.Size(389, 20);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Backing delegate for DataChanged; the explicit add and remove accessors below route all
		/// subscriptions here.
		/// </summary>
		private System.EventHandler event_DataChanged = null; 

		/// <summary>
		/// Re-raises with this as sender, so subscribers see the ControlPoint rather than the inner
		/// spinner. The X and Y handlers behave identically.
		/// </summary>
		private void vNumericUpDown1_DataChanged(object sender, EventArgs e)
		{
			if (event_DataChanged != null) event_DataChanged(this, e); 
		}

		private void vNumericUpDown2_DataChanged(object sender, EventArgs e)
		{
			if (event_DataChanged != null) event_DataChanged(this, e); 
		}

		
		public event System.EventHandler DataChanged
		{
			add
			{
				event_DataChanged += value;
			}
			remove
			{
				event_DataChanged -= value;
			}
		}
	}
}
