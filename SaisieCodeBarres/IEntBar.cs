namespace SaisieCodeBarres
{
    /// <summary>
    /// Interface devant être implémentée pour que les méthodes de SaisieCodeBarres fonctionnent
    /// </summary>
	internal interface IEntBar
	{
        /// <summary>
        /// Accesseur permettant de savoir ou de positionner le flag d'ouverture de la bar de saisie.
        /// </summary>
		bool OpenSaisie {get;set;}
	}
}
