using System;

namespace TemplateObjet
{
	/// <summary>
	/// Une étape d'un traitement, affichée dans la fenêtre de progression
	/// </summary>
	public class ProgressStep
	{
		/// <summary>
		/// Nature de l'avancement d'une étape
		/// </summary>
		public enum StepType
		{
			Progress
		}

		/// <summary>
		/// Titre de l'étape
		/// </summary>
		public string Title = "";
		/// <summary>
		/// Description de l'étape
		/// </summary>
		public string Description = "";
		/// <summary>
		/// Indique si l'avancement de l'étape peut être quantifié (sinon la progression est animée)
		/// </summary>
		public bool Quantifiable = true;
		/// <summary>
		/// Nature de l'avancement
		/// </summary>
		public StepType Type = StepType.Progress;

		public ProgressStep()
		{
		}

		public ProgressStep(string Title, string Description)
			: this(Title, Description, true)
		{
		}

		public ProgressStep(string Title, string Description, bool Quantifiable)
		{
			this.Title = Title;
			this.Description = Description;
			this.Quantifiable = Quantifiable;
		}
	}
}
