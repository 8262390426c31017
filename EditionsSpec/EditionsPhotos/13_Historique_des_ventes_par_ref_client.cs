/*
 * Describes the columns of a photo edition report as optional column fields and registers the
 * non-null ones into a report's ColumnsDesc in a fixed order. Each registered column gets
 * consecutive data indices from a shared counter, and a column with a DetailsElement takes two
 * indices, its details element first. The derived class appends its size-group and stock, order,
 * delivery and sales columns after all base columns, so their indices continue from where the base
 * numbering stopped.
 */
using VReport;
using VReport.Constantes;
using VReport.Configuration;

namespace EditionsSpec.EditionsPhotos
{
	internal class EditionsPhotosColumnsDescriber
	{
		public ColumnParameter RFS = null;
		public ColumnParameter Collection = null;
		public ColumnParameter Marque = null;
		public ColumnParameter Saison = null;
		public ColumnParameter Categorie1 = null;
		public ColumnParameter Categorie2 = null;
		public ColumnParameter Categorie3 = null;
		public ColumnParameter Categorie4 = null;
		public ColumnParameter Criteres = null;
		public ColumnParameter CodeModele = null;
		public ColumnParameter LibelleModele = null;
		public ColumnParameter Themes = null;
		public ColumnParameter Photo = null;
		public ColumnParameter PA = null;
		public ColumnParameter PV = null;
		public ColumnParameter PVS = null;
		public ColumnParameter Taille = null;
		public ColumnParameter EAN13 = null;
		private int _DataIndex = 0;
	
		/// <summary>
		/// Null columns are skipped without using up an index, so indices stay dense: if RFS is
		/// null and Collection has a details element, Collection's details element gets 0 and
		/// Collection itself gets 1.
		/// </summary>
		protected void AddColumn(VReport.VReport Report, ColumnParameter Column)
		{
			if(Column == null)
				return;
			if(Column.DetailsElement != null)
				Column.DetailsElement.DataIndex = _DataIndex++;
			Column.DataIndex = _DataIndex++;
			Report.ColumnsDesc.Add(Column);
		}
		
		public virtual void AddToReport(VReport.VReport Report)
		{
			// Resetting the counter makes each call number from 0 again; Report.ColumnsDesc is not
			// cleared here, so a second call on the same report adds the columns again.
			_DataIndex = 0;
			
			AddColumn(Report, RFS);
			AddColumn(Report, Collection);
			AddColumn(Report, Marque);
			AddColumn(Report, Saison);
			AddColumn(Report, Categorie1);
			AddColumn(Report, Categorie2);
			AddColumn(Report, Categorie3);
			AddColumn(Report, Categorie4);
			AddColumn(Report, Criteres);
			AddColumn(Report, CodeModele);
			AddColumn(Report, LibelleModele);
			AddColumn(Report, Themes);
			AddColumn(Report, Photo);
			AddColumn(Report, PA);
			AddColumn(Report, PV);
			AddColumn(Report, PVS);
			AddColumn(Report, Taille);
			AddColumn(Report, EAN13);
			// EAN13 is already in ColumnsDesc as the same object, so this setting still reaches
			// the report.
			if(EAN13 != null) EAN13.TextTransformation = TextTransformations.None;
		}
	}
	
	internal class FicheAnalytiqueColumnsDescriber : EditionsPhotosColumnsDescriber
	{	
		public ColumnParameter Stocks = null;
		public ColumnParameter Commandes = null;
		public ColumnParameter Livraisons = null;
		public ColumnParameter Ventes = null;
		public ColumnParameter GrTaille = null;
		
		public override void AddToReport(VReport.VReport Report)
		{
			// The base call must come first: it resets the counter and adds the base columns, so
			// these extra columns get the indices that follow.
			base.AddToReport(Report);
			
			AddColumn(Report, GrTaille);
			AddColumn(Report, Stocks);
			AddColumn(Report, Commandes);
			AddColumn(Report, Livraisons);
			AddColumn(Report, Ventes);
		}
	}
}
