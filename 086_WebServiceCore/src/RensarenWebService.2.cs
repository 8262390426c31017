using System.Net.Sockets;
using EmbeddedHttpServer.Core;
using EmbeddedHttpServer.Constants;

using RepGestionBase;
using RepGestionSQL;

using TemplateObjet;

using LoadResources;

using WebServiceCore.WebCoreComponents;

namespace WebServiceCore
{
    internal partial class RensarenWebService
    {
    }
}
