/*
 * Shows sales revenue statistics grouped by rayon, famille, sous-famille, vendeur and marque, with
 * one tab and one Browse grid per grouping. The constructor that takes a ParameCaisse saves the
 * SQL fragments that hold a {0} placeholder. When blockDePassage1 raises EvActionCommande,
 * _Lecture puts the command string into each of those fragments and regenerates only the grid on
 * the selected tab. Form load and every tab change call blockDePassage1.Lecture() again. For each
 * grid, EventAvantGesliste resets the total-row cells for average price, clients, indices and
 * price per débit, and SelectedIndexChanged recomputes them from the revenue and quantity totals.
 */
#pragma warning disable 1591

using System;

namespace Ventes.Statistiques
{
    /// <summary>
    /// Every grid has ten columns. Columns 2 and 4 (revenue and quantity) are AutoTotal. The
    /// handlers below fill the total cells of columns 6, 7, 9 and 10 by hand.
    /// </summary>
    public class AnalyseRFS : ObnoTor.VForm
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        public AnalyseRFS()
        {
            // The designer controls must exist before the other constructor sets their properties,
            // because that constructor chains to this one.
            InitializeComponent();
        }
        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        /// <param name="ParameCaisse">Paramétrage de la caisse</param>
        public AnalyseRFS(DalvaFen.ParameCaisse ParameCaisse) : this()
        {
            // The period selector block receives the cash-register settings. Its EvActionCommande
            // event is what drives _Lecture.
            blockDePassage1.ParameCaisse = ParameCaisse;
            //Forçage de l'affichage automatique du format pour les headers
            bHeaderSF1.ForceFormat(Browse.FormatHeaderType.Sous_famille, "sf");
            // procStyle replaces the default text of the label column for each row. The delegate
            // receives the row's raw values in Reader.
            bHeaderSF1.procStyle = _TransformRFS;
            // The same label setup is repeated for each grid. Each grid gets its own header format
            // type and key, and its own transform delegate.
            bHeaderF1.ForceFormat(Browse.FormatHeaderType.Famille, "f");
            bHeaderF1.procStyle = _TransformF;
            bHeaderR1.ForceFormat(Browse.FormatHeaderType.Rayon, "r");
            bHeaderR1.procStyle = _TransformR;
            bHeaderV1.ForceFormat(Browse.FormatHeaderType.Vendeur, "v");
            bHeaderV1.procStyle = _TransformV;
            bHeaderM1.ForceFormat(Browse.FormatHeaderType.Marque, "m");
            bHeaderM1.procStyle = _TransformM;

            //Magasin
            bHeaderF2.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
            // Columns 2, 6 and 10 of every grid get the currency-symbol format. Their total cells
            // hold two-element arrays: the amount at index 0 and a second element at index 1. The
            // SelectedIndexChanged handlers copy that second element from column 2 into columns 6
            // and 10.
            bHeaderF6.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
            bHeaderR2.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
            bHeaderR6.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
            bHeaderSF2.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
            bHeaderSF6.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
            bHeaderV2.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
            bHeaderV6.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
            bHeaderM2.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
            bHeaderM6.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "mag");

