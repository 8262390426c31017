using System;
using System.Drawing;
using System.Windows.Forms;
using MelnoBex;

namespace ObnoTor
{
    /// <summary>
    /// Description résumée de SelectDate.
    /// </summary>
    internal class SelectDate : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private AvDate Lien;
        private MonthCalendar monthCalendar1;

        public SelectDate(AvDate Lien)
        {
            InitializeComponent();

            // Size and offset are tuned per Windows generation so the form crops the calendar's
            // margins; major version below 6 uses the smaller layout.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                if (Environment.OSVersion.Version.Major < 6)
                {
                    this.Size = new Size(173, 142);
                    monthCalendar1.Location = new Point(-6, -1);
                }
                else
                {
                    this.Size = new Size(225, 142);
                    monthCalendar1.Location = new Point(-4, -12);
                }
            }
            else
                // Mono writes a day only if its line holds in a cell as high as the font: DejaVu Sans 8.25 measures a pixel more, 8 holds
                monthCalendar1.Font = new Font(monthCalendar1.Font.FontFamily, 8f);
            this.Lien = Lien;

            monthCalendar1.SelectionStart = Lien.Date;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.monthCalendar1 = new System.Windows.Forms.MonthCalendar();
            this.SuspendLayout();
            // 
            // monthCalendar1
            // 
            this.monthCalendar1.Location = new System.Drawing.Point(9, 8);
            this.monthCalendar1.MaxSelectionCount = 1;
            this.monthCalendar1.Name = "monthCalendar1";
            this.monthCalendar1.ShowToday = false;
            this.monthCalendar1.TabIndex = 0;
            this.monthCalendar1.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.monthCalendar1_DateSelected);
            // 
            // SelectDate
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(245, 178);
            this.ControlBox = false;
            this.Controls.Add(this.monthCalendar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "SelectDate";
            this.Opacity = 0.9D;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        #endregion Code généré par le Concepteur de composants

        private void monthCalendar1_DateSelected(object sender, DateRangeEventArgs e)
        {
            // Assigning Date runs the linked min/max propagation and DataChanged before the pop-up
            // closes.
            Lien.Date = e.Start;
            Close();
        }
    }
}
