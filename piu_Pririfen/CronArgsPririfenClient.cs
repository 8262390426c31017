/*
 * Holds the XML-serialised settings of the client import task: the source URL, email details and
 * the store mappings shared with the export settings.
 */
using System.Collections.Generic;
using NetworkLayer.Utilitaires;
using TemplateObjet;
using DalvaFen;

namespace piu_Pririfen
{
	public class CronArgsPririfenClient : SerializableXml<CronArgsPririfenClient>
	{
		public VNWURL URL = new VNWURL();
		public string EmailAddress = "";
		public string EmailSubject = "";
		
		public List<CronArgsPririfen.MapMagasin> MappingMagasin = new List<CronArgsPririfen.MapMagasin>();
		
		public CronArgsPririfenClient()
		{
		}
	}
}
