using System.Globalization;
using System.IO;

using EmbeddedHttpServer.Utils;

namespace EmbeddedHttpServer.Core
{
	/// <summary>
	/// Garde le contenu des pages construites une fois pour toutes (par nom et par culture) et le sert aux requêtes suivantes.
	/// </summary>
	public class HttpCacheManager
	{
		/// <summary>
		/// Arguments donnés à la construction d'un contenu mis en cache
		/// </summary>
		public class RetrieveDataEventArgs
		{
			/// <summary>
			/// Flux où écrire le contenu
			/// </summary>
			public readonly Stream OutStream;
			/// <summary>
			/// Culture dans laquelle construire le contenu
			/// </summary>
			public readonly CultureInfo Culture;

			internal RetrieveDataEventArgs(Stream outStream, CultureInfo culture)
			{
				OutStream = outStream;
				Culture = culture;
			}
		}

		public delegate void RetrieveDataEventHandler(RetrieveDataEventArgs args);

		readonly TemporaryBasedCache<string, byte[]> _Cache = new TemporaryBasedCache<string, byte[]>();

		/// <summary>
		/// Envoie dans la réponse le contenu mis en cache sous ce nom pour cette culture, en le construisant avec
		/// retrieveData s'il n'y est pas encore.
		/// </summary>
		public void SendToResponse(HttpResponse response, string name, RetrieveDataEventHandler retrieveData, CultureInfo culture)
		{
			string key = name + "|" + (culture == null ? "" : culture.Name);
			byte[] data = _Cache.Fetch(key, delegate (string k)
			{
				using (MemoryStream stream = new MemoryStream())
				{
					retrieveData(new RetrieveDataEventArgs(stream, culture));
					// ToArray still works once the writer of the callback has closed the stream.
					return stream.ToArray();
				}
			});
			response.Write(data, 0, data.Length);
		}
	}
}
