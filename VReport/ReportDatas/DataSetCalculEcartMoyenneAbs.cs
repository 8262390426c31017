namespace VReport.ReportDatas
{
	///<summary>Description résumée de DataSetCalculEcartMoyenneAbs.</summary>
	public class DataSetCalculEcartMoyenneAbs: DataSetCalculEcartMoyenne
	{
		#region Constructeurs

		///<summary>Constructeur du DataSetCalculEcartMoyenneAbs</summary>
		public DataSetCalculEcartMoyenneAbs(DataSet set, Configuration.ColumnParameter column) : base(set, column, false) {}
		#endregion //Constructeurs
	}
}
