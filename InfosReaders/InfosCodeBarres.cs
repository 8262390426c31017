using TemplateObjet;
using RepGestionSQL;
using DalvaFen;

namespace InfosReaders
{
	/// <summary>
	/// Définie les informations de base pour un code barres lié à un produit dans une taille.
	/// </summary>
	public class InfosCodeBarres
	{
		/// <summary>
		/// Code barres.
		/// </summary>
		public string CodeBarres
		{
			get { return _CodeBarres; }
			set { _CodeBarres = value; }
		}
		private string _CodeBarres = "";

		/// <summary>
		/// Référence à l'article lié.
		/// </summary>
		public InfosProduit Critere
		{
			get { return _Critere; }
			set { _Critere = value; }
		}
		private InfosProduit _Critere = InfosProduit.Empty;

		/// <summary>
		/// Taille de l'article lié.
		/// </summary>
		public InfosTaille Taille
		{
			get { return _Taille; }
			set { _Taille = value; }
		}
		private InfosTaille _Taille = InfosTaille.Empty;

		/// <summary>
		/// Maintient un code barres dont les liens produits et tailles sont libres et ne sont dons pas branchés.
		/// </summary>
		/// <param name="cb">Code barres</param>
		/// <param name="critere">Produit relié</param>
		/// <param name="taille">Taille reliée</param>
		public InfosCodeBarres(string cb, InfosProduit critere, InfosTaille taille)
		{
			// References are stored as given, so passing null replaces the Empty defaults with
			// null. The setters behave the same way.
			_CodeBarres = cb;
			_Critere = critere;
			_Taille = taille;
		}
	}
}
