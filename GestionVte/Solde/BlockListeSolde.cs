/*
 * Lists the models, or model and criterion pairs, of a MetierSolde plan, with the sale price and
 * discount percentage for each markdown. The constructor sets up the columns, the Ps and Pp
 * formatters and the row appearance hook, and subscribes to the metier's init and reaffectation
 * events. Each change of mode, metier state or save calls _CalculQuery, which rewrites the column
 * SQL, joins, extra columns and where clause under the list's SQL mutex, then regenerates the list
 * only once _Init is set. In detail mode, selecting a row loads that model or criterion into the
 * metier. Outside detail mode, a double-click filters the PlanSolde form's detail block and
 * switches panels.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Browse;
using RepGestionSQL;
using TemplateRecord.Block;
using DesignProgress;
using LoadResources;
using RepGestionBase;
using LienSGBDM;
using TemplateObjet;
using DalvaFen;
using ParamsControl = TemplateObjet.ParamsControl;

namespace GestionVte.Solde
{
  public partial class BlockListeSolde : BlockListe, IBlockSaisie<norteRo.Metier.Mouvement.MetierSolde>
  {


    /// <summary>
    /// Record binder built on browseListe that takes each row's criterion number from added column
    /// 1, which is MIN(c.no_critmod) in both SqlAddColSelect variants of _CalculQuery.
    /// </summary>
    private TelleLio.Lieur.GenericLieurFiche _GenericLieurFiche = null;

    /// <summary>
    /// Stays false until EvReAffectarion runs. Until then _CalculQuery never calls GeneListe and
    /// vRadioModele_CheckedChanged rebuilds nothing, so setting the radio buttons during setup
    /// starts no query before the metier is ready.
    /// </summary>
    private bool _Init = false;
    /// <summary>
    /// Set once by the constructor; chooses between the detail list (row selection loads the
    /// metier, saves move to the next row) and the plan list (double-click opens the detail).
    /// </summary>
    private bool _Detail = false;
    /// <summary>
    /// Set when EvMetierInit receives an explicit model or criterion list (cases 1 and 2). It then
    /// forces criterion mode on reaffectation and stops the list type from being saved to the
    /// PlanSolde form.
    /// </summary>
    private bool _Modif = false;


    /// <summary>Initialise une nouvelle instance de la classe BlockListe</summary>
    /// <param name="Detail">true si il sagit d'un détail</param>
    public BlockListeSolde(bool Detail = false)
      : base()
    {
      this._Detail = Detail;

      InitializeComponent();
      // The alias given to each ForceFormat call matches the alias of the table joined in
      // _CalculQuery (c1 to c4 for the categories). Cacher hides these columns until the user
      // shows them.
      bCategorie1.ForceFormat(Browse.FormatHeaderType.Categorie1, "c1");
      bCategorie1.Cacher();
      bCategorie2.ForceFormat(Browse.FormatHeaderType.Categorie2, "c2");
      bCategorie2.Cacher();
      bCategorie3.ForceFormat(Browse.FormatHeaderType.Categorie3, "c3");
      bCategorie3.Cacher();
      bCategorie4.ForceFormat(Browse.FormatHeaderType.Categorie4, "c4");
      bCategorie4.Cacher();

      bNiveau1.ForceFormat(Browse.FormatHeaderType.Niveau1, "n1");
      // The level columns share bNiveau_Comportement, which hides them again while the list is in
      // model mode, because their SQL is then an empty literal.
      bNiveau1.Comportement += new EventHandler(bNiveau_Comportement);
      bNiveau2.ForceFormat(Browse.FormatHeaderType.Niveau2, "n2");
      bNiveau2.Comportement += new EventHandler(bNiveau_Comportement);
      bNiveau3.ForceFormat(Browse.FormatHeaderType.Niveau3, "n3");
      bNiveau3.Comportement += new EventHandler(bNiveau_Comportement);
      bNiveau4.ForceFormat(Browse.FormatHeaderType.Niveau4, "n4");
      bNiveau4.Comportement += new EventHandler(bNiveau_Comportement);


      bModele.ForceFormat(Browse.FormatHeaderType.Code_Modele, "m");
      bLibelleModele.ForceFormat(Browse.FormatHeaderType.Modele, "m");
      bLibelleModele.Cacher();

      bLibelleCrit.ForceFormat(Browse.FormatHeaderType.Critere, "c");
      bLibelleCrit.Cacher();

      // Alias mar matches the marque join in _CalculQuery, where ma is the magasin table.
      bMarque.ForceFormat(Browse.FormatHeaderType.Marque, "mar");
      bMarque.Cacher();

      // Alias sf matches the sous_famille join.
      bRfs.ForceFormat(Browse.FormatHeaderType.Sous_famille, "sf");
      bRfs.Cacher();

      bSaison.ForceFormat(Browse.FormatHeaderType.Saison, "s");
      bSaison.Cacher();

      bCollection.ForceFormat(Browse.FormatHeaderType.Collection, "col");
      bCollection.Cacher();

      // The price columns read soldeprix (sp) and take the currency symbol from magasin (ma). Ps
      // turns the MIN, MAX and symbol values that _CalculQuery selects into one price or a range.
      bPvs1.ForceFormat(Browse.FormatHeaderType.Prix, "sp", "ma");
      bPvs1.Text = "1 : PVS 1er démarque".Translate();
      bPvs1.procStyle = Ps;
      bPvs1.InfoToolTip = "Prix de ventes soldés de la première démarque".Translate();
      bPvs2.ForceFormat(Browse.FormatHeaderType.Prix, "sp", "ma");
      bPvs2.Text = "2 : PVS 2eme démarque".Translate();
      bPvs2.procStyle = Ps;
      bPvs2.InfoToolTip = "Prix de ventes soldés de la seconde démarque".Translate();
      bPvs3.ForceFormat(Browse.FormatHeaderType.Prix, "sp", "ma");
      bPvs3.Text = "3 : PVS 3eme démarque".Translate();
      bPvs3.procStyle = Ps;
      bPvs3.InfoToolTip = "Prix de ventes soldés de la troisième démarque".Translate();
      bPvs4.ForceFormat(Browse.FormatHeaderType.Prix, "sp", "ma");
      bPvs4.Text = "4 : PVS 4eme démarque".Translate();
      bPvs4.procStyle = Ps;
      bPvs4.InfoToolTip = "Prix de ventes soldés de la quatrième démarque".Translate();
      bPvs5.ForceFormat(Browse.FormatHeaderType.Prix, "sp", "ma");
      bPvs5.Text = "5 : PVS 5eme démarque".Translate();
      bPvs5.procStyle = Ps;
      bPvs5.InfoToolTip = "Prix de ventes soldés de la cinqième démarque".Translate();
      bPvs6.ForceFormat(Browse.FormatHeaderType.Prix, "sp", "ma");
      bPvs6.Text = "6 : PVS 6eme démarque".Translate();
      bPvs6.procStyle = Ps;
      bPvs6.InfoToolTip = "Prix de ventes soldés de la sixième démarque".Translate();

      // ProcNumeric makes the column display the text returned by Pp rather than the raw number,
      // so a MIN/MAX pair can be shown as a range.
      bP1.Text = "%1 : Pourcentage du PVS 1er démarque".Translate();
      bP1.procStyle = Pp;
      bP1.FormatChamp = Listes.ColumnCasing.ProcNumeric;
      bP1.InfoToolTip = "Pourcentage du prix de ventes soldés de la première démarque".Translate();
      bP2.Text = "%2 : Pourcentage du PVS 2eme démarque".Translate();
      bP2.procStyle = Pp;
      bP2.FormatChamp = Listes.ColumnCasing.ProcNumeric;
      bP2.InfoToolTip = "Pourcentage du prix de ventes soldés de la seconde démarque".Translate();
      bP3.Text = "%3 : Pourcentage du PVS 3eme démarque".Translate();
      bP3.procStyle = Pp;
      bP3.FormatChamp = Listes.ColumnCasing.ProcNumeric;
      bP3.InfoToolTip = "Pourcentage du prix de ventes soldés de la troisième démarque".Translate();
      bP4.Text = "%4 : Pourcentage du PVS 4eme démarque".Translate();
      bP4.procStyle = Pp;
      bP4.FormatChamp = Listes.ColumnCasing.ProcNumeric;
      bP4.InfoToolTip = "Pourcentage du prix de ventes soldés de la quatrième démarque".Translate();
      bP5.Text = "%5 : Pourcentage du PVS 5eme démarque".Translate();
      bP5.procStyle = Pp;
      bP5.FormatChamp = Listes.ColumnCasing.ProcNumeric;
      bP5.InfoToolTip = "Pourcentage du prix de ventes soldés de la cinqième démarque".Translate();
      bP6.Text = "%6 : Pourcentage du PVS 6eme démarque".Translate();
      bP6.procStyle = Pp;
      bP6.FormatChamp = Listes.ColumnCasing.ProcNumeric;
      bP6.InfoToolTip = "Pourcentage du prix de ventes soldés de la sixième démarque".Translate();

      // Selecting three values (min, max, symbol) sends bPvA down the range branch of Ps, for
      // example a single price when every article of the row has the same PvA.
      bPvA.ForceFormat(Browse.FormatHeaderType.TarificationA, "a", "ma");
      bPvA.ChampSQL = "MIN(a.pva), MAX(a.pva), ma.t_symbole";
      bPvA.procStyle = Ps;


      // Images
      bModele.ImageIndex = 0;


      //browseListe
      browseListe.ActiveGroupeBy = true;

      // imageList
      imageList.Images.Add(LoadPack.Images("vide"));
      // Index 0 is a blank image and index 1 is the alert image named in the tooltip below.
      // bStyle1 and bStyle2 point at these same two indexes.
      imageList.Images.Add(LoadPack.Images("StockIdealModT1"));
      bModele.InfoToolTip = ("Code modèle" + "\n" +
        "?IMG<StockIdealModT1>" + " Cette puce vous alerte qu'il y a plus d'un plan de solde ou de promotion sur une même période pour cet article").Translate();

      #region Jocker
      // The generic record binder reads the row's criterion from added column 1, the
      // MIN(c.no_critmod) of SqlAddColSelect (column 0 is the competing-plan flag).
      _GenericLieurFiche = TelleLio.Lieur.GenericLieurFiche.CreateForAddCol(browseListe, 1);

      #endregion

      // Called for each row as the list is filled. Custom data column 0 is the first
      // SqlAddColSelect value: the literal false in creation mode, otherwise the result of
      // returnconcurrencesolde.
      browseListe.procGT = (Reader, l, TmpTableColAdd, items, Item) =>
        {
          // In creation mode this is always false, so no row takes Apparence 3 and every row is
          // reset to 0.
          bool IsSolde = Convert.ToBoolean(browseListe.GetCustomData(Item, 0));
          if (IsSolde)
          {
            Item.data[bModele.Index].Apparence = 3;
          }
          else
          {
            Item.data[bModele.Index].Apparence = 0;
          }

        };

      // Metier
      this.EvMetierInit += (sender, e) =>
        {
          // parametrage du label selon la liste à gérer
          if (_Detail)
          {
            // In detail mode, e.Data may carry an object array whose element 0 is an int that
            // picks how the list is pre-filtered before it is first shown.
            vChoixSolde.TitreInfo = "Liste des modèles devant être soldé ou promotionné".Translate();
            object[] o_data = e.Data as object[];
            if (o_data != null)
            {
              if (o_data.Length > 0)
              {
                // Case 0 copies the XML filter of a FilterComponent held at o_data[1][0]. Case 1
                // keeps only the code at o_data[1][1]. Case 2 keeps each string of the string
                // array o_data[1]. Any other value leaves the filter unchanged.
                switch ((int)o_data[0])
                {
                  case 0:
                    browseListe.CurrentFilter.XMLFilter = ((o_data[1] as object[])[0] as Filters.FilterComponent).XMLFilter;
                    break;
                  case 1:
                    // ExcludeAll followed by Include turns the Modele filter into a whitelist; for
                    // example, code 42 leaves only the row matching 42.
                    browseListe.CurrentFilter.ExcludeAll("Modele");
                    string code_modele = (string)(o_data[1] as object[])[1];
                    browseListe.CurrentFilter.Include("Modele", code_modele);
                    _Modif = true;
                    break;
                  case 2:
                    browseListe.CurrentFilter.ExcludeAll("Modele");
                    foreach (string crit in o_data[1] as string[])
                    {
                      browseListe.CurrentFilter.Include("Modele", crit);
                    }
                    _Modif = true;
                    break;
                }
              }
            }

          }
          else
          {
            // The plan list keeps its current filter; only the title changes.
            vChoixSolde.TitreInfo = "Liste des modèles du plan de solde ou de promotion".Translate();
          }
          // The handler is called once right away so the markdown columns match the current count
          // before the first query, and again on each later change.
          Metier.EvChangedNDemarque += new EventHandler(Metier_EvChangedNDemarque);
          Metier_EvChangedNDemarque(this.Metier, EventArgs.Empty);
          // After each save the list is refreshed so it shows the prices just written.
          this.Metier.EvApresSauvegarde += new EventHandler<RepMetier.CMetier.ContexteMetierNoReturnsEventArgs>(
            (Object Sender, RepMetier.CMetier.ContexteMetierNoReturnsEventArgs ArgEvent) =>
              {
                // BeginInvoke needs the control to be hosted; it queues the refresh on the UI
                // thread so it runs after the save event handlers have returned.
                if (this.Parent!=null)
                this.BeginInvoke(new System.Threading.ThreadStart(()=>
                {
                  if(_Detail)
                  {
                    // Detail mode moves on to the next row after each save. For example, with 5
                    // rows and Selected at 3, 4 < 5 so it moves to row 4; with Selected at 4, 5 <
                    // 5 fails and the end-of-list message is shown.
                    if(this.browseListe.Selected + 1 < browseListe.Items.Count)
                    {
                      if (browseListe.SelectValide())
                      {
                        // The query is rebuilt without regenerating, so that only the saved row is
                        // refreshed. Selection advances only if that refresh finished without
                        // error.
                        this._CalculQuery(!this.vRadioModele.Checked, false);
                        this.browseListe.ForceRefrechLigne(this.browseListe.SelectedItem, (DesignProgress.Traitment source, Exception error, ref bool handled) =>
                        {
                          if (error == null)
                          {
                            this.browseListe.Selected = this.browseListe.Selected + 1;

                          }
                        });
                      }
                      else
                        this.browseListe.Selected = this.browseListe.Selected + 1;
                    }
                    else
                      MessageBox.Show(this.FindForm(), "La liste des critères à solder est terminée".Translate(),
                        "Terminer".Translate(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                  }
                  else
                  {
                    // GeneList defaults to true, so the whole plan list is reloaded, still only
                    // when _Init is set and the block is visible.
                    this._CalculQuery(!this.vRadioModele.Checked);
                  }
                }));
              }
          );

        };
      // Lieur visibilité des champs en fonction de l'activation ou non
      this.EvReAffectarion += (sender, e) =>
        {
          // An explicit list from EvMetierInit always opens in criterion mode.
          if (_Modif)
          {
            vRadioModele.Checked = !_Modif;
          }
          else
          {
            // Otherwise the saved list type is restored from the PlanSolde form. Any other host
            // keeps the current radio state.
            PlanSolde ps = this.FindForm() as PlanSolde;
            if (ps != null)
            {
              vRadioModele.Checked = ps.LoadTypeListe();
            }
          }
          // The second radio button is set explicitly so that both buttons always agree with the
          // chosen mode.
          this.vRadioCritMod.Checked = !this.vRadioModele.Checked;
          // _Init must be set before this call, otherwise _CalculQuery would build the query but
          // never fill the list.
          _Init = true;
          _CalculQuery(!this.vRadioModele.Checked, true);
        };
    }

    /// <summary>
    /// Raised by a level column through its Comportement event. In model mode it hides the column,
    /// since no level data is joined.
    /// </summary>
    private void bNiveau_Comportement(object sender, EventArgs e)
    {
      Listes.BColumnHeader ch = sender as Listes.BColumnHeader;
      if (vRadioModele.Checked)
        ch.Cacher();
    }

    #region delegates

    /// <summary>
    /// Procédure formatage des prix soldés
    /// </summary>
    /// <param name="UserParams">L'utilisateur</param>
    /// <param name="Reader">Tableau de valeurs</param>
    /// <returns>Retourne le prix formatté</returns>
    private string Ps(ParamsControl.IParamsValues UserParams, object[] Reader)
    {
      // Two values (price and symbol) go straight to PPrix. Three values are MIN, MAX and symbol.
      // For example, 10, 15 and a symbol give the formatted 10 followed by " à " and the formatted
      // 15, while 12, 12 gives a single price. Any other count gives an empty cell.
      if (Reader.Length == 2)
      {
        return ProcedureFormatage.PPrix(UserParams, Reader);
      }
      else if (Reader.Length == 3)
      {

        decimal d_min = Convert.ToDecimal(Reader[0]);
        decimal d_max = Convert.ToDecimal(Reader[1]);
        if (d_min == d_max)
        {
          return ProcedureFormatage.PPrix(UserParams, d_min, Reader[2]);
        }
        else
        {
          return ProcedureFormatage.PPrix(UserParams, d_min, Reader[2]) + " à " + ProcedureFormatage.PPrix(UserParams, d_max, Reader[2]);
        }
      }
      else
        return "";
    }

    /// <summary>
    /// Procédure formatage pourcentages
    /// </summary>
    /// <param name="UserParams">L'utilisateur</param>
    /// <param name="Reader">Tableau de valeurs</param>
    /// <returns>Retourne le pourcentage formatté</returns>
    private string Pp(ParamsControl.IParamsValues UserParams, object[] Reader)
    {
      // One value is formatted with the standard percent format, which multiplies by 100. For two
      // values MIN and MAX, 0.2 and 0.3 display as 20 % à 30 % (decimals depend on the culture),
      // and equal values display once. Any other count gives an empty cell.
      if (Reader.Length == 1)
      {
        return string.Format("{0:p}", Reader[0]);
      }
      else if (Reader.Length == 2)
      {

        decimal d_min = Convert.ToDecimal(Reader[0]);
        decimal d_max = Convert.ToDecimal(Reader[1]);
        if (d_min == d_max)
          return string.Format("{0:p}", d_min);
        else
        {
          return string.Format("{0:p} à {1:p}", d_min, d_max);
        }
      }
      else
        return "";
    }

    #endregion

    #region eventHandler

    /// <summary>
    /// Metier du Bloc
    /// </summary>
    public norteRo.Metier.Mouvement.MetierSolde Metier
    {
      get
      {
        // Returns null when the block's metier is not a MetierSolde; every caller below
        // dereferences it directly.
        return this._GetMetier.Metier as norteRo.Metier.Mouvement.MetierSolde;
      }
    }

    /// <summary>
    /// Event : changement du nombre de démarque
    /// mise à jour de l'interface
    /// </summary>
    /// <param name="sender">
    /// Object ayant lancé l'événement
    /// </param>
    /// <param name="e">
    /// Argument de la classe EventArgs
    /// </param>
    void Metier_EvChangedNDemarque(object sender, EventArgs e)
    {
      // Markdown 1 is always shown. For example, i_n = 3 keeps columns 1 to 3 visible and hides
      // the price and percentage columns 4 to 6.
      int i_n = Metier.GetSoldeEnteteNDemarque();
      bP2.NonVisible = i_n < 2;
      bPvs2.NonVisible = i_n < 2;
      bP3.NonVisible = i_n < 3;
      bPvs3.NonVisible = i_n < 3;
      bP4.NonVisible = i_n < 4;
      bPvs4.NonVisible = i_n < 4;
      bP5.NonVisible = i_n < 5;
      bPvs5.NonVisible = i_n < 5;
      bP6.NonVisible = i_n < 6;
      bPvs6.NonVisible = i_n < 6;
      browseListe.Invalidate();
    }

    /// <summary>
    /// IsCritMod true lists one row per criterion with level, season and collection joins; false
    /// lists one row per model. GeneList false updates the query state without reloading the list.
    /// </summary>
    private void _CalculQuery(bool IsCritMod, bool GeneList = true)
    {
      // table Select
      System.Text.StringBuilder sb_sql = new System.Text.StringBuilder();

      // The article and magasin joins give several rows per model or criterion, which is why the
      // price columns select MIN/MAX pairs that Ps and Pp show as ranges.
      sb_sql.Append("modele AS m ");
      sb_sql.Append("LEFT JOIN categorie1 AS c1 ON(c1.no_categorie1 = m.no_categorie1) ");
      sb_sql.Append("LEFT JOIN categorie2 AS c2 ON(c2.no_categorie2 = m.no_categorie2) ");
      sb_sql.Append("LEFT JOIN categorie3 AS c3 ON(c3.no_categorie3 = m.no_categorie3) ");
      sb_sql.Append("LEFT JOIN categorie4 AS c4 ON(c4.no_categorie4 = m.no_categorie4) ");
      sb_sql.Append("LEFT JOIN marque AS mar ON(mar.no_marque = m.no_marque) ");
      sb_sql.Append("LEFT JOIN sous_famille AS sf ON(sf.no_sous_famille = m.no_sous_famille) ");
      sb_sql.Append("LEFT JOIN critmod AS c ON(m.no_modele = c. no_modele) ");
      sb_sql.Append("LEFT JOIN article AS a ON(a.no_critmod = c.no_critmod) ");
      sb_sql.Append("LEFT JOIN magasin AS ma ON(ma.no_magasin = a.no_magasin) ");

      // Liste 1
      browseListe.CancelClose();
      // Holding the list's SQL mutex means column SQL, added columns, tables and where clause are
      // replaced together, so anyone locking the same mutex never sees half of an old query and
      // half of a new one.
      lock (browseListe._MutexSQL)
      {
        // A plan being created has no stored prices, so no solde tables are joined and every
        // markdown column selects literal zeros that format as one 0 price or 0 %.
        if (Metier.IsCreation())
        {
          bP1.ChampSQL = "'0', '0'";
          bPvs1.ChampSQL = "'0', '0', ma.t_symbole";
          bP2.ChampSQL = "'0', '0'";
          bPvs2.ChampSQL = "'0', '0', ma.t_symbole";
          bP3.ChampSQL = "'0', '0'";
          bPvs3.ChampSQL = "'0', '0', ma.t_symbole";
          bP4.ChampSQL = "'0', '0'";
          bPvs4.ChampSQL = "'0', '0', ma.t_symbole";
          bP5.ChampSQL = "'0', '0'";
          bPvs5.ChampSQL = "'0', '0', ma.t_symbole";
          bP6.ChampSQL = "'0', '0'";
          bPvs6.ChampSQL = "'0', '0', ma.t_symbole";

          // Added column 0 is the appearance flag read by procGT. Added column 1 is the criterion
          // number read by _GenericLieurFiche.
          browseListe.SqlAddColSelect = "false :: boolean, MIN(c.no_critmod)";
        }
        else
        {

          // soldage
          bP1.ChampSQL = "MIN(1 - SDIV(COALESCE(sp.pvs1, a.pva), a.pva)), MAX(1 - SDIV(COALESCE(sp.pvs1, a.pva), a.pva))";
          // A missing sale price falls back to a.pva, which gives 1 - pva/pva, so 0 % discount,
          // while the price column shows 0. Example: pva 50 and pvs1 40 give 1 - 0.8 = 0.2, shown
          // as 20 %.
          bPvs1.ChampSQL = "MIN(COALESCE(sp.pvs1, 0)), MAX(COALESCE(sp.pvs1, 0)), ma.t_symbole";
          bP2.ChampSQL = "MIN(1 - SDIV(COALESCE(sp.pvs2, a.pva), a.pva)), MAX(1 - SDIV(COALESCE(sp.pvs2, a.pva), a.pva))";
          bPvs2.ChampSQL = "MIN(COALESCE(sp.pvs2, 0)), MAX(COALESCE(sp.pvs2, 0)), ma.t_symbole";
          bP3.ChampSQL = "MIN(1 - SDIV(COALESCE(sp.pvs3, a.pva), a.pva)), MAX(1 - SDIV(COALESCE(sp.pvs3, a.pva), a.pva))";
          bPvs3.ChampSQL = "MIN(COALESCE(sp.pvs3, 0)), MAX(COALESCE(sp.pvs3, 0)), ma.t_symbole";
          bP4.ChampSQL = "MIN(1 - SDIV(COALESCE(sp.pvs4, a.pva), a.pva)), MAX(1 - SDIV(COALESCE(sp.pvs4, a.pva), a.pva))";
          bPvs4.ChampSQL = "MIN(COALESCE(sp.pvs4, 0)), MAX(COALESCE(sp.pvs4, 0)), ma.t_symbole";
          bP5.ChampSQL = "MIN(1 - SDIV(COALESCE(sp.pvs5, a.pva), a.pva)), MAX(1 - SDIV(COALESCE(sp.pvs5, a.pva), a.pva))";
          bPvs5.ChampSQL = "MIN(COALESCE(sp.pvs5, 0)), MAX(COALESCE(sp.pvs5, 0)), ma.t_symbole";
          bP6.ChampSQL = "MIN(1 - SDIV(COALESCE(sp.pvs6, a.pva), a.pva)), MAX(1 - SDIV(COALESCE(sp.pvs6, a.pva), a.pva))";
          bPvs6.ChampSQL = "MIN(COALESCE(sp.pvs6, 0)), MAX(COALESCE(sp.pvs6, 0)), ma.t_symbole";

          // init
          if (!_Detail)
            sb_sql.Append("LEFT JOIN soldemagasin AS sm ON(a.no_magasin = sm.no_magasin AND sm.quarantaine = 0) ");
          else
            sb_sql.AppendFormat("LEFT JOIN soldemagasin AS sm ON(a.no_magasin = sm.no_magasin AND sm.no_soldeentete = {0} AND sm.quarantaine = 0) ", Metier.GetSoldeEnteteNoSoldeEntete());

          // Prices come only from the soldemagasin rows joined above. In detail mode the header
          // filter sits in the join, so models without prices still appear. In plan mode it is
          // applied in SqlAddWhere instead.
          sb_sql.Append("LEFT JOIN soldeprix AS sp ON(a.no_article = sp.no_article AND sp.no_soldemagasin = sm.no_soldemagasin AND sp.quarantaine = 0) ");

          // The database function returnconcurrencesolde receives every article number of the row
          // and the current header number; its result is the flag that procGT uses for Apparence
          // 3.
          browseListe.SqlAddColSelect = 
              string.Format("returnconcurrencesolde(array_accum(sp.no_article) :: bigint[], {0}), MIN(c.no_critmod)", 
              Metier.GetSoldeEnteteNoSoldeEntete());
        }
        // table pour tout visuelle
        if (IsCritMod)
        {
          // The level, season and collection tables are reached through the criterion, so they are
          // joined only in criterion mode.
          sb_sql.Append("LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) ");
          sb_sql.Append("LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) ");
          sb_sql.Append("LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) ");
          sb_sql.Append("LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) ");
          sb_sql.Append("LEFT JOIN saison AS s ON(s.no_saison = c.no_saison) ");
          sb_sql.Append("LEFT JOIN collection as col ON(col.no_collection = c.no_collection) ");
          bNiveau1.ChampSQL = "n1.libelle";
          bNiveau2.ChampSQL = "n2.libelle";
          bNiveau3.ChampSQL = "n3.libelle";
          bNiveau4.ChampSQL = "n4.libelle";
          bSaison.ChampSQL = "s.libelle";
          bCollection.ChampSQL = "col.libelle";
          bLibelleCrit.ChampSQL = "c.libelle";
          bNiveau1.NonVisible = false;
          bNiveau2.NonVisible = false;
          bNiveau3.NonVisible = false;
          bNiveau4.NonVisible = false;
          bSaison.NonVisible = false;
          bCollection.NonVisible = false;
          bLibelleCrit.NonVisible = false;

          // The reference field is what ChampDeReference returns for the selected row: a criterion
          // number here, a model number in the other branch. Selection and double-click depend on
          // it.
          browseListe.SqlChampDeReference = "c.no_critmod";
        }
        else
        {
          // Without the criterion joins, the aliases n1 to n4, s and col do not exist, so these
          // columns must select an empty literal to keep the query valid.
          bNiveau1.ChampSQL = "''";
          bNiveau2.ChampSQL = "''";
          bNiveau3.ChampSQL = "''";
          bNiveau4.ChampSQL = "''";
          bSaison.ChampSQL = "''";
          bCollection.ChampSQL = "''";
          bLibelleCrit.ChampSQL = "''";
          bNiveau1.NonVisible = true;
          bNiveau2.NonVisible = true;
          bNiveau3.NonVisible = true;
          bNiveau4.NonVisible = true;
          bSaison.NonVisible = true;
          bCollection.NonVisible = true;
          bLibelleCrit.NonVisible = true;
          browseListe.SqlChampDeReference = "m.no_modele";
        }
        // Repaints the list so the visibility changes made here show at once.
        this.browseListe.Invalidate();

        // Liste 2
        browseListe.SqlAddTable = sb_sql.ToString();

        // In plan mode with a saved plan, the where clause also requires a soldeprix row for the
        // current header. This drops rows without prices, whereas creation and detail mode only
        // restrict to the metier's stores.
        if (!_Detail)
          if(!Metier.IsCreation())
          browseListe.SqlAddWhere = 
              string.Format("a.no_magasin in({0}) AND sm.no_soldeentete = {1} AND sp.no_soldemagasin = sm.no_soldemagasin",
                DalvaFen.StringSQL.GenerationIN(Metier.GetMagasinNoMagasins()), Metier.GetSoldeEnteteNoSoldeEntete());
          else
            browseListe.SqlAddWhere =
                 string.Format("a.no_magasin in({0})",
                   DalvaFen.StringSQL.GenerationIN(Metier.GetMagasinNoMagasins()));
        else
          browseListe.SqlAddWhere = string.Format("a.no_magasin in({0})", DalvaFen.StringSQL.GenerationIN(Metier.GetMagasinNoMagasins()));
        
        // The query is only run once the block is initialised, visible and asked to reload.
        // Otherwise the new SQL waits for the next GeneListe.
        if (_Init && this.Visible && GeneList)
          browseListe.GeneListe();
      }
    }
    /// <summary>
    /// Event : public événement RadioButton modèle
    /// </summary>
    /// <param name="sender">
    /// Object ayant lancé l'événement
    /// </param>
    /// <param name="e">
    /// Argument de la classe EventArgs
    /// </param>
    void vRadioModele_CheckedChanged(object sender, EventArgs e)
    {
      // Before _Init, radio changes made during setup only update the saved type, not the query.
      if (_Init)
        this._CalculQuery(!this.vRadioModele.Checked, true);
      // With an explicit list (_Modif) the mode was forced, so it is not saved as the user's
      // preferred list type.
      if(!_Modif)
      {
        PlanSolde ps = this.FindForm() as PlanSolde;
        if (ps != null)
        {
          ps.SauvTypeListe(!this.vRadioModele.Checked);
        }
      }
    }

    /// <summary>
    /// Event : changement d'item sélectionnée
    /// </summary>
    /// <param name="sender">
    /// Object ayant lancé l'événement
    /// </param>
    /// <param name="e">
    /// Argument de la classe EventArgs
    /// </param>
    void browseListe_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Only a hosted, visible detail block loads rows into the metier. The plan list ignores
      // selection changes.
      if (this.Parent != null)
      {
        if (_Detail && this.Visible)
        {

          if (browseListe.SelectValide())
          {
            // lancement du traitement metier pour le detail des modeles pour Critmod
            // chargement de la liste des articles
            string no = Convert.ToString(browseListe.ChampDeReference);
            // The mode and the reference number are captured before the background work starts, so
            // the work does not read the UI controls.
            bool iscritmod = !this.vRadioModele.Checked;
            DesignProgress.Traitment traitement = new DesignProgress.Traitment();
            traitement.TraitmentProc += (source, Stats) =>
              {
                if (iscritmod)
                  Metier.LoadCritMod(new LienSGBDM.ContexteFrontEnd(source), no);
                else
                  Metier.LoadModele(new LienSGBDM.ContexteFrontEnd(source), no);
              };
            // LoadCritMod or LoadModele runs through a Traitment tied to the form. An invalid
            // selection clears the metier's model instead.
            traitement.BeginExecute(this.FindForm());
          }
          else
            Metier.ClearModele();
        }
      }

    }
    /// <summary>
    /// Runs before the list is regenerated. In detail mode it empties the metier's loaded model so
    /// that no stale detail shows while the rows reload.
    /// </summary>
    void browseListe_EventAvantGesliste(object sender, EventArgs e)
    {
      if (this.Parent != null)
      {
        if (_Detail && this.Visible)
        {
          Metier.ClearModele();
        }
      }
    }

    /// <summary>
    /// Event : changement du global Barre de Code
    /// </summary>
    /// <param name="sender">
    /// Object ayant lancé l'événement
    /// </param>
    /// <param name="e">
    /// Argument de la classe EventArgs
    /// </param>
    private void vTextBoxCB_EvRechercheTerminee(object sender, LectureCodeBarres.EventArgsSelect e)
    {
      // The search result is expected to be an article result; the Modele filter field is given
      // its criterion number.
      LectureCodeBarres.QueVeuxTu.RetourArticle ra = (LectureCodeBarres.QueVeuxTu.RetourArticle)e.Parametre;
      string f = "Modele";

      // Stops any search still running on the list before the filter is replaced.
      browseListe.CancelRecherche();

      Filters.FilterComponent fi = browseListe.CurrentFilter;
      if (fi == null)
        return;

      // Resetting and then whitelisting leaves the filter with exactly one value, the scanned
      // criterion.
      fi.ResetFilter();
      fi.ExcludeAll(f);
      fi.Include(f, ra.No_CritMod);
      browseListe.SetFilters(fi.XMLFilter);

      browseListe.ActiveFocus = true;
      // The list is reloaded with the scanned criterion number passed in, after the focus flag is
      // set.
      browseListe.GeneListe(ra.No_CritMod);
    }

    /// <summary>
    /// Event : double click sur la liste
    /// </summary>
    /// <param name="sender">
    /// Object ayant lancé l'événement
    /// </param>
    /// <param name="e">
    /// Argument de la classe EventArgs
    /// </param>
    private void browseListe_DoubleClick(object sender, EventArgs e)
    {
      // Only the plan list reacts to a double-click. It filters the detail block held by the
      // PlanSolde form, not this block.
      if (!_Detail)
      {
        // redirection vers le detail d'un plan
        PlanSolde ps = this.FindForm() as PlanSolde;
        if (ps != null)
        {
          BlockListeSolde blocklistesolde = (BlockListeSolde)ps._Prix.BlockListe.Block;
          // The detail filter is cleared and then set to exclude everything, so only the criteria
          // added below stay visible.
          blocklistesolde.browseListe.CurrentFilter.XMLFilter = "";
          blocklistesolde.browseListe.CurrentFilter.ExcludeAll("Modele");

          bool isCritMod = !this.vRadioModele.Checked;
          string no = Convert.ToString(browseListe.ChampDeReference);
          if (isCritMod)
          {
            // In criterion mode the row's reference is already a criterion number, so the panels
            // switch at once.
            blocklistesolde.browseListe.CurrentFilter.Include("Modele", no);
            ForcePanneaux(ps._Mass, ps._Prix);
          }
          else
          {
            // In model mode the model's criterion numbers are read in the background and added
            // once the read completes.
            List<long> ListeCritmod = new List<long>();
            DesignProgress.Traitment traitement = new DesignProgress.Traitment();
            traitement.TraitmentProc += (source, Stats) =>
            {
              long no_modele;
              // If the reference is not a number, no_modele stays 0 and the query looks for model
              // 0.
              long.TryParse(no, out no_modele);
              SQLDirectReader read = new SQLDirectReader(SGBDM.ListeConnexions, 
                string.Format("SELECT no_critmod FROM critmod WHERE no_modele = {0}", no_modele));
              read.DatasTraitment += (reader, data) =>
                {
                  while (data.DataReader.Read())
                  {
                    // Checked on each row so the read can be cancelled between rows.
                    read.CancelCheck();
                    ListeCritmod.Add(data.DataReader.GetInt64(0));
                  }
                };
              read.Execute(source);
            };
            traitement.TraitmentComplete += (DesignProgress.Traitment source, Exception Error, ref bool ExceptionHandled) =>
              {
                // If the read fails, the detail filter still excludes everything and the panels do
                // not switch.
                if (Error == null)
                {
                  string s_critmod;
                  foreach (long l in ListeCritmod)
                  {
                    s_critmod = l.ToString();
                    blocklistesolde.browseListe.CurrentFilter.Include("Modele", s_critmod);
                  }
                  ForcePanneaux(ps._Mass, ps._Prix);
                }
              };
            traitement.BeginExecute(this.FindForm());
          }
        }
      }
    }

    #endregion

  }
}
