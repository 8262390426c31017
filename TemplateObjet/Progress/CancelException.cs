using System;

namespace TemplateObjet
{
	/// <summary>
	/// Exception levée par <see cref="ProgressTraitment.CancelCheck"/> lorsqu'une annulation a été demandée.
	/// </summary>
	[Serializable]
	public class CancelException : Exception
	{
		private readonly bool _SystemAbort = false;

		/// <summary>
		/// Indique si l'annulation provient du système (true) ou de l'utilisateur (false)
		/// </summary>
		public bool SystemAbort
		{
			get { return _SystemAbort; }
		}

		/// <summary>
		/// Annulation demandée par l'utilisateur
		/// </summary>
		public CancelException()
			: this(false)
		{
		}

		/// <summary>
		/// Annulation demandée par l'utilisateur ou par le système
		/// </summary>
		/// <param name="SystemAbort">true si l'annulation provient du système</param>
		public CancelException(bool SystemAbort)
			: base(SystemAbort ? LoadResources.LoadPack.Translate("L'opération a été annulée par le système") : LoadResources.LoadPack.Translate("L'opération a été annulée suite à une demande de l'utilisateur"))
		{
			_SystemAbort = SystemAbort;
		}
	}

	/// <summary>
	/// Etat de la demande d'annulation d'un traitement
	/// </summary>
	public enum CancelExecutionFlag
	{
		NoCancelAsked,
		UserCancelAsked,
		SystemCancelAsked
	}
}
