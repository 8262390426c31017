using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DesignProgress;
using LienSGBDM;
using Listes;
using LoadResources;
using RepGestionSQL;
using TemplateObjet;

namespace TelleLio.Gencod
{
	/// <summary>
	/// Saisie des gencods d'un critère-modèle : une page par rang de code (le premier code de chaque
	/// taille, puis le deuxième...), plus une page vide pour en ajouter ; chaque page liste toutes les
	/// tailles de la grille du modèle.
	/// </summary>
	public class AvGencods : UserControl
	{
		private string _No_CritMod = "";
		private string _Libelle = "";
		private bool _Charge = false;
		private readonly List<List<TypeGencod>> _PageGencod = new List<List<TypeGencod>>();
		private readonly TabControl _Pages = new TabControl();
		private readonly Label _LabelCritere = new Label();

		public event EventHandler EvModificationLibelle;

		public AvGencods()
		{
			_Pages.Dock = DockStyle.Fill;
			_LabelCritere.Dock = DockStyle.Top;
			_LabelCritere.AutoEllipsis = true;
			Controls.Add(_Pages);
			Controls.Add(_LabelCritere);
		}

		/// <summary>
		/// Montre le libellé du critère-modèle au-dessus des pages.
		/// </summary>
		[DefaultValue(true)]
		public bool CritereVisible
		{
			get { return _LabelCritere.Visible; }
			set { _LabelCritere.Visible = value; }
		}

		[Browsable(false)]
		public string No_CritMod { get { return _No_CritMod; } }

		/// <summary>
		/// Libellé « modèle critère » du critère-modèle lu.
		/// </summary>
		[Browsable(false)]
		public string Libelle { get { return _Libelle; } }

		[Browsable(false)]
		public List<List<TypeGencod>> PageGencod { get { return _PageGencod; } }

		/// <summary>
		/// Lit les tailles et les gencods du critère-modèle ; la lecture se fait dès que le contrôle
		/// est affiché.
		/// </summary>
		public void LectureCritMod(string No_CritMod)
		{
			_No_CritMod = No_CritMod ?? "";
			_Charge = false;
			if (IsHandleCreated) _Lecture();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (!_Charge && _No_CritMod != "" && !DesignMode) _Lecture();
		}

		private void _Lecture()
		{
			_Charge = true;
			string libelle = "";
			List<TypeGencod> tailles = new List<TypeGencod>();
			// Codes existants par taille, dans l'ordre des numéros de code.
			Dictionary<string, List<string[]>> codes = new Dictionary<string, List<string[]>>();
			Traitment Trt = new Traitment();
			Trt.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
			{
				SQLDirectReader Reader = new SQLDirectReader(SGBDM.ListeConnexions);
				Reader.RawTraitement += delegate(SQLDirectReader R)
				{
					using (IDbCommand Cmd = R.CreateCommand("SELECT m.libelle, c.libelle FROM critmod c JOIN modele m ON (m.no_modele = c.no_modele) WHERE c.no_critmod = @p0"))
					{
						_Parametre(Cmd, Convert.ToInt64(_No_CritMod));
						using (IDataReader D = Cmd.ExecuteReader())
							if (D.Read()) libelle = Convert.ToString(D.GetValue(0)).Trim() + " " + Convert.ToString(D.GetValue(1)).Trim();
					}
					using (IDbCommand Cmd = R.CreateCommand("SELECT lt.no_libtaille, lt.libelle, lt.ordre FROM critmod c JOIN modele m ON (m.no_modele = c.no_modele) JOIN libtaille lt ON (lt.no_grille_taille = m.no_grille_taille) WHERE c.no_critmod = @p0 AND lt.quarantaine = 0 ORDER BY lt.ordre"))
					{
						_Parametre(Cmd, Convert.ToInt64(_No_CritMod));
						using (IDataReader D = Cmd.ExecuteReader())
							while (D.Read())
								tailles.Add(new TypeGencod { No_LibTaille = Convert.ToString(D.GetValue(0)), LibTaille = Convert.ToString(D.GetValue(1)), Ordre = Convert.ToInt32(D.GetValue(2)) });
					}
					using (IDbCommand Cmd = R.CreateCommand("SELECT cc.no_libtaille, co.no_code, co.code FROM critcode cc JOIN code co ON (co.no_code = cc.no_code) WHERE cc.no_critmod = @p0 AND co.quarantaine = 0 ORDER BY co.no_code"))
					{
						_Parametre(Cmd, Convert.ToInt64(_No_CritMod));
						using (IDataReader D = Cmd.ExecuteReader())
							while (D.Read())
							{
								string taille = Convert.ToString(D.GetValue(0));
								if (!codes.ContainsKey(taille)) codes.Add(taille, new List<string[]>());
								codes[taille].Add(new string[] { Convert.ToString(D.GetValue(1)), Convert.ToString(D.GetValue(2)) });
							}
					}
				};
				Reader.Execute(Source);
			};
			Trt.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
			{
				if (Error == null) _Remplissage(libelle, tailles, codes);
			};
			Trt.BeginExecute(FindForm());
		}

