using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

using EmbeddedHttpServer.Constants;

namespace EmbeddedHttpServer.Core
{
	/// <summary>
	/// Ressource embarquée dans un assemblage ; les images peuvent être demandées retaillées avec l'argument "size".
	/// </summary>
	public class HttpResourceFromManifest : HttpResource
	{
		/// <summary>
		/// Les retailles au delà de cette taille ne sont pas faites (l'image est servie telle quelle)
		/// </summary>
		const int MaxRetailSize = 2048;

		readonly string _ResourceName;
		readonly Assembly _Assembly;
		readonly DateTime _LastModified;
		readonly object _RetailSyncObject = new object();

		/// <param name="path">chemin sous lequel la ressource est servie</param>
		/// <param name="resourceName">nom de la ressource dans le manifeste</param>
		/// <param name="assembly">assemblage qui contient la ressource, celui de l'appelant par défaut</param>
		/// <param name="contentType">type de contenu, déduit de l'extension par défaut</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public HttpResourceFromManifest(string path, string resourceName, Assembly assembly = null, string contentType = null)
			: base(path, contentType ?? ContentTypeFromName(resourceName))
		{
			if (assembly == null)
				assembly = Assembly.GetCallingAssembly();
			_ResourceName = resourceName;
			_Assembly = assembly;
			DateTime lastModified = DateTime.UtcNow;
			if (!string.IsNullOrEmpty(assembly.Location) && File.Exists(assembly.Location))
				lastModified = File.GetLastWriteTimeUtc(assembly.Location);
			_LastModified = SanitizeDateTime(lastModified);
		}

		public override string ToString()
		{
			return "(manifest) " + _ResourceName;
		}

		bool IsRetailable()
		{
			string ext = System.IO.Path.GetExtension(_ResourceName).ToLowerInvariant();
			return ext == ".png" || ext == ".jpg" || ext == ".jpeg" || ext == ".gif" || ext == ".bmp";
		}

		protected override void OnServeResponse(HttpResponse response)
		{
			response.MaxAge = 3600 * 24;
			response.LastModified = _LastModified;
			if (response.Request.IfModifiedSince == _LastModified)
			{
				response.ResponseCode = HttpResponseCode.NotModified;
				return;
			}

			int size;
			if (IsRetailable() && int.TryParse(response.Request.QueryData["size"], out size) && size > 0 && size <= MaxRetailSize)
			{
				string retailFile = GetRetailFile(response.Request.HttpServer, size);
				if (retailFile != null)
				{
					using (Stream stream = File.OpenRead(retailFile))
						response.WriteFromStream(stream);
					return;
				}
			}

			using (Stream stream = _Assembly.GetManifestResourceStream(_ResourceName))
			{
				if (stream == null)
					response.Request.HttpServer.OnBuildGenericErrorPage(response, HttpResponseCode.NotFound);
				else
					response.WriteFromStream(stream);
			}
		}

		/// <summary>
		/// Retourne le fichier temporaire de l'image retaillée, en le créant au premier appel (null si la ressource manque)
		/// </summary>
		string GetRetailFile(HttpServer server, int size)
		{
			string dir = server._Configuration.GetTmpPathDir();
			string original = System.IO.Path.Combine(dir, "embeddedhttpServerTmpFile-" + _ResourceName);
			string retail = System.IO.Path.Combine(dir, "embeddedhttpServerTmpFile-" + size + "-" + _ResourceName);
			lock (_RetailSyncObject)
			{
				if (!File.Exists(retail))
				{
					if (!File.Exists(original))
					{
						using (Stream source = _Assembly.GetManifestResourceStream(_ResourceName))
						{
							if (source == null)
								return null;
							using (FileStream target = File.Create(original))
								source.CopyTo(target);
						}
					}
					BuildRetail(original, retail, size);
				}
			}
			return retail;
		}
	}
}
