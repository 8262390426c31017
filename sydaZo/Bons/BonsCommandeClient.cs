/*
 * Builds a report of customer orders, grouped by order, then product, then detail, with ordered
 * and cancelled quantities, unit price and line total. The report is given either orders already
 * loaded or only their numbers, and in the second case OnBuild loads the orders when it runs.
 * OnBuild clears some report options, rebuilds the level and column schema, then adds one data row
 * for each detail whose ordered quantity exceeds its cancelled quantity. FindCde searches only the
 * orders held by the report, so it finds nothing before they are loaded.
 */
using System;

namespace sydaZo.Bons
{
  public class BonsCommandeClient : VReport.VReport
  {
    #region Constructeur

    /// <summary>
    /// Stores the given orders as they are. The order-number list stays empty, so OnBuild uses
    /// these orders and loads nothing.
    /// </summary>
    public BonsCommandeClient(TemplateObjet.ParamsControl.IParamsValues UserParams, params sydaZo.GestionCdes.CommandeClient[] CdeClient)
      : base(UserParams)
    {
      this._CdeClient = CdeClient;
    }

    /// <summary>
    /// Stores only order numbers. The order array stays empty, which is what makes OnBuild load the
    /// orders from these numbers.
    /// </summary>
    public BonsCommandeClient(TemplateObjet.ParamsControl.IParamsValues UserParams, params string[] No_CdeClient) :
      base(UserParams)
    {
      this._NoCdeClient = No_CdeClient;
    }

    #endregion //Constructeur

    #region Accesseur

    /// <summary>
    /// This translated label is reused in the report name and in the progress title, both built as
    /// "Edition des {0}".
    /// </summary>
    public override string ToString()
    {
      return LoadResources.LoadPack.Translate("Bons de commande client");
    }

    #endregion

    #region Methods

    public override VReport.Formaters.VReportFormater CreateDefaultFormater()
    {
      return new PFormatBonCdeCli(this);
    }

    /// <summary>
    /// Scans the held orders in sequence and compares each NoCde with Key.ToString(). It returns
    /// the first match, or null when none matches. Key must not be null, since ToString is called
    /// on it. With the number-based constructor the array stays empty until OnBuild has loaded the
    /// orders, so earlier calls return null.
    /// </summary>
    public sydaZo.GestionCdes.CommandeClient FindCde(object Key)
    {
      foreach (sydaZo.GestionCdes.CommandeClient Cde in this._CdeClient)
        if (Cde.NoCde == Key.ToString())
          return Cde;
      return null;
    }

    #endregion //Methods

    #region Private Members

    /// <summary>
    /// Both arrays start empty rather than null, so the Length check and the loops in OnBuild work
    /// whichever constructor was used.
    /// </summary>
    private string[] _NoCdeClient = new string[0];
    private sydaZo.GestionCdes.CommandeClient[] _CdeClient = new sydaZo.GestionCdes.CommandeClient[0];

    #endregion //Private Members

    #region Build

    /// <summary>
    /// Declares the two progress steps that OnBuild later selects by index, 0 while loading and 1
    /// when done.
    /// </summary>
    public override void OnCreateTraitment(TemplateObjet.ProgressTraitment TraitmentToUpdate)
    {
      TraitmentToUpdate.Title = LoadResources.LoadPack.StringFormat("Edition des {0}", this.ToString());
      TraitmentToUpdate.Stats.AddStep(new TemplateObjet.ProgressStep(LoadResources.LoadPack.Translate("Chargement des données"), LoadResources.LoadPack.Translate("Téléchargement des informations et construction des bons..."), false));
      TraitmentToUpdate.Stats.AddStep(new TemplateObjet.ProgressStep(LoadResources.LoadPack.Translate("Mise en forme des données"), LoadResources.LoadPack.Translate("Les données collectées sont triées et mises en forme pour vous être présentées"), false));
    }

