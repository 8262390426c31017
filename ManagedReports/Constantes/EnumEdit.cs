/*
 * Defines report settings as enums: a combinable bit-flag set of edition options, a single class
 * for grouping report elements, and a mode for how an element's data may be used. Description
 * attributes carry French display labels.
 */
using System;
using System.ComponentModel;

namespace ManagedReports.Constantes {
	/// <summary>
	/// Pour les options d'édition'
	/// </summary>
	[Flags]
	public enum EMEditionOptions : int {
		/// <summary>
		/// Each option is a distinct power of two, so options combine with bitwise OR and are
		/// tested with AND; for example, Filters | Public gives 5.
		/// </summary>
		[Description("Afficher les filtres choisis")]
		Filters = 1,
		[Description("L'édition a été émise par ZALVAREN Informatique")]
		Original = 2,
		[Description("L'édition est publique et concerne tous les profils")]
		Public = 4,
		[Description("L'édition est en mode portrait")]
		ModePortrait = 8,
		[Description("Réservé")]
		NoEvolutionWhenComp = 16,
		/// <summary>
		/// These three chart flags have no Description. PrimaryGraph below equals 224 (32 + 64 +
		/// 128), so (options &amp; PrimaryGraph) != 0 tells whether any one of them is set.
		/// </summary>
		PrimaryHistogramme = 32,
		PrimaryCourbe = 64,
		PrimaryCamembert = 128,
		/// <summary>
		/// Valeur du EMEditionOptions.PrimaryHistogramme | EMEditionOptions.PrimaryCourbe | EMEditionOptions.PrimaryCamembert
		/// </summary>
		PrimaryGraph = PrimaryHistogramme | PrimaryCourbe | PrimaryCamembert,
		/// <summary>
		/// Like the chart flags, RQ has no Description attribute.
		/// </summary>
		RQ = 256,
		[Description("Edition détaillée")]
		Detail = 512,
		[Description("Colonne de solde")]
		ColonneSolde = 1024
	}

	/// <summary>
	/// Classe des éléments
	/// </summary>
	public enum EMElementClass : int {
		/// <summary>
		/// Values run consecutively from 0 to 16 and are not flags, so an element has exactly one
		/// class; Misc, being 0, is the default.
		/// </summary>
		[Description("Divers")]
		Misc = 0,
		[Description("Classification")]
		Classification = 1,
		[Description("Stock")]
		Stock = 2,
		[Description("Ventes")]
		Ventes = 3,
		[Description("Mouvements")]
		Mouvements = 4,
		[Description("Commandes")]
		Commandes = 5,
		[Description("Inventaires")]
		Inventaires = 6,
		[Description("Historiques")]
		Historiques = 7,
		[Description("Internet")]
		Internet = 8,
		[Description("Clientèle")]
		Clients = 9,
		[Description("Soldes")]
		Soldes = 10,
		[Description("Règlements")]
		Reglements = 11,
		[Description("Entités")]
		Entites = 12,
		[Description("Bons")]
		Bons = 13,
		[Description("Mailings")]
		Mailings = 14,
		[Description("Objectifs")]
		Objectifs = 15,
		[Description("Echeances")]
		Echeances = 16
	}

	/// <summary>
	/// Mode de prise en compte
	/// </summary>
	public enum EMElementUsingMode : int {
		/// <summary>
		/// Plain values from 0 to 3, not flags; All is 0 and so is the default for an unset field.
		/// </summary>
		[Description("Toute utilisation")]
		All = 0,
		[Description("Donnée de totalisation")]
		Row = 1,
		[Description("Donnée de colonne")]
		Data = 2,
		[Description("Donnée de colonne exclusivement")]
		ExclusiveData = 3
	}
}
