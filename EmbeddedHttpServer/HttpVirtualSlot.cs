using EmbeddedHttpServer.Constants;

namespace EmbeddedHttpServer
{
	/// <summary>
	/// Emplacement de travail du serveur : il traite une connexion cliente à la fois, puis est rendu au serveur (SetFree)
	/// </summary>
	internal class HttpVirtualSlot
	{
		/// <summary>
		/// Etat courant du slot, free quand il est disponible
		/// </summary>
		internal volatile HttpVirtualSlotStates _State = HttpVirtualSlotStates.free;
		/// <summary>
		/// Point d'écoute qui a accepté la connexion en cours
		/// </summary>
		internal HttpServerSlot _AccessPoint = null;
		/// <summary>
		/// Connexion en cours de traitement
		/// </summary>
		internal HttpClientSlot _ClientSlot = null;

		/// <summary>
		/// Ferme la connexion si elle attend une nouvelle requête, sans interrompre une requête en cours
		/// </summary>
		public void StopIfInactive()
		{
			HttpClientSlot clientSlot = _ClientSlot;
			if (clientSlot != null && _State == HttpVirtualSlotStates.waiting)
				clientSlot.Close();
		}

		/// <summary>
		/// Interrompt la connexion quel que soit son état
		/// </summary>
		public void Kill()
		{
			HttpClientSlot clientSlot = _ClientSlot;
			if (clientSlot != null)
				clientSlot.Abort();
		}
	}
}
