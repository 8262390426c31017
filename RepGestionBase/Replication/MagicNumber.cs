using System;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// MagicNumber
	/// </summary>
	public sealed class MagicNumber
	{
		/// <summary>
		/// Replicateur n'est pas sur un démon de réplication mais directement sur le réplicateur
		/// </summary>
		public static bool Replicateur = false;

		/// <summary>
		/// Shared counter for every automatic magic number; guarded by ObjSync.
		/// </summary>
		private static UInt32 MaxMagic = 0;

		private static readonly object ObjSync = new Object();

		public readonly UInt32 Magic = 0;

		private MagicNumber()
		{
		}

		internal MagicNumber(UInt32 Magic)
		{
			this.Magic = Magic;
		}

		public static MagicNumber CreateMagic()
		{
			lock (ObjSync)
			{
				MaxMagic++;

				// Protection contre le bouclage pouvant entrainer un MagickNumber automatique sup à 0x0FFFFFFF
				if (MaxMagic >= 0x0FFFFFFF)
					MaxMagic = 0x1;

				// Adds 0x10000000 when running directly on a replicator, e.g. counter 5 gives
				// 0x10000005.
				return new MagicNumber(MaxMagic + (uint)(Replicateur ? 0x10000000 : 0));
			}
		}

		public static MagicNumber CreateMagic(UInt32 Magic)
		{
			return new MagicNumber(Magic);
		}
	}
}
