/*
 * Serializable sales-map settings: type, path, map latitude and longitude as strings, and the
 * shops and cities shown.
 */
using System;

namespace GestionVteBis.GeoVentes
{
    public class Ventes : TemplateObjet.SerializableXml<Ventes>
    {
        public string Type = "";
        public string Path = "";
        public string MapLAT = "";
        public string MapLNG = "";
        public Magasin[] Magasins = null;
        public Ville[] VillesVentes = null;
    }
}
