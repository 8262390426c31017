using System.ComponentModel;

namespace EditionsSpec.Cron
{
	/// <summary>
	/// Opérateur ensembliste SQL placé entre deux blocs de requête (sa description est le mot-clé SQL)
	/// </summary>
	public enum Ensemble
	{
		[Description("UNION")]
		UNION
	}

	/// <summary>
	/// Encapsulation des champs exportés
	/// </summary>
	public enum ExportTypeEncapsulationChamps
	{
		[Description("Toujours")]
		Always,
		[Description("Si nécessaire")]
		Auto,
		[Description("Jamais")]
		Never
	}

	/// <summary>
	/// Encodage du fichier exporté
	/// </summary>
	public enum ExportEncodage
	{
		UTF8,
		ANSI,
		ASCII,
		UTF7,
		UTF16,
		UTF32
	}
}
