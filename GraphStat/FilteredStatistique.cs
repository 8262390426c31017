namespace GraphStat
{
	/// <summary>
	/// Statistique calculée sur les données retenues par un filtre : chaque statistique donne sa requête
	/// au filtre (frontEndFilterComponent1) et remplit Stat dans Compute. Le menu du graphique
	/// (clic droit) choisit le filtre, puis la statistique est recalculée (comme ObjStat).
	/// </summary>
	public class FilteredStatistique : Statistique
	{
		private System.ComponentModel.IContainer components = new System.ComponentModel.Container();
		protected ExtractionWindow.FrontEndFilterComponent frontEndFilterComponent1;
		protected ExtractionWindow.FilterContextMenu filterContextMenu1;

		public FilteredStatistique()
		{
			frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(components);
			filterContextMenu1 = new ExtractionWindow.FilterContextMenu();
			filterContextMenu1.EnabledOwnFilters = true;
			filterContextMenu1.ExtractComponent = frontEndFilterComponent1;
			foreach (System.Windows.Forms.Control Graphique in Controls)
				if (Graphique is Graph) filterContextMenu1.List = Graphique;
			filterContextMenu1.SelectedFilter += delegate { Compute(); };
		}

		/// <summary>
		/// Calcule la statistique : sans filtre choisi, le filtre ne retient pas la quarantaine, son SQLFilter
		/// reste vide et la statistique prend sa période par défaut ; un filtre choisi exclut la quarantaine
		/// </summary>
		public virtual void Compute()
		{
			frontEndFilterComponent1.IncludeQuarantineDatas = frontEndFilterComponent1.RAWFilter.Count == 0
				? Filters.Extractor.Filters.QuarantineState.Yes : Filters.Extractor.Filters.QuarantineState.No;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
	}
}
