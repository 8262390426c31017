/*
 * Describes one list column. The constructor sets only `FieldDesc`, substituting a default field
 * description when given null: empty field, `UcFirst` text, editable, displayed, not detailed.
 * `Init` must run afterwards to attach the parent fetcher, assign the numeric `Id` and resolve
 * `FieldDataDefinition` from the connector. `FieldDataDefinition` stays null until then, and
 * `WDataGrid` uses it to format every cell.
 */
using LoadResources;
using RepMetier;
using RepGestionBase;
using TemplateObjet.API;
using ManagedReports.Elements;
using IOLicence;
using web_ui.Base;
using web_ui.Common;
using web_ui.Connectors;

namespace web_ui.Controls.WList
{
    public class WListColumnHeader
    {
        WConnectorFetcher _Parent = null;
        public WConnectorFetcher ParentList { get { return _Parent; } }

        int _InternalId = 0;
        public int Id { get { return _InternalId; } }

        public GenericConnector.FieldDataDefinition FieldDataDefinition = null;

        public readonly ConnectorDesc.Field FieldDesc = null;

        public WListColumnHeader(HTTPContext HTMLDoc, ConnectorDesc.Field elementDescription)
        {
            if (elementDescription == null)
            {
                FieldDesc = new ConnectorDesc.Field("{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}",
                    "", //Field
                    null, //Detail
                    DataOperation.None, //Operation
                    TextTransformation.UcFirst, //Transformation
                    ValueTransformation.None, //ValueTransformation
                    null, //Ref
                    null, //Title
                    null, //Name
                    null, //Element
                    false, //Result
                    true, //Editable
                    true, //Displayed
                    false, //Detailed
                    0, //InverseOrderingPosition
                    0 //Grouping
                    );
            }
            else
            {
                FieldDesc = elementDescription;
            }
        }

        internal void Init(WConnectorFetcher parentFetcher, int internalId)
        {
            _Parent = parentFetcher;
            _InternalId = internalId;
            // The definition is looked up by this column's field description, so it reflects the
            // fallback field when none was supplied.
            FieldDataDefinition = parentFetcher.DataConnector.GetFieldDataDefinitionFor(FieldDesc);
        }
    }
}
