namespace MReportDesigner.UI.Manager
{
    partial class ConditionProperties
    {
        private System.ComponentModel.IContainer components = null;

        private MelnoBex.VGroupBox vGroupBox2;
        private MelnoBex.VComboBox vComboBoxOperand2;
        private MelnoBex.AvComboBoxEnum vComboBoxOp;
        private MelnoBex.VComboBox vComboBoxOperand1;
        private MelnoBex.VCheckBox vCheckBox1;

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
            this.vGroupBox2 = new MelnoBex.VGroupBox();
            this.vComboBoxOperand2 = new MelnoBex.VComboBox();
            this.vComboBoxOp = new MelnoBex.AvComboBoxEnum();
            this.vComboBoxOperand1 = new MelnoBex.VComboBox();
            this.vCheckBox1 = new MelnoBex.VCheckBox();
            this.vGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox2.Controls.Add(this.vComboBoxOperand2);
            this.vGroupBox2.Controls.Add(this.vComboBoxOp);
            this.vGroupBox2.Controls.Add(this.vComboBoxOperand1);
            this.vGroupBox2.Controls.Add(this.vCheckBox1);
            this.vGroupBox2.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(295, 74);
            this.vGroupBox2.TabIndex = 2;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Condition";
            // 
            // vComboBoxOperand2
            // 
            this.vComboBoxOperand2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vComboBoxOperand2.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.vComboBoxOperand2.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxOperand2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxOperand2.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxOperand2.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxOperand2.FormattingEnabled = true;
            this.vComboBoxOperand2.Location = new System.Drawing.Point(180, 44);
            this.vComboBoxOperand2.Name = "vComboBoxOperand2";
            this.vComboBoxOperand2.Size = new System.Drawing.Size(109, 21);
            this.vComboBoxOperand2.TabIndex = 7;
            this.vComboBoxOperand2.Validated += new System.EventHandler(this.vComboBoxOperand2_Validated);
            this.vComboBoxOperand2.SelectedIndexChanged += new System.EventHandler(this.vComboBoxOperand2_SelectedIndexChanged);
            // 
            // vComboBoxOp
            // 
            this.vComboBoxOp.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.vComboBoxOp.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxOp.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxOp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxOp.Enumeration = "VReport.Constantes.ConditionOperator, VReport";
            this.vComboBoxOp.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxOp.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxOp.FormattingEnabled = true;
            this.vComboBoxOp.Location = new System.Drawing.Point(113, 44);
            this.vComboBoxOp.Name = "vComboBoxOp";
            this.vComboBoxOp.Size = new System.Drawing.Size(61, 21);
            this.vComboBoxOp.TabIndex = 6;
            this.vComboBoxOp.SelectedIndexChanged += new System.EventHandler(this.vComboBoxOp_SelectedIndexChanged);
            // 
            // vComboBoxOperand1
            // 
            this.vComboBoxOperand1.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.vComboBoxOperand1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxOperand1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxOperand1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxOperand1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxOperand1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxOperand1.FormattingEnabled = true;
            this.vComboBoxOperand1.Location = new System.Drawing.Point(8, 44);
            this.vComboBoxOperand1.Name = "vComboBoxOperand1";
            this.vComboBoxOperand1.Size = new System.Drawing.Size(99, 21);
            this.vComboBoxOperand1.TabIndex = 5;
            this.vComboBoxOperand1.SelectedIndexChanged += new System.EventHandler(this.vComboBoxOperand1_SelectedIndexChanged);
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(6, 19);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(283, 19);
            this.vCheckBox1.TabIndex = 4;
            this.vCheckBox1.Text = "Vérifier la condition suivante :";
            this.vCheckBox1.UseVisualStyleBackColor = true;
            this.vCheckBox1.CheckedChanged += new System.EventHandler(this.vCheckBox1_CheckedChanged_1);
            // 
            // ConditionProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vGroupBox2);
            this.Name = "ConditionProperties";
            this.Size = new System.Drawing.Size(295, 76);
            this.vGroupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
