/*
 * Holds the XML-serialised settings of the export task: the target URL, a supplier number, flags
 * for which exports to run, a day count and date, the store list, store mapping codes and email
 * details.
 */
using System.Collections.Generic;
using TemplateObjet;
using System.Xml.Serialization;
using NetworkLayer;
using NetworkLayer.Utilitaires;
using RepGestionBase.Replication;
using DalvaFen;
using TemplateObjet.API;

namespace piu_Pririfen
{
	/// <summary>
	/// Settings for the Pririfen export task, serialised as XML.
	/// </summary>
	public class CronArgsPririfen : SerializableXml<CronArgsPririfen>
	{
		public VNWURL URL = new VNWURL();
		public string No_Fournisseur = "";
		public bool   ExportArticle = false, ExportMagasin = false, ExportVente = false;
		public int NbJours = 10;
		public string Date = "<TODAY>";
		public List<string> ListeMagasin = new List<string>();
		
		public List<MapMagasin> MappingMagasin = new List<MapMagasin>();
		
		public string EmailAddress		 = "";
		public string EmailSubject		 = "";
		public CronArgsPririfen()
		{
		}
		
		/// <summary>
		/// Pairs a store number with the code that import file names carry after "client"; the
		/// client import settings reuse this type.
		/// </summary>
		public class MapMagasin
		{
			public string No_Magasin	= "";
			public string Mapping		= "";
			
			public MapMagasin()
			{
				
			}
		}
	}
}
