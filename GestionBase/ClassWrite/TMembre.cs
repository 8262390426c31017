using GestionBase.ClassWrite.StuctureTable;
using RepGestionSQL;
namespace GestionBase.ClassWrite
{
	/// <summary>
	/// Représente une structure d'un Membre
	/// </summary>
    public sealed class TMembre : AMembre
    {
        internal TCartes _Cartes = new TCartes();

        public TCartes Cartes
        {
            get { return _Cartes; }
        }

        public TMembre()
        {
            Jointure = "RIGHT";
        }

		/// <summary>
		/// Crée un membre à partir de membre.
		/// </summary>
		/// <param name="No_Membre">Numéro du Membre</param>
		/// <param name="Source">Source provenant du FrontOffice</param>
		/// <returns>Un Membre récupéré à partir de son numéro et de la Source spécifiée</returns>
		public static TMembre CreateMembre(string No_Membre, SQLDirectReader Source)
        {
            TMembre _Return = new TMembre();
            _Return.Traitment = Source;
            _Return.Read("membre.no_membre = '" + (No_Membre == null ? "" : No_Membre.Replace("'", "''")) + "'");
            return _Return;
        }
		
		/// <summary>
		/// Créer un membre.
		/// </summary>
		/// <returns>Un membre vierge</returns>
		public static TMembre CreateMembre()
        {
            return new TMembre()
            {
                _Cartes =
                {
                    TCarte.CreateCarte()
                }
            } ;
        }
    }
}
