/*
 * Registers default selection-list parameters for two tables when the plugin's parameter list is
 * built. Each list is described by a ConnectorDesc that gives the SQL sources, the displayed
 * fields with their text transformations and aggregations, the localized labels and the sort
 * order. SetParamsList calls the base implementation first and then adds a critmod list and a
 * magasin list through WSelectionList.CreateDefaultForTable. Each list gets a description built
 * fresh for that call. The plugin exposes no entries of its own.
 */
using System.Linq;

using ManagedReports.Elements;

using TemplateObjet.ParamsControl;

using PlugIns;

using LoadResources;

using web_ui.Common;
using web_ui.Controls;
using web_ui.Connectors;

namespace web_ui
{
    public class PluginDefaults : Plugin
    {
        /// <summary>
        /// Builds the product list description from two sources. The first is critmod, keyed by
        /// critmod.no_critmod and left-joined through modele and sous_famille up to famille, so
        /// critmod rows with no matching model or family are still returned with nulls. The second
        /// is article, keyed by article.no_critmod. Every field uses DataOperation.None except
        /// three. One is summed and shown through '{0}&lt;small&gt;&amp;nbsp;en
        /// stock&lt;/small&gt;', so the total fills {0} and a small label follows it. The other two
        /// use Min. The array also holds two null slots.
        /// </summary>
        private static ConnectorDesc GetDefaultCritmodListDesc()
        {
            // Every field passes the same four booleans (false, true, true, false). Fields differ
            // only in identifiers, operation, text transformation and the two trailing integers,
            // which run from 0 to 6 and 0 to 1 here. Sorting uses the identifier of the third
            // field, the only one transformed to Uppercase.
            return new ConnectorDesc(
            new ConnectorDesc.From[]
            {
                new ConnectorDesc.From("critmod.no_critmod", "critmod " +
                    "LEFT JOIN modele ON (modele.no_modele = critmod.no_modele) " +
                    "LEFT JOIN sous_famille ON (sous_famille.no_sous_famille = modele.no_sous_famille) " +
                    "LEFT JOIN famille ON (famille.no_famille = sous_famille.no_famille)", null),
                new ConnectorDesc.From("article.no_critmod", "article", null),
            },
            new ConnectorDesc.Field[]
            {
                new ConnectorDesc.Field("{2d3e92f7-a98b-43f0-ba2a-88ceb3d1d0ef}", "", null, DataOperation.None, TextTransformation.UcFirst, ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                new ConnectorDesc.Field("{f1636086-1128-41be-8211-2c614b4ac796}", "", null, DataOperation.None, TextTransformation.UcFirst, ValueTransformation.None, null, null, null, null, false, true, true, false, 1, 0),
                new ConnectorDesc.Field("{e98ee897-7ce9-4908-bd98-659a86f7af8e}", "", null, DataOperation.None, TextTransformation.Uppercase, ValueTransformation.None, null, null, null, null, false, true, true, false, 2, 0),
                new ConnectorDesc.Field("{4cb2cdc5-a2f6-43b0-9829-4f7a5faa8df7}", "", null, DataOperation.None, TextTransformation.UcFirst, ValueTransformation.None, null, null, null, null, false, true, true, false, 2, 0),
                new ConnectorDesc.Field("{d5ec042c-e1fe-4d17-aa07-f356643aed6d}", "", null, DataOperation.None, TextTransformation.UcFirst, ValueTransformation.None, null, null, null, null, false, true, true, false, 2, 0),
                new ConnectorDesc.Field("{c0c10f6e-1cfb-4841-943b-f1aee1d58d55}", "", null, DataOperation.None, TextTransformation.UcFirst, ValueTransformation.None, null, null, null, null, false, true, true, false, 2, 0),
                new ConnectorDesc.Field("{600698b1-b099-4b82-9c03-c14aa638ecdb}", "", "{aedf3aad-e759-4e96-a83f-517f853a320a}", DataOperation.None, TextTransformation.UcFirst, ValueTransformation.None, null, null, null, null, false, true, true, false, 3, 0),
                new ConnectorDesc.Field("{204db0d9-616e-4f13-88ef-bad35e74c5d1}", "", "{6e715f36-ec30-4dda-8b75-545dc089e9b5}", DataOperation.None, TextTransformation.UcFirst, ValueTransformation.None, null, null, null, null, false, true, true, false, 3, 0),
                new ConnectorDesc.Field("{c89dca8f-b44e-46be-ac46-c83b59352965}", "", "{23869e55-8789-4cb5-8b46-b2567a610161}", DataOperation.None, TextTransformation.UcFirst, ValueTransformation.None, null, null, null, null, false, true, true, false, 3, 0),
                new ConnectorDesc.Field("{6eb10b31-33ff-4c25-9c69-212e3a27f92d}", "", null, DataOperation.Sum, TextTransformation.UcFirst, ValueTransformation.None, null, null, new LocalizableString("{0}<small>&nbsp;en stock</small>"), null, false, true, true, false, 3, 1),
                new ConnectorDesc.Field("{9b4351b5-cd33-4393-8609-673e84c6427e}", "", null, DataOperation.Min, TextTransformation.UcFirst, ValueTransformation.None, null, null, null, null, false, true, true, false, 4, 1),
                new ConnectorDesc.Field("{101809c7-93b3-4014-b4d3-a22ebe4418c0}", "", null, DataOperation.Min, TextTransformation.UcFirst, ValueTransformation.None, null, null, null, null, false, true, true, false, 4, 1),
                null,
                null,
                new ConnectorDesc.Field("{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}", "", "{80963c1c-55ca-4ea0-afb9-40e8de8be9c4}", DataOperation.None, TextTransformation.UcFirst, ValueTransformation.None, null, null, null, null, false, true, true, false, 5, 0),
                new ConnectorDesc.Field("{eaee7022-c0e3-4fe5-9895-a33406827db6}", "", null, DataOperation.None, TextTransformation.UcFirst, ValueTransformation.None, null, null, null, null, false, true, true, false, 5, 0),
                new ConnectorDesc.Field("{a28ab520-f3c7-4cfe-9e05-06479a77083e}", "", "{5916878b-5593-41d1-9cf5-589133281133}", DataOperation.None, TextTransformation.UcFirst, ValueTransformation.None, null, null, null, null, false, true, true, false, 6, 0),
            },
            new LocalizableString("Sélection de produits"), null, null, null,
            ConnectorDesc.SortingField.Many("{e98ee897-7ce9-4908-bd98-659a86f7af8e}"), false);
        }

        /// <summary>
        /// Builds the store list description from magasin left-joined to societe on no_societe,
        /// keyed by magasin.no_magasin. The first field slot is null, the next two fields use
        /// UcFirst and the last two use UcWords. Beyond the title, two more localized strings are
        /// passed, 'Tous les magasins' and 'Aucun magasin'. The sort is a single SortingField built
        /// from two identifiers and true, not SortingField.Many.
        /// </summary>
        private static ConnectorDesc GetDefaultMagasinListDesc()
        {
            return new ConnectorDesc
            (
            new ConnectorDesc.From[]
            {
                new ConnectorDesc.From("magasin.no_magasin", "magasin " +
                "LEFT JOIN societe ON (societe.no_societe = magasin.no_societe)", null),
            },
            new ConnectorDesc.Field[]
            {
                null,
                new ConnectorDesc.Field("{3bfae55f-ffb7-4f30-b3fa-97c0385fbc87}", "", null, DataOperation.None, TextTransformation.UcFirst, ValueTransformation.None, null, null, null, null, false, true, true, false, 1, 0),
                new ConnectorDesc.Field("{747933fc-2289-4883-a0d9-eb5e5518ecb6}", "", null, DataOperation.None, TextTransformation.UcFirst, ValueTransformation.None, null, null, null, null, false, true, true, false, 2, 0),
    
                new ConnectorDesc.Field("{03c47d5c-99bf-4096-a07e-450c426b4fe8}", "", null, DataOperation.None, TextTransformation.UcWords, ValueTransformation.None, null, null, null, null, false, true, true, false, 2, 0),
                new ConnectorDesc.Field("{1054f87f-f804-479a-b652-8265f9012843}", "", null, DataOperation.None, TextTransformation.UcWords, ValueTransformation.None, null, null, null, null, false, true, true, false, 2, 0),
            },
            new LocalizableString("Sélection de magasins"), new LocalizableString("Tous les magasins"), new LocalizableString("Aucun magasin"),
            null,
            new ConnectorDesc.SortingField[] {
                new ConnectorDesc.SortingField("{9f4a9d72-5a32-42d0-bd90-dbb8f54545a6}",
                                               "{13f24ae4-f89f-4190-ad40-dc7a1efc9c11}",
                                               true)
            }, false);
        }

        /// <summary>
        /// The base call runs first, so inherited parameters are added before the two default
        /// lists.
        /// </summary>
        public override void SetParamsList(ParamsSet Params)
        {
            base.SetParamsList(Params);

            // The table name matches the base table of the description's first source
            // (critmod.no_critmod).
            Params.AddParam(WSelectionList.CreateDefaultForTable("critmod", GetDefaultCritmodListDesc()));
            // Same pairing for stores: the table name matches magasin.no_magasin in the
            // description's only source.
            Params.AddParam(WSelectionList.CreateDefaultForTable("magasin", GetDefaultMagasinListDesc()));
        }

        /// <summary>
        /// Returns an empty array: this plugin contributes parameters only.
        /// </summary>
        protected override PluginEntry[] GetEntries()
        {
            return new PluginEntry[] { };
        }
    }
}
