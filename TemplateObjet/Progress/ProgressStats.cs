using System;
using System.Collections.Generic;

namespace TemplateObjet
{
	/// <summary>
	/// Statistiques d'avancement d'un traitement : liste des étapes, étape courante et quantité réalisée dans l'étape courante.
	/// </summary>
	public class ProgressStats
	{
		/// <summary>
		/// Signature de l'évènement levé lorsque le pourcentage général d'avancement change
		/// </summary>
		public delegate void ChangeGeneralProgressionEventHandler(ProgressStats Stats, int Percent);

		/// <summary>
		/// Levé lorsque le pourcentage général d'avancement (<see cref="PercentMade"/>) change
		/// </summary>
		public event ChangeGeneralProgressionEventHandler ChangeGeneralProgression;

		private readonly object _Verrou = new object();
		private readonly List<ProgressStep> _Steps = new List<ProgressStep>();
		private int _CurrentStepIndex = -1;
		private long _CurrentNbMade = 0;
		private long _CurrentNbToDo = 1;
		private int _LastPercent = 0;
		private bool _NeedInvalidate = false;

		/// <summary>
		/// Ajoute une étape et retourne sa position
		/// </summary>
		public int AddStep(ProgressStep Step)
		{
			lock (_Verrou)
			{
				_Steps.Add(Step);
				_NeedInvalidate = true;
				return _Steps.Count - 1;
			}
		}

		/// <summary>
		/// Supprime toutes les étapes et remet l'avancement à zéro
		/// </summary>
		public void ClearSteps()
		{
			lock (_Verrou)
			{
				_Steps.Clear();
				_CurrentStepIndex = -1;
				_CurrentNbMade = 0;
				_CurrentNbToDo = 1;
				_NeedInvalidate = true;
			}
			OnProgressionChanged();
		}

		/// <summary>
		/// Remet l'avancement à zéro en conservant les étapes
		/// </summary>
		public void Reset()
		{
			lock (_Verrou)
			{
				_CurrentStepIndex = -1;
				_CurrentNbMade = 0;
				_CurrentNbToDo = 1;
				_NeedInvalidate = true;
			}
			OnProgressionChanged();
		}

		/// <summary>
		/// Demande un réaffichage complet de la progression (titres et descriptions modifiés)
		/// </summary>
		public void Invalidate()
		{
			_NeedInvalidate = true;
		}

		/// <summary>
		/// Passe à l'étape Index, qui comporte NbToDo éléments à réaliser
		/// </summary>
		public void ChangeToStep(int Index, int NbToDo)
		{
			ChangeToStep(Index, NbToDo, 0);
		}

		/// <summary>
		/// Passe à l'étape Index, qui comporte NbToDo éléments à réaliser dont NbMade sont déjà réalisés
		/// </summary>
		public void ChangeToStep(int Index, int NbToDo, int NbMade)
		{
			lock (_Verrou)
			{
				// Les étapes non déclarées sont créées à mesure qu'elles sont atteintes
				while (_Steps.Count <= Index)
					_Steps.Add(new ProgressStep());
				_CurrentStepIndex = Index;
				_CurrentNbToDo = NbToDo;
				_CurrentNbMade = NbMade;
				_NeedInvalidate = true;
			}
			OnProgressionChanged();
		}

		/// <summary>
		/// Passe à l'étape Index, d'avancement de type Type
		/// </summary>
		public void ChangeToStep(int Index, ProgressStep.StepType Type)
		{
			lock (_Verrou)
			{
				while (_Steps.Count <= Index)
					_Steps.Add(new ProgressStep());
				if (Index >= 0)
					_Steps[Index].Type = Type;
			}
			ChangeToStep(Index, 1, 0);
		}

		/// <summary>
		/// Nombre d'éléments réalisés dans l'étape courante
		/// </summary>
		public long CurrentNbMade
		{
			get { return _CurrentNbMade; }
			set
			{
				lock (_Verrou)
					_CurrentNbMade = value;
				OnProgressionChanged();
			}
		}

		/// <summary>
		/// Nombre d'éléments à réaliser dans l'étape courante
		/// </summary>
		public long CurrentNbToDo
		{
			get { return _CurrentNbToDo; }
			set
			{
				lock (_Verrou)
					_CurrentNbToDo = value;
				OnProgressionChanged();
			}
		}

		/// <summary>
		/// Position de l'étape courante (-1 : aucune étape en cours)
		/// </summary>
		public int CurrentStepIndex
		{
			get { return _CurrentStepIndex; }
			set
			{
				lock (_Verrou)
				{
					_CurrentStepIndex = value;
					_NeedInvalidate = true;
				}
				OnProgressionChanged();
			}
		}

		/// <summary>
		/// Nombre d'étapes
		/// </summary>
		public int NbSteps
		{
			get
			{
				lock (_Verrou)
					return _Steps.Count;
			}
		}

		/// <summary>
		/// Obtient l'étape à la position Index
		/// </summary>
		public ProgressStep this[int Index]
		{
			get
			{
				lock (_Verrou)
					return _Steps[Index];
			}
		}

		/// <summary>
		/// Indique qu'un réaffichage complet est nécessaire (remis à false par l'afficheur)
		/// </summary>
		public bool NeedInvalidate
		{
			get { return _NeedInvalidate; }
			set { _NeedInvalidate = value; }
		}

		/// <summary>
		/// Avancement général en centièmes de pourcent (de 0 à 10000)
		/// </summary>
		public int PrecisePercentMade
		{
			get
			{
				lock (_Verrou)
				{
					if (_CurrentStepIndex < 0)
						return 0;
					double StepPart = 1d;
					if (_CurrentNbToDo > 0)
						StepPart = _CurrentNbMade / (double)_CurrentNbToDo;
					if (StepPart < 0d) StepPart = 0d;
					if (StepPart > 1d) StepPart = 1d;
					int Nb = _Steps.Count;
					double General = (Nb > 0) ? (_CurrentStepIndex + StepPart) / Nb : StepPart;
					if (General > 1d) General = 1d;
					return (int)Math.Floor(General * 10000d);
				}
			}
		}

		/// <summary>
		/// Avancement général en pourcent (de 0 à 100)
		/// </summary>
		public int PercentMade
		{
			get { return PrecisePercentMade / 100; }
		}

		private void OnProgressionChanged()
		{
			ChangeGeneralProgressionEventHandler Handler = ChangeGeneralProgression;
			int Percent = PercentMade;
			if (Percent == _LastPercent)
				return;
			_LastPercent = Percent;
			if (Handler != null)
				Handler(this, Percent);
		}
	}
}
