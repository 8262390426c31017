using System.Windows.Forms;

using VReport.Graphs.TypeDonnees;

namespace GraphStat
{
	/// <summary>
	/// Graphique d'une Stat avec, sous lui, la liste des séries (une ligne par série, une colonne par
	/// légende). EndGraph redessine le graphique et reconstruit la liste.
	/// </summary>
	public class Statistique : UserControl
	{
		readonly Graph _Graph = new Graph();
		readonly BrowseStat _Browse = new BrowseStat();
		readonly Splitter _Splitter = new Splitter();

		public Statistique()
		{
			SuspendLayout();
			_Graph.Dock = DockStyle.Fill;
			_Browse.Dock = DockStyle.Bottom;
			_Browse.Height = 120;
			_Splitter.Dock = DockStyle.Bottom;
			Controls.Add(_Graph);
			Controls.Add(_Splitter);
			Controls.Add(_Browse);
			ResumeLayout(false);
		}

		/// <summary>
		/// Données du graphique
		/// </summary>
		public Stat Stat
		{
			get { return _Graph.Stat; }
		}

		public void BeginGraph()
		{
			_Graph.BeginGraph();
		}

		public void EndGraph()
		{
			_Graph.EndGraph();
			BrowseGenListe();
		}

		/// <summary>
		/// Reconstruit la liste des séries
		/// </summary>
		public void BrowseGenListe()
		{
			_Browse.ConstructionColonne(Stat);
		}
	}
}
