using System.ComponentModel;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace Filters.Extractor
{
	/// <summary>
	/// Enumération des types de filtres possibles sur les dates
	/// </summary>
	public enum FilterDateData
	{
		/// <summary>
		/// Aucun filtre
		/// </summary>
		[Description("Aucun filtre")]
		NoFilter = 0,
        /// <summary>
        /// Filtre personnalisé
        /// </summary>
        [Description("Intervalle personnalisé")]
        Personalized = 1,
        /// <summary>
        /// Filtre sur l'année dernière
        /// </summary>
        [Description("L'année dernière")]
		LastYear = 2,
		/// <summary>
		/// Filtre sur le mois dernier
		/// </summary>
		[Description("Le mois dernier")]
		LastMonth = 3,
		/// <summary>
		/// Filtre sur la semaine dernière
		/// </summary>
		[Description("La semaine dernière")]
		LastWeek = 4,
		/// <summary>
		/// Filtre sur avant-veille
		/// </summary>
        [Description("Avant-veille")]
		CurrentDayMinus2 = 5,
		/// <summary>
		/// Filtre sur veille
		/// </summary>
        [Description("Veille")]
		CurrentDayMinus1 = 6,
		/// <summary>
		/// Filtre sur aujourd'hui
		/// </summary>
        [Description("Aujourd'hui")]
		CurrentDay = 7,
		/// <summary>
		/// Filtre sur la semaine courante
		/// </summary>
        [Description("Cette semaine")]
		CurrentWeek = 8,
		/// <summary>
		/// Filtre sur le mois courant
		/// </summary>
        [Description("Ce mois-ci")]
		CurrentMonth = 9,
		/// <summary>
		/// Filtre sur l'année courante
		/// </summary>
        [Description("Cette année")]
		CurrentYear = 10,
		/// <summary>
		/// Filtre sur la période allant jusqu'à il y a 12 mois
		/// </summary>
        [Description("Douze derniers mois")]
		Last12Month = 11,
		/// <summary>
		/// Filtre sur la période allant jusqu'à il y a 6 mois
		/// </summary>
        [Description("Six derniers mois")]
		Last6Month = 12,
		/// <summary>
		/// Filtre sur la période allant jusqu'à il y a 3 mois
		/// </summary>
        [Description("Trois derniers mois")]
		Last3Month =13,
		/// <summary>
		/// Filtre sur la période allant jusqu'à il y a 2 mois
		/// </summary>
        [Description("Deux derniers mois")]
		Last2Month = 14,
		/// <summary>
		/// Filtre sur la période allant jusqu'à il y a 30 jours
		/// </summary>
        [Description("30 derniers jours")]
		Last30days = 15,
		/// <summary>
		/// Filtre sur la période allant jusqu'à il y a 3 semaines
		/// </summary>
        [Description("Trois dernières semaines")]
		Last3Week = 16,
		/// <summary>
		/// Filtre sur la période allant jusqu'à il y a 2 semaines
		/// </summary>
        [Description("Deux dernières semaines")]
		Last2Week = 17,
		/// <summary>
		/// Filtre sur hier et aujourd'hui
		/// </summary>
        [Description("Hier et aujourd'hui")]
		LastDay = 18,
		/// <summary>
		/// Filtre sur la semaine prochaine
		/// </summary>
        [Description("Prochaine semaine")]
		NextWeek = 19,
        /// <summary>
        /// Filtre sur les quinze prochains jours
        /// </summary>
        [Description("15 prochains jours")]
        NextTwoWeeks = 20,
		/// <summary>
		/// Filtre sur le mois prochain
		/// </summary>
        [Description("Prochain mois")]
		NextMonth = 21,
		/// <summary>
		/// Filtre sur les 3 mois prochains
		/// </summary>
        [Description("Trois prochains mois")]
		Next3Months = 22,
		/// <summary>
		/// Filtre sur les 6 mois prochains
		/// </summary>
        [Description("Six prochains mois")]
		Next6Months = 23,
		/// <summary>
		/// Filtre sur les 12 mois prochains
		/// </summary>
		[Description("Douze prochains mois")]
		Next12Months = 24
	}

	/// <summary>
	/// Enumération des différents filtres possibles sur les nombres
	/// </summary>
	public enum FilterNumData
	{
		/// <summary>
		/// Aucun filtre
		/// </summary>
		[Description("Aucun filtre")]
		NoFilter = 0,
		/// <summary>
		/// Intervalle
		/// </summary>
        [Description("Intervalle")]
		Intervalle = 1,
		/// <summary>
		/// Supérieur
		/// </summary>
        [Description("Supérieur ou égal")]
		Superieur = 2,
		/// <summary>
		/// Inférieur
		/// </summary>
        [Description("Inférieur ou égal")]
		Inferieur = 3,
		/// <summary>
		/// Supérieur à 0
		/// </summary>
        [Description("Supérieur à zéro")]
		Superieur0 = 4,
		/// <summary>
		/// inférieur à 0
		/// </summary>
        [Description("Inférieur à zéro")]
		Inferieur0 = 5
	}

	/// <summary>
	/// Enumeré des filtres possibles sur les temps
	/// </summary>
	public enum FilterTimeData
	{
		/// <summary>
		/// Pas de filtre
		/// </summary>
		[Description("Aucun filtre")]
		NoFilter = 0,
        /// <summary>
        /// Filtre personnalisé
        /// </summary>
        [Description("Intervalle personnalisé")]
        Personalized = 1,
        /// <summary>
        /// Filtre sur la matinée
        /// </summary>
        [Description("Matinée")]
		Matin = 2,
		/// <summary>
		/// Filtre sur l'après midi
		/// </summary>
        [Description("l'après midi")]
		ApreMidi = 3
	}
}
