using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ManagedReports.QueryComputer {
	/// <summary>
	/// Permet de débugger un plan généré par QueryEvoluator.getCycles()
	/// </summary>
	public class QueryPlanDebugger {

		/// <summary>
		/// Message à rajouter pour le débug
		/// </summary>
		public readonly string Msg;

		/// <summary>
		/// Section appelante
		/// </summary>
		public QueryPlanDebugger Section {
			get { return _Section; }
		}

		/// <summary>
		/// Renvoi vrai s'il y a des sous-sections
		/// </summary>
		public bool HaveInners {
			get { return _InnerInfos != null && _InnerInfos.Count > 0; }
		}

		/// <summary>
		/// Renvoi les sous-sections
		/// </summary>
		public QueryPlanDebugger[] InnerInfos {
			// Throws a NullReferenceException when no inner section was ever added; check
			// HaveInners first. Each call returns a new array, so changing it does not alter the
			// tree.
			get { return _InnerInfos.ToArray(); }
		}


		/// <summary>
		/// Section appelante
		/// </summary>
		private QueryPlanDebugger _Section = null;

		/// <summary>
		/// Infos de sous-sections
		/// </summary>
		private List<QueryPlanDebugger> _InnerInfos = null;


		/// <summary>
		/// Ctor 
		/// </summary>
		/// <param name="Msg">Message de débug</param>
		public QueryPlanDebugger(string Msg) {
			this.Msg = StripNLandSpace(Msg);
		}


		/// <summary>
		/// Supprime les retours chariots et autres espaces
		/// </summary>
		/// <param name="Msg">Message</param>
		public static string StripNLandSpace(string Msg) {
			string m2 = Msg.Replace('\n', ' ').Replace('\r', ' ').Replace('\t', ' ');
			// Halves runs of spaces until nothing changes, e.g. six spaces become three, then two,
			// then one. The loop stops once a pass leaves the string unchanged.
			for (string m1 = ""; m1 != m2; m1 = m2, m2 = m2.Replace("  ", " ")) {
				// Vide
			}
			return m2;
		}

		/// <summary>
		/// Rajoute une section d'information interne
		/// </summary>
		/// <param name="Info">Section</param>
		/// <returns>Section</returns>
		public QueryPlanDebugger AddInner(QueryPlanDebugger Info) {
			if (_InnerInfos == null) _InnerInfos = new List<QueryPlanDebugger>();
			// Sets the parent link so Section can walk back up the tree. Adding one instance to
			// two parents leaves it pointing at the last one.
			Info._Section = this;
			_InnerInfos.Add(Info);
			return Info;
		}

		/// <summary>
		/// Linéariser le plan pour en faire une liste de messages
		/// </summary>
		/// <returns>Tableau de messages</returns>
		public string[] Linearize() {
			List<string> l = new List<string>();
			// Depth-first, parents before children, in insertion order; a cycle in the tree would
			// recurse without end.
			_Linearize(0, this, l);
			return l.ToArray();
		}

		// Fonction interne pour la linéarisation
		private static void _Linearize(int Level, QueryPlanDebugger Debugger, List<string> Messages) {
			// Log
			Messages.Add(("-> " + Debugger.Msg).PadLeft(Debugger.Msg.Length + 3 + Level * 4, ' '));

			// Si elle a plusieurs subdiv
			if (Debugger._InnerInfos != null) {
				foreach (QueryPlanDebugger Inner in Debugger._InnerInfos)
					_Linearize(Level + 1, Inner, Messages);
			}
		}

		/// <summary>
		/// Sous forme de chaine
		/// </summary>
		/// <returns>Chaine</returns>
		public override string ToString() {
			StringBuilder buffer = new StringBuilder();
			foreach (string l in Linearize()) buffer.AppendLine(l);
			return buffer.ToString();
		}
	}
}
