/*
 * Declares an internal data access class that has no members and no behaviour.
 */
using NetworkLayer.Utilitaires;

using TemplateObjet;

using DalvaFen;

using RepGestionBase;
using RepGestionBase.Replication;

using logger;

using RepGestionSQL;

namespace WebServiceCore.DataAccess
{
    internal class DataAccessManager
    {
    }
}
