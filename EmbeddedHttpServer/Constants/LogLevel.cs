namespace EmbeddedHttpServer.Constants
{
	/// <summary>
	/// Niveau de logging
	/// </summary>
	public enum LogLevel
	{
		/// <summary>
		/// Ordered from least to most severe.
		/// </summary>
		INFO,
		WARN,
		ERR
	}
}
