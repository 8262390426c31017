/*
 * Builds a product report page for the critmod rows picked in the form's selection list. The page
 * holds a main info panel, a store picker, and a tab container with six tabs: general, detail,
 * orders, receptions, barcodes and sales. Each tab builder wraps one or more data grids. Their SQL
 * connector text carries ##FILTRE0## for the selected products and a braced ##FILTRE1## clause for
 * the chosen stores, and AutoLink fills these by index from the product list and one shared store
 * list. OnConstruct must set the selection list before anything else, because the builders and the
 * store query all read it. The orders tab adds a third link, from a manual order-type list to a
 * ##FILTRE2## clause in its detail grid, and the barcode tab picks its columns at run time from
 * the licence and the session's price levels.
 */
using System;
using System.Collections.Generic;
using TemplateObjet.ParamsControl;

namespace waReports.FicheProduit
{
    /// <summary>
    /// Classe principale du rapport
    /// </summary>
    public class WFormFicheProduit : web_ui.Containers.WForm
    {
        #region ConstructTab_
        /// <summary>
        /// Builds the receptions tab. It has one grid over movement details, filtered by the
        /// selected products and the chosen stores.
        /// </summary>
        private web_ui.Controls.WTabForm ConstructTab_Receptions(web_ui.Base.HTTPContext httpContext, web_ui.Controls.WSelectionList productList, web_ui.Controls.WSelectionList magList)
        {
            // Récéptions
            web_ui.Controls.WTabForm tabRec = new web_ui.Controls.WTabForm(LoadResources.StringAddons.ToLString("Réceptions"),
                LoadResources.StringAddons.ToLString("Vue synthétique des réceptions"));
            // The receptions tab's icon comes from the same /iw/imgs/ folder as the form's own
            // icon. The receptions, barcodes, sales, orders, detail and general builders each set
            // a tab icon. The other builders leave Icon unset.
            tabRec.Icon = "/iw/imgs/fstock-logo-reception.png";
            // Rows start from detmvt, but both filters test joined tables: ligmvt.no_critmod, and
            // entmvt.no_magasin when the store clause applies. A null from a LEFT JOIN fails an IN
            // test. Movement details with no matching line therefore never show, and with the
            // store clause neither do those with no matching header.
            web_ui.Controls.WDataGrid dgRec = new web_ui.Controls.WDataGrid(httpContext,
                new web_ui.Connectors.SqlConnector(httpContext, new web_ui.Connectors.ConnectorDesc(
                    new web_ui.Connectors.ConnectorDesc.From[] {
                        new web_ui.Connectors.ConnectorDesc.From("ligmvt.no_ligmvt", "detmvt LEFT JOIN article ON (article.no_article = detmvt.no_article) LEFT JOIN ligmvt ON (ligmvt.no_ligmvt = detmvt.no_ligmvt) LEFT JOIN entmvt ON (entmvt.no_entmvt = ligmvt.no_entmvt)", "ligmvt.no_critmod IN (##FILTRE0##) {{##FILTRE1## AND entmvt.no_magasin IN (##FILTRE1##)}}"),
                    }, new web_ui.Connectors.ConnectorDesc.Field[] {
                        new web_ui.Connectors.ConnectorDesc.Field("{c95c909a-74ef-41bb-abf9-cbf85dffd731}", "", "{3d5a7661-bf8e-4364-91fe-e1b74c07112e}", web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{0b5d5579-b4f5-4042-ade3-e62669d3b13f}", "", "{c6289015-a4c6-4c72-b214-ff6491a5c2b5}", web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{5cf0860b-1961-4e72-8834-eafc36a294ac}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, true, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{9f4a9d72-5a32-42d0-bd90-dbb8f54545a6}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{550bfe48-980b-4c7c-87cc-194be0a77950}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{300ddc16-95cc-4d9c-a33e-1933b7e2c985}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{370048d7-d308-4056-bd88-e51d2bf5512e}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, true, true, true, false, 0, 0),
                    }, new LoadResources.LocalizableString("Détails des réceptions"), null, null, new web_ui.Connectors.ConnectorDesc.DetailField("{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}"), web_ui.Connectors.ConnectorDesc.SortingField.Many(new web_ui.Connectors.ConnectorDesc.SortingField("{c95c909a-74ef-41bb-abf9-cbf85dffd731}", "{3d5a7661-bf8e-4364-91fe-e1b74c07112e}", false)), false)), true);
            // This grid is the tab's only element. Its rows are keyed on ligmvt.no_ligmvt. It is
            // sorted on the field pair of its first column, which differs from the pair passed as
            // its detail field.
            tabRec.Add(httpContext, dgRec);
            // Link index N fills ##FILTREN## in the query: 0 takes the selected products and 1 the
            // chosen stores. The index must match the placeholder number written in the From
            // clause. The store test is wrapped in a braced block keyed on its own placeholder,
            // like in every grid of this form.
            dgRec.AutoLink(0, productList);
            // magList is the one store list built in OnConstruct and passed to every builder. A
            // single store choice therefore reaches this grid and every other grid through each
            // grid's own index-1 link.
            dgRec.AutoLink(1, magList);
            // The caller hands this tab to the tab container. The builder itself adds nothing to
            // the form.
            return tabRec;
        }

        /// <summary>
        /// Builds the barcode tab. Its column set depends on the licence and on the price levels
        /// configured in the user's session.
        /// </summary>
        private web_ui.Controls.WTabForm ConstructTab_CodesArticles(web_ui.Base.HTTPContext httpContext, web_ui.Controls.WSelectionList productList, web_ui.Controls.WSelectionList magList)
        {
            // Code articles
            web_ui.Controls.WTabForm tabCodesArticles = new web_ui.Controls.WTabForm(LoadResources.StringAddons.ToLString("Codes articles"),
                LoadResources.StringAddons.ToLString("Liste des codes barres articles"));
            // This is the barcode tab's icon, in the same image folder as the other tab icons.
            tabCodesArticles.Icon = "/iw/imgs/fstock-logo-codesarticles.png";

            // The column order is fixed. These five come first, then the optional price levels B
            // to F in that order, then the four appended after the licence block. Anything that
            // reaches these columns by position must allow for the optional ones, which push the
            // last four back by zero to five places. Example: with only levels B and D configured,
            // B and D take positions 5 and 6, and the trailing four sit at 7 to 10 instead of 5 to
            // 8.
            List<web_ui.Connectors.ConnectorDesc.Field> fields = new List<web_ui.Connectors.ConnectorDesc.Field>()
            {
                new web_ui.Connectors.ConnectorDesc.Field("{4199a838-3fb5-4bbc-9536-466e52c6e62f}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                new web_ui.Connectors.ConnectorDesc.Field("{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}", web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.Uppercase, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                new web_ui.Connectors.ConnectorDesc.Field("{6eb10b31-33ff-4c25-9c69-212e3a27f92d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                new web_ui.Connectors.ConnectorDesc.Field("{101809c7-93b3-4014-b4d3-a22ebe4418c0}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                new web_ui.Connectors.ConnectorDesc.Field("{9b4351b5-cd33-4393-8609-673e84c6427e}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0)
            };

            // Price-level columns are offered only when the licence option reads exactly "1". Any
            // other value, "0" and null included, leaves the grid with the nine fixed columns.
            if (httpContext.Session.UserParams.Licence.GetOption(IOLicence.IOLicenceOptions.OptionMultiTarification) == "1")
            {
                // The behaviour settings are read once from the user's session, and all five level
                // checks below use this same object.
                TemplateObjet.ParamsControl.PreParamsComportement comportement = httpContext.Session.UserParams.Comportement;

                // Each level is checked on its own, and it gets a column only when its name is not
                // empty and its U value is not -1. A level that fails either test adds nothing and
                // leaves no blank column behind. If C is missing but D is set, D directly follows
                // B.
                if (comportement.TarificationB != "" && comportement.UTarificationB != (int)PreParamsComportement.TypeUtilisation.Jamais)
                    fields.Add(new web_ui.Connectors.ConnectorDesc.Field("{e113bee5-8215-44ed-84d2-cc9159119c84}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0));
                // Level C is checked with the same two tests as B. A non-empty name whose U value
                // equals Jamais adds no column, and an empty name adds none whatever its U value
                // is.
                if (comportement.TarificationC != "" && comportement.UTarificationC != (int)PreParamsComportement.TypeUtilisation.Jamais)
                    fields.Add(new web_ui.Connectors.ConnectorDesc.Field("{e9558213-e970-4e9b-a7cc-7efa976d2df2}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0));
                // Level D is checked regardless of whether B or C were added. Its column therefore
                // lands at index 5, 6 or 7, counting from 0, depending on how many earlier levels
                // passed.
                if (comportement.TarificationD != "" && comportement.UTarificationD != (int)PreParamsComportement.TypeUtilisation.Jamais)
                    fields.Add(new web_ui.Connectors.ConnectorDesc.Field("{b0b64617-9457-4ecd-9e35-ff07c266262d}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0));
                // Level E can land anywhere from index 5 to 8, counting from 0, depending on how
                // many of B, C and D were added before it.
                if (comportement.TarificationE != "" && comportement.UTarificationE != (int)PreParamsComportement.TypeUtilisation.Jamais)
                    fields.Add(new web_ui.Connectors.ConnectorDesc.Field("{d8ddffd3-3f85-4374-a842-e006302488ed}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0));
                // Level F is the last optional column. With all five levels present it sits at
                // index 9, and the four closing columns move to indexes 10 through 13.
                if (comportement.TarificationF != "" && comportement.UTarificationF != (int)PreParamsComportement.TypeUtilisation.Jamais)
                    fields.Add(new web_ui.Connectors.ConnectorDesc.Field("{6750627e-f4a4-43cb-80db-6e195a7db089}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0));
            }

            // These four are added whatever the licence says, and always after the optional
            // levels, so they always close the row.
            fields.Add(new web_ui.Connectors.ConnectorDesc.Field("{9d23f717-a593-469e-945b-07a5d85d1b76}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0));
            // This is the second closing column. Like the first, it is appended whatever the
            // licence says, so its index is 6 plus the number of price levels added.
            fields.Add(new web_ui.Connectors.ConnectorDesc.Field("{fff84c38-5479-4ab0-b1fb-a2945fdd2a00}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0));
            // This is the third closing column, at index 7 plus the number of price levels added.
            fields.Add(new web_ui.Connectors.ConnectorDesc.Field("{1dec8db2-a658-4d51-ab9f-78f51f4cec13}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0));
            // This is the last column of the grid. It sits at index 8 with no price levels and at
            // index 13 with all five.
            fields.Add(new web_ui.Connectors.ConnectorDesc.Field("{0ebc0fe5-455d-432d-9148-2129ec5d5a28}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0));

            // Barcode rows start from critcode, and article is joined on both the model and the
            // size. A barcode therefore appears once per article row of that size, which means
            // once per store when several stores hold it. The store test sits in the WHERE clause
            // on a LEFT JOIN column. When it applies, a barcode whose size has no article in the
            // chosen stores has a null no_magasin, fails the IN test and drops out. The grid is
            // sorted by size, then by its first column.
            web_ui.Controls.WDataGrid dgCodesArt = new web_ui.Controls.WDataGrid(httpContext,
                new web_ui.Connectors.SqlConnector(httpContext, new web_ui.Connectors.ConnectorDesc(
                    new web_ui.Connectors.ConnectorDesc.From[] {
                        new web_ui.Connectors.ConnectorDesc.From("code.code", "critcode LEFT JOIN critmod ON (critmod.no_critmod = critcode.no_critmod) LEFT JOIN code ON (code.no_code = critcode.no_code) LEFT JOIN article ON (article.no_critmod = critmod.no_critmod AND article.no_libtaille = critcode.no_libtaille)", "critcode.no_critmod IN (##FILTRE0##) {{##FILTRE1## AND article.no_magasin IN (##FILTRE1##)}}"),
                    }, fields.ToArray(),
                    new LoadResources.LocalizableString("Informations à la taille"), null, null, null, web_ui.Connectors.ConnectorDesc.SortingField.Many(new web_ui.Connectors.ConnectorDesc.SortingField("{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "{ad8e54f6-5f10-475f-a7c4-03123b95eb46}", true),
                    new web_ui.Connectors.ConnectorDesc.SortingField("{4199a838-3fb5-4bbc-9536-466e52c6e62f}", null, true)), false)), true);
            // As in every tab here, the grid is added to its tab first and then linked to the
            // selection lists.
            tabCodesArticles.Add(httpContext, dgCodesArt);
            // Index 0 fills the critcode.no_critmod test, so only barcodes of the selected
            // products are listed.
            dgCodesArt.AutoLink(0, productList);
            // Index 1 fills the article.no_magasin test inside this tab's braced block. That is
            // the test that drops a barcode whose size has no article in the chosen stores.
            dgCodesArt.AutoLink(1, magList);
            // OnConstruct adds this tab fifth, after receptions and before sales.
            return tabCodesArticles;
        }

        /// <summary>
        /// Builds a tab whose label is the sales-and-promotions text, passed as null description.
        /// Its single grid reads the article table alone, with one row key per
        /// article.no_libtaille. Rows are limited to the selected products and, through the braced
        /// clause, to the chosen stores. No icon is set for this tab.
        /// </summary>
        private web_ui.Controls.WTabForm ConstructTab_PrixSoldes(web_ui.Base.HTTPContext httpContext, web_ui.Controls.WSelectionList productList, web_ui.Controls.WSelectionList magList)
        {
            // Prix & soldes
            web_ui.Controls.WTabForm tabPrixSolde = new web_ui.Controls.WTabForm(LoadResources.StringAddons.ToLString("Soldes & promotions"),
                null);
            // Article is the only table, so the filter columns no_critmod and no_magasin need no
            // table prefix. The grid is headed by the per-size text and sorted on the same field
            // pair that the receptions, sales and orders grids pass as their detail field.
            web_ui.Controls.WDataGrid dgPrixSolde = new web_ui.Controls.WDataGrid(httpContext,
                new web_ui.Connectors.SqlConnector(httpContext, new web_ui.Connectors.ConnectorDesc(
                    new web_ui.Connectors.ConnectorDesc.From[] {
                        new web_ui.Connectors.ConnectorDesc.From("article.no_libtaille", "article", "no_critmod IN (##FILTRE0##) {{##FILTRE1## AND no_magasin IN (##FILTRE1##)}}"),
                    }, new web_ui.Connectors.ConnectorDesc.Field[] {
                        new web_ui.Connectors.ConnectorDesc.Field("{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}", web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{01c77593-e4d9-45a5-9514-0f7e3cb88b9d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{c614b8a1-64a8-4503-ae90-cae1ac3bbe32}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{69adc480-c907-4ae9-8823-fbb0133f0595}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{520612a4-d00d-4ee4-be55-9739fe3f41de}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{520612a4-d00d-4ee4-be55-9739fe3f41de}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{e9e8d836-ca6b-4b26-bd82-b1d0cf1a251d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{e52c4fa1-6d7a-46a7-9136-adbaf69bdfec}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{6eb10b31-33ff-4c25-9c69-212e3a27f92d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{ee6316bd-6a8c-4bee-b803-6b2f093ccedf}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0)
                    }, new LoadResources.LocalizableString("Informations à la taille"), null, null, null, web_ui.Connectors.ConnectorDesc.SortingField.Many(new web_ui.Connectors.ConnectorDesc.SortingField("{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}", true)), true)), true);
            // This grid is the only element of the sales-and-promotions tab.
            tabPrixSolde.Add(httpContext, dgPrixSolde);
            // Index 0 supplies the selected products to the no_critmod IN (##FILTRE0##) test.
            dgPrixSolde.AutoLink(0, productList);
            // Index 1 supplies the chosen stores to the braced no_magasin clause.
            dgPrixSolde.AutoLink(1, magList);
            // Returns the tab for a caller to place in a tab container. Nothing is added to the
            // form here.
            return tabPrixSolde;
        }

        /// <summary>
        /// Builds a tab labelled with the per-store details text and no description. Its grid has
        /// the same source, filter, column list, heading and sort as the sales-and-promotions tab,
        /// so only the tab label sets the two apart. A change made to one layout does not carry
        /// over to the other.
        /// </summary>
        private web_ui.Controls.WTabForm ConstructTab_Magasins(web_ui.Base.HTTPContext httpContext, web_ui.Controls.WSelectionList productList, web_ui.Controls.WSelectionList magList)
        {
            // Magasins
            web_ui.Controls.WTabForm tabMag = new web_ui.Controls.WTabForm(LoadResources.StringAddons.ToLString("Détails par magasins"),
                null);
            // The grid reads article keyed on no_libtaille. The product test is on no_critmod and
            // the store test sits in the braced block, as in the other article-only grids of this
            // file.
            web_ui.Controls.WDataGrid dgMag = new web_ui.Controls.WDataGrid(httpContext,
                new web_ui.Connectors.SqlConnector(httpContext, new web_ui.Connectors.ConnectorDesc(
                    new web_ui.Connectors.ConnectorDesc.From[] {
                        new web_ui.Connectors.ConnectorDesc.From("article.no_libtaille", "article", "no_critmod IN (##FILTRE0##) {{##FILTRE1## AND no_magasin IN (##FILTRE1##)}}"),
                    }, new web_ui.Connectors.ConnectorDesc.Field[] {
                        new web_ui.Connectors.ConnectorDesc.Field("{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}", web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{01c77593-e4d9-45a5-9514-0f7e3cb88b9d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{c614b8a1-64a8-4503-ae90-cae1ac3bbe32}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{69adc480-c907-4ae9-8823-fbb0133f0595}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{520612a4-d00d-4ee4-be55-9739fe3f41de}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{520612a4-d00d-4ee4-be55-9739fe3f41de}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{e9e8d836-ca6b-4b26-bd82-b1d0cf1a251d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{e52c4fa1-6d7a-46a7-9136-adbaf69bdfec}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{6eb10b31-33ff-4c25-9c69-212e3a27f92d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{ee6316bd-6a8c-4bee-b803-6b2f093ccedf}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0)
                    }, new LoadResources.LocalizableString("Informations à la taille"), null, null, null, web_ui.Connectors.ConnectorDesc.SortingField.Many(new web_ui.Connectors.ConnectorDesc.SortingField("{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}", true)), true)), true);
            // This grid is the per-store tab's only element, and the tab sets no icon.
            tabMag.Add(httpContext, dgMag);
            // Index 0 sends the selected products to the no_critmod test.
            dgMag.AutoLink(0, productList);
            // Index 1 sends the chosen stores to the braced no_magasin test.
            dgMag.AutoLink(1, magList);
            // Returns the finished per-store tab to its caller.
            return tabMag;
        }

        /// <summary>
        /// Builds a tab labelled with the customer-orders text and no description. Its grid reads
        /// only the article table, in the same layout as the sales-and-promotions and per-store
        /// tabs.
        /// </summary>
        private web_ui.Controls.WTabForm ConstructTab_CommandesClients(web_ui.Base.HTTPContext httpContext, web_ui.Controls.WSelectionList productList, web_ui.Controls.WSelectionList magList)
        {
            // Commandes clients
            web_ui.Controls.WTabForm tabCll = new web_ui.Controls.WTabForm(LoadResources.StringAddons.ToLString("Commandes clients"),
                null);
            // The source, filter, columns and per-size heading match the other article-only grids
            // exactly. Its sort is on the same detail field pair used elsewhere in this file.
            web_ui.Controls.WDataGrid dgCll = new web_ui.Controls.WDataGrid(httpContext,
                new web_ui.Connectors.SqlConnector(httpContext, new web_ui.Connectors.ConnectorDesc(
                    new web_ui.Connectors.ConnectorDesc.From[] {
                        new web_ui.Connectors.ConnectorDesc.From("article.no_libtaille", "article", "no_critmod IN (##FILTRE0##) {{##FILTRE1## AND no_magasin IN (##FILTRE1##)}}"),
                    }, new web_ui.Connectors.ConnectorDesc.Field[] {
                        new web_ui.Connectors.ConnectorDesc.Field("{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}", web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{01c77593-e4d9-45a5-9514-0f7e3cb88b9d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{c614b8a1-64a8-4503-ae90-cae1ac3bbe32}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{69adc480-c907-4ae9-8823-fbb0133f0595}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{520612a4-d00d-4ee4-be55-9739fe3f41de}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{520612a4-d00d-4ee4-be55-9739fe3f41de}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{e9e8d836-ca6b-4b26-bd82-b1d0cf1a251d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{e52c4fa1-6d7a-46a7-9136-adbaf69bdfec}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{6eb10b31-33ff-4c25-9c69-212e3a27f92d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{ee6316bd-6a8c-4bee-b803-6b2f093ccedf}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0)
                    }, new LoadResources.LocalizableString("Informations à la taille"), null, null, null, web_ui.Connectors.ConnectorDesc.SortingField.Many(new web_ui.Connectors.ConnectorDesc.SortingField("{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}", true)), true)), true);
            // This grid is the only element of the customer-orders tab.
            tabCll.Add(httpContext, dgCll);
            // Index 0 fills no_critmod IN (##FILTRE0##) with the selected products.
            dgCll.AutoLink(0, productList);
            // Index 1 fills the braced store clause on no_magasin.
            dgCll.AutoLink(1, magList);
            // Returns the customer-orders tab to its caller.
            return tabCll;
        }

        /// <summary>
        /// Builds the transfers tab, with its label and a null description passed in a single call.
        /// The grid repeats the article-based layout shared with the sales-and-promotions,
        /// per-store and customer-orders tabs.
        /// </summary>
        private web_ui.Controls.WTabForm ConstructTab_Transferts(web_ui.Base.HTTPContext httpContext, web_ui.Controls.WSelectionList productList, web_ui.Controls.WSelectionList magList)
        {
            // Transferts
            web_ui.Controls.WTabForm tabTsf = new web_ui.Controls.WTabForm(LoadResources.StringAddons.ToLString("Transferts"), null);
            // The grid reads article keyed on no_libtaille and filters on no_critmod and, inside
            // braces, no_magasin. It has the same field list and sort as the other article-only
            // grids.
            web_ui.Controls.WDataGrid dgTsf = new web_ui.Controls.WDataGrid(httpContext,
                new web_ui.Connectors.SqlConnector(httpContext, new web_ui.Connectors.ConnectorDesc(
                    new web_ui.Connectors.ConnectorDesc.From[] {
                        new web_ui.Connectors.ConnectorDesc.From("article.no_libtaille", "article", "no_critmod IN (##FILTRE0##) {{##FILTRE1## AND no_magasin IN (##FILTRE1##)}}"),
                    }, new web_ui.Connectors.ConnectorDesc.Field[] {
                        new web_ui.Connectors.ConnectorDesc.Field("{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}", web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{01c77593-e4d9-45a5-9514-0f7e3cb88b9d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{c614b8a1-64a8-4503-ae90-cae1ac3bbe32}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{69adc480-c907-4ae9-8823-fbb0133f0595}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{520612a4-d00d-4ee4-be55-9739fe3f41de}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{520612a4-d00d-4ee4-be55-9739fe3f41de}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{e9e8d836-ca6b-4b26-bd82-b1d0cf1a251d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{e52c4fa1-6d7a-46a7-9136-adbaf69bdfec}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{6eb10b31-33ff-4c25-9c69-212e3a27f92d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{ee6316bd-6a8c-4bee-b803-6b2f093ccedf}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0)
                    }, new LoadResources.LocalizableString("Informations à la taille"), null, null, null, web_ui.Connectors.ConnectorDesc.SortingField.Many(new web_ui.Connectors.ConnectorDesc.SortingField("{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}", true)), true)), true);
            // This grid is the transfers tab's only element.
            tabTsf.Add(httpContext, dgTsf);
            // Index 0 links the product selection to ##FILTRE0##.
            dgTsf.AutoLink(0, productList);
            // Index 1 links the shared store list to ##FILTRE1##.
            dgTsf.AutoLink(1, magList);
            // Returns the transfers tab to its caller.
            return tabTsf;
        }

        /// <summary>
        /// Builds the inventories tab with a null description. It uses the same article-only grid
        /// layout as the transfers and customer-orders tabs.
        /// </summary>
        private web_ui.Controls.WTabForm ConstructTab_Inventaires(web_ui.Base.HTTPContext httpContext, web_ui.Controls.WSelectionList productList, web_ui.Controls.WSelectionList magList)
        {
            // Inventaires
            web_ui.Controls.WTabForm tabInv = new web_ui.Controls.WTabForm(LoadResources.StringAddons.ToLString("Inventaires"), null);
            // The source, product filter, braced store clause, columns, heading and sort are
            // identical to the other article-only grids. Any layout change must be made separately
            // in each of them.
            web_ui.Controls.WDataGrid dgInv = new web_ui.Controls.WDataGrid(httpContext,
                new web_ui.Connectors.SqlConnector(httpContext, new web_ui.Connectors.ConnectorDesc(
                    new web_ui.Connectors.ConnectorDesc.From[] {
                        new web_ui.Connectors.ConnectorDesc.From("article.no_libtaille", "article", "no_critmod IN (##FILTRE0##) {{##FILTRE1## AND no_magasin IN (##FILTRE1##)}}"),
                    }, new web_ui.Connectors.ConnectorDesc.Field[] {
                        new web_ui.Connectors.ConnectorDesc.Field("{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}", web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{01c77593-e4d9-45a5-9514-0f7e3cb88b9d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{c614b8a1-64a8-4503-ae90-cae1ac3bbe32}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{69adc480-c907-4ae9-8823-fbb0133f0595}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{520612a4-d00d-4ee4-be55-9739fe3f41de}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{520612a4-d00d-4ee4-be55-9739fe3f41de}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{e9e8d836-ca6b-4b26-bd82-b1d0cf1a251d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{e52c4fa1-6d7a-46a7-9136-adbaf69bdfec}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{6eb10b31-33ff-4c25-9c69-212e3a27f92d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{ee6316bd-6a8c-4bee-b803-6b2f093ccedf}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0)
                    }, new LoadResources.LocalizableString("Informations à la taille"), null, null, null, web_ui.Connectors.ConnectorDesc.SortingField.Many(new web_ui.Connectors.ConnectorDesc.SortingField("{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}", true)), true)), true);
            // This grid is the inventories tab's only element, and no icon is set.
            tabInv.Add(httpContext, dgInv);
            // Index 0 restricts the grid to the selected products.
            dgInv.AutoLink(0, productList);
            // Index 1 restricts the grid to the chosen stores through the braced clause.
            dgInv.AutoLink(1, magList);
            // Returns the inventories tab to its caller.
            return tabInv;
        }

        /// <summary>
        /// Builds the sales tab. It has one grid over sale details, filtered by the selected
        /// products and the chosen stores.
        /// </summary>
        private web_ui.Controls.WTabForm ConstructTab_Ventes(web_ui.Base.HTTPContext httpContext, web_ui.Controls.WSelectionList productList, web_ui.Controls.WSelectionList magList)
        {
            // Ventes
            web_ui.Controls.WTabForm tabVte = new web_ui.Controls.WTabForm(LoadResources.StringAddons.ToLString("Ventes"),
                LoadResources.StringAddons.ToLString("Vue synthétique des ventes"));
            // The sales tab's icon, from the same folder as the other tab icons.
            tabVte.Icon = "/iw/imgs/fstock-logo-vente.png";
            // Unlike receptions and orders, the product test is on detvte.no_critmod, the base
            // table. Sale details therefore stay even when no ligvte row matches, as long as the
            // store clause does not apply. When it does, the test on entvte.no_magasin drops the
            // rows whose header is missing.
            web_ui.Controls.WDataGrid dgVte = new web_ui.Controls.WDataGrid(httpContext,
                new web_ui.Connectors.SqlConnector(httpContext, new web_ui.Connectors.ConnectorDesc(
                    new web_ui.Connectors.ConnectorDesc.From[] {
                        new web_ui.Connectors.ConnectorDesc.From("detvte.no_ligvte", "detvte LEFT JOIN article ON (article.no_article = detvte.no_article) LEFT JOIN ligvte ON (ligvte.no_ligvte = detvte.no_ligvte) LEFT JOIN carte ON (carte.no_carte = ligvte.no_carte) LEFT JOIN entvte ON (entvte.no_entvte = ligvte.no_entvte)", "detvte.no_critmod IN (##FILTRE0##) {{##FILTRE1## AND entvte.no_magasin IN (##FILTRE1##)}}"),
                    }, new web_ui.Connectors.ConnectorDesc.Field[] {
                        new web_ui.Connectors.ConnectorDesc.Field("", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{86c0117d-a1d7-4fcb-960f-c174a6b98706}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{9f4a9d72-5a32-42d0-bd90-dbb8f54545a6}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{c4a0d0a6-a518-4e7a-8ec3-5a3489f7de9f}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{76b0a593-7488-45f0-b664-c1c3964ee929}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{f963605a-c57f-4639-b1d2-81a885171daa}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{7b42374d-29c6-465b-8c77-9960f0d3653f}", "", "{306f6d62-cb53-4f4d-bc80-d72a7b9ad8c1}", web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.Lowercase, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{6fb488cf-8689-493e-9576-d1826e110612}", "", "{01f8462e-0a99-4f4a-b86d-458b2903d735}", web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.UcFirst, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{7d6c1b8a-365f-44c2-8d30-ae56d0c9b164}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, true, true, true, false, 0, 0)
                    }, new LoadResources.LocalizableString("Détails des ventes"), null, null, new web_ui.Connectors.ConnectorDesc.DetailField("{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}"), web_ui.Connectors.ConnectorDesc.SortingField.Many(new string[] { "-{86c0117d-a1d7-4fcb-960f-c174a6b98706}", "{9f4a9d72-5a32-42d0-bd90-dbb8f54545a6}",
                        "{c4a0d0a6-a518-4e7a-8ec3-5a3489f7de9f}", "{76b0a593-7488-45f0-b664-c1c3964ee929}", }), false)), true);
            // The sales grid is this tab's only element. Its rows are keyed on detvte.no_ligvte.
            // Its query also joins carte through the sale line, which the receptions and orders
            // queries do not. Its sort is given as a list of field id strings, the first one with
            // a '-' prefix.
            tabVte.Add(httpContext, dgVte);
            // Index 0 fills the detvte.no_critmod IN test, which runs on the base table itself.
            dgVte.AutoLink(0, productList);
            // Index 1 fills the entvte.no_magasin test, reached through ligvte and then entvte.
            dgVte.AutoLink(1, magList);
            // OnConstruct adds this tab sixth, so it is the last tab in the container.
            return tabVte;
        }

        /// <summary>
        /// Builds the orders tab: a summary by order type, a type list, then a detail grid filtered
        /// by products, stores and the chosen type.
        /// </summary>
        private web_ui.Controls.WTabForm ConstructTab_Commandes(web_ui.Base.HTTPContext httpContext, web_ui.Controls.WSelectionList productList, web_ui.Controls.WSelectionList magList)
        {
            // Commandes
            web_ui.Controls.WTabForm tabCde = new web_ui.Controls.WTabForm(LoadResources.StringAddons.ToLString("Commandes"), LoadResources.StringAddons.ToLString("Vue synthétique des commandes"));
            // The orders tab's icon, in the same image folder as the other tabs.
            tabCde.Icon = "/iw/imgs/fstock-logo-commande.png";
            // The summary is keyed on entcde.flag_type, the same order-type column the type list
            // filters in the detail grid. Its product test is on ligcde.no_critmod, so a detcde
            // row with no matching order line is excluded by the WHERE clause despite the LEFT
            // JOIN.
            web_ui.Controls.WDataGrid dgCde = new web_ui.Controls.WDataGrid(httpContext,
                new web_ui.Connectors.SqlConnector(httpContext, new web_ui.Connectors.ConnectorDesc(
                    new web_ui.Connectors.ConnectorDesc.From[] {
                        new web_ui.Connectors.ConnectorDesc.From("entcde.flag_type", "detcde LEFT JOIN article ON (article.no_article = detcde.no_article) LEFT JOIN ligcde ON (ligcde.no_ligcde = detcde.no_ligcde) LEFT JOIN entcde ON (entcde.no_entcde = ligcde.no_entcde)", "ligcde.no_critmod IN (##FILTRE0##) {{##FILTRE1## AND entcde.no_magasin IN (##FILTRE1##)}}"),
                    }, new web_ui.Connectors.ConnectorDesc.Field[] {
                        new web_ui.Connectors.ConnectorDesc.Field("{348f43e5-f6f3-4a66-8a79-8ad189873b47}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{62dcb4b3-89ff-4b0e-9d30-63fc4976cd9d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{126866e1-ff25-438b-ab58-d1346fdf74bf}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{b15530a6-7f3f-44d1-9441-0a55fcdc7db9}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{484e65c8-b158-4ea5-b8eb-5c5132d6795b}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, true, true, true, false, 0, 0),
                    }, new LoadResources.LocalizableString("Résumé"), null, null, new web_ui.Connectors.ConnectorDesc.DetailField("{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}"), web_ui.Connectors.ConnectorDesc.SortingField.Many(new web_ui.Connectors.ConnectorDesc.SortingField("{348f43e5-f6f3-4a66-8a79-8ad189873b47}", null, true)), false)), true);
            // The summary grid only has the product and store placeholders, so only indexes 0 and
            // 1 are linked.
            tabCde.Add(httpContext, dgCde);
            // The summary uses the same product list as the detail grid below, so both grids cover
            // the same products.
            dgCde.AutoLink(0, productList);
            // The summary uses the same store list as the detail grid, so both follow one store
            // choice.
            dgCde.AutoLink(1, magList);

            // Type de commande
            web_ui.Controls.WList.WManualSelectionList wmCde = new web_ui.Controls.WList.WManualSelectionList(httpContext, new LoadResources.LocalizableString("Type de commande"), true, new web_ui.Controls.WList.WManualSelectionList.Item[] { new web_ui.Controls.WList.WManualSelectionList.Item(0, LoadResources.StringAddons.ToLString(TemplateObjet.EnumDescription.ReturnDescription(DalvaFen.TypeCde.TypeAchat)), Convert.ToString((short)DalvaFen.TypeCde.TypeAchat), null, null, null), new web_ui.Controls.WList.WManualSelectionList.Item(1, LoadResources.StringAddons.ToLString(TemplateObjet.EnumDescription.ReturnDescription(DalvaFen.TypeCde.TypeStandard)), Convert.ToString(0), null, null, null), });
            // The type list is added between the summary grid and the detail grid, so it sits just
            // above the rows it filters. It must exist before the detail grid is linked to it at
            // index 2. Its first item sends the numeric value of TypeAchat as text. The second
            // item sends the literal "0", not the value of TypeStandard; only its label comes from
            // that enum member. So the standard entry always matches entcde.flag_type 0, whatever
            // TypeStandard is set to. Changing the enum changes what the first item sends, not the
            // second.
            tabCde.Add(httpContext, wmCde);

            // Détail des commandes
            web_ui.Controls.WDataGrid dgCdeDet = new web_ui.Controls.WDataGrid(httpContext,
                new web_ui.Connectors.SqlConnector(httpContext, new web_ui.Connectors.ConnectorDesc(
                    new web_ui.Connectors.ConnectorDesc.From[] {
                        new web_ui.Connectors.ConnectorDesc.From("ligcde.no_ligcde", "detcde LEFT JOIN article ON (article.no_article = detcde.no_article) LEFT JOIN ligcde ON (ligcde.no_ligcde = detcde.no_ligcde) LEFT JOIN entcde ON (entcde.no_entcde = ligcde.no_entcde)", "ligcde.no_critmod IN (##FILTRE0##) {{##FILTRE1## AND entcde.no_magasin IN (##FILTRE1##)}} {{##FILTRE2## AND entcde.flag_type IN (##FILTRE2##)}}"),
                    }, new web_ui.Connectors.ConnectorDesc.Field[] {
                        new web_ui.Connectors.ConnectorDesc.Field("{dc33f988-e3d9-4283-ab79-eb596556ab11}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{0b5d5579-b4f5-4042-ade3-e62669d3b13f}", "", "{c6289015-a4c6-4c72-b214-ff6491a5c2b5}", web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{348f43e5-f6f3-4a66-8a79-8ad189873b47}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, true, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{0e47c20a-c221-4df6-b684-3e9c5fa2c47e}", "", null, web_ui.Connectors.DataOperation.Unique, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{9f4a9d72-5a32-42d0-bd90-dbb8f54545a6}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{62dcb4b3-89ff-4b0e-9d30-63fc4976cd9d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{126866e1-ff25-438b-ab58-d1346fdf74bf}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{b15530a6-7f3f-44d1-9441-0a55fcdc7db9}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{484e65c8-b158-4ea5-b8eb-5c5132d6795b}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, true, true, true, false, 0, 0),
                    }, new LoadResources.LocalizableString("Détails des commandes"), null, null, new web_ui.Connectors.ConnectorDesc.DetailField("{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}"), web_ui.Connectors.ConnectorDesc.SortingField.Many(new string[] { "-{dc33f988-e3d9-4283-ab79-eb596556ab11}", }), false)), true);
            // The detail query keys rows on ligcde.no_ligcde. Besides the product and store
            // clauses, it carries an order-type clause in the same braced form, tied to
            // ##FILTRE2##.
            tabCde.Add(httpContext, dgCdeDet);
            // Index 0 fills ligcde.no_critmod in the detail query, the same column the summary
            // tests.
            dgCdeDet.AutoLink(0, productList);
            // Index 1 fills the braced entcde.no_magasin clause of the detail query.
            dgCdeDet.AutoLink(1, magList);
            // Link index 2 fills ##FILTRE2##, the order-type clause that only the detail query
            // contains. The summary grid has no such placeholder and is never linked to the type
            // list, so picking a type narrows the detail rows but the summary still shows every
            // order type.
            dgCdeDet.AutoLink(2, wmCde);

            // The tab holds three elements in the order they were added: the summary grid, the
            // type list, then the detail grid.
            return tabCde;
        }

        /// <summary>
        /// Builds the per-size detail tab, where the list of sizes comes from the size grid and not
        /// only from article rows.
        /// </summary>
        private web_ui.Controls.WTabForm ConstructTab_Detail(web_ui.Base.HTTPContext httpContext, web_ui.Controls.WSelectionList productList, web_ui.Controls.WSelectionList magList)
        {
            // Détail
            web_ui.Controls.WTabForm tabDet = new web_ui.Controls.WTabForm(LoadResources.StringAddons.ToLString("Détails"), LoadResources.StringAddons.ToLString("Détails des informations par taille"));
            // The detail tab's icon, from the same folder as the other tab icons.
            tabDet.Icon = "/iw/imgs/fstock-logo-detail.png";
            // Two sources feed this grid. Source "1" lists sizes: every size of the product's size
            // grid whose label is neither empty nor a single '.', plus any size an article row of
            // the product actually uses, even one outside the grid or labelled '.'. Source "2"
            // reads the article rows, and only it carries the store clause. Choosing stores
            // therefore never removes a size from the list; a size with no article in those stores
            // still gets its row. Example: grid sizes S, M, L and '.', with articles in M and XL,
            // give the rows S, M, L and XL. A product whose model is missing brings no grid sizes
            // through the LEFT JOIN, so only the sizes used by its articles appear. Only the first
            // field names source "1"; the others leave the source empty.
            web_ui.Controls.WDataGrid dgDet = new web_ui.Controls.WDataGrid(httpContext,
                new web_ui.Connectors.SqlConnector(httpContext, new web_ui.Connectors.ConnectorDesc(
                    new web_ui.Connectors.ConnectorDesc.From[] {
                        new web_ui.Connectors.ConnectorDesc.From("1", "libtaille.no_libtaille", "libtaille", "(libtaille.libelle <> '' AND libtaille.libelle <> '.' AND libtaille.no_grille_taille IN (SELECT modele.no_grille_taille FROM critmod LEFT JOIN modele ON (modele.no_modele = critmod.no_modele) WHERE critmod.no_critmod IN (##FILTRE0##))) OR (libtaille.no_libtaille IN (SELECT article.no_libtaille FROM article WHERE article.no_critmod IN (##FILTRE0##)))"),
                        new web_ui.Connectors.ConnectorDesc.From("2", "article.no_libtaille", "article", "no_critmod IN (##FILTRE0##) {{##FILTRE1## AND no_magasin IN (##FILTRE1##)}}"),
                    }, new web_ui.Connectors.ConnectorDesc.Field[] {
                        new web_ui.Connectors.ConnectorDesc.Field("{dcecab28-3815-4fa6-a0a7-80f4707cdf34}", "1", "{0c272b8e-9f4f-4c1c-8dbc-49e5815c9965}", web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.Uppercase, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{01c77593-e4d9-45a5-9514-0f7e3cb88b9d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{c614b8a1-64a8-4503-ae90-cae1ac3bbe32}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{69adc480-c907-4ae9-8823-fbb0133f0595}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{520612a4-d00d-4ee4-be55-9739fe3f41de}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{873c841d-5ecf-4312-a4e8-697f157d0ea1}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{e9e8d836-ca6b-4b26-bd82-b1d0cf1a251d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{e52c4fa1-6d7a-46a7-9136-adbaf69bdfec}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{6eb10b31-33ff-4c25-9c69-212e3a27f92d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{607b64db-95e3-4b8d-bb0e-1524f862d8a0}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{e9e8d836-ca6b-4b26-bd82-b1d0cf1a251d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.Multiply, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{ee6316bd-6a8c-4bee-b803-6b2f093ccedf}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{9a5cd0dd-05ba-400e-89be-c2b7196fdb6c}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0)
                    }, new LoadResources.LocalizableString("Détails"), null, null, null, web_ui.Connectors.ConnectorDesc.SortingField.Many(new web_ui.Connectors.ConnectorDesc.SortingField("{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}", true)), true)), true);
            // Both links feed the placeholders of either source. The size source only uses
            // ##FILTRE0##, and the article source uses both.
            tabDet.Add(httpContext, dgDet);
            // Index 0 reaches ##FILTRE0## in both sources, including both subqueries of the size
            // source. One product selection therefore drives the size list and the article rows
            // together.
            dgDet.AutoLink(0, productList);
            // Index 1 has a placeholder to fill only in source "2". Source "1" has no store
            // placeholder, so this link has nothing to fill there.
            dgDet.AutoLink(1, magList);

            // OnConstruct adds this tab second, right after the general tab.
            return tabDet;
        }
        /// <summary>
        /// Builds the general tab, with one row per store that has any non-zero quantity for the
        /// product.
        /// </summary>
        private web_ui.Controls.WTabForm ConstructTab_General(web_ui.Base.HTTPContext httpContext, web_ui.Controls.WSelectionList productList, web_ui.Controls.WSelectionList magList)
        {
            // Informations générales
            web_ui.Controls.WTabForm tabGen = new web_ui.Controls.WTabForm(LoadResources.StringAddons.ToLString("Informations générales"), LoadResources.StringAddons.ToLString("Les informations principales sur votre produit"));
            // The general tab's icon, from the same folder as the other tab icons.
            tabGen.Icon = "/iw/imgs/fstock-logo-general.png";
            // Rows are keyed on article.no_magasin, one per store that holds the selected product.
            // A store is listed only when at least one of cde, std, qlv, qrc, qrd, qvt, qvs, qsm
            // or qrev is non-zero, so a store whose article rows are zero on all nine is left out.
            // Like every grid here, it keeps the chosen stores only (the braced store clause).
            web_ui.Controls.WDataGrid dgGen = new web_ui.Controls.WDataGrid(httpContext,
                new web_ui.Connectors.SqlConnector(httpContext, new web_ui.Connectors.ConnectorDesc(
                    new web_ui.Connectors.ConnectorDesc.From[] {
                        new web_ui.Connectors.ConnectorDesc.From("article.no_magasin", "article", "article.no_critmod IN (##FILTRE0##) AND (article.cde <> 0 OR article.std <> 0 OR article.qlv <> 0 OR article.qrc <> 0 OR article.qrd <> 0 OR article.qvt <> 0 OR article.qvs <> 0 OR article.qsm <> 0 OR article.qrev <> 0) {{##FILTRE1## AND article.no_magasin IN (##FILTRE1##)}}"),
                    }, new web_ui.Connectors.ConnectorDesc.Field[] {
                        new web_ui.Connectors.ConnectorDesc.Field("{9f4a9d72-5a32-42d0-bd90-dbb8f54545a6}", "", "{13f24ae4-f89f-4190-ad40-dc7a1efc9c11}", web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{6eb10b31-33ff-4c25-9c69-212e3a27f92d}", "", null, web_ui.Connectors.DataOperation.Sum, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{607b64db-95e3-4b8d-bb0e-1524f862d8a0}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{32577b55-a35b-4ca2-8783-3d6949a3cdaf}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{09a54ffa-e053-4a32-9b59-d722cb39954f}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{06129ef3-ab6e-4690-8d8c-fdf8c9b20ac7}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{c614b8a1-64a8-4503-ae90-cae1ac3bbe32}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{01c77593-e4d9-45a5-9514-0f7e3cb88b9d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{69adc480-c907-4ae9-8823-fbb0133f0595}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{e9e8d836-ca6b-4b26-bd82-b1d0cf1a251d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{e52c4fa1-6d7a-46a7-9136-adbaf69bdfec}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{520612a4-d00d-4ee4-be55-9739fe3f41de}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{873c841d-5ecf-4312-a4e8-697f157d0ea1}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{623804c8-9f54-44dc-8234-d997245dd7f1}", "", null, web_ui.Connectors.DataOperation.Multiply, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{ee6316bd-6a8c-4bee-b803-6b2f093ccedf}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{101809c7-93b3-4014-b4d3-a22ebe4418c0}", "", null, web_ui.Connectors.DataOperation.Min, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{9b4351b5-cd33-4393-8609-673e84c6427e}", "", null, web_ui.Connectors.DataOperation.Min, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{030f91b5-a7bc-4122-af79-7389a7ca9497}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 0, 0)
                    }, new LoadResources.LocalizableString("Informations générales par magasins"), null, null, null, web_ui.Connectors.ConnectorDesc.SortingField.Many(new web_ui.Connectors.ConnectorDesc.SortingField("{9f4a9d72-5a32-42d0-bd90-dbb8f54545a6}", "{13f24ae4-f89f-4190-ad40-dc7a1efc9c11}", true)), false)), true);
            // This grid is the only element of the general tab, which OnConstruct adds first.
            // Unlike the article-only per-size grids, some of its columns use the Sum, Multiply or
            // Min data operations instead of None. It is sorted on the field pair of its first
            // column.
            tabGen.Add(httpContext, dgGen);
            // Index 0 fills article.no_critmod, which is joined by AND to the non-zero quantity
            // test. A store must pass both the product test and that test to get a row.
            dgGen.AutoLink(0, productList);
            // Index 1 fills the braced article.no_magasin clause, narrowing the per-store rows to
            // the chosen stores.
            dgGen.AutoLink(1, magList);

            // Returns the general tab, which becomes the first tab added to the container.
            return tabGen;
        }
        #endregion

        /// <summary>
        /// Translated through ToLString on every read, never cached.
        /// </summary>
        public override LoadResources.LString Title
        {
            // ToLString receives the same source text on every read.
            get { return LoadResources.StringAddons.ToLString("Fiche produit"); }
        }
        /// <summary>
        /// The form's own icon. The tabs that set an icon use other files in the same /iw/imgs/
        /// folder.
        /// </summary>
        public override string Icon { get { return "/iw/imgs/fstock-logo.png"; } }

        /// <summary>
        /// Does no work of its own. The form is built in OnConstruct, which receives the HTTP
        /// context.
        /// </summary>
        public WFormFicheProduit() : base()
        {
        }

        /// <summary>
        /// Builds the report: the product selection, the main panel, the store list, then six tabs
        /// in the order general, detail, orders, receptions, barcodes and sales. Every part depends
        /// on the product selection being set up first.
        /// </summary>
        protected override void OnConstruct(web_ui.Base.HTTPContext httpContext)
        {
            // Sets up the form's product selection on critmod. this.SelectionList, which every tab
            // below receives as productList, is read only after this call, and its values reach
            // each query through ##FILTRE0##.
            this.SetSelectionList(httpContext, "critmod", false);

            // Informations principales / centrales / quasi-permanentes
            web_ui.Base.HTTPContext httpContext_InfoPrincipales = httpContext;
            // Both context variables refer to the same httpContext object; panel and connector
            // share one context.
            web_ui.Base.HTTPContext httpContext_InfoPrincipales_Connect = httpContext;
            // The panel has a single source keyed on critmod.no_critmod, with only the product
            // placeholder in its filter. Its fields pass values 1 to 4 in the second-to-last
            // numeric argument, where every tab grid passes 0, and they are listed grouped by that
            // value.
            web_ui.Controls.WInfoPanel infoPrincipales = new web_ui.Controls.WInfoPanel(httpContext_InfoPrincipales,
                new web_ui.Connectors.SqlConnector(httpContext_InfoPrincipales_Connect,
                new web_ui.Connectors.ConnectorDesc(
                    new web_ui.Connectors.ConnectorDesc.From[]
                    {
                        new web_ui.Connectors.ConnectorDesc.From("critmod.no_critmod", "critmod LEFT JOIN modele ON (modele.no_modele = critmod.no_modele)", "critmod.no_critmod IN (##FILTRE0##)")
                    },
                    new web_ui.Connectors.ConnectorDesc.Field[] {
                        new web_ui.Connectors.ConnectorDesc.Field("{f1636086-1128-41be-8211-2c614b4ac796}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 1, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{e98ee897-7ce9-4908-bd98-659a86f7af8e}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.Uppercase, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 2, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{4cb2cdc5-a2f6-43b0-9829-4f7a5faa8df7}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 2, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{eaee7022-c0e3-4fe5-9895-a33406827db6}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 2, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{c89dca8f-b44e-46be-ac46-c83b59352965}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 2, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{d5ec042c-e1fe-4d17-aa07-f356643aed6d}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 2, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{c0c10f6e-1cfb-4841-943b-f1aee1d58d55}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 3, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{5c7af48a-3dde-4d10-8252-51a26c4c062a}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 3, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{fce0c47e-1cfb-4f11-a7d8-d7d0c4240a74}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 3, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{73495368-4b9f-4765-85ef-7f14b39b47e9}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 3, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{0b5d5579-b4f5-4042-ade3-e62669d3b13f}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 4, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{2e383fe6-df6f-43d0-9ca5-f5aa76bbbd62}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 4, 0),
                        new web_ui.Connectors.ConnectorDesc.Field("{f0855dea-2e44-484b-a5c3-ac14d38603bd}", "", null, web_ui.Connectors.DataOperation.None, web_ui.Common.TextTransformation.None, web_ui.Common.ValueTransformation.None, null, null, null, null, false, true, true, false, 4, 0)
                    }, new LoadResources.LocalizableString(""), null, null, null, null, false)));

            // The panel is the first element this method adds to the form, ahead of the store
            // picker and the tabs. It is added before it is linked, following the same
            // add-then-link order as the tab grids.
            this.Add(httpContext, new web_ui.Controls.WElement[] { infoPrincipales });
            // The panel reads critmod with its model, keyed on no_critmod, for the selected
            // products only. It is never linked to the store list, so the store choice does not
            // change it.
            infoPrincipales.AutoLink(0, null);

            // Store choices are limited to stores that have an article row for the selected
            // products, through ##FILTRE0##, which the link below fills. Several stores can be
            // picked and the empty choice is allowed, which fits the IN tests and the braced store
            // clauses in every query.
            web_ui.Controls.WSelectionList magList = web_ui.Controls.WSelectionList.ForTable(httpContext, "magasin", "SELECT DISTINCT no_magasin FROM article WHERE no_critmod IN (##FILTRE0##)", noneIsAll: true, multiSelection: true);

            // The container is created before the tabs exist, because its SelectionCombo is needed
            // by the group added next. The tabs are put into it only after it is already on the
            // form.
            web_ui.Controls.WTabForms tabForms = new web_ui.Controls.WTabForms(httpContext);

            // The store list and the tab selector are grouped into one element, added ahead of the
            // tab container itself.
            this.Add(httpContext, new web_ui.Containers.WSelectionListGroup(httpContext, magList, tabForms.SelectionCombo));
            // The tabs below are added to this container in the order of the calls: general,
            // detail, orders, receptions, barcodes, sales.
            this.Add(httpContext, tabForms);
            // Fills ##FILTRE0## of the store query, so the store choices follow the selected
            // product. As with the info panel, this link passes no explicit list.
            magList.AutoLink(0, null);

            // Onglet informations générales
            tabForms.Add(httpContext, ConstructTab_General(httpContext, this.SelectionList, magList));

            // Onglet détail
            tabForms.Add(httpContext, ConstructTab_Detail(httpContext, this.SelectionList, magList));

            // Onglet commandes
            tabForms.Add(httpContext, ConstructTab_Commandes(httpContext, this.SelectionList, magList));

            // Onglet réceptions
            tabForms.Add(httpContext, ConstructTab_Receptions(httpContext, this.SelectionList, magList));

            // Onglet codes articles
            tabForms.Add(httpContext, ConstructTab_CodesArticles(httpContext, this.SelectionList, magList));

            // Onglet ventes
            tabForms.Add(httpContext, ConstructTab_Ventes(httpContext, this.SelectionList, magList));
        }
    }
}
