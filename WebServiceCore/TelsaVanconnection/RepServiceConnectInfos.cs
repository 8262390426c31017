/*
 * Holds what the replication service reports on connect: database URL, licence XML, shop number
 * and replicator number, as an XML-serialisable object.
 */
using NetworkLayer.Utilitaires;

using TemplateObjet;
using DalvaFen.Constantes;

using IOLicence;

namespace WebServiceCore.TelsaVanconnection
{
    public class RepServiceConnectInfos : SerializableXml<RepServiceConnectInfos>
    {
        public VNWURL BddURL = null;

        public string LicenceXML = "";

        public string NoMagasin = "16384";

        public string NoReplicator = "";
    }
}
