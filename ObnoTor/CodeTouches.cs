using System.Collections.Generic;
using System.Windows.Forms;

namespace ObnoTor
{
	/// <summary>
	/// Contient les touches disponibles à la simulation à l'insertion d'un tab form
	/// </summary>
	public class CodeTouches : Dictionary<char, string>
	{
		/// <summary>
		/// Provoque la simulation d'insertion du tab form
		/// </summary>
		/// <param name="Code">Tab form à ouvrir</param>
		/// <returns>Vrai si l'inventaire en possède un, faux sinon</returns>
		public bool PressKeys(char Code)
		{
			// SendKeys.Send interprets the stored string with its own key syntax, so braces, plus,
			// caret and percent in a value act as modifiers, not literal text. An unknown code
			// sends nothing and returns false.
			if (this.ContainsKey(Code) == false) return (false);

			SendKeys.Send(this[Code]);

			return (true);
		}
		
	}
}
