using System;

namespace EmbeddedHttpServer
{
	/// <summary>
	/// Données qu'une application attache à une session HTTP ; elles sont libérées (Dispose) quand le serveur détruit la session.
	/// </summary>
	public interface IHttpSessionData : IDisposable
	{
	}
}