            // Column 10 (price per débit) gets the same currency formatting as columns 2 and 6,
            // once per grid.
            bHeaderV10.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
            bHeaderR10.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
            bHeaderF10.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
            bHeaderSF10.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
            bHeaderM10.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "mag");

            // Saves the designer-set strings that contain {0} before _Lecture overwrites them.
            // Without these copies, the second read would format a string that already has the
            // first command in it, so a new period would never reach the query. For example,
            // "l.no_entvte IN({0})" with command 12,15 becomes "l.no_entvte IN(12,15)", while the
            // saved template stays unchanged. Columns 1, 2, 4, 6, 7, 9 and 10 have no placeholder
            // and are never rewritten.
            bHeaderSF3ChampSQL = bHeaderSF3.ChampSQL;
            bHeaderSF5ChampSQL = bHeaderSF5.ChampSQL;
            bHeaderSF8ChampSQL = bHeaderSF8.ChampSQL;
            browseSFSqlAddColSelect = browseSF.SqlAddColSelect;
            browseSFSqlAddWhere = browseSF.SqlAddWhere;
            bHeaderF3ChampSQL = bHeaderF3.ChampSQL;
            bHeaderF5ChampSQL = bHeaderF5.ChampSQL;
            bHeaderF8ChampSQL = bHeaderF8.ChampSQL;
            browseFSqlAddColSelect = browseF.SqlAddColSelect;
            browseFSqlAddWhere = browseF.SqlAddWhere;
            bHeaderR3ChampSQL = bHeaderR3.ChampSQL;
            bHeaderR5ChampSQL = bHeaderR5.ChampSQL;
            bHeaderR8ChampSQL = bHeaderR8.ChampSQL;
            browseRSqlAddColSelect = browseR.SqlAddColSelect;
            browseRSqlAddWhere = browseR.SqlAddWhere;
            bHeaderV3ChampSQL = bHeaderV3.ChampSQL;
            bHeaderV5ChampSQL = bHeaderV5.ChampSQL;
            bHeaderV8ChampSQL = bHeaderV8.ChampSQL;
            browseVSqlAddColSelect = browseV.SqlAddColSelect;
            browseVSqlAddWhere = browseV.SqlAddWhere;
            bHeaderM3ChampSQL = bHeaderM3.ChampSQL;
            bHeaderM5ChampSQL = bHeaderM5.ChampSQL;
            bHeaderM8ChampSQL = bHeaderM8.ChampSQL;
            browseMSqlAddColSelect = browseM.SqlAddColSelect;
            browseMSqlAddWhere = browseM.SqlAddWhere;
        }

        /// <summary>
        /// When the first value of the row is a string, it is formatted as a sous-famille label.
        /// Any other value, such as null or a database null, shows the translated "Article
        /// inexistant" text.
        /// </summary>
        private string _TransformRFS(TemplateObjet.ParamsControl.IParamsValues UserParams,  object[] Reader)
        {
            if(Reader[0] is string)
                return DalvaFen.ProcedureFormatage.PSousFamille(UserParams, Reader);
            else return LoadResources.LoadPack.Translate("Article inexistant");
        }
        /// <summary>
        /// Same rule as the sous-famille transform, but it formats the value as a famille label.
        /// </summary>
        private string _TransformF(TemplateObjet.ParamsControl.IParamsValues UserParams, object[] Reader)
        {
            if (Reader[0] is string)
                return DalvaFen.ProcedureFormatage.PFamille(UserParams, Reader);
            else return LoadResources.LoadPack.Translate("Article inexistant");
        }
        /// <summary>
        /// Same rule again, but it formats the value as a rayon label.
        /// </summary>
        private string _TransformR(TemplateObjet.ParamsControl.IParamsValues UserParams, object[] Reader)
        {
            if (Reader[0] is string)
                return DalvaFen.ProcedureFormatage.PRayon(UserParams, Reader);
            else return LoadResources.LoadPack.Translate("Article inexistant");
        }

        /// <summary>
        /// Unlike the other three, it formats the marque name with StylePrenom on the first value
        /// alone, and does not use UserParams.
        /// </summary>
        private string _TransformM(TemplateObjet.ParamsControl.IParamsValues UserParams, object[] Reader)
        {
            if (Reader[0] is string)
                return TemplateObjet.API.FormatString.StylePrenom(Reader[0] as string);
            else return LoadResources.LoadPack.Translate("Article inexistant");
        }


        /// <summary>
        /// Hands every row to PVendeur with the user parameters, without testing the type of the
        /// first value.
        /// </summary>
        private string _TransformV(TemplateObjet.ParamsControl.IParamsValues UserParams, object[] Reader)
        {
            return DalvaFen.ProcedureFormatage.PVendeur(UserParams, Reader);
        }


        /// <summary>
        /// The button is also the form's CancelButton, so pressing Escape reaches this handler as
        /// well.
        /// </summary>
        private void vFermer_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The event argument carries the command string that _Lecture puts into every SQL
        /// template.
        /// </summary>
        private void blockDePassage1_EvActionCommande(object sender, CommandeEventArgs e)
        {
            _Lecture(e.Commande);
        }

        /// <summary>
        /// These saved templates are set once, by the constructor that takes a ParameCaisse, and
        /// are read on every call to _Lecture. Each field matches the control property with the
        /// same name.
        /// </summary>
        string bHeaderSF3ChampSQL = "";
        string bHeaderSF5ChampSQL = "";
        string bHeaderSF8ChampSQL = "";
        string browseSFSqlAddColSelect = "";
        string browseSFSqlAddWhere = "";
        string bHeaderF3ChampSQL = "";
        string bHeaderF5ChampSQL = "";
        string bHeaderF8ChampSQL = "";
        string browseFSqlAddColSelect = "";
        string browseFSqlAddWhere = "";
        string bHeaderR3ChampSQL = "";
        string bHeaderR5ChampSQL = "";
        string bHeaderR8ChampSQL = "";
        string browseRSqlAddColSelect = "";
        string browseRSqlAddWhere = "";
        string bHeaderV3ChampSQL = "";
        string bHeaderV5ChampSQL = "";
        string bHeaderV8ChampSQL = "";
        string browseVSqlAddColSelect = "";
        string browseVSqlAddWhere = "";
        string bHeaderM3ChampSQL = "";
        string bHeaderM5ChampSQL = "";
        string bHeaderM8ChampSQL = "";
        string browseMSqlAddColSelect = "";
        string browseMSqlAddWhere = "";

        /// <summary>
        /// Rebuilds 25 SQL fragments: three ChampSQL values for each of the five grids, plus
        /// SqlAddColSelect and SqlAddWhere for each grid. It then queries only the visible grid. A
        /// grid on a hidden tab keeps its new SQL, and it is read when a tab change triggers
        /// another Lecture.
        /// </summary>
        private void _Lecture(string commande)
        {
            // String.Format needs {0} in the saved template. A literal brace in a template would
            // throw FormatException. The templates set by the designer contain only {0}.
            bHeaderSF3.ChampSQL = String.Format(bHeaderSF3ChampSQL, commande);
            bHeaderSF5.ChampSQL = String.Format(bHeaderSF5ChampSQL, commande);
            bHeaderSF8.ChampSQL = String.Format(bHeaderSF8ChampSQL, commande);
            bHeaderF3.ChampSQL = String.Format(bHeaderF3ChampSQL, commande);
            bHeaderF5.ChampSQL = String.Format(bHeaderF5ChampSQL, commande);
            bHeaderF8.ChampSQL = String.Format(bHeaderF8ChampSQL, commande);
            bHeaderR3.ChampSQL = String.Format(bHeaderR3ChampSQL, commande);
            bHeaderR5.ChampSQL = String.Format(bHeaderR5ChampSQL, commande);
            bHeaderR8.ChampSQL = String.Format(bHeaderR8ChampSQL, commande);
            bHeaderV3.ChampSQL = String.Format(bHeaderV3ChampSQL, commande);
            bHeaderV5.ChampSQL = String.Format(bHeaderV5ChampSQL, commande);
            bHeaderV8.ChampSQL = String.Format(bHeaderV8ChampSQL, commande);
            bHeaderM3.ChampSQL = String.Format(bHeaderM3ChampSQL, commande);
            bHeaderM5.ChampSQL = String.Format(bHeaderM5ChampSQL, commande);
            bHeaderM8.ChampSQL = String.Format(bHeaderM8ChampSQL, commande);
            // The extra selected column and the WHERE clause of each grid use the same command. So
            // the entries counted in the percentage subqueries match the rows that are grouped.
            browseSF.SqlAddColSelect = String.Format(browseSFSqlAddColSelect, commande);
            browseSF.SqlAddWhere = String.Format(browseSFSqlAddWhere, commande);
            browseF.SqlAddColSelect = String.Format(browseFSqlAddColSelect, commande);
            browseF.SqlAddWhere = String.Format(browseFSqlAddWhere, commande);
            browseR.SqlAddColSelect = String.Format(browseRSqlAddColSelect, commande);
            browseR.SqlAddWhere = String.Format(browseRSqlAddWhere, commande);
            browseV.SqlAddColSelect = String.Format(browseVSqlAddColSelect, commande);
            browseV.SqlAddWhere = String.Format(browseVSqlAddWhere, commande);
            browseM.SqlAddColSelect = String.Format(browseMSqlAddColSelect, commande);
            browseM.SqlAddWhere = String.Format(browseMSqlAddWhere, commande);
            // The chain compares references to the five tab pages. If none of them is selected, no
            // grid is regenerated.
            if (vTabControl1.SelectedTab == vSousfamille)
                browseSF.GeneListe();
            else if (vTabControl1.SelectedTab == vFamille)
                browseF.GeneListe();
            else if (vTabControl1.SelectedTab == vRayon)
                browseR.GeneListe();
            else if (vTabControl1.SelectedTab == vVendeur)
                browseV.GeneListe();
            else if (vTabControl1.SelectedTab == vMarque)
                browseM.GeneListe();
        }
        /// <summary>
        /// Switching tabs makes the period block read again, so the newly shown grid gets the
        /// current command and is generated.
        /// </summary>
        private void vTabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            blockDePassage1.Lecture();
        }
        /// <summary>
        /// Resets the derived total cells before the rayon grid regenerates, so stale averages
        /// never show. The null check skips the reset when the total row does not exist yet.
        /// Columns 6 and 10 must stay two-element arrays, because SelectedIndexChanged writes to
        /// their index 0. Column 7 is reset to the integer 0 and column 9 to 0m.
        /// </summary>
        private void browseR_EventAvantGesliste(object sender, EventArgs e)
        {
            if (this.browseR.donneeTotal != null)
            {
                this.browseR.donneeTotal.data[this.bHeaderR6.Index].donnee = new object[]{ 0m, ""  };
                this.browseR.donneeTotal.data[this.bHeaderR7.Index].donnee = 0;
                this.browseR.donneeTotal.data[this.bHeaderR9.Index].donnee = 0m;
                this.browseR.donneeTotal.data[this.bHeaderR10.Index].donnee = new object[] { 0m, "" };
            }
        }

        /// <summary>
        /// Same reset as for rayons, applied to the famille grid.
        /// </summary>
        private void browseF_EventAvantGesliste(object sender, EventArgs e)
        {
            if (this.browseF.donneeTotal != null)
            {
                this.browseF.donneeTotal.data[this.bHeaderF6.Index].donnee = new object[] { 0m, "" };
                this.browseF.donneeTotal.data[this.bHeaderF7.Index].donnee = 0;
                this.browseF.donneeTotal.data[this.bHeaderF9.Index].donnee = 0m;
                this.browseF.donneeTotal.data[this.bHeaderF10.Index].donnee = new object[] { 0m, "" };
            }
        }

        /// <summary>
        /// Same reset, applied to the sous-famille grid.
        /// </summary>
        private void browseSF_EventAvantGesliste(object sender, EventArgs e)
        {
            if (this.browseSF.donneeTotal != null)
            {
                this.browseSF.donneeTotal.data[this.bHeaderSF6.Index].donnee = new object[] { 0m, "" };
                this.browseSF.donneeTotal.data[this.bHeaderSF7.Index].donnee = 0;
                this.browseSF.donneeTotal.data[this.bHeaderSF9.Index].donnee = 0m;
                this.browseSF.donneeTotal.data[this.bHeaderSF10.Index].donnee = new object[] { 0m, "" };
            }
        }

        /// <summary>
        /// Same reset, applied to the vendeur grid.
        /// </summary>
        private void browseV_EventAvantGesliste(object sender, EventArgs e)
        {
            if (this.browseV.donneeTotal != null)
            {
                this.browseV.donneeTotal.data[this.bHeaderV6.Index].donnee = new object[] { 0m, "" };
                this.browseV.donneeTotal.data[this.bHeaderV7.Index].donnee = 0;
                this.browseV.donneeTotal.data[this.bHeaderV9.Index].donnee = 0m;
                this.browseV.donneeTotal.data[this.bHeaderV10.Index].donnee = new object[] { 0m, "" };
            }
        }

        /// <summary>
        /// Same reset, applied to the marque grid.
        /// </summary>
        private void browseM_EventAvantGesliste(object sender, EventArgs e)
        {
            if (this.browseM.donneeTotal != null)
            {
                this.browseM.donneeTotal.data[this.bHeaderM6.Index].donnee = new object[] { 0m, "" };
                this.browseM.donneeTotal.data[this.bHeaderM7.Index].donnee = 0;
                this.browseM.donneeTotal.data[this.bHeaderM9.Index].donnee = 0m;
                this.browseM.donneeTotal.data[this.bHeaderM10.Index].donnee = new object[] { 0m, "" };
            }
        }

        /// <summary>
        /// Recomputes the average total cells of the rayon grid. Example: revenue total 1500,
        /// quantity total 300 and client total 60 give average price 1500/300 = 5, indices 300/60 =
        /// 5 and price per débit 1500/60 = 25. Nothing happens while the grid is empty.
        /// </summary>
        private void browseR_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Calcul de la colonne moyenne
            if (browseR.Items.Count > 0)
            {
                // New arrays are created so that the second element of the revenue total goes into
                // columns 6 and 10. Index 0 starts at 0m until the divisions below fill it in.
                this.browseR.donneeTotal.data[this.bHeaderR6.Index].donnee = new object[] { 0m, browseR.donneeTotal.data[bHeaderR2.Index].Donnees[1]  };
                this.browseR.donneeTotal.data[this.bHeaderR10.Index].donnee = new object[] { 0m, browseR.donneeTotal.data[bHeaderR2.Index].Donnees[1] };

                // A total quantity of zero would make the division throw, so the average price
                // falls back to 0m.
                if (this.browseR.donneeTotal.data[this.bHeaderR4.Index].Int64 != 0)
                    this.browseR.donneeTotal.data[this.bHeaderR6.Index].Donnees[0] = Convert.ToDecimal(this.browseR.donneeTotal.data[this.bHeaderR2.Index].Donnees[0]) / this.browseR.donneeTotal.data[this.bHeaderR4.Index].Int64;
                else this.browseR.donneeTotal.data[this.bHeaderR6.Index].Donnees[0] = 0m;

                // The client total is the value returned by GetCustomData(0, 0), not a sum of
                // column 7, which has no AutoTotal. Separately, the grid's SqlAddColSelect adds to
                // the query a count of ligvte rows for the selected entries.
                if (browseR.Items.Count > 0)
                    this.browseR.donneeTotal.data[this.bHeaderR7.Index].donnee = this.browseR.GetCustomData(0, 0);
                else
                    this.browseR.donneeTotal.data[this.bHeaderR7.Index].donnee = 0;

                // The cast to decimal keeps the fraction. With 7 items and 2 clients the result is
                // 3.5, where integer division would give 3. A client total of zero gives 0m.
                if (this.browseR.donneeTotal.data[this.bHeaderR7.Index].Int64 != 0)
                    this.browseR.donneeTotal.data[this.bHeaderR9.Index].donnee = ((decimal)this.browseR.donneeTotal.data[this.bHeaderR4.Index].Int64) / this.browseR.donneeTotal.data[this.bHeaderR7.Index].Int64;
                else 
                    this.browseR.donneeTotal.data[this.bHeaderR9.Index].donnee = 0m;

                //Prix de vente moyen par débit
                if (this.browseR.donneeTotal.data[this.bHeaderR7.Index].Int64 != 0)
                    this.browseR.donneeTotal.data[this.bHeaderR10.Index].Donnees[0] = Convert.ToDecimal(this.browseR.donneeTotal.data[this.bHeaderR2.Index].Donnees[0]) / this.browseR.donneeTotal.data[this.bHeaderR7.Index].Int64;
                else this.browseR.donneeTotal.data[this.bHeaderR10.Index].Donnees[0] = 0m;

                // The total row is changed outside the grid's own update path, so the control is
                // told to repaint.
                this.browseR.Invalidate();
            }
        }

        /// <summary>
        /// Same computation as for rayons, applied to the famille grid's total row.
        /// </summary>
        private void browseF_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Calcul de la colonne moyenne
            if (browseF.Items.Count > 0)
            {
                this.browseF.donneeTotal.data[this.bHeaderF6.Index].donnee = new object[] { 0m, browseF.donneeTotal.data[bHeaderF2.Index].Donnees[1] };
                this.browseF.donneeTotal.data[this.bHeaderF10.Index].donnee = new object[] { 0m, browseF.donneeTotal.data[bHeaderF2.Index].Donnees[1] };

                if (this.browseF.donneeTotal.data[this.bHeaderF4.Index].Int64 != 0)
                    this.browseF.donneeTotal.data[this.bHeaderF6.Index].Donnees[0] = Convert.ToDecimal(this.browseF.donneeTotal.data[this.bHeaderF2.Index].Donnees[0]) / this.browseF.donneeTotal.data[this.bHeaderF4.Index].Int64;
                else this.browseF.donneeTotal.data[this.bHeaderF6.Index].Donnees[0] = 0m;

                if (browseF.Items.Count > 0)
                    this.browseF.donneeTotal.data[this.bHeaderF7.Index].donnee = this.browseF.GetCustomData(0, 0);
                else
                    this.browseF.donneeTotal.data[this.bHeaderF7.Index].donnee = 0;

                if (this.browseF.donneeTotal.data[this.bHeaderF7.Index].Int64 != 0)
                    this.browseF.donneeTotal.data[this.bHeaderF9.Index].donnee = ((decimal)this.browseF.donneeTotal.data[this.bHeaderF4.Index].Int64) / this.browseF.donneeTotal.data[this.bHeaderF7.Index].Int64;
                else
                    this.browseF.donneeTotal.data[this.bHeaderF9.Index].donnee = 0m;

                //Prix de vente moyen par débit
                if (this.browseF.donneeTotal.data[this.bHeaderF7.Index].Int64 != 0)
                    this.browseF.donneeTotal.data[this.bHeaderF10.Index].Donnees[0] = Convert.ToDecimal(this.browseF.donneeTotal.data[this.bHeaderF2.Index].Donnees[0]) / this.browseF.donneeTotal.data[this.bHeaderF7.Index].Int64;
                else this.browseF.donneeTotal.data[this.bHeaderF10.Index].Donnees[0] = 0m;

                this.browseF.Invalidate();
            }
        }

        /// <summary>
        /// Same computation, applied to the sous-famille grid's total row.
        /// </summary>
        private void browseSF_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Calcul de la colonne moyenne
            if (browseSF.Items.Count > 0)
            {
                this.browseSF.donneeTotal.data[this.bHeaderSF6.Index].donnee = new object[] { 0m, browseSF.donneeTotal.data[bHeaderSF2.Index].Donnees[1] };
                this.browseSF.donneeTotal.data[this.bHeaderSF10.Index].donnee = new object[] { 0m, browseSF.donneeTotal.data[bHeaderSF2.Index].Donnees[1] };

                if (this.browseSF.donneeTotal.data[this.bHeaderSF4.Index].Int64 != 0)
                    this.browseSF.donneeTotal.data[this.bHeaderSF6.Index].Donnees[0] = Convert.ToDecimal(this.browseSF.donneeTotal.data[this.bHeaderSF2.Index].Donnees[0]) / this.browseSF.donneeTotal.data[this.bHeaderSF4.Index].Int64;
                else this.browseSF.donneeTotal.data[this.bHeaderSF6.Index].Donnees[0] = 0m;

                if (browseSF.Items.Count > 0)
                    this.browseSF.donneeTotal.data[this.bHeaderSF7.Index].donnee = this.browseSF.GetCustomData(0, 0);
                else
                    this.browseSF.donneeTotal.data[this.bHeaderSF7.Index].donnee = 0;

                if (this.browseSF.donneeTotal.data[this.bHeaderSF7.Index].Int64 != 0)
                    this.browseSF.donneeTotal.data[this.bHeaderSF9.Index].donnee = ((decimal)this.browseSF.donneeTotal.data[this.bHeaderSF4.Index].Int64)
                        / this.browseSF.donneeTotal.data[this.bHeaderSF7.Index].Int64;
                else
                    this.browseSF.donneeTotal.data[this.bHeaderSF9.Index].donnee = 0m;

                //Prix de vente moyen par débit
                if (this.browseSF.donneeTotal.data[this.bHeaderSF7.Index].Int64 != 0)
                    this.browseSF.donneeTotal.data[this.bHeaderSF10.Index].Donnees[0] = Convert.ToDecimal(this.browseSF.donneeTotal.data[this.bHeaderSF2.Index].Donnees[0]) / this.browseSF.donneeTotal.data[this.bHeaderSF7.Index].Int64;
                else this.browseSF.donneeTotal.data[this.bHeaderSF10.Index].Donnees[0] = 0m;
                
                this.browseSF.Invalidate();
            }
        }
        
        /// <summary>
        /// Same computation, applied to the vendeur grid's total row.
        /// </summary>
        private void browseV_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Calcul de la colonne moyenne
            if (browseV.Items.Count > 0)
            {
                this.browseV.donneeTotal.data[this.bHeaderV6.Index].donnee = new object[] { 0m, browseV.donneeTotal.data[bHeaderV2.Index].Donnees[1] };
                this.browseV.donneeTotal.data[this.bHeaderV10.Index].donnee = new object[] { 0m, browseV.donneeTotal.data[bHeaderV2.Index].Donnees[1] };

                if (this.browseV.donneeTotal.data[this.bHeaderV4.Index].Int64 != 0)
                    this.browseV.donneeTotal.data[this.bHeaderV6.Index].Donnees[0] = Convert.ToDecimal(this.browseV.donneeTotal.data[this.bHeaderV2.Index].Donnees[0]) / this.browseV.donneeTotal.data[this.bHeaderV4.Index].Int64;
                else this.browseV.donneeTotal.data[this.bHeaderV6.Index].Donnees[0] = 0m;

                if (browseV.Items.Count > 0)
                    this.browseV.donneeTotal.data[this.bHeaderV7.Index].donnee = this.browseV.GetCustomData(0, 0);
                else this.browseV.donneeTotal.data[this.bHeaderV7.Index].donnee = 0;

                if (this.browseV.donneeTotal.data[this.bHeaderV7.Index].Int64 != 0)
                    this.browseV.donneeTotal.data[this.bHeaderV9.Index].donnee = (decimal)this.browseV.donneeTotal.data[this.bHeaderV4.Index].Int64 / this.browseV.donneeTotal.data[this.bHeaderV7.Index].Int64;
                else this.browseV.donneeTotal.data[this.bHeaderV9.Index].donnee = 0m;

                //Prix de vente moyen par débit
                if (this.browseV.donneeTotal.data[this.bHeaderV7.Index].Int64 != 0)
                    this.browseV.donneeTotal.data[this.bHeaderV10.Index].Donnees[0] = Convert.ToDecimal(this.browseV.donneeTotal.data[this.bHeaderV2.Index].Donnees[0]) / this.browseV.donneeTotal.data[this.bHeaderV7.Index].Int64;
                else this.browseV.donneeTotal.data[this.bHeaderV10.Index].Donnees[0] = 0m;

                this.browseV.Invalidate();
            }
        }

        /// <summary>
        /// Same computation, applied to the marque grid's total row.
        /// </summary>
        private void browseM_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Calcul de la colonne moyenne
            if (browseM.Items.Count > 0)
            {
                this.browseM.donneeTotal.data[this.bHeaderM6.Index].donnee = new object[] { 0m, browseM.donneeTotal.data[bHeaderM2.Index].Donnees[1] };
                this.browseM.donneeTotal.data[this.bHeaderM10.Index].donnee = new object[] { 0m, browseM.donneeTotal.data[bHeaderM2.Index].Donnees[1] };

                if (this.browseM.donneeTotal.data[this.bHeaderM4.Index].Int64 != 0)
                    this.browseM.donneeTotal.data[this.bHeaderM6.Index].Donnees[0] = Convert.ToDecimal(this.browseM.donneeTotal.data[this.bHeaderM2.Index].Donnees[0]) / this.browseM.donneeTotal.data[this.bHeaderM4.Index].Int64;
                else this.browseM.donneeTotal.data[this.bHeaderM6.Index].Donnees[0] = 0m;

                if (browseM.Items.Count > 0)
                    this.browseM.donneeTotal.data[this.bHeaderM7.Index].donnee = this.browseM.GetCustomData(0, 0);
                else this.browseM.donneeTotal.data[this.bHeaderM7.Index].donnee = 0;

                if (this.browseM.donneeTotal.data[this.bHeaderM7.Index].Int64 != 0)
                    this.browseM.donneeTotal.data[this.bHeaderM9.Index].donnee = (decimal)this.browseM.donneeTotal.data[this.bHeaderM4.Index].Int64 / this.browseM.donneeTotal.data[this.bHeaderM7.Index].Int64;
                else this.browseM.donneeTotal.data[this.bHeaderM9.Index].donnee = 0m;

                //Prix de vente moyen par débit
                if (this.browseM.donneeTotal.data[this.bHeaderM7.Index].Int64 != 0)
                    this.browseM.donneeTotal.data[this.bHeaderM10.Index].Donnees[0] = Convert.ToDecimal(this.browseM.donneeTotal.data[this.bHeaderM2.Index].Donnees[0]) / this.browseM.donneeTotal.data[this.bHeaderM7.Index].Int64;
                else this.browseM.donneeTotal.data[this.bHeaderM10.Index].Donnees[0] = 0m;

                this.browseM.Invalidate();
            }
        }

        /// <summary>
        /// The first read happens on load, so the tab selected at startup shows data without any
        /// user action.
        /// </summary>
        private void AnalyseRFS_Load(object sender, EventArgs e)
        {
            blockDePassage1.Lecture();
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only for an explicit dispose, not during
            // finalization. The base form then cleans up its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalyseRFS));
            this.vTabControl1 = new MelnoBex.VTabControl();
            this.vRayon = new MelnoBex.VTabPage();
            this.browseR = new Browse.Browse();
            this.bHeaderR1 = new Browse.BrowseColumnHeader();
            this.bHeaderR2 = new Browse.BrowseColumnHeader();
            this.bHeaderR3 = new Browse.BrowseColumnHeader();
            this.bHeaderR4 = new Browse.BrowseColumnHeader();
            this.bHeaderR5 = new Browse.BrowseColumnHeader();
            this.bHeaderR9 = new Browse.BrowseColumnHeader();
            this.bHeaderR6 = new Browse.BrowseColumnHeader();
            this.bHeaderR7 = new Browse.BrowseColumnHeader();
            this.bHeaderR8 = new Browse.BrowseColumnHeader();
            this.bHeaderR10 = new Browse.BrowseColumnHeader();
            this.vFamille = new MelnoBex.VTabPage();
            this.browseF = new Browse.Browse();
            this.bHeaderF1 = new Browse.BrowseColumnHeader();
            this.bHeaderF2 = new Browse.BrowseColumnHeader();
            this.bHeaderF3 = new Browse.BrowseColumnHeader();
            this.bHeaderF4 = new Browse.BrowseColumnHeader();
            this.bHeaderF5 = new Browse.BrowseColumnHeader();
            this.bHeaderF9 = new Browse.BrowseColumnHeader();
            this.bHeaderF6 = new Browse.BrowseColumnHeader();
            this.bHeaderF7 = new Browse.BrowseColumnHeader();
            this.bHeaderF8 = new Browse.BrowseColumnHeader();
            this.bHeaderF10 = new Browse.BrowseColumnHeader();
            this.vSousfamille = new MelnoBex.VTabPage();
            this.browseSF = new Browse.Browse();
            this.bHeaderSF1 = new Browse.BrowseColumnHeader();
            this.bHeaderSF2 = new Browse.BrowseColumnHeader();
            this.bHeaderSF3 = new Browse.BrowseColumnHeader();
            this.bHeaderSF4 = new Browse.BrowseColumnHeader();
            this.bHeaderSF5 = new Browse.BrowseColumnHeader();
            this.bHeaderSF9 = new Browse.BrowseColumnHeader();
            this.bHeaderSF6 = new Browse.BrowseColumnHeader();
            this.bHeaderSF7 = new Browse.BrowseColumnHeader();
            this.bHeaderSF8 = new Browse.BrowseColumnHeader();
            this.bHeaderSF10 = new Browse.BrowseColumnHeader();
            this.vVendeur = new MelnoBex.VTabPage();
            this.browseV = new Browse.Browse();
            this.bHeaderV1 = new Browse.BrowseColumnHeader();
            this.bHeaderV2 = new Browse.BrowseColumnHeader();
            this.bHeaderV3 = new Browse.BrowseColumnHeader();
            this.bHeaderV4 = new Browse.BrowseColumnHeader();
            this.bHeaderV5 = new Browse.BrowseColumnHeader();
            this.bHeaderV9 = new Browse.BrowseColumnHeader();
            this.bHeaderV6 = new Browse.BrowseColumnHeader();
            this.bHeaderV7 = new Browse.BrowseColumnHeader();
            this.bHeaderV8 = new Browse.BrowseColumnHeader();
            this.bHeaderV10 = new Browse.BrowseColumnHeader();
            this.vMarque = new MelnoBex.VTabPage();
            this.browseM = new Browse.Browse();
            this.bHeaderM1 = new Browse.BrowseColumnHeader();
            this.bHeaderM2 = new Browse.BrowseColumnHeader();
            this.bHeaderM3 = new Browse.BrowseColumnHeader();
            this.bHeaderM4 = new Browse.BrowseColumnHeader();
            this.bHeaderM5 = new Browse.BrowseColumnHeader();
            this.bHeaderM9 = new Browse.BrowseColumnHeader();
            this.bHeaderM6 = new Browse.BrowseColumnHeader();
            this.bHeaderM7 = new Browse.BrowseColumnHeader();
            this.bHeaderM8 = new Browse.BrowseColumnHeader();
            this.bHeaderM10 = new Browse.BrowseColumnHeader();
            this.vFermer = new MelnoBex.Templates.VButtonTemplate();
            this.blockDePassage1 = new Ventes.Statistiques.BlockDePassage();
            this.vTabControl1.SuspendLayout();
            this.vRayon.SuspendLayout();
            this.vFamille.SuspendLayout();
            this.vSousfamille.SuspendLayout();
            this.vVendeur.SuspendLayout();
            this.vMarque.SuspendLayout();
            this.SuspendLayout();
            // 
            // vTabControl1
            // 
            this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabControl1.Controls.Add(this.vRayon);
            this.vTabControl1.Controls.Add(this.vFamille);
            this.vTabControl1.Controls.Add(this.vSousfamille);
            this.vTabControl1.Controls.Add(this.vVendeur);
            this.vTabControl1.Controls.Add(this.vMarque);
            this.vTabControl1.Location = new System.Drawing.Point(12, 45);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(649, 356);
            this.vTabControl1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vTabControl1, "");
            this.vTabControl1.SelectedIndexChanged += new System.EventHandler(this.vTabControl1_SelectedIndexChanged);
            // 
            // vRayon
            // 
            this.vRayon.Controls.Add(this.browseR);
            this.vRayon.Location = new System.Drawing.Point(4, 22);
            this.vRayon.Name = "vRayon";
            this.vRayon.Size = new System.Drawing.Size(641, 330);
            this.vRayon.TabIndex = 0;
            this.vRayon.Text = "Rayons";
            this.vToolTip.SetToolTip(this.vRayon, "");
            // 
            // browseR
            // 
            this.browseR.ActiveGroupeBy = true;
            this.browseR.ActiveLecture = false;
            this.browseR.AllowDrop = true;
            this.browseR.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseR.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseR.BCreer = null;
            this.browseR.BLien = null;
            this.browseR.BModifier = null;
            this.browseR.BSelect = null;
            this.browseR.BSupprimer = null;
            this.browseR.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseR.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseR.ColorGrille = System.Drawing.Color.LightGray;
            this.browseR.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseR.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseR.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseR.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseR.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bHeaderR1,
            this.bHeaderR2,
            this.bHeaderR3,
            this.bHeaderR4,
            this.bHeaderR5,
            this.bHeaderR9,
            this.bHeaderR6,
            this.bHeaderR7,
            this.bHeaderR8,
            this.bHeaderR10});
            this.browseR.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browseR.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseR.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseR.Join_collapse_limit = 9;
            this.browseR.LigneTotal = true;
            this.browseR.LinkedTabForms = null;
            this.browseR.Location = new System.Drawing.Point(0, 0);
            this.browseR.Metro = false;
            this.browseR.Name = "browseR";
            this.browseR.SelectNiveauTree = 0;
            this.browseR.Size = new System.Drawing.Size(641, 330);
            this.browseR.SqlAddColSelect = "(SELECT COUNT(*) FROM ligvte AS l WHERE l.no_entvte IN({0}))";
            this.browseR.SqlAddTable = resources.GetString("browseR.SqlAddTable");
            this.browseR.SqlAddWhere = "l.no_entvte IN({0})";
            this.browseR.SqlAddWhereAvancer = "";
            this.browseR.SqlChampDeReference = "COALESCE(r.no_rayon,0)";
            this.browseR.SqlHavingFiltre = "";
            this.browseR.SQLLien = "";
            this.browseR.SupportLocalization = false;
            this.browseR.TabIndex = 1;
            this.browseR.TailleHeader = 20;
            this.browseR.Tailleligne = 18;
            this.browseR.TailleSupHeader = 20;
            this.browseR.Text = "C.A. Par Rayon";
            this.vToolTip.SetToolTip(this.browseR, "");
            this.browseR.TreeColumn = null;
            this.browseR.TypeFormSaisie = "";
            this.browseR.EventAvantGesliste += new System.EventHandler(this.browseR_EventAvantGesliste);
            this.browseR.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseR_SelectedIndexChanged);
            // 
            // bHeaderR1
            // 
            this.bHeaderR1.ChampSQL = "code_rfs";
            this.bHeaderR1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR1.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderR1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderR1.IconPackImg = null;
            this.bHeaderR1.ImageIndex = 0;
            this.bHeaderR1.ListView = this.browseR;
            this.bHeaderR1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderR1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR1.Text = "Sous-Famille";
            this.bHeaderR1.Width = 100;
            // 
            // bHeaderR2
            // 
            this.bHeaderR2.AutoTotal = true;
            this.bHeaderR2.ChampSQL = "SUM(d.pvt-d.remise)";
            this.bHeaderR2.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderR2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR2.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderR2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderR2.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bHeaderR2.IconPackImg = null;
            this.bHeaderR2.ListView = this.browseR;
            this.bHeaderR2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderR2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR2.Text = "C.A.";
            this.bHeaderR2.Width = 60;
            // 
            // bHeaderR3
            // 
            this.bHeaderR3.ChampSQL = "SDIV(SUM(d.pvt-d.remise), (SELECT SUM(d.pvt-d.remise) FROM detvte AS d LEFT JOIN li" +
    "gvte AS l ON(l.no_ligvte = d.no_ligvte) WHERE l.no_entvte IN({0})))";
            this.bHeaderR3.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderR3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR3.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderR3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderR3.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bHeaderR3.IconPackImg = null;
            this.bHeaderR3.ListView = this.browseR;
            this.bHeaderR3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderR3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR3.Text = "% C.A.";
            this.bHeaderR3.Width = 60;
            // 
            // bHeaderR4
            // 
            this.bHeaderR4.AutoTotal = true;
            this.bHeaderR4.ChampSQL = "SUM(d.qt_vte)";
            this.bHeaderR4.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderR4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR4.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderR4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderR4.FormatChamp = Listes.ColumnCasing.Entier;
            this.bHeaderR4.IconPackImg = null;
            this.bHeaderR4.ListView = this.browseR;
            this.bHeaderR4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderR4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR4.Text = "Quantité";
            this.bHeaderR4.Width = 60;
            // 
            // bHeaderR5
            // 
            this.bHeaderR5.ChampSQL = "SDIV(SUM(d.qt_vte), (SELECT SUM(d.qt_vte) FROM detvte AS d LEFT JOIN ligvte AS l O" +
    "N(l.no_ligvte = d.no_ligvte) WHERE l.no_entvte IN({0})))";
            this.bHeaderR5.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderR5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR5.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderR5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderR5.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bHeaderR5.IconPackImg = null;
            this.bHeaderR5.ListView = this.browseR;
            this.bHeaderR5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderR5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR5.Text = "% Quantité";
            this.bHeaderR5.Width = 60;
            // 
            // bHeaderR9
            // 
            this.bHeaderR9.ChampSQL = "SDIV(SUM(d.qt_vte), COUNT(distinct d.no_ligvte))";
            this.bHeaderR9.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR9.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderR9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderR9.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderR9.IconPackImg = null;
            this.bHeaderR9.InfoToolTip = "Quantités/Clients";
            this.bHeaderR9.ListView = this.browseR;
            this.bHeaderR9.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderR9.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR9.Text = "Indices";
            this.bHeaderR9.Width = 60;
            // 
            // bHeaderR6
            // 
            this.bHeaderR6.ChampSQL = "SDIV(SUM(d.pvt-d.remise),SUM(d.qt_vte))";
            this.bHeaderR6.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderR6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR6.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderR6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderR6.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderR6.IconPackImg = null;
            this.bHeaderR6.ListView = this.browseR;
            this.bHeaderR6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderR6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR6.Text = "Prix de vente moyen";
            this.bHeaderR6.Width = 100;
            // 
            // bHeaderR7
            // 
            this.bHeaderR7.ChampSQL = "COUNT(distinct d.no_ligvte)";
            this.bHeaderR7.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderR7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR7.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderR7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderR7.FormatChamp = Listes.ColumnCasing.Entier;
            this.bHeaderR7.IconPackImg = null;
            this.bHeaderR7.ListView = this.browseR;
            this.bHeaderR7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderR7.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR7.Text = "Clients";
            this.bHeaderR7.Width = 60;
            // 
            // bHeaderR8
            // 
            this.bHeaderR8.ChampSQL = "SDIV(COUNT(distinct d.no_ligvte), (SELECT COUNT(*) FROM ligvte AS l WHERE l.no_ent" +
    "vte IN({0})))";
            this.bHeaderR8.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderR8.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR8.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderR8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderR8.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bHeaderR8.IconPackImg = null;
            this.bHeaderR8.ListView = this.browseR;
            this.bHeaderR8.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderR8.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR8.Text = "% Client";
            this.bHeaderR8.Width = 60;
            // 
            // bHeaderR10
            // 
            this.bHeaderR10.ChampSQL = "SDIV(SUM(d.pvt-d.remise), COUNT(distinct d.no_ligvte))";
            this.bHeaderR10.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderR10.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR10.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderR10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR10.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderR10.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderR10.IconPackImg = null;
            this.bHeaderR10.ListView = this.browseR;
            this.bHeaderR10.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderR10.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderR10.Text = "Prix moyen par débit";
            this.bHeaderR10.Width = 60;
            // 
            // vFamille
            // 
            this.vFamille.Controls.Add(this.browseF);
            this.vFamille.Location = new System.Drawing.Point(4, 22);
            this.vFamille.Name = "vFamille";
            this.vFamille.Size = new System.Drawing.Size(641, 330);
            this.vFamille.TabIndex = 1;
            this.vFamille.Text = "Familles";
            this.vToolTip.SetToolTip(this.vFamille, "");
            // 
            // browseF
            // 
            this.browseF.ActiveGroupeBy = true;
            this.browseF.ActiveLecture = false;
            this.browseF.AllowDrop = true;
            this.browseF.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseF.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseF.BCreer = null;
            this.browseF.BLien = null;
            this.browseF.BModifier = null;
            this.browseF.BSelect = null;
            this.browseF.BSupprimer = null;
            this.browseF.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseF.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseF.ColorGrille = System.Drawing.Color.LightGray;
            this.browseF.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseF.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseF.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseF.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseF.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bHeaderF1,
            this.bHeaderF2,
            this.bHeaderF3,
            this.bHeaderF4,
            this.bHeaderF5,
            this.bHeaderF9,
            this.bHeaderF6,
            this.bHeaderF7,
            this.bHeaderF8,
            this.bHeaderF10});
            this.browseF.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browseF.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseF.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseF.LigneTotal = true;
            this.browseF.LinkedTabForms = null;
            this.browseF.Location = new System.Drawing.Point(0, 0);
            this.browseF.Metro = false;
            this.browseF.Name = "browseF";
            this.browseF.SelectNiveauTree = 0;
            this.browseF.Size = new System.Drawing.Size(641, 330);
            this.browseF.SqlAddColSelect = "(SELECT COUNT(*) FROM ligvte AS l WHERE l.no_entvte IN({0}))";
            this.browseF.SqlAddTable = resources.GetString("browseF.SqlAddTable");
            this.browseF.SqlAddWhere = "l.no_entvte IN({0})";
            this.browseF.SqlAddWhereAvancer = "";
            this.browseF.SqlChampDeReference = "COALESCE(sf.no_famille,0)";
            this.browseF.SqlHavingFiltre = "";
            this.browseF.SQLLien = "";
            this.browseF.SupportLocalization = false;
            this.browseF.TabIndex = 1;
            this.browseF.TailleHeader = 20;
            this.browseF.Tailleligne = 18;
            this.browseF.TailleSupHeader = 20;
            this.browseF.Text = "C.A. par famille";
            this.vToolTip.SetToolTip(this.browseF, "");
            this.browseF.TreeColumn = null;
            this.browseF.TypeFormSaisie = "";
            this.browseF.EventAvantGesliste += new System.EventHandler(this.browseF_EventAvantGesliste);
            this.browseF.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseF_SelectedIndexChanged);
            // 
            // bHeaderF1
            // 
            this.bHeaderF1.ChampSQL = "code_rfs";
            this.bHeaderF1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF1.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderF1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderF1.IconPackImg = null;
            this.bHeaderF1.ImageIndex = 0;
            this.bHeaderF1.ListView = this.browseF;
            this.bHeaderF1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderF1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF1.Text = "Sous-Famille";
            this.bHeaderF1.Width = 100;
            // 
            // bHeaderF2
            // 
            this.bHeaderF2.AutoTotal = true;
            this.bHeaderF2.ChampSQL = "SUM(d.pvt-d.remise)";
            this.bHeaderF2.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderF2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF2.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderF2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderF2.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderF2.IconPackImg = null;
            this.bHeaderF2.ListView = this.browseF;
            this.bHeaderF2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderF2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF2.Text = "C.A.";
            this.bHeaderF2.Width = 60;
            // 
            // bHeaderF3
            // 
            this.bHeaderF3.ChampSQL = "SDIV(SUM(d.pvt-d.remise), (SELECT SUM(d.pvt-d.remise) FROM detvte AS d LEFT JOIN li" +
    "gvte AS l ON(l.no_ligvte = d.no_ligvte) WHERE l.no_entvte IN({0})))";
            this.bHeaderF3.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderF3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF3.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderF3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderF3.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bHeaderF3.IconPackImg = null;
            this.bHeaderF3.ListView = this.browseF;
            this.bHeaderF3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderF3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF3.Text = "% C.A.";
            this.bHeaderF3.Width = 60;
            // 
            // bHeaderF4
            // 
            this.bHeaderF4.AutoTotal = true;
            this.bHeaderF4.ChampSQL = "SUM(d.qt_vte)";
            this.bHeaderF4.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderF4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF4.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderF4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderF4.FormatChamp = Listes.ColumnCasing.Entier;
            this.bHeaderF4.IconPackImg = null;
            this.bHeaderF4.ListView = this.browseF;
            this.bHeaderF4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderF4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF4.Text = "Quantité";
            this.bHeaderF4.Width = 60;
            // 
            // bHeaderF5
            // 
            this.bHeaderF5.ChampSQL = "SDIV(SUM(d.qt_vte), (SELECT SUM(d.qt_vte) FROM detvte AS d LEFT JOIN ligvte AS l O" +
    "N(l.no_ligvte = d.no_ligvte) WHERE l.no_entvte IN({0})))";
            this.bHeaderF5.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderF5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF5.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderF5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderF5.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bHeaderF5.IconPackImg = null;
            this.bHeaderF5.ListView = this.browseF;
            this.bHeaderF5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderF5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF5.Text = "% Quantité";
            this.bHeaderF5.Width = 60;
            // 
            // bHeaderF9
            // 
            this.bHeaderF9.ChampSQL = "SDIV(SUM(d.qt_vte), COUNT(distinct d.no_ligvte))";
            this.bHeaderF9.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF9.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderF9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderF9.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderF9.IconPackImg = null;
            this.bHeaderF9.InfoToolTip = "Quantités/Clients";
            this.bHeaderF9.ListView = this.browseF;
            this.bHeaderF9.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderF9.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF9.Text = "Indices";
            this.bHeaderF9.Width = 60;
            // 
            // bHeaderF6
            // 
            this.bHeaderF6.ChampSQL = "SDIV(SUM(d.pvt-d.remise),SUM(d.qt_vte))";
            this.bHeaderF6.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderF6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF6.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderF6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderF6.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderF6.IconPackImg = null;
            this.bHeaderF6.ListView = this.browseF;
            this.bHeaderF6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderF6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF6.Text = "Prix de vente moyen";
            this.bHeaderF6.Width = 100;
            // 
            // bHeaderF7
            // 
            this.bHeaderF7.ChampSQL = "COUNT(distinct d.no_ligvte)";
            this.bHeaderF7.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderF7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF7.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderF7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderF7.FormatChamp = Listes.ColumnCasing.Entier;
            this.bHeaderF7.IconPackImg = null;
            this.bHeaderF7.ListView = this.browseF;
            this.bHeaderF7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderF7.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF7.Text = "Clients";
            this.bHeaderF7.Width = 60;
            // 
            // bHeaderF8
            // 
            this.bHeaderF8.ChampSQL = "SDIV(COUNT(distinct d.no_ligvte), (SELECT COUNT(*) FROM ligvte AS l WHERE l.no_ent" +
    "vte IN({0})))";
            this.bHeaderF8.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderF8.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF8.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderF8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderF8.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bHeaderF8.IconPackImg = null;
            this.bHeaderF8.ListView = this.browseF;
            this.bHeaderF8.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderF8.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF8.Text = "% Client";
            this.bHeaderF8.Width = 60;
            // 
            // bHeaderF10
            // 
            this.bHeaderF10.ChampSQL = "SDIV(SUM(d.pvt-d.remise), COUNT(distinct d.no_ligvte))";
            this.bHeaderF10.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderF10.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF10.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderF10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF10.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderF10.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderF10.IconPackImg = null;
            this.bHeaderF10.ListView = this.browseF;
            this.bHeaderF10.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderF10.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderF10.Text = "Prix moyen par débit";
            this.bHeaderF10.Width = 60;
            // 
            // vSousfamille
            // 
            this.vSousfamille.Controls.Add(this.browseSF);
            this.vSousfamille.Location = new System.Drawing.Point(4, 22);
            this.vSousfamille.Name = "vSousfamille";
            this.vSousfamille.Size = new System.Drawing.Size(641, 330);
            this.vSousfamille.TabIndex = 2;
            this.vSousfamille.Text = "Sous-Familles";
            this.vToolTip.SetToolTip(this.vSousfamille, "");
            // 
            // browseSF
            // 
            this.browseSF.ActiveGroupeBy = true;
            this.browseSF.ActiveLecture = false;
            this.browseSF.AllowDrop = true;
            this.browseSF.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseSF.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseSF.BCreer = null;
            this.browseSF.BLien = null;
            this.browseSF.BModifier = null;
            this.browseSF.BSelect = null;
            this.browseSF.BSupprimer = null;
            this.browseSF.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseSF.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseSF.ColorGrille = System.Drawing.Color.LightGray;
            this.browseSF.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseSF.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseSF.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseSF.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseSF.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bHeaderSF1,
            this.bHeaderSF2,
            this.bHeaderSF3,
            this.bHeaderSF4,
            this.bHeaderSF5,
            this.bHeaderSF9,
            this.bHeaderSF6,
            this.bHeaderSF7,
            this.bHeaderSF8,
            this.bHeaderSF10});
            this.browseSF.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browseSF.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseSF.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseSF.LigneTotal = true;
            this.browseSF.LinkedTabForms = null;
            this.browseSF.Location = new System.Drawing.Point(0, 0);
            this.browseSF.Metro = false;
            this.browseSF.Name = "browseSF";
            this.browseSF.SelectNiveauTree = 0;
            this.browseSF.Size = new System.Drawing.Size(641, 330);
            this.browseSF.SqlAddColSelect = "(SELECT COUNT(*) FROM ligvte AS l WHERE l.no_entvte IN({0}))";
            this.browseSF.SqlAddTable = resources.GetString("browseSF.SqlAddTable");
            this.browseSF.SqlAddWhere = "l.no_entvte IN({0})";
            this.browseSF.SqlAddWhereAvancer = "";
            this.browseSF.SqlChampDeReference = "COALESCE(sf.no_sous_famille,0)";
            this.browseSF.SqlHavingFiltre = "";
            this.browseSF.SQLLien = "";
            this.browseSF.SupportLocalization = false;
            this.browseSF.TabIndex = 1;
            this.browseSF.TailleHeader = 20;
            this.browseSF.Tailleligne = 18;
            this.browseSF.TailleSupHeader = 20;
            this.browseSF.Text = "C.A. par sous-famille";
            this.vToolTip.SetToolTip(this.browseSF, "");
            this.browseSF.TreeColumn = null;
            this.browseSF.TypeFormSaisie = "";
            this.browseSF.EventAvantGesliste += new System.EventHandler(this.browseSF_EventAvantGesliste);
            this.browseSF.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseSF_SelectedIndexChanged);
            // 
            // bHeaderSF1
            // 
            this.bHeaderSF1.ChampSQL = "code_rfs";
            this.bHeaderSF1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF1.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderSF1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderSF1.IconPackImg = null;
            this.bHeaderSF1.ImageIndex = 0;
            this.bHeaderSF1.ListView = this.browseSF;
            this.bHeaderSF1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderSF1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF1.Text = "Sous-Famille";
            this.bHeaderSF1.Width = 100;
            // 
            // bHeaderSF2
            // 
            this.bHeaderSF2.AutoTotal = true;
            this.bHeaderSF2.ChampSQL = "SUM(d.pvt-d.remise)";
            this.bHeaderSF2.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderSF2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF2.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderSF2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderSF2.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderSF2.IconPackImg = null;
            this.bHeaderSF2.ListView = this.browseSF;
            this.bHeaderSF2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderSF2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF2.Text = "C.A.";
            this.bHeaderSF2.Width = 60;
            // 
            // bHeaderSF3
            // 
            this.bHeaderSF3.ChampSQL = "SDIV(SUM(d.pvt-d.remise), (SELECT SUM(d.pvt-d.remise) FROM detvte AS d LEFT JOIN li" +
    "gvte AS l ON(l.no_ligvte = d.no_ligvte) WHERE l.no_entvte IN({0})))";
            this.bHeaderSF3.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderSF3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF3.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderSF3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderSF3.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bHeaderSF3.IconPackImg = null;
            this.bHeaderSF3.ListView = this.browseSF;
            this.bHeaderSF3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderSF3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF3.Text = "% C.A.";
            this.bHeaderSF3.Width = 60;
            // 
            // bHeaderSF4
            // 
            this.bHeaderSF4.AutoTotal = true;
            this.bHeaderSF4.ChampSQL = "SUM(d.qt_vte)";
            this.bHeaderSF4.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderSF4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF4.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderSF4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderSF4.FormatChamp = Listes.ColumnCasing.Entier;
            this.bHeaderSF4.IconPackImg = null;
            this.bHeaderSF4.ListView = this.browseSF;
            this.bHeaderSF4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderSF4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF4.Text = "Quantité";
            this.bHeaderSF4.Width = 60;
            // 
            // bHeaderSF5
            // 
            this.bHeaderSF5.ChampSQL = "SDIV(SUM(d.qt_vte), (SELECT SUM(d.qt_vte) FROM detvte AS d LEFT JOIN ligvte AS l O" +
    "N(l.no_ligvte = d.no_ligvte) WHERE l.no_entvte IN({0})))";
            this.bHeaderSF5.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderSF5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF5.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderSF5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderSF5.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bHeaderSF5.IconPackImg = null;
            this.bHeaderSF5.ListView = this.browseSF;
            this.bHeaderSF5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderSF5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF5.Text = "% Quantité";
            this.bHeaderSF5.Width = 60;
            // 
            // bHeaderSF9
            // 
            this.bHeaderSF9.ChampSQL = "SDIV(SUM(d.qt_vte), COUNT(distinct d.no_ligvte))";
            this.bHeaderSF9.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF9.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderSF9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderSF9.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderSF9.IconPackImg = null;
            this.bHeaderSF9.InfoToolTip = "Quantités/Clients";
            this.bHeaderSF9.ListView = this.browseSF;
            this.bHeaderSF9.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderSF9.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF9.Text = "Indices";
            this.bHeaderSF9.Width = 60;
            // 
            // bHeaderSF6
            // 
            this.bHeaderSF6.ChampSQL = "SDIV(SUM(d.pvt-d.remise),SUM(d.qt_vte))";
            this.bHeaderSF6.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderSF6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF6.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderSF6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderSF6.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderSF6.IconPackImg = null;
            this.bHeaderSF6.ListView = this.browseSF;
            this.bHeaderSF6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderSF6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF6.Text = "Prix de vente moyen";
            this.bHeaderSF6.Width = 100;
            // 
            // bHeaderSF7
            // 
            this.bHeaderSF7.ChampSQL = "COUNT(distinct d.no_ligvte)";
            this.bHeaderSF7.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderSF7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF7.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderSF7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderSF7.FormatChamp = Listes.ColumnCasing.Entier;
            this.bHeaderSF7.IconPackImg = null;
            this.bHeaderSF7.ListView = this.browseSF;
            this.bHeaderSF7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderSF7.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF7.Text = "Clients";
            this.bHeaderSF7.Width = 60;
            // 
            // bHeaderSF8
            // 
            this.bHeaderSF8.ChampSQL = "SDIV(COUNT(distinct d.no_ligvte), (SELECT COUNT(*) FROM ligvte AS l WHERE l.no_ent" +
    "vte IN({0})))";
            this.bHeaderSF8.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderSF8.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF8.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderSF8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderSF8.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bHeaderSF8.IconPackImg = null;
            this.bHeaderSF8.ListView = this.browseSF;
            this.bHeaderSF8.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderSF8.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF8.Text = "% Client";
            this.bHeaderSF8.Width = 60;
            // 
            // bHeaderSF10
            // 
            this.bHeaderSF10.ChampSQL = "SDIV(SUM(d.pvt-d.remise), COUNT(distinct d.no_ligvte))";
            this.bHeaderSF10.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderSF10.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF10.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderSF10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF10.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderSF10.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderSF10.IconPackImg = null;
            this.bHeaderSF10.ListView = this.browseSF;
            this.bHeaderSF10.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderSF10.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderSF10.Text = "Prix moyen par débit";
            this.bHeaderSF10.Width = 60;
            // 
            // vVendeur
            // 
            this.vVendeur.Controls.Add(this.browseV);
            this.vVendeur.Location = new System.Drawing.Point(4, 22);
            this.vVendeur.Name = "vVendeur";
            this.vVendeur.Size = new System.Drawing.Size(641, 330);
            this.vVendeur.TabIndex = 3;
            this.vVendeur.Text = "Vendeurs";
            this.vToolTip.SetToolTip(this.vVendeur, "");
            // 
            // browseV
            // 
            this.browseV.ActiveGroupeBy = true;
            this.browseV.ActiveLecture = false;
            this.browseV.AllowDrop = true;
            this.browseV.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseV.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseV.BCreer = null;
            this.browseV.BLien = null;
            this.browseV.BModifier = null;
            this.browseV.BSelect = null;
            this.browseV.BSupprimer = null;
            this.browseV.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseV.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseV.ColorGrille = System.Drawing.Color.LightGray;
            this.browseV.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseV.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseV.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseV.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseV.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bHeaderV1,
            this.bHeaderV2,
            this.bHeaderV3,
            this.bHeaderV4,
            this.bHeaderV5,
            this.bHeaderV9,
            this.bHeaderV6,
            this.bHeaderV7,
            this.bHeaderV8,
            this.bHeaderV10});
            this.browseV.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browseV.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseV.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseV.LigneTotal = true;
            this.browseV.LinkedTabForms = null;
            this.browseV.Location = new System.Drawing.Point(0, 0);
            this.browseV.Metro = false;
            this.browseV.Name = "browseV";
            this.browseV.SelectNiveauTree = 0;
            this.browseV.Size = new System.Drawing.Size(641, 330);
            this.browseV.SqlAddColSelect = "(SELECT COUNT(*) FROM ligvte AS l WHERE l.no_entvte IN({0}))";
            this.browseV.SqlAddTable = resources.GetString("browseV.SqlAddTable");
            this.browseV.SqlAddWhere = "l.no_entvte IN({0})";
            this.browseV.SqlAddWhereAvancer = "";
            this.browseV.SqlChampDeReference = "COALESCE(v.no_vendeur,0)";
            this.browseV.SqlHavingFiltre = "";
            this.browseV.SQLLien = "";
            this.browseV.SupportLocalization = false;
            this.browseV.TabIndex = 1;
            this.browseV.TailleHeader = 20;
            this.browseV.Tailleligne = 18;
            this.browseV.TailleSupHeader = 20;
            this.browseV.Text = "C.A. par vendeur";
            this.vToolTip.SetToolTip(this.browseV, "");
            this.browseV.TreeColumn = null;
            this.browseV.TypeFormSaisie = "";
            this.browseV.EventAvantGesliste += new System.EventHandler(this.browseV_EventAvantGesliste);
            this.browseV.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseV_SelectedIndexChanged);
            // 
            // bHeaderV1
            // 
            this.bHeaderV1.ChampSQL = "code_rfs";
            this.bHeaderV1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV1.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderV1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderV1.IconPackImg = null;
            this.bHeaderV1.ImageIndex = 0;
            this.bHeaderV1.ListView = this.browseV;
            this.bHeaderV1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderV1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV1.Text = "Sous-Famille";
            this.bHeaderV1.Width = 100;
            // 
            // bHeaderV2
            // 
            this.bHeaderV2.AutoTotal = true;
            this.bHeaderV2.ChampSQL = "SUM(d.pvt-d.remise)";
            this.bHeaderV2.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderV2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV2.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderV2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderV2.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderV2.IconPackImg = null;
            this.bHeaderV2.ListView = this.browseV;
            this.bHeaderV2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderV2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV2.Text = "C.A.";
            this.bHeaderV2.Width = 60;
            // 
            // bHeaderV3
            // 
            this.bHeaderV3.ChampSQL = "SDIV(SUM(d.pvt-d.remise), (SELECT SUM(d.pvt-d.remise) FROM detvte AS d LEFT JOIN li" +
    "gvte AS l ON(l.no_ligvte = d.no_ligvte) WHERE l.no_entvte IN({0})))";
            this.bHeaderV3.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderV3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV3.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderV3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderV3.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bHeaderV3.IconPackImg = null;
            this.bHeaderV3.ListView = this.browseV;
            this.bHeaderV3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderV3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV3.Text = "% C.A.";
            this.bHeaderV3.Width = 60;
            // 
            // bHeaderV4
            // 
            this.bHeaderV4.AutoTotal = true;
            this.bHeaderV4.ChampSQL = "SUM(d.qt_vte)";
            this.bHeaderV4.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderV4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV4.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderV4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderV4.FormatChamp = Listes.ColumnCasing.Entier;
            this.bHeaderV4.IconPackImg = null;
            this.bHeaderV4.ListView = this.browseV;
            this.bHeaderV4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderV4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV4.Text = "Quantité";
            this.bHeaderV4.Width = 60;
            // 
            // bHeaderV5
            // 
            this.bHeaderV5.ChampSQL = "SDIV(SUM(d.qt_vte), (SELECT SUM(d.qt_vte) FROM detvte AS d LEFT JOIN ligvte AS l O" +
    "N(l.no_ligvte = d.no_ligvte) WHERE l.no_entvte IN({0})))";
            this.bHeaderV5.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderV5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV5.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderV5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderV5.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bHeaderV5.IconPackImg = null;
            this.bHeaderV5.ListView = this.browseV;
            this.bHeaderV5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderV5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV5.Text = "% Quantité";
            this.bHeaderV5.Width = 60;
            // 
            // bHeaderV9
            // 
            this.bHeaderV9.ChampSQL = "SDIV(SUM(d.qt_vte), COUNT(distinct d.no_ligvte))";
            this.bHeaderV9.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV9.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderV9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderV9.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderV9.IconPackImg = null;
            this.bHeaderV9.InfoToolTip = "Quantités/Clients";
            this.bHeaderV9.ListView = this.browseV;
            this.bHeaderV9.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderV9.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV9.Text = "Indices";
            this.bHeaderV9.Width = 60;
            // 
            // bHeaderV6
            // 
            this.bHeaderV6.ChampSQL = "SDIV(SUM(d.pvt-d.remise),SUM(d.qt_vte))";
            this.bHeaderV6.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderV6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV6.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderV6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderV6.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderV6.IconPackImg = null;
            this.bHeaderV6.ListView = this.browseV;
            this.bHeaderV6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderV6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV6.Text = "Prix de vente moyen";
            this.bHeaderV6.Width = 100;
            // 
            // bHeaderV7
            // 
            this.bHeaderV7.ChampSQL = "COUNT(distinct d.no_ligvte)";
            this.bHeaderV7.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderV7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV7.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderV7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderV7.FormatChamp = Listes.ColumnCasing.Entier;
            this.bHeaderV7.IconPackImg = null;
            this.bHeaderV7.ListView = this.browseV;
            this.bHeaderV7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderV7.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV7.Text = "Clients";
            this.bHeaderV7.Width = 60;
            // 
            // bHeaderV8
            // 
            this.bHeaderV8.ChampSQL = "SDIV(COUNT(distinct d.no_ligvte), (SELECT COUNT(*) FROM ligvte AS l WHERE l.no_ent" +
    "vte IN({0})))";
            this.bHeaderV8.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderV8.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV8.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderV8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderV8.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bHeaderV8.IconPackImg = null;
            this.bHeaderV8.ListView = this.browseV;
            this.bHeaderV8.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderV8.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV8.Text = "% Client";
            this.bHeaderV8.Width = 60;
            // 
            // bHeaderV10
            // 
            this.bHeaderV10.ChampSQL = "SDIV(SUM(d.pvt-d.remise), COUNT(distinct d.no_ligvte))";
            this.bHeaderV10.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderV10.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV10.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderV10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV10.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderV10.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderV10.IconPackImg = null;
            this.bHeaderV10.ListView = this.browseV;
            this.bHeaderV10.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderV10.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderV10.Text = "Prix moyen par débit";
            this.bHeaderV10.Width = 60;
            // 
            // vMarque
            // 
            this.vMarque.Controls.Add(this.browseM);
            this.vMarque.Location = new System.Drawing.Point(4, 22);
            this.vMarque.Name = "vMarque";
            this.vMarque.Size = new System.Drawing.Size(641, 330);
            this.vMarque.TabIndex = 4;
            this.vMarque.Text = "Marques";
            this.vToolTip.SetToolTip(this.vMarque, "");
            // 
            // browseM
            // 
            this.browseM.ActiveGroupeBy = true;
            this.browseM.ActiveLecture = false;
            this.browseM.AllowDrop = true;
            this.browseM.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseM.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseM.BCreer = null;
            this.browseM.BLien = null;
            this.browseM.BModifier = null;
            this.browseM.BSelect = null;
            this.browseM.BSupprimer = null;
            this.browseM.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseM.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseM.ColorGrille = System.Drawing.Color.LightGray;
            this.browseM.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseM.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseM.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseM.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseM.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bHeaderM1,
            this.bHeaderM2,
            this.bHeaderM3,
            this.bHeaderM4,
            this.bHeaderM5,
            this.bHeaderM9,
            this.bHeaderM6,
            this.bHeaderM7,
            this.bHeaderM8,
            this.bHeaderM10});
            this.browseM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browseM.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseM.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseM.LigneTotal = true;
            this.browseM.LinkedTabForms = null;
            this.browseM.Location = new System.Drawing.Point(0, 0);
            this.browseM.Metro = false;
            this.browseM.Name = "browseM";
            this.browseM.SelectNiveauTree = 0;
            this.browseM.Size = new System.Drawing.Size(641, 330);
            this.browseM.SqlAddColSelect = "(SELECT COUNT(*) FROM ligvte AS l WHERE l.no_entvte IN({0}))";
            this.browseM.SqlAddTable = resources.GetString("browseM.SqlAddTable");
            this.browseM.SqlAddWhere = "l.no_entvte IN({0})";
            this.browseM.SqlAddWhereAvancer = "";
            this.browseM.SqlChampDeReference = "COALESCE(m.no_marque,0)";
            this.browseM.SqlHavingFiltre = "";
            this.browseM.SQLLien = "";
            this.browseM.SupportLocalization = false;
            this.browseM.TabIndex = 1;
            this.browseM.TailleHeader = 20;
            this.browseM.Tailleligne = 18;
            this.browseM.TailleSupHeader = 20;
            this.browseM.Text = "C.A. par vendeur";
            this.vToolTip.SetToolTip(this.browseM, "");
            this.browseM.TreeColumn = null;
            this.browseM.TypeFormSaisie = "";
            this.browseM.EventAvantGesliste += new System.EventHandler(this.browseM_EventAvantGesliste);
            this.browseM.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseM_SelectedIndexChanged);
            // 
            // bHeaderM1
            // 
            this.bHeaderM1.ChampSQL = "m.nom";
            this.bHeaderM1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM1.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderM1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderM1.IconPackImg = null;
            this.bHeaderM1.ImageIndex = 0;
            this.bHeaderM1.ListView = this.browseM;
            this.bHeaderM1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderM1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM1.Text = "Marque";
            this.bHeaderM1.Width = 100;
            // 
            // bHeaderM2
            // 
            this.bHeaderM2.AutoTotal = true;
            this.bHeaderM2.ChampSQL = "SUM(d.pvt-d.remise)";
            this.bHeaderM2.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderM2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM2.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderM2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderM2.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderM2.IconPackImg = null;
            this.bHeaderM2.ListView = this.browseM;
            this.bHeaderM2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderM2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM2.Text = "C.A.";
            this.bHeaderM2.Width = 60;
            // 
            // bHeaderM3
            // 
            this.bHeaderM3.ChampSQL = "SDIV(SUM(d.pvt-d.remise), (SELECT SUM(d.pvt-d.remise) FROM detvte AS d LEFT JOIN li" +
    "gvte AS l ON(l.no_ligvte = d.no_ligvte) WHERE l.no_entvte IN({0})))";
            this.bHeaderM3.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderM3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM3.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderM3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderM3.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bHeaderM3.IconPackImg = null;
            this.bHeaderM3.ListView = this.browseM;
            this.bHeaderM3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderM3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM3.Text = "% C.A.";
            this.bHeaderM3.Width = 60;
            // 
            // bHeaderM4
            // 
            this.bHeaderM4.AutoTotal = true;
            this.bHeaderM4.ChampSQL = "SUM(d.qt_vte)";
            this.bHeaderM4.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderM4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM4.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderM4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderM4.FormatChamp = Listes.ColumnCasing.Entier;
            this.bHeaderM4.IconPackImg = null;
            this.bHeaderM4.ListView = this.browseM;
            this.bHeaderM4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderM4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM4.Text = "Quantité";
            this.bHeaderM4.Width = 60;
            // 
            // bHeaderM5
            // 
            this.bHeaderM5.ChampSQL = "SDIV(SUM(d.qt_vte), (SELECT SUM(d.qt_vte) FROM detvte AS d LEFT JOIN ligvte AS l O" +
    "N(l.no_ligvte = d.no_ligvte) WHERE l.no_entvte IN({0})))";
            this.bHeaderM5.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderM5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM5.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderM5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderM5.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bHeaderM5.IconPackImg = null;
            this.bHeaderM5.ListView = this.browseM;
            this.bHeaderM5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderM5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM5.Text = "% Quantité";
            this.bHeaderM5.Width = 60;
            // 
            // bHeaderM9
            // 
            this.bHeaderM9.ChampSQL = "SDIV(SUM(d.qt_vte), COUNT(distinct d.no_ligvte))";
            this.bHeaderM9.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM9.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderM9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderM9.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderM9.IconPackImg = null;
            this.bHeaderM9.InfoToolTip = "Quantités/Clients";
            this.bHeaderM9.ListView = this.browseM;
            this.bHeaderM9.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderM9.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM9.Text = "Indices";
            this.bHeaderM9.Width = 60;
            // 
            // bHeaderM6
            // 
            this.bHeaderM6.ChampSQL = "SDIV(SUM(d.pvt-d.remise),SUM(d.qt_vte))";
            this.bHeaderM6.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderM6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM6.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderM6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderM6.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderM6.IconPackImg = null;
            this.bHeaderM6.ListView = this.browseM;
            this.bHeaderM6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderM6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM6.Text = "Prix de vente moyen";
            this.bHeaderM6.Width = 100;
            // 
            // bHeaderM7
            // 
            this.bHeaderM7.ChampSQL = "COUNT(distinct d.no_ligvte)";
            this.bHeaderM7.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderM7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM7.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderM7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderM7.FormatChamp = Listes.ColumnCasing.Entier;
            this.bHeaderM7.IconPackImg = null;
            this.bHeaderM7.ListView = this.browseM;
            this.bHeaderM7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderM7.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM7.Text = "Clients";
            this.bHeaderM7.Width = 60;
            // 
            // bHeaderM8
            // 
            this.bHeaderM8.ChampSQL = "SDIV(COUNT(distinct d.no_ligvte), (SELECT COUNT(*) FROM ligvte AS l WHERE l.no_ent" +
    "vte IN({0})))";
            this.bHeaderM8.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderM8.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM8.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderM8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderM8.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bHeaderM8.IconPackImg = null;
            this.bHeaderM8.ListView = this.browseM;
            this.bHeaderM8.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderM8.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM8.Text = "% Client";
            this.bHeaderM8.Width = 60;
            // 
            // bHeaderM10
            // 
            this.bHeaderM10.ChampSQL = "SDIV(SUM(d.pvt-d.remise), COUNT(distinct d.no_ligvte))";
            this.bHeaderM10.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bHeaderM10.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM10.ColForeColor = System.Drawing.Color.Black;
            this.bHeaderM10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM10.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bHeaderM10.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bHeaderM10.IconPackImg = null;
            this.bHeaderM10.ListView = this.browseM;
            this.bHeaderM10.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bHeaderM10.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bHeaderM10.Text = "Prix moyen par débit";
            this.bHeaderM10.Width = 60;
            // 
            // vFermer
            // 
            this.vFermer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vFermer.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
            this.vFermer.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vFermer.IconSize = 32;
            this.vFermer.Image = null;
            this.vFermer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vFermer.ImageFromIconPack = "Fermer";
            this.vFermer.Location = new System.Drawing.Point(586, 407);
            this.vFermer.MultiLineLabel = true;
            this.vFermer.Name = "vFermer";
            this.vFermer.Size = new System.Drawing.Size(75, 23);
            this.vFermer.TabIndex = 1;
            this.vFermer.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vFermer, "Ferme la fenêtre");
            this.vFermer.UseVisualStyleBackColor = true;
            this.vFermer.Click += new System.EventHandler(this.vFermer_Click);
            // 
            // blockDePassage1
            // 
            this.blockDePassage1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.blockDePassage1.BackColor = System.Drawing.SystemColors.Control;
            this.blockDePassage1.Location = new System.Drawing.Point(12, 12);
            this.blockDePassage1.ModeSemaine = false;
            this.blockDePassage1.Name = "blockDePassage1";
            this.blockDePassage1.ParameCaisse = null;
            this.blockDePassage1.Size = new System.Drawing.Size(649, 24);
            this.blockDePassage1.TabIndex = 2;
            this.vToolTip.SetToolTip(this.blockDePassage1, "");
            this.blockDePassage1.EvActionCommande += new System.EventHandler<CommandeEventArgs>(this.blockDePassage1_EvActionCommande);
            // 
            // AnalyseRFS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vFermer;
            this.ClientSize = new System.Drawing.Size(673, 442);
            this.Controls.Add(this.blockDePassage1);
            this.Controls.Add(this.vFermer);
            this.Controls.Add(this.vTabControl1);
            this.Name = "AnalyseRFS";
            this.Text = "C.A. Par Rayon/Famille/Sous-Famille/Vendeur/Marque";
            this.vToolTip.SetToolTip(this, "");
            this.Load += new System.EventHandler(this.AnalyseRFS_Load);
            this.vTabControl1.ResumeLayout(false);
            this.vRayon.ResumeLayout(false);
            this.vFamille.ResumeLayout(false);
            this.vSousfamille.ResumeLayout(false);
            this.vVendeur.ResumeLayout(false);
            this.vMarque.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// These are the designer controls: five tab pages, each holding one Browse grid with ten
        /// column headers, plus the close button and the period block.
        /// </summary>
        MelnoBex.VTabControl vTabControl1;
        MelnoBex.VTabPage vRayon;
        MelnoBex.VTabPage vFamille;
        MelnoBex.VTabPage vSousfamille;
        MelnoBex.VTabPage vVendeur;
        MelnoBex.Templates.VButtonTemplate vFermer;
        /// <summary>
        /// In Columns.AddRange the header numbers do not follow display order, because header 9
        /// sits between headers 5 and 6. That is why the handlers look up total cells through each
        /// header's Index and never through its number.
        /// </summary>
        Browse.Browse browseSF;
        Browse.BrowseColumnHeader bHeaderSF1;
        Browse.BrowseColumnHeader bHeaderSF2;
        Browse.BrowseColumnHeader bHeaderSF3;
        Browse.BrowseColumnHeader bHeaderSF4;
        Browse.BrowseColumnHeader bHeaderSF5;
        Browse.BrowseColumnHeader bHeaderSF6;
        Browse.BrowseColumnHeader bHeaderSF7;
        Browse.BrowseColumnHeader bHeaderSF8;
        Browse.BrowseColumnHeader bHeaderSF9;
        Browse.Browse browseF;
        Browse.BrowseColumnHeader bHeaderF1;
        Browse.BrowseColumnHeader bHeaderF2;
        Browse.BrowseColumnHeader bHeaderF3;
        Browse.BrowseColumnHeader bHeaderF4;
        Browse.BrowseColumnHeader bHeaderF5;
        Browse.BrowseColumnHeader bHeaderF6;
        Browse.BrowseColumnHeader bHeaderF7;
        Browse.BrowseColumnHeader bHeaderF8;
        Browse.BrowseColumnHeader bHeaderF9;
        Browse.Browse browseR;
        Browse.BrowseColumnHeader bHeaderR1;
        Browse.BrowseColumnHeader bHeaderR2;
        Browse.BrowseColumnHeader bHeaderR3;
        Browse.BrowseColumnHeader bHeaderR4;
        Browse.BrowseColumnHeader bHeaderR5;
        Browse.BrowseColumnHeader bHeaderR6;
        Browse.BrowseColumnHeader bHeaderR7;
        Browse.BrowseColumnHeader bHeaderR8;
        Browse.BrowseColumnHeader bHeaderR9;
        Browse.Browse browseV;
        Browse.BrowseColumnHeader bHeaderV1;
        Browse.BrowseColumnHeader bHeaderV2;
        Browse.BrowseColumnHeader bHeaderV3;
        Browse.BrowseColumnHeader bHeaderV4;
        Browse.BrowseColumnHeader bHeaderV5;
        Browse.BrowseColumnHeader bHeaderV6;
        Browse.BrowseColumnHeader bHeaderV7;
        Browse.BrowseColumnHeader bHeaderV8;
        Browse.BrowseColumnHeader bHeaderV9;
        /// <summary>
        /// Raises EvActionCommande with the command string used in every SQL template. Lecture() is
        /// called on it at load and on each tab change.
        /// </summary>
        BlockDePassage blockDePassage1;

        /// <summary>
        /// The price-per-débit headers are the tenth column of each grid. They are declared apart
        /// from the other headers but are wired the same way.
        /// </summary>
        Browse.BrowseColumnHeader bHeaderR10;
        Browse.BrowseColumnHeader bHeaderF10;
        Browse.BrowseColumnHeader bHeaderSF10;
        Browse.BrowseColumnHeader bHeaderV10;

        /// <summary>
        /// The marque tab and its grid. Its label column reads m.nom and is formatted by
        /// _TransformM.
        /// </summary>
        MelnoBex.VTabPage vMarque;
        Browse.Browse browseM;
        Browse.BrowseColumnHeader bHeaderM1;
        Browse.BrowseColumnHeader bHeaderM2;
        Browse.BrowseColumnHeader bHeaderM3;
        Browse.BrowseColumnHeader bHeaderM4;
        Browse.BrowseColumnHeader bHeaderM5;
        Browse.BrowseColumnHeader bHeaderM6;
        Browse.BrowseColumnHeader bHeaderM7;
        Browse.BrowseColumnHeader bHeaderM8;
        Browse.BrowseColumnHeader bHeaderM9;
        Browse.BrowseColumnHeader bHeaderM10;
    }
}

#pragma warning restore 1591 // Missing XML Comment for publicly visible type or member
