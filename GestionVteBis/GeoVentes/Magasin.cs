/*
 * Holds Nom, Adresse1, Ville and Code_postal as strings plus decimal Lat and Lng, all public
 * fields starting empty or zero.
 */
using System;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Web;

namespace GestionVteBis.GeoVentes
{
    public class Magasin : TemplateObjet.SerializableXml<Magasin>

    {

        public decimal Lat = 0;
        public decimal Lng = 0;
		public String Nom = "";
        public String Adresse1 = "";
        public String Ville = "";
        public String Code_postal = "";
    }
}
