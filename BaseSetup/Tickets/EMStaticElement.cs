/*
 * Describes an element that reads nothing from the database: it lists no SQL fields and no tables,
 * and asking for its base type throws NotSupportedException.
 */
using System;
using ManagedReports;
using VReport;
using ManagedReports.Elements;
using System.Drawing.Design;
using VReport.Configuration;
using System.Xml.Serialization;

namespace BaseSetup.Tickets
{
  /// <summary>
  /// Elément Statique (Texte/Format etc...).
  /// </summary>
  [Serializable]
  [XmlInclude(typeof(LoadResources.LocalizableString))]
  class EMStaticElement : EMElement, IEMExportable
  {
    public EMStaticElement(string UID)
    {
      this.UID = UID;
    }

    public override int GetBaseType()
    {
      throw new NotSupportedException();
    }

    public override EMSQLField[] SqlFields
    {
      // A new empty array on each read, so callers get no query columns rather than null.
      get { return new EMSQLField[0]; }
    }

    public override string[] Tables
    {
      get { return new string[0]; }
    }

    public IEMExportable ImportFromXml(string Xml)
    {
      return EMSQLElement.FromXml(Xml);
    }
  }
}
