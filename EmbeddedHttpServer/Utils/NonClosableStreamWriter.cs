using System.IO;

namespace EmbeddedHttpServer.Utils
{
	/// <summary>
	/// Permet de raccorder un streamWriter à un stream déjà créé et raccordé à un socket, cela permet de disposer du threading, mais de rendre inoffensif toutes les fermetures vers le stream que l'on ne doit pas fermer.
	/// </summary>
	public class NonClosableStreamWriter : StreamWriter
	{
		/// <summary>
		/// Surcharge du constructeur parent.
		/// </summary>
		/// <param name="baseStream"></param>
		public NonClosableStreamWriter(Stream baseStream) : base(baseStream)
		{
		}

		/// <summary>
		/// Met à jour le stream vers le stream de base, sans jamais le fermer, afin d'empêcher le streamWriter de fermer le stream de base.
		/// </summary>
		public override void Close()
		{
			// Only flushes, so closing the writer leaves the socket stream open.
			Flush();
		}

		/// <summary>
		/// Met à jour le stream vers le stream de base lors d'un Dispose, sans jamais le fermer.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Flush();
			}
		}
	}
}
