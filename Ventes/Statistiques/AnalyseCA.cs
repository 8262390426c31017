/*
 * Shows a small tool window with today's sales turnover and quantity for the current store. Each
 * timer tick asks SGBDM for the last modification time of "detvte"; only when that time is newer
 * than the stored one does a background Traitment run an aggregate SQL query, and its completion
 * handler fills the three labels. The static settings are shared by all open instances and are
 * pushed to them through the static EvConfig event when Config() is called.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

using MelnoBex;
using AvControl;
using GestionBase;
using LoadResources;
using RepGestionSQL;
using TemplateRecord;
using TemplateObjet;
using DalvaFen;
using LienSGBDM;

using DesignProgress;
using Parametre;
using ObnoTor;

namespace Ventes.Statistiques
{
	public class AnalyseCA : VForm
	{
		/// <summary>
		/// Shared defaults that _Config clamps: Delay is the timer interval in milliseconds (at
		/// least 500) and P100Visible is the opacity percentage (10 to 100), so 80 gives an opacity
		/// of 0.8.
		/// </summary>
		public static bool TjsVisible = true;
		public static int P100Visible = 80;
		public static int Delay = 2000;

		/// <summary>
		/// Starts at MinValue so that the first non-null modification date triggers a load.
		/// </summary>
		private System.DateTime _DateDernierModif = DateTime.MinValue;
		/// <summary>
		/// Static, so each subscribed instance stays referenced until its FormClosed handler
		/// unsubscribes.
		/// </summary>
		public static event EventHandler EvConfig;
		private MelnoBex.VTimer vTimer1;
		private MelnoBex.VLabel vLabel1;
		private System.ComponentModel.IContainer components = null;
		private MelnoBex.VLabel vLabel2;
		private MelnoBex.VLabel vLabel3;

		public AnalyseCA()
		{
			this.InitializeComponent();
			this._Config();
			EvConfig += new EventHandler(AnalyseCA_EvConfig);
			// Runs one check at once instead of waiting for the first interval.
			vTimer1_Tick(this, EventArgs.Empty);
		}

		void AnalyseCA_EvConfig(object sender, EventArgs e)
		{
			this._Config();
		}

		private void vTimer1_Tick(object sender, EventArgs e)
		{
			// A hidden or disabled window skips the database check.
			if (this.Enabled && this.Visible)
				SGBDM.ModificationFichier(this.FindForm(), "detvte",
					new Traitment.TraitmentCompleteEventHandler(this.traiment_TraitmentComplete));
		}

		void traiment_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			if (Source.ContextReturnDatas[0] != null)
			{
				DateTime dm = (DateTime)Source.ContextReturnDatas[0];
				// Reloads only when the date is strictly newer; an equal date means nothing has
				// changed.
				if (this._DateDernierModif < dm)
				{
					this._DateDernierModif = dm;
					Traitment t = new Traitment();
					t.TraitmentProc += new Traitment.TraitmentEventHandler(this.traitement_TraitmentProc);
					t.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(this.traitement_TraitmentComplete);
					t.BeginExecute(this);
				}
			}
		}

        void traitement_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                if (Source.ContextReturnData != null)
                {
                    // The indexes follow the SELECT column order: 0 is quantity, 1 is turnover, 2
                    // to 5 describe the store, and 6 is the currency symbol.
                    this.vLabel1.Text = "Ventes du magasin {0} du {1:d}".StringFormat(
                        ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params,
                        Source.ContextReturnDatas[2], Source.ContextReturnDatas[3],
                        Source.ContextReturnDatas[4], Source.ContextReturnDatas[5]), DateTime.Now);
                    this.vLabel2.Text = "C.A. : {0}".StringFormat(
                        ProcedureFormatage.PPrix(Parametre.CurrentUser.Params, Source.ContextReturnDatas[1], Source.ContextReturnDatas[6]));
                    this.vLabel3.Text = "Quantités vendues : {0}".StringFormat(Source.ContextReturnDatas[0]);
                }
            }
            else
                this.vTimer1.Enabled = false;
        }

		private void traitement_TraitmentProc(Traitment Source, ProgressStats Stats)
		{
			// The LEFT JOINs keep the store row even with no sales today. The date test sits in
			// the join condition, so lines from other days are dropped and the sums become 0
			// through COALESCE.
			SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, string.Format(
				"SELECT SUM(COALESCE(d.qt_vte, 0)), SUM(COALESCE(d.pvt, 0) - COALESCE(d.remise, 0)), m.code_magasin, m.nom, m.ville, m.t_nomsociete, m.t_symbole " +
				"FROM magasin AS m " +
				"LEFT JOIN entvte AS e ON(e.no_magasin = m.no_magasin) " +
				"LEFT JOIN ligvte AS l ON(l.no_entvte = e.no_entvte AND e.date_vte = '{1}') " +
				"LEFT JOIN detvte AS d ON(d.no_ligvte = l.no_ligvte) " +
				"WHERE m.no_magasin = '{0}' " +
				"GROUP BY m.code_magasin, m.nom, m.ville, m.t_nomsociete, m.t_symbole",
				Convert.ToString(SGBDM.Replicateur.CurrentService.NoMagasin).Replace("'", "''"), StringSQL.FormatSQLDate(DateTime.Now)));
			reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);
			reader.Execute(Source);
			Source.ContextReturnData = reader.ContextReturnData;
		}

		void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			// Starts from null so that an empty result leaves the labels unchanged; when several
			// rows are read, only the last one is kept.
			Reader.ContextReturnData = null;
			while (SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				object[] v = new object[7];
				SqlDataResult.DataReader.GetValues(v);
				Reader.ContextReturnData = v;
			}
		}

		private void _Config()
		{
			// The static event can reach this handler after the form has been disposed.
			if (!this.IsDisposed)
			{
				this.TopMost = AnalyseCA.TjsVisible;
				// The clamps write back to the static fields, so every instance sees the corrected
				// values, e.g. 150 becomes 100, which gives an opacity of 1.0.
				if (AnalyseCA.Delay < 500) AnalyseCA.Delay = 500;
				if (AnalyseCA.P100Visible < 10) AnalyseCA.P100Visible = 10;
				if (AnalyseCA.P100Visible > 100) AnalyseCA.P100Visible = 100;
				this.vTimer1.Interval = AnalyseCA.Delay;
				this.Opacity = AnalyseCA.P100Visible / 100.0;
			}
		}

		/// <summary>
		/// Call this after changing the static settings so that every open window applies them.
		/// </summary>
		public static void Config()
		{
			if (AnalyseCA.EvConfig != null)
				AnalyseCA.EvConfig(null, EventArgs.Empty);
		}
		private void AnalyseCA_FormClosed(object sender, FormClosedEventArgs e)
		{
			// A new delegate for the same instance and method matches the one added in the
			// constructor, so it is removed.
			AnalyseCA.EvConfig -= new EventHandler(AnalyseCA_EvConfig);
			this.vTimer1.Stop();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.vTimer1 = new MelnoBex.VTimer();
			this.vLabel1 = new MelnoBex.VLabel();
			this.vLabel2 = new MelnoBex.VLabel();
			this.vLabel3 = new MelnoBex.VLabel();
			this.SuspendLayout();
			// 
			// vTimer1
			// 
			this.vTimer1.Enabled = true;
			this.vTimer1.Interval = 2000;
			this.vTimer1.Tick += new System.EventHandler(this.vTimer1_Tick);
			// 
			// vLabel1
			// 
			this.vLabel1.AutoEllipsis = true;
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(12, 9);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(302, 15);
			this.vLabel1.TabIndex = 0;
			this.vLabel1.Text = "....";
			this.vToolTip.SetToolTip(this.vLabel1, "");
			// 
			// vLabel2
			// 
			this.vLabel2.AutoEllipsis = true;
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(12, 33);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(149, 15);
			this.vLabel2.TabIndex = 1;
			this.vLabel2.Text = "....";
			this.vToolTip.SetToolTip(this.vLabel2, "");
			// 
			// vLabel3
			// 
			this.vLabel3.AutoEllipsis = true;
			this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel3.Location = new System.Drawing.Point(167, 33);
			this.vLabel3.Name = "vLabel3";
			this.vLabel3.Size = new System.Drawing.Size(147, 15);
			this.vLabel3.TabIndex = 2;
			this.vLabel3.Text = "....";
			this.vToolTip.SetToolTip(this.vLabel3, "");
			// 
			// AnalyseCA
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(326, 55);
			this.Controls.Add(this.vLabel3);
			this.Controls.Add(this.vLabel2);
			this.Controls.Add(this.vLabel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "AnalyseCA";
			this.Opacity = 0.8;
			this.Text = "C.A. du jour";
			this.vToolTip.SetToolTip(this, "");
			this.TopMost = true;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AnalyseCA_FormClosed);
			this.ResumeLayout(false);

		}

		#endregion
    }
}
