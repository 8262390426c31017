using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace EmbeddedHttpServer.Core
{
	/// <summary>
	/// Ressource servie par le serveur sous un chemin
	/// </summary>
	public abstract class HttpResource
	{
		protected readonly string _Path;
		/// <summary>
		/// Type de contenu de la réponse, null pour laisser celui par défaut (ou celui que la ressource choisit)
		/// </summary>
		protected readonly string _ContentType;

		/// <summary>
		/// Chemin sous lequel la ressource est servie
		/// </summary>
		public string Path { get { return _Path; } }

		protected HttpResource(string path, string contentType = null)
		{
			_Path = path;
			_ContentType = contentType;
		}

		/// <summary>
		/// Construit la réponse de la ressource
		/// </summary>
		internal virtual void Serve(HttpResponse response)
		{
			if (_ContentType != null)
				response.ContentType = _ContentType;
			OnServeResponse(response);
		}

		protected abstract void OnServeResponse(HttpResponse response);

		public override string ToString()
		{
			return _Path;
		}

		/// <summary>
		/// Ramène une date à la précision des dates HTTP (la seconde, en UTC), pour la comparer à If-Modified-Since
		/// </summary>
		public static DateTime SanitizeDateTime(DateTime date)
		{
			DateTime utc = date.ToUniversalTime();
			return new DateTime(utc.Year, utc.Month, utc.Day, utc.Hour, utc.Minute, utc.Second, DateTimeKind.Utc);
		}

		/// <summary>
		/// Retaille une image pour qu'elle tienne dans un carré de size pixels (sans l'agrandir), au format donné par
		/// l'extension du fichier cible.
		/// </summary>
		public static void BuildRetail(string sourceFile, string targetFile, int size)
		{
			string tmpFile = targetFile + "." + Guid.NewGuid().ToString("N") + ".tmp";
			using (Image source = Image.FromFile(sourceFile))
			{
				int width = source.Width;
				int height = source.Height;
				if (width > size || height > size)
				{
					if (width >= height)
					{
						height = Math.Max(1, (int)Math.Round((double)height * size / width));
						width = size;
					}
					else
					{
						width = Math.Max(1, (int)Math.Round((double)width * size / height));
						height = size;
					}
				}

				using (Bitmap target = new Bitmap(width, height))
				{
					using (Graphics graphics = Graphics.FromImage(target))
					{
						graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
						graphics.DrawImage(source, 0, 0, width, height);
					}
					target.Save(tmpFile, FormatFromName(targetFile, source.RawFormat));
				}
			}
			// The image is built beside the target and moved in place, so a reader never sees a half-written file.
			try
			{
				if (File.Exists(targetFile))
					File.Delete(targetFile);
				File.Move(tmpFile, targetFile);
			}
			finally
			{
				if (File.Exists(tmpFile))
					File.Delete(tmpFile);
			}
		}

		static ImageFormat FormatFromName(string fileName, ImageFormat defaultFormat)
		{
			switch (System.IO.Path.GetExtension(fileName).ToLowerInvariant())
			{
				case ".jpg":
				case ".jpeg": return ImageFormat.Jpeg;
				case ".png": return ImageFormat.Png;
				case ".gif": return ImageFormat.Gif;
				case ".bmp": return ImageFormat.Bmp;
				default: return defaultFormat;
			}
		}

		/// <summary>
		/// Type de contenu déduit de l'extension d'un nom de fichier
		/// </summary>
		internal static string ContentTypeFromName(string fileName)
		{
			switch (System.IO.Path.GetExtension(fileName).ToLowerInvariant())
			{
				case ".html":
				case ".htm": return "text/html; charset=utf-8";
				case ".css": return "text/css; charset=utf-8";
				case ".js": return "application/javascript; charset=utf-8";
				case ".json": return "application/json; charset=utf-8";
				case ".xml": return "text/xml; charset=utf-8";
				case ".txt": return "text/plain; charset=utf-8";
				case ".png": return "image/png";
				case ".jpg":
				case ".jpeg": return "image/jpeg";
				case ".gif": return "image/gif";
				case ".bmp": return "image/bmp";
				case ".ico": return "image/x-icon";
				case ".svg": return "image/svg+xml";
				case ".woff": return "application/font-woff";
				case ".ttf": return "application/x-font-ttf";
				case ".eot": return "application/vnd.ms-fontobject";
				case ".otf": return "application/x-font-opentype";
				default: return "application/octet-stream";
			}
		}
	}
}