		// no_critmod est un int8 : la valeur part en nombre, une chaîne ne se compare pas à un bigint.
		private static void _Parametre(IDbCommand Cmd, object Valeur)
		{
			IDbDataParameter P = Cmd.CreateParameter();
			P.ParameterName = "@p0";
			P.Value = Valeur;
			Cmd.Parameters.Add(P);
		}

		private void _Remplissage(string libelle, List<TypeGencod> tailles, Dictionary<string, List<string[]>> codes)
		{
			int nbPages = 1;
			foreach (List<string[]> l in codes.Values)
				nbPages = Math.Max(nbPages, l.Count + 1);

			_PageGencod.Clear();
			_Pages.TabPages.Clear();
			for (int page = 0; page < nbPages; page++)
			{
				List<TypeGencod> Liste = new List<TypeGencod>();
				foreach (TypeGencod t in tailles)
				{
					TypeGencod g = new TypeGencod { No_LibTaille = t.No_LibTaille, LibTaille = t.LibTaille, Ordre = t.Ordre };
					List<string[]> l;
					if (codes.TryGetValue(t.No_LibTaille, out l) && page < l.Count)
					{
						g.No_Code = l[page][0];
						g.RefGencod = l[page][1];
						g.Gencod = l[page][1];
					}
					Liste.Add(g);
				}
				_PageGencod.Add(Liste);

				ListeGencods Browse = new ListeGencods();
				Browse.Dock = DockStyle.Fill;
				Browse.SaisieBox = true;
				// Comme dans les designers : chaque entête connaît sa liste, puis AddRange.
				BColumnHeader bTaille = new BColumnHeader { Text = LoadPack.Translate("Tailles"), FormatChamp = ColumnCasing.StringOrdre, procStyle = _PTaille, Width = 90, ListView = Browse };
				BColumnHeader bGencod = new BColumnHeader { Text = LoadPack.Translate("Gencods"), FormatChamp = ColumnCasing.Normal, ColonneEdit = true, TypeSaisie = 0, Width = 130, ListView = Browse };
				Browse.Columns.AddRange(new BColumnHeader[] { bTaille, bGencod });
				Browse.ValideChampSaisie += _ValideChampSaisie;
				Browse.Liste = Liste;
				TabPage Tab = new TabPage(LoadPack.StringFormat("Code {0}", page + 1));
				Tab.Controls.Add(Browse);
				_Pages.TabPages.Add(Tab);
				Browse.GeneListeNonThread();
			}

			_Libelle = libelle;
			_LabelCritere.Text = libelle;
			if (EvModificationLibelle != null) EvModificationLibelle(this, EventArgs.Empty);
		}

		private static string _PTaille(TemplateObjet.ParamsControl.IParamsValues UserParam, params object[] Reader)
		{
			return Convert.ToString(Reader[1]);
		}

		private void _ValideChampSaisie(object sender, EventArgsEdit e)
		{
			ListeGencods Browse = (ListeGencods)sender;
			TypeGencod g = (TypeGencod)Browse.Items[e.Ligne].data[Browse.Columns.Count].donnee;
			g.Gencod = Convert.ToString(e.ControlSaisie.Donnee ?? "");
			Browse.Items[e.Ligne].data[1].donnee = g.Gencod;
		}

		/// <summary>
		/// Un même gencod ne peut être saisi qu'une fois sur l'ensemble des pages.
		/// </summary>
		public bool ControleUniqueCode()
		{
			Dictionary<string, TypeGencod> vus = new Dictionary<string, TypeGencod>();
			foreach (List<TypeGencod> Page in _PageGencod)
				foreach (TypeGencod g in Page)
				{
					if (g.Gencod == "") continue;
					if (vus.ContainsKey(g.Gencod))
					{
						MessageBox.Show(FindForm(), LoadPack.StringFormat("Le gencod {0} est saisi pour les tailles {1} et {2}.", g.Gencod, vus[g.Gencod].LibTaille, g.LibTaille),
							LoadPack.Translate("Gencods"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return false;
					}
					vus.Add(g.Gencod, g);
				}
			return true;
		}
	}
}
