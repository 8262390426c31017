namespace GraphStat
{
	/// <summary>
	/// Statistique calculée sur les données retenues par un filtre : chaque statistique donne sa requête
	/// au filtre (frontEndFilterComponent1) et remplit Stat dans Compute.
	/// </summary>
	public class FilteredStatistique : Statistique
	{
		private System.ComponentModel.IContainer components = new System.ComponentModel.Container();
		protected ExtractionWindow.FrontEndFilterComponent frontEndFilterComponent1;

		public FilteredStatistique()
		{
			frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(components);
		}

		/// <summary>
		/// Calcule la statistique
		/// </summary>
		public virtual void Compute()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
	}
}
