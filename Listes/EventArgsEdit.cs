/*
 * Event data for validating an edited cell, giving its column, row, input control and column
 * header plus the direction of validation.
 */
using System;

namespace Listes
{
	public class EventArgsEdit : EventArgs
	{
		public enum SensValidation
		{
			Aucun = 0,
			Suivant = 1,
			Retour = 2
		}

		public readonly int Colonne;
		public readonly int Ligne;
		private int _NoError = 0;
		/// <summary>
		/// Setting any error number, even 0, also sets Valide to false.
		/// </summary>
		public int NoError
		{
			get { return _NoError; }
			set { _NoError = value; Valide = false; }
		}
		public bool Valide = true;
		public readonly SensValidation SensDeLaValidation = SensValidation.Aucun;
		public readonly ControlSaisie ControlSaisie = null;
		public readonly BColumnHeader Column = null;

		public EventArgsEdit(SensValidation SensSaisie, int Colonne, int Ligne, ControlSaisie ControlSaisie, BColumnHeader Column)
		{
			SensDeLaValidation = SensSaisie;
			this.Colonne = Colonne;
			this.Ligne = Ligne;
			this.ControlSaisie = ControlSaisie;
			this.Column = Column;
		}
	}
}
