using System;
using DalvaFen;

namespace AvTextBox
{
	/*** Classe pour les éléments d'une AvRecherche ***/
	class AvRechercheItem
	{
		/// <summary>
		/// Row values kept alongside the displayed text; the array is stored as given, so later
		/// changes to it by the caller show through here.
		/// </summary>
		public object[] Donnees = null;
		public string Text = "";
		public string Ref = "";

		/* Pour le constructeur : on formate le mot (première lettre en majuscule)
		 * uniquement si BFormat est vrai. Dans le cas contraire, on ne fait rien */
		public AvRechercheItem(string myText, object[] Donnees, string myRef, bool BFormat)
		{
			myText = myText.Trim();
			// Only the first character is upper-cased and the rest lowered: "dUPONT" becomes
			// "Dupont". An empty or blank text is kept as is.
			if (myText.Length > 0 && BFormat == true) this.Text = myText[0].ToString().ToUpper() + myText.Substring(1).ToLower();
			else this.Text = myText;

			// myRef must not be null, since Trim is called on it unconditionally.
			this.Ref = myRef.Trim();
			this.Donnees = Donnees;
		}
	}
}
