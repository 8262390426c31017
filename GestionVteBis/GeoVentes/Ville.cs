/*
 * Holds decimal Lat and Lng plus Nom, Code_postal, Pays and Ventes as strings, all public fields
 * starting empty or zero.
 */
using System;
using System.Windows.Forms;
using System.Web;

namespace GestionVteBis.GeoVentes
{
    public class Ville : TemplateObjet.SerializableXml<Ville>
    {
        public decimal Lat = 0;
        public decimal Lng = 0;
        public String Ventes = "";

		public String Nom = "";
		public String Code_postal = "";
		public String Pays = "";
		
    }
}
