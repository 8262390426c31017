/*
 * Declares a class with only an empty constructor and no state.
 */
using System.Data.SqlClient;
using RepGestionSQL;
using mellaNia.TacheCron;
using DalvaFen;

namespace mellaNia.ExportationEDI
{
    class ExportEanComD6A
    {
        public ExportEanComD6A()
        { }
    }
}
