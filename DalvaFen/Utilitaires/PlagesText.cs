/*
 * Collects internal numbers and renders them as a cached list with one entry per distinct low
 * part. AddCode and Clear change the list and drop the cache. ToString, also reached through
 * Plage, sorts the codes, groups them and formats them with FormatNoInterne inside the tags,
 * joined by Separateur.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LoadResources;

namespace DalvaFen.Utilitaires {
	public class PlagesText {

		public string Plage {
			get { return ToString(); }
		}
		private List<long> _Codes = new List<long>();
		private string _CacheResult = null;
		public string Separateur = ", ";
		public string TagSimple = "{0}";
		public string TagPlage = LoadPack.MarkForTranslation("de {0} à {1}");
		public PlagesText() {
		}

		public void AddCode(long Code) {
			_Codes.Add(Code);
			_CacheResult = null;
		}

		public void Clear() {
			_Codes.Clear();
			_CacheResult = null;
		}

		/// <summary>
		/// Orders by low part first, then by counter, so codes sharing a low part sit together in
		/// counter order.
		/// </summary>
		private int TriDesCodes(long A, long B) {
			int FleetA = (int)(A & (int)ConstId.Masque);
			long CompteurA = A >> (int)ConstId.DecalageDroit;
			int FleetB = (int)(B & (int)ConstId.Masque);
			long CompteurB = B >> (int)ConstId.DecalageDroit;
			if (FleetA < FleetB)
				return -1;
			else if (FleetA > FleetB)
				return 1;
			else if (CompteurA < CompteurB)
				return -1;
			else if (CompteurA > CompteurB)
				return 1;
			else return 0;
		}

		public override string ToString() {
			if (_CacheResult == null) {
				if (_Codes.Count == 0) {
					_CacheResult = "";
				} else {
					StringBuilder Result = new StringBuilder();
					_Codes.Sort(TriDesCodes);
					int FleetId = (int)(_Codes[0] & (int)ConstId.Masque);
					long Deb = _Codes[0];
					long Fin = _Codes[0];
					int WorkId;
					// Each run with one low part becomes a single entry from its first to its last
					// code, with gaps ignored. Example: 5-000001, 5-000002, 5-000007 and 6-000004
					// give a range from 5-000001 to 5-000007, then the single 6-000004.
					foreach (long CodeCourent in _Codes) {
						WorkId = (int)(CodeCourent & (int)ConstId.Masque);
						if (WorkId != FleetId) {
							if (Result.Length != 0) Result.Append(Separateur);
							if (Deb == Fin) {
								Result.Append(LoadPack.StringFormat(TagSimple, StringSQL.FormatNoInterne(Deb.ToString())));
							} else {
								Result.Append(LoadPack.StringFormat(TagPlage, StringSQL.FormatNoInterne(Deb.ToString()), StringSQL.FormatNoInterne(Fin.ToString())));
							}
							FleetId = WorkId;
							Deb = CodeCourent;
						}
						Fin = CodeCourent;
					}
					if (Result.Length != 0) Result.Append(Separateur);
					if (Deb == Fin) {
						Result.Append(LoadPack.StringFormat(TagSimple, StringSQL.FormatNoInterne(Deb.ToString())));
					} else {
						Result.Append(LoadPack.StringFormat(TagPlage, StringSQL.FormatNoInterne(Deb.ToString()), StringSQL.FormatNoInterne(Fin.ToString())));
					}
					_CacheResult = Result.ToString();
				}
			}
			return _CacheResult;
		}
	}
}
