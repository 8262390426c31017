namespace ManagedReports.Elements {
	/// <summary>
	/// Interface portant l'import/export QXML d'élements
	/// </summary>
	public interface IEMExportable {
		/// <summary>
		/// Exporte au format Xml
		/// </summary>
		string ExportToXml();

		/// <summary>
		/// Importe au format Xml
		/// </summary>
		/// <param name="Xml">Source</param>
		/// <returns>this</returns>
		IEMExportable ImportFromXml(string Xml);
	}
}
