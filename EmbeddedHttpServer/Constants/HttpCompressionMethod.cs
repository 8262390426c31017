using System;
namespace EmbeddedHttpServer.Constants
{
	#region Header
	/// <summary>
	/// Représente les types de compression accepté par un client HTTP
	/// </summary>
	[Flags]
	public enum HttpCompressionMethod
	{
		/// <summary>
		/// Flags values: combine with OR, e.g. 3 accepts both deflate and gzip.
		/// </summary>
		none = 0,
		deflate = 1,
		gzip = 2
	}
	#endregion
}
