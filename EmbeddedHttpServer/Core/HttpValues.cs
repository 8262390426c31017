using System.Collections;
using System.Collections.Generic;
using System.Net;

namespace EmbeddedHttpServer.Core
{
	/// <summary>
	/// Valeurs nommées d'une requête (arguments de l'URL, formulaire posté ou cookies)
	/// </summary>
	public class HttpValues : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> _Values = new Dictionary<string, string>();

		/// <summary>
		/// Retourne la valeur portant ce nom, null si elle est absente
		/// </summary>
		public string this[string name]
		{
			get
			{
				string value;
				if (name != null && _Values.TryGetValue(name, out value))
					return value;
				return null;
			}
		}

		/// <summary>
		/// Ajoute une valeur ; une valeur déjà présente sous le même nom est remplacée
		/// </summary>
		internal void Set(string name, string value)
		{
			_Values[name] = value;
		}

		/// <summary>
		/// Ajoute les valeurs d'une chaine encodée "a=1&amp;b=2" (partie requête d'une URL ou formulaire urlencoded)
		/// </summary>
		internal void AddEncoded(string encoded)
		{
			if (string.IsNullOrEmpty(encoded))
				return;
			foreach (string pair in encoded.Split('&'))
			{
				if (pair == "")
					continue;
				int idx = pair.IndexOf('=');
				string name = WebUtility.UrlDecode(idx < 0 ? pair : pair.Substring(0, idx));
				string value = idx < 0 ? "" : WebUtility.UrlDecode(pair.Substring(idx + 1));
				if (name != "")
					Set(name, value);
			}
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return _Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