    protected override VReport.ReportDatas.DataSet OnBuild(RepGestionSQL.ISqlConnectionsPool SQLLink, TemplateObjet.ProgressTraitment BuildTraitment, System.Globalization.CultureInfo RenderCulture)
    {
      BuildTraitment.Stats.ChangeToStep(0, 3);

      this.SetName(LoadResources.LoadPack.StringFormat("Edition des {0}", this.ToString()));

      // Supression des options par défaut
      this.Options &= ~VReport.Constantes.ReportOptions.AfficheTotal;
      this.Options &= ~VReport.Constantes.ReportOptions.ColumnTotals;
      this.Options &= ~VReport.Constantes.ReportOptions.AfficheSousTotaux;
      this.Options &= ~VReport.Constantes.ReportOptions.AfficheSousTotaux;
      this.Options &= ~VReport.Constantes.ReportOptions.Agregat;

      this.Options |= VReport.Constantes.ReportOptions.AllowFieldDuplication;

      // The schema is rebuilt on every build, before the DataSet is constructed with this report
      // as an argument.
      this.ConstructReportSchema(BuildTraitment, RenderCulture);
      VReport.ReportDatas.DataSet Datas = new VReport.ReportDatas.DataSet(BuildTraitment, SQLLink, this, RenderCulture);

      // Orders are loaded from the stored numbers only when none were passed in. The result
      // replaces the empty array, so FindCde can see it afterwards and a later build reuses it
      // without loading again.
      if (this._CdeClient.Length == 0)
        this._CdeClient = sydaZo.GestionCdes.CommandeClient.CreateFromNoCdesClient(BuildTraitment, SQLLink, this.UserParams, this._NoCdeClient);

      // Walks each order, then each of its lines, then each detail of a line. A detail gives a row
      // only when ordered minus cancelled is positive. With 5 ordered and 2 cancelled, 3 remain,
      // and at a unit price of 10 the total is 3 × 10 = 30. With 4 ordered and 4 cancelled the
      // detail is skipped. The eleven values match, in count and order, the three levels and eight
      // columns set up in ConstructReportSchema.
      foreach (var Cde in _CdeClient)
        foreach (var Ligne in Cde)
          foreach (var Detail in Ligne)
            if (Detail.Qte_cde - Detail.Qte_annul > 0)
              Datas.AddData(Cde.NoCde, Ligne.Produit.NoCritmod, Detail.NoDetail, Ligne.Produit.NoSequencePhoto, Ligne.Produit.CodeModele, Convert.ToInt64(Ligne.Produit.NoCritmod), Detail.Taille.Libelle, Detail.Qte_cde, Detail.Qte_annul, Detail.Pvuttc, (Detail.Qte_cde - Detail.Qte_annul) * Detail.Pvuttc);

      // Moves to the second progress step declared in OnCreateTraitment and counts one unit done
      // before returning the filled data set.
      BuildTraitment.Stats.ChangeToStep(1, 3);
      BuildTraitment.Stats.CurrentNbMade++;

      return Datas;
    }

