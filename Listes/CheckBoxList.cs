using System.Windows.Forms;
using MelnoBex;

namespace Listes
{
	/// <summary>
	/// Classe CheckBoxList qui sert à gérer le checkBox qui se trouve dans le Browse 
	/// </summary>
	public class CheckBoxList : VCheckBox
	{
		/// <summary>
		/// Constructeur de la classe
		/// </summary>
		public CheckBoxList()
			: base()
		{
			//On interdit la sélection sur les contrôles CheckBoxList
			SetStyle(ControlStyles.Selectable, false);
		}
	}
}
