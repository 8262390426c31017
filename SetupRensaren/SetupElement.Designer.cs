namespace SetupRensaren
{
    partial class SetupElement
    {
        private Separator separator1;
        protected System.Windows.Forms.Panel panelLeft;
        protected System.Windows.Forms.Panel panelRight;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.separator1 = new Separator();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.BackColor = System.Drawing.Color.White;
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(343, 304);
            this.panelLeft.TabIndex = 0;
            // 
            // panelRight
            // 
            this.panelRight.BackColor = System.Drawing.Color.NavajoWhite;
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(345, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(323, 304);
            this.panelRight.TabIndex = 2;
            // 
            // separator1
            // 
            this.separator1.DisplayMode = Separator.Orientation.Vertical;
            this.separator1.Dock = System.Windows.Forms.DockStyle.Left;
            this.separator1.Location = new System.Drawing.Point(343, 0);
            this.separator1.Name = "separator1";
            this.separator1.Size = new System.Drawing.Size(2, 304);
            this.separator1.TabIndex = 1;
            // 
            // SetupElement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.separator1);
            this.Controls.Add(this.panelLeft);
            this.MaximumSize = new System.Drawing.Size(668, 304);
            this.MinimumSize = new System.Drawing.Size(668, 304);
            this.Name = "SetupElement";
            this.Size = new System.Drawing.Size(668, 304);
            this.ResumeLayout(false);
        }
    }
}