    /// <summary>
    /// Clearing the three collections first keeps a second build from stacking new levels and
    /// columns on top of the old ones.
    /// </summary>
    protected virtual void ConstructReportSchema(TemplateObjet.ProgressTraitment LoadTraitment, System.Globalization.CultureInfo Culture)
    {
      this.ColumnsDesc.Clear();
      this.LevelsDesc.Clear();
      this.DetailsDesc.Clear();

      // Entête du tableau
      this.Description[Culture] = LoadResources.LoadPack.Translate(Culture, "Bons de préparation");
      this.RefTitle[Culture] = LoadResources.LoadPack.Translate(Culture, "No Bon.");

      // Lignes

      ushort Order = 0;

      // The single Order counter runs across levels and columns. The three levels take 0 to 2 and
      // the eight columns continue from 3 to 10.
      VReport.Configuration.LevelParameter Level = null;
      VReport.Configuration.ColumnParameter Column = null;

      // The first level groups rows by order number, which OnBuild supplies as Cde.NoCde.
      Level = new VReport.Configuration.LevelParameter();
      Level.UID = "{NO_BON}";
      Level.Order = Order++;
      Level.Type = VReport.Constantes.ElementFieldType.CodeBon;
      Level.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Bon");
      Level.ProvideTotal = true;
      this.LevelsDesc.Add(Level);

      // The product level, keyed by NoCritmod, is the only level without ProvideTotal.
      Level = new VReport.Configuration.LevelParameter();
      Level.UID = "{NOCRITMOD}";
      Level.Order = Order++;
      Level.Type = VReport.Constantes.ElementFieldType.Texte;
      Level.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Produit");
      Level.ProvideTotal = false;
      this.LevelsDesc.Add(Level);

      // The third level is keyed by the detail number, the third value passed to AddData.
      Level = new VReport.Configuration.LevelParameter();
      Level.UID = "{TAILLE}";
      Level.Order = Order++;
      Level.Type = VReport.Constantes.ElementFieldType.Texte;
      Level.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Article");
      Level.ProvideTotal = true;
      this.LevelsDesc.Add(Level);

      // Colonnes

      Column = new VReport.Configuration.ColumnParameter();
      // This column receives the product's photo sequence number.
      Column.UID = "{PHOTO}";
      Column.CreateNoFormulaColumns(VReport.Constantes.ElementFieldType.Image, VReport.Constantes.VReportAgregatMode.Invariant);
      Column.Order = Order++;
      Column.ClearZeros = true;
      Column.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Photo");
      Column.ProvideTotal = true;
      this.ColumnsDesc.Add(Column);

      Column = new VReport.Configuration.ColumnParameter();
      Column.UID = "{CODE_MODELE}";
      Column.CreateNoFormulaColumns(VReport.Constantes.ElementFieldType.Texte, VReport.Constantes.VReportAgregatMode.Invariant);
      Column.Order = Order++;
      Column.ClearZeros = true;
      Column.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Référence");
      Column.TextTransformation = VReport.Constantes.TextTransformations.Upper;
      Column.NormalStyle.TextStyle = System.Drawing.FontStyle.Bold;
      Column.ProvideTotal = true;
      this.ColumnsDesc.Add(Column);

      Column = new VReport.Configuration.ColumnParameter();
      // The row supplies no_critmod as a 64-bit number. LibRequest returns, for each critmod row,
      // its no_critmod, an empty second field and the composed text.
      Column.UID = "{DESC_MODELE}";
      Column.CreateNoFormulaColumns(VReport.Constantes.ElementFieldType.Texte, VReport.Constantes.VReportAgregatMode.Invariant);
      Column.Order = Order++;
      Column.ClearZeros = true;
      Column.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Description");
      Column.TextTransformation = VReport.Constantes.TextTransformations.Capitalize;
      Column.ProvideTotal = true;
      // The text is built from nested ADDSTR calls. The upper-case model code comes first, then
      // '-', then the four niveau labels separated by spaces. The model label and the critmod
      // label follow, each on a new line. Because '\n' is a C# escape, the SQL text holds an
      // actual newline inside the quotes.
      string Sequence = "ADDSTR(UPPER(m.code_modele), '-', ADDSTR(n1.libelle,' ', ADDSTR(n2.libelle, ' ', ADDSTR(n3.libelle, ' ', n4.libelle))))";
      Sequence = "ADDSTR(" + Sequence + ", '\n', m.libelle)";
      Sequence = "ADDSTR(" + Sequence + ", '\n', c.libelle)";
      // The LEFT JOINs keep a critmod row even when its model or one of its niveau rows is
      // missing.
      Column.LibRequest = "SELECT no_critmod, '', " + Sequence + " FROM critmod AS c" +
                          " LEFT JOIN modele AS m ON (m.no_modele = c.no_modele)" +
                          " LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = c.no_niveau1)" +
                          " LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = c.no_niveau2)" +
                          " LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = c.no_niveau3)" +
                          " LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = c.no_niveau4)";
      // This value is read before Add, so it is the index this column receives. Photo is 0 and
      // reference is 1, so description is 2.
      this.AutoSizeableColumn = this.ColumnsDesc.Count;
      this.ColumnsDesc.Add(Column);

      Column = new VReport.Configuration.ColumnParameter();
      Column.UID = "{TAILLE}";
      Column.CreateNoFormulaColumns(VReport.Constantes.ElementFieldType.Texte, VReport.Constantes.VReportAgregatMode.Invariant);
      Column.Order = Order++;
      Column.ClearZeros = true;
      Column.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Taille");
      Column.TextTransformation = VReport.Constantes.TextTransformations.Upper;
      Column.NormalStyle.TextStyle = System.Drawing.FontStyle.Bold;
      Column.ProvideTotal = true;
      this.ColumnsDesc.Add(Column);

      Column = new VReport.Configuration.ColumnParameter();
      Column.CreateNoFormulaColumns(VReport.Constantes.ElementFieldType.Quantity, VReport.Constantes.VReportAgregatMode.Sum);
      Column.Order = Order++;
      Column.ClearZeros = true;
      Column.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Qté. commandée");
      Column.UID = "{QTYCDE}";
      Column.ProvideTotal = true;
      this.ColumnsDesc.Add(Column);

      Column = new VReport.Configuration.ColumnParameter();
      Column.CreateNoFormulaColumns(VReport.Constantes.ElementFieldType.Quantity, VReport.Constantes.VReportAgregatMode.Sum);
      Column.Order = Order++;
      Column.ClearZeros = true;
      Column.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Qté. annulée");
      Column.UID = "{QTYANN}";
      Column.ProvideTotal = true;
      this.ColumnsDesc.Add(Column);

      Column = new VReport.Configuration.ColumnParameter();
      Column.CreateNoFormulaColumns(VReport.Constantes.ElementFieldType.Money, VReport.Constantes.VReportAgregatMode.Sum);
      Column.Order = Order++;
      Column.ClearZeros = true;
      Column.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "P.V.U. TTC");
      Column.UID = "{PVUTTC}";
      Column.ProvideTotal = true;
      this.ColumnsDesc.Add(Column);

      // This column gets the value already computed in OnBuild as (ordered − cancelled) × unit
      // price, not a formula.
      Column = new VReport.Configuration.ColumnParameter();
      Column.CreateNoFormulaColumns(VReport.Constantes.ElementFieldType.Money, VReport.Constantes.VReportAgregatMode.Sum);
      Column.Order = Order++;
      Column.ClearZeros = true;
      Column.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "P.V. total");
      Column.UID = "{PVTOTAL}";
      Column.ProvideTotal = true;
      this.ColumnsDesc.Add(Column);
    }

    #endregion //Build
  }
}
