/*
 * Fills a purchase plan's entry cells from its own detail. It sums detplan rows, from sales or
 * from orders, grouped by the elements of the entry level, scales them by a percentage and writes
 * the results into qtesai and pasai. CalculBorne builds the key columns, the update condition
 * template and the grouping list. vOk_Click uses them in a background Traitment that reads the
 * sums, sends one conditional update per group to the replicator and closes the window on success.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DalvaFen;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using MelnoBex.Templates;
using ObnoTor;
using RepGestionBase.Replication;
using TemplateObjet;

namespace PlanAchat
{
	/// <summary>
	/// Saisie automatique d'un plan d'achat : chaque case de saisie (une combinaison des éléments
	/// du niveau de saisie) reçoit les quantités et montants de la source choisie (ventes totales
	/// ou commandes) du détail du plan, multipliés par le coefficient.
	/// </summary>
	public class SaisieAuto : VForm
	{
		/// <summary>
		/// A combination of element flags; each set flag other than Aucun adds one key column.
		/// </summary>
		private readonly ElementDeSaisie _NiveauSaisie;
		private readonly string _No_EntPlan;

		public SaisieAuto(ElementDeSaisie NiveauSaisie, string No_EntPlan)
		{
			_NiveauSaisie = NiveauSaisie;
			_No_EntPlan = No_EntPlan;
			InitializeComponent();
		}

		/// <summary>
		/// Colonnes de detplan qui désignent une case de saisie au niveau donné : Colonnes reçoit
		/// no_entplan puis une colonne par élément, PreClause la condition de mise à jour
		/// ("no_entplan = '{0}' AND no_marque = '{1}'..."), Valeurs les mêmes colonnes d'alias dp
		/// sans no_entplan, séparées par des virgules.
		/// </summary>
		public static void CalculBorne(List<string> Colonnes, ref string PreClause, ref string Valeurs, ElementDeSaisie NiveauSaisie)
		{
			Colonnes.Add("no_entplan");
			PreClause = "no_entplan = '{0}'";
			List<string> Dp = new List<string>();
			foreach (ElementDeSaisie Element in Enum.GetValues(typeof(ElementDeSaisie)))
			{
				if (Element == ElementDeSaisie.Aucun || (NiveauSaisie & Element) == ElementDeSaisie.Aucun) continue;
				string Colonne = TagNInterne.Return(Element);
				// The placeholder index is Colonnes.Count taken before the Add, so {n} matches the
				// column's position both in Colonnes and in the Field array built later. With one
				// element, Colonnes holds no_entplan and that element's column, and PreClause ends
				// with that column = '{1}'.
				PreClause += string.Format(" AND {0} = '{{{1}}}'", Colonne, Colonnes.Count);
				Colonnes.Add(Colonne);
				Dp.Add("dp." + Colonne);
			}
			Valeurs = string.Join(", ", Dp.ToArray());
		}

		private void vOk_Click(object sender, EventArgs e)
		{
			bool Ventes = vVentes.Checked;
			// Converts the percentage to a factor: 150 gives 1.5, and 0 empties every cell.
			decimal Coefficient = vCoefficient.Value / 100m;
			Traitment Saisie = new Traitment(LoadPack.Translate("Saisie automatique du plan..."));
			Saisie.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
			{
				List<string> Colonnes = new List<string>();
				string PreClause = "", Valeurs = "";
				CalculBorne(Colonnes, ref PreClause, ref Valeurs, _NiveauSaisie);
				long No_EntPlan;
				long.TryParse(_No_EntPlan, out No_EntPlan);
				// With no element in the level there are no key columns and no GROUP BY, so a
				// single row carries the totals of the whole plan.
				string Cles = Valeurs.Length > 0 ? ", " + Valeurs : "";
				SQLReader Lecture = new SQLReader(string.Format(
					"SELECT SUM(dp.{0}), SUM(dp.{1}){2} FROM detplan AS dp WHERE dp.no_entplan = {3}{4}",
					Ventes ? "qtevte" : "qtecde", Ventes ? "pavte" : "pacde", Cles, No_EntPlan, Cles.Length > 0 ? " GROUP BY " + Valeurs : ""));
				Lecture.ThrowErrors = true;
				Instructions Cases = new Instructions();
				Lecture.DatasTraitment += delegate(SQLReader Reader, RepGestionSQL.SQLReaderResult Resultat)
				{
					while (Resultat.DataReader.Read())
					{
						Field[] Cle = new Field[Colonnes.Count];
						Cle[0] = new Field(Colonnes[0], _No_EntPlan);
						for (int i = 1; i < Colonnes.Count; i++)
							Cle[i] = new Field(Colonnes[i], Convert.ToString(Resultat.DataReader.GetValue(i + 1)));
						// NULL sums count as 0. Math.Round rounds halves to even, so 7 × 1.5 =
						// 10.5 gives 10, while the amount keeps 2 decimals.
						int Qte = (int)Math.Round(Convert.ToDecimal(Resultat.DataReader.IsDBNull(0) ? 0 : Resultat.DataReader.GetValue(0)) * Coefficient);
						decimal Montant = Math.Round(Convert.ToDecimal(Resultat.DataReader.IsDBNull(1) ? 0 : Resultat.DataReader.GetValue(1)) * Coefficient, 2);
						Cases.Add(new InstructionUpdateWithCondition("detplan", new Field[] { new Field("qtesai", Qte), new Field("pasai", Montant) }, PreClause, Cle));
					}
				};
				Lecture.Execute(Source);
				// A failed reply throws, so TraitmentComplete receives the error and the window
				// stays open.
				if (Cases.Count > 0)
				{
					RepClient.RepMessage Reponse = SGBDM.SendToReplicateur(Source, DalvaFen.Constantes.RepPriorities.RepSchedule, Cases);
					if (Reponse.AnswerCode != RepClient.RepMessaging.RepProtocol.OK) throw new RepGestionBase.RepException(Reponse);
				}
			};
			Saisie.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
			{
				if (Error == null) Close();
			};
			Saisie.BeginExecute(this);
		}

		#region Code généré par le Concepteur

		private RadioButton vVentes;
		private RadioButton vCommandes;
		private Label vLabelCoefficient;
		private NumericUpDown vCoefficient;
		private VButtonTemplate vOk;
		private VButtonTemplate vAnnuler;

		private void InitializeComponent()
		{
			vVentes = new RadioButton();
			vCommandes = new RadioButton();
			vLabelCoefficient = new Label();
			vCoefficient = new NumericUpDown();
			vOk = new VButtonTemplate();
			vAnnuler = new VButtonTemplate();
			((System.ComponentModel.ISupportInitialize)vCoefficient).BeginInit();
			SuspendLayout();
			vVentes.Location = new System.Drawing.Point(12, 12);
			vVentes.Size = new System.Drawing.Size(200, 20);
			vVentes.Text = "D'après les ventes totales";
			vVentes.Checked = true;
			vVentes.Name = "vVentes";
			vCommandes.Location = new System.Drawing.Point(12, 36);
			vCommandes.Size = new System.Drawing.Size(200, 20);
			vCommandes.Text = "D'après les commandes";
			vCommandes.Name = "vCommandes";
			vLabelCoefficient.Location = new System.Drawing.Point(12, 66);
			vLabelCoefficient.Size = new System.Drawing.Size(110, 20);
			vLabelCoefficient.Text = "Coefficient (%) :";
			vCoefficient.Location = new System.Drawing.Point(125, 63);
			vCoefficient.Size = new System.Drawing.Size(70, 20);
			vCoefficient.Maximum = 1000;
			vCoefficient.Value = 100;
			vCoefficient.Name = "vCoefficient";
			vOk.ButtonTemplate = VButtonTemplateType.OK;
			vOk.Location = new System.Drawing.Point(139, 100);
			vOk.Size = new System.Drawing.Size(75, 23);
			vOk.Text = "&Ok";
			vOk.Click += new EventHandler(vOk_Click);
			vAnnuler.ButtonTemplate = VButtonTemplateType.Cancel;
			vAnnuler.Location = new System.Drawing.Point(220, 100);
			vAnnuler.Size = new System.Drawing.Size(75, 23);
			vAnnuler.Text = "&Annuler";
			vAnnuler.Click += delegate { Close(); };
			AcceptButton = vOk;
			CancelButton = vAnnuler;
			ClientSize = new System.Drawing.Size(307, 135);
			Controls.Add(vVentes);
			Controls.Add(vCommandes);
			Controls.Add(vLabelCoefficient);
			Controls.Add(vCoefficient);
			Controls.Add(vOk);
			Controls.Add(vAnnuler);
			Name = "SaisieAuto";
			Text = "Saisie automatique du plan";
			((System.ComponentModel.ISupportInitialize)vCoefficient).EndInit();
			ResumeLayout(false);
		}

		#endregion
	}
}
