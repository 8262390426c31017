/*
 * Plain holder of public fields with defaults: a text, an integer quantity, three decimal amounts,
 * a total flag and a symbol.
 */
using System.Xml.Serialization;

namespace ImpressionDirect.Afficheur
{
    public class DonneeVente
    {
		public string Text = "";
		public int Qte = 0;
		public decimal Prix = 0;
		public decimal PrixTotal = 0;
		public decimal RestTotal = 0;
		public bool Total = false;
		public string Symbole = "€";
    }
}
