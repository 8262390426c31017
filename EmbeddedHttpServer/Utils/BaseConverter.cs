using System;
using System.Collections.Generic;

namespace EmbeddedHttpServer.Utils
{
	#region Cache et numérotation hexadécimale
	/// <summary>
	/// Conversion du code en base encodable
	/// </summary>
	public class BaseConverter
	{
		// liste des symboles pour l'encodage
		readonly string _Digits;

		// copie du zéro configuré
		readonly string _Zero;

		// la puissance maximale
		readonly int _Radix;

		// le prefix par défaut, typiquement un prefix hexadécimal "0x"
		readonly string _Prefix = null;

		// la liste des puissances de valeurs
		readonly uint[] _Pows = null;

		// le dictionaire de décodage, retourne la valeur à partir du symbole
		readonly Dictionary<char, int> _RevertDigits = new Dictionary<char, int>();

		/// <summary>
		/// Instancie un numérateur utilisant les paramétres définis, aprés instanciation, il n'est plus
		/// possible de modifier les symboles utilisés, et pour des raisons de performance.
		/// </summary>
		/// <param name="digits">ensemble des symboles, typiquement "0123456789abcdef" pour hexadécimal</param>
		/// <param name="prefix">valeur du préfix</param>
		public BaseConverter(string digits = "0123456789abcdefghijklmnopqrstuvwxyz", string prefix = null)
		{
			_Digits = digits;
			// The number of symbols is the base, e.g. 36 for the default set and 16 for
			// "0123456789abcdef".
			_Radix = _Digits.Length;
			_Prefix = prefix;
			if (_Prefix != null)
				_Zero = _Prefix + Convert.ToString(_Digits[0]);
			else
				_Zero = Convert.ToString(_Digits[0]);

			// construit le dictionaire de connersion, et effectue aussi quelques pré-calculs dans un tableau
			int index = 0;
			foreach (char digit in _Digits)
				_RevertDigits.Add(digit, index++);

			// construit le tableau des puissances
			_Pows = new uint[Encode(uint.MaxValue).Length];
			index = 0;
			for (; index < _Pows.Length; index++)
				_Pows[index] = (uint)Math.Pow(_Radix, index);
		}

		/// <summary>
		/// Encode une valeur entiére 32bits dans la base définie
		/// </summary>
		/// <param name="valueToEncode"></param>
		/// <returns></returns>
		public string Encode(uint valueToEncode)
		{
			if (valueToEncode == 0)
				return _Zero;
			else
			{
				// Filled from the end, because division yields the lowest digit first; 32 chars
				// hold a uint even in base 2.
				int index = 31;
				long value = valueToEncode;
				char[] word = new char[32];
				while (value != 0)
				{
					// Example in base 16: 255 gives remainder 15 ("f") twice, which encodes to
					// "ff".
					int rem = (int)(value % _Radix);
					word[index--] = _Digits[rem];
					value = value / _Radix;
				}
				if (_Prefix != null)
					return _Prefix + new string(word, index + 1, 32 - index - 1);
				else
					return new string(word, index + 1, 32 - index - 1);
			}
		}

		/// <summary>
		/// Décode une valeur préalablement encodée dans la base définie.
		/// </summary>
		/// <param name="decodedString"></param>
		/// <returns></returns>
		public uint Decode(string decodedString)
		{
			uint val = 0;
			int pow = 0;

			try
			{
				// Decode reads symbols from right to left, each symbol's value times the matching
				// power: "ff" gives 15*1 + 15*16 = 255.
				lock (_RevertDigits)
				{
					// détermine la longueur du préfix à ignorer
					int startIndex = 0;
					if (_Prefix != null)
					{
						startIndex = _Prefix.Length;
					}

					// traite tout les encodés au dela du préfixe
					for (int index = decodedString.Length - 1; index >= startIndex; index--)
						val += (uint)(_RevertDigits[decodedString[index]] * _Pows[pow++]);
				}
			}
			catch (KeyNotFoundException)
			{
				// An unknown symbol becomes ArgumentException; the prefix is skipped by length and
				// is not checked.
				throw new ArgumentException();
			}

			return val;
		}
	}
	#endregion
}
