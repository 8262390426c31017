using System;
using DalvaFen;
using LienSGBDM.UIs;

namespace AvTextBox
{
	/// <summary>
	/// Saisie d'un numéro de téléphone : le numéro donné par Number s'affiche regroupé selon le
	/// format de téléphone de l'utilisateur (ProcedureFormatage.DisplayNumber). Number rend le
	/// numéro tel qu'il a été donné tant que la saisie n'a pas été modifiée, sinon le texte saisi
	/// sans ses espaces.
	/// </summary>
	public class AvPhone : SchemaTextBox
	{
		private string _Number = "";
		private bool _Affiche = false;
		private bool _Modifie = false;

		[System.ComponentModel.Category("Base")]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Description("Retourne ou définit le numéro de téléphone")]
		public string Number
		{
			get
			{
				if (_Modifie) return Text.Replace(" ", "");
				return _Number;
			}
			set
			{
				_Number = value ?? "";
				_Affiche = true;
				try
				{
					if (_Number == "" || Parametre.Params.DesignMode) Text = _Number;
					else Text = ProcedureFormatage.DisplayNumber(Parametre.CurrentUser.Params, _Number);
				}
				finally
				{
					_Affiche = false;
				}
				_Modifie = false;
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			if (!_Affiche) _Modifie = true;
			base.OnTextChanged(e);
		}
	}
}
