/*
 * Lists the cash-sheet report columns and registers the non-null ones into a report's ColumnsDesc.
 * Each gets consecutive data indices in the order AddToReport adds them, and
 * FeuilleJourneeJourneeData.AddDebitLine reads SQL rows by these indices. A column with a
 * DetailsElement takes two indices, its details element first. The order of registration differs
 * from the order of declaration: RFS is added before Critere.
 */
using VReport;
using VReport.Constantes;
using VReport.Configuration;

namespace EditionsSpec.FeuilleJournee
{
	internal class FeuilleJourneeColumnsDescriber
	{
		public ColumnParameter Vendeur = null;
		public ColumnParameter Marque = null;
		public ColumnParameter Critere = null;
		public ColumnParameter Taille = null;
		
		public ColumnParameter RFS = null;
		public ColumnParameter Qte = null;
		public ColumnParameter PrixTheorique = null;
		public ColumnParameter PrixVente = null;
		public ColumnParameter RemiseCaisse = null;
		public ColumnParameter Ecart = null;
		
		public ColumnParameter NatureVente = null;
		public ColumnParameter MontantReglement = null;
		
		private int _DataIndex = 0;
		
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
			// Numbering restarts at 0 on each call, but ColumnsDesc is not cleared, so calling
			// twice on one report adds every column again.
			_DataIndex = 0;
			
			AddColumn(Report, Vendeur);
			AddColumn(Report, Marque);
			AddColumn(Report, RFS);
			AddColumn(Report, Critere);
			AddColumn(Report, Taille);
			AddColumn(Report, Qte);
			AddColumn(Report, PrixTheorique);
			AddColumn(Report, PrixVente);
			AddColumn(Report, Ecart);
			AddColumn(Report, NatureVente);
			AddColumn(Report, RemiseCaisse);
			AddColumn(Report, MontantReglement);
		}
	}
}
