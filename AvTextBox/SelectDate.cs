using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AvTextBox
{
	/// <summary>
	/// Description résumée de SelectDate.
	/// </summary>
	internal class SelectDate : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MonthCalendar monthCalendar1;
		ObnoTor.AvDate Lien ;

		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SelectDate( ObnoTor.AvDate Lien )
		{
			InitializeComponent();
			// The form is sized from the calendar and trimmed so the border and calendar edges are
			// hidden; the calendar is shifted left to match.
			this.Size = monthCalendar1.Size ;
			this.Height -= 30 ;
			this.Width -= 3 ;
			monthCalendar1.Location = new Point( -4 , 0 ) ;
			this.Lien = Lien ;
			// Opens on the linked date so it is already highlighted.
			monthCalendar1.SelectionStart = Lien.Date ;
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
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

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			monthCalendar1 = new System.Windows.Forms.MonthCalendar();
			SuspendLayout();
			// 
			// monthCalendar1
			// 
			monthCalendar1.Location = new System.Drawing.Point(8, 13);
			monthCalendar1.MaxSelectionCount = 1;
			monthCalendar1.Name = "monthCalendar1";
			monthCalendar1.ShowToday = false;
			monthCalendar1.TabIndex = 0;
			monthCalendar1.DateSelected += new System.Windows.Forms.DateRangeEventHandler(monthCalendar1_DateSelected);
			// 
			// SelectDate
			// 
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(187, 178);
			ControlBox = false;
			Controls.Add(monthCalendar1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			Name = "SelectDate";
			Opacity = 0.9;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			TopMost = true;
			ResumeLayout(false);
		}
		#endregion

		private void monthCalendar1_DateSelected(object sender, System.Windows.Forms.DateRangeEventArgs e)
		{
			// Writes the chosen day straight back to the linked control and closes; closing by any
			// other way leaves its date unchanged.
			Lien.Date = e.Start ;
			Close() ;
		}
	}
}
