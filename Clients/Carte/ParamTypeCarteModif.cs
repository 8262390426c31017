/*
 * Edits one card-type record stored in the "typecarte" table. Creation builds a new type with
 * empty selectors, while modification loads the type by reference and works on a clone of its
 * selectors. Card options come from XML held in the record's ParamObject, or are built fresh when
 * there is none. Both paths set an article filter source and defer filling the controls until the
 * host form is shown, when a serialized snapshot of the options is also taken. CheckData validates
 * the name, the shops and the tier lists of the loyalty or points options before saving.
 */
using ObnoTor;
using AvControl;
using AvTextBox;
using Browse;
using ExtractionWindow;
using Filters;
using GestionBase.Carte;
using GestionBase.ClassWrite;
using Listes;
using LoadResources;
using LienSGBDM.UIs;
using Parametre;
using Parametrage.Controls;
using DalvaFen;
using RepGestionSQL;
using Templates;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateRecord;
using MelnoBex;
using MelnoBex.Templates;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Clients.Carte
  {
  /// <summary>
  /// Modification d'un type de carte.
  /// </summary>
  public partial class ParamTypeCarteModif : RecordTClassWrite
  {
    /// <summary>
    /// Contient les options de carte.
    /// </summary>
    private TOptionCarte _OptionCarteSelect = null;
    // The loaded options as the record writes them: written again only when they changed
    private string _ParamObjectCharge = null;

    /// <summary>
    /// Contient les sélecteurs.
    /// </summary>
    private TSelecteurs _Selecteurs = null;

    /// <summary>
    /// Record under edit: replaced by CreationTClassWrite on creation and by
    /// ModificationTClassWrite on modification, and also read by DataLoaded.
    /// </summary>
    private TTypeCarte _TypeCarte;
    private SchemaTextBox vLibelle;
    private VLabel vLabel1;
    private VLabel vLabel2;
    private AvComboBoxEnum avTypeCarte;
    private VTabControl vTabTypeCarte;
    private VTabPage vCommun;
    private VTabPage vRemise;
    private VTabPage vFidelite;
    private VTabPage vPoint;
    private VTextBox vEncodage;
    private VCheckBox vCheckCodage;
    private VCheckBox vCheckAutoEdite;
    private AvComboBoxEnum avValidite;
    private VLabel vLabel3;
    private VNumericUpDown vNumericNbj;
    private VTextBox vScriptDate;
    private VLabel vFix;
    private VLabel vNbj;
    private VTextBox vMessageFin;
    private VLabel vLabel4;
    private VTabPage vFiltre;
    private FiltersControl filters;
    private VCheckBox vCheckFiltre;
    private VLabel vLabel5;
    private VNumericUpDown vNumericRemise;
    private AvComboBoxEnum avFideliteDeclancheur;
    private VLabel vLabel6;
    private VCheckBox vCheckSansSolde;
    private VNumericUpDown vFidelitePaliers;
    private BListView ListeFideliteSeuil;
    private BColumnHeader bColumnHeader1;
    private BColumnHeader bFideliteSeuil;
    private VTabControl vFideliteCalcul;
    private VTabPage vTabFildeliteCAvantage;
    private VTabPage vFideliteAvantage;
    private VSeparator vSeparator1;
    private VCheckBox vFideliteRepate;
    private AvComboBoxEnum avFideliteAvantage;
    private VCheckBox vFideliteCadeaux;
    private VTabControl vFideliteTabAvantage;
    private VTabPage vFideliteTabCadeaux;
    private VTabPage vFideliteTabP100;
    private VTabPage vFideliteTabMontanFix;
    private VTabPage vFideliteTabMessage;
    private VTabPage vFideliteTabSArticle;
    private VTextBox vMessageTicket;
    private BListView ListeFideliteCadeaux;
    private VSplitContainer vSplitContainer1;
    private BrowseClassWrites TWListeFideliteCadeaux;
    private VCheckBox vEnChequeP100;
    private BListView ListFidelitePourcentage;
    private VCheckBox vEnChequeMontant;
    private BListView ListFideliteMontant;
    private VButtonTemplate vBFASup;
    private VButtonTemplate vBFAModif;
    private VButtonTemplate vBFACreate;
    private BrowseClassWrites TWListeFideliteArticle;
    private VButtonTemplate vBFCSup;
    private VButtonTemplate vBFCModif;
    private VButtonTemplate vBFCCreate;
    private VTabControl vPointCalcul;
    private VTabPage vTabPointCAvantage;
    private VCheckBox vPointRepate;
    private VNumericUpDown vPointPaliers;
    private VLabel vLabel15;
    private VSeparator vSeparator3;
    private AvComboBoxEnum avPointDeclancheur;
    private VLabel vLabel14;
    private VTabPage vPointAvantage;
    private BListView ListePointSeuil;
    private BColumnHeader bColumnHeader13;
    private BColumnHeader bPointSeuil;
    private BColumnHeader bColumnHeader12;
    private VCheckBox vPointMontant;
    private VCheckBox vPointCadeaux;
    private VTabControl vPointTabAvantage;
    private VTabPage vPointTabCadeaux;
    private VButtonTemplate vBPCSup;
    private VButtonTemplate vBPCModif;
    private VButtonTemplate vBPCCreate;
    private BrowseClassWrites TWListePointCadeaux;
    private VTabPage vPointTabMontant;
    private BListView ListPointMontant;
    private BColumnHeader bColumnHeader15;
    private BColumnHeader bColumnHeader16;
    private VCheckBox vEnChequeCadeaux;
    private BColumnHeader bColumnHeader17;
    private VLabel vLabel8;
    private BColumnHeader bPalier2;
    private BColumnHeader bColumnHeader3;
    private BColumnHeader bColumnHeader4;
    private BColumnHeader bColumnHeader2;
    private BColumnHeader bColumnHeader5;
    private BColumnHeader bColumnHeader9;
    private BColumnHeader bColumnHeader8;
    private BColumnHeader bColumnHeader6;
    private BColumnHeader bColumnHeader7;
    private BColumnHeader bColumnHeader10;
    private BColumnHeader bType;
    private BColumnHeader bValeur;
    private VTabPage vmMagasin;
    private AvMultiMag avMultiMagasin;
    private VNumericUpDown vNCreationCarte;
    private VLabel vLabel10;
    private FrontEndFilterComponent extractComponent1;
    private VLabel vLabel7;
    private VCheckBox vCheckSansRemise;
    private VButton vSModele;
    private VCheckBox vCheckArtErr;

    /// <summary>
    /// contient la liste des erreurs après vérification.
    /// </summary>
    private List<VCtrlHotSpot> _ListeErreur = new List<VCtrlHotSpot>();
    private VTabPage vTArrondi;
    private ControlArrondi controlArrondi1;
    private VButtonTemplate vSuppPoint;
    private VButtonTemplate vAddPoint;
    private VCheckBox vCheckAutoChange;
    private VCheckBox vCheckCompteur;

    /// <summary>
    /// Indicateur d'erreur de cohérence.
    /// </summary>
    private bool _ErreurCoherence = false;
    private VCheckBox vCheckCadeuxSup;
    private VCheckBox vCheckResetFidelite;
    private VCheckBox vCheckResetPoint;
    private VCheckBox vCheckResetPointPoint;
    private VCheckBox vPointPourcentage;
    private BListView ListPointPourcentage;
    private VTabPage vPointTabPourcentage;
    private VButtonTemplate vSuppPointP;
    private VButtonTemplate vAddPointP;
    private VCheckBox vEnChequeCadeauxP;
    private BColumnHeader bColumnHeader11;
    private BColumnHeader bColumnHeader14;
    private IContainer components = null;

    /// <summary>
    /// Constructeur.
    /// </summary>
    public ParamTypeCarteModif()
      {
      // The designer controls must exist before the list input controls and row formatters below
      // are attached to them.
      InitializeComponent();

      // Every threshold, gift, amount and percentage list gets a numeric input control, so their
      // cells can be read with Convert.ToDecimal in CheckData.
      ListeFideliteSeuil.ControlSaisies.Add(new AvRControlNumerique());
      ListeFideliteCadeaux.ControlSaisies.Add(new AvRControlNumerique());
      ListePointSeuil.ControlSaisies.Add(new AvRControlNumerique());
      ListFideliteMontant.ControlSaisies.Add(new AvRControlNumerique());
      ListFidelitePourcentage.ControlSaisies.Add(new AvRControlNumerique());
      ListPointMontant.ControlSaisies.Add(new AvRControlNumerique());
      ListPointPourcentage.ControlSaisies.Add(new AvRControlNumerique());
      // The points percentage list is the only one given a second input control, AvRControlP100,
      // after its numeric one.
      ListPointPourcentage.ControlSaisies.Add(new AvRControlP100());

      // Row formatters for the selector browses: articles fill three columns, while both gift
      // browses share the two-column formatter.
      TWListeFideliteArticle.AppelLigneParLigne = _FormatArticle;
      TWListeFideliteCadeaux.AppelLigneParLigne = _FormatCadeau;
      TWListePointCadeaux.AppelLigneParLigne = _FormatCadeau;

      // The type column is shown through the TypeSelecteur enum formatter, while the value column
      // goes through _PValeur. That one receives the { Donnee, Type } pair that _FormatArticle
      // puts in the third cell.
      bType.procStyle = DalvaFen.ProcedureFormatage.CEnum<TypeSelecteur>.PEnum;
      bValeur.procStyle = _PValeur;

      // Lists the placeholders accepted by the date script box, translated before display.
      vToolTip.SetToolTip(vScriptDate, "<Day> Jour en cours\n<EndDay> Dernier jour du mois en cours\n<Month> Mois en cours\n<Year> Année en cours\n<YearPlus1> Année en cours + 1".Translate());
      }

    private void _FormatCadeau(TClassWrites ClassWrites, TClassWrite ClassWrite, Listes.BListViewItem Ligne)
      {
      // Casts to TSelecteur without checking, so the gift browses must only hold selectors. Column
      // 0 is the label and column 1 the raw value.
      Ligne.data[0].donnee = ((TSelecteur)ClassWrite).Libelle;
      Ligne.data[1].donnee = ((TSelecteur)ClassWrite).Donnee;
      }

    private void _FormatArticle(TClassWrites ClassWrites, TClassWrite ClassWrite, Listes.BListViewItem Ligne)
      {
      // The type goes in a one-element array so the enum formatter of bType gets it as Reader[0].
      Ligne.data[0].donnee = ((TSelecteur)ClassWrite).Libelle;
      Ligne.data[1].donnee = new object[] { ((TSelecteur)ClassWrite).Type };
      // Value and type travel together because _PValeur needs the type to choose its format.
      Ligne.data[2].donnee = new object[] { ((TSelecteur)ClassWrite).Donnee, ((TSelecteur)ClassWrite).Type };
      }

    private string _PValeur(IParamsValues UserParam, object[] Reader)
      {
      // Reader[1] is the type that _FormatArticle stores second in the array.
      TypeSelecteur Leny = (TypeSelecteur)Reader[1];
      // A Famille value is kept as a whole percentage. For example 15 is divided by 100 to give
      // 0.15, which "{0:p}" shows as fifteen percent in the current culture.
      if (Leny == TypeSelecteur.Famille)
        return string.Format("{0:p}", (decimal)Reader[0] / 100);

      // Other types use the user's decimal count. With TailleDecimal 2, a value of 1234.5 builds
      // the format "{0:n2}" and shows 1,234.50 with the culture's separators.
      return string.Format("{0:n" + Parametre.CurrentUser.Params.Comportement.TailleDecimal + "}", (decimal)Reader[0]);
      }

    /// <summary>
    /// Retourne le nom de la table Sql.
    /// </summary>
    protected override string GetSQLTableName()
      {
      // Name of the SQL table that the base class uses for this record.
      return "typecarte";
      }

    /// <summary>
    /// Créé un nouveau ClassWrite.
    /// </summary>
    protected override GestionBase.ClassWrite.TClassWrite CreationTClassWrite()
      {
      // A new type starts with an empty selector set. _Selecteurs must be set here because the
      // constructor leaves it null.
      _TypeCarte = new TTypeCarte();
      _Selecteurs = new TSelecteurs();
      return _TypeCarte;
      }

    /// <summary>
    /// Ouvre un ClassWrite déjà créé avec les valeurs.
    /// </summary>
    protected override GestionBase.ClassWrite.TClassWrite ModificationTClassWrite(SQLDirectReader LoadingTraitment)
      {
      // _Reference is converted to a string to look the type up, with the loading reader passed
      // through.
      _TypeCarte = TTypeCarte.CreateTypeCarte(Convert.ToString(_Reference), LoadingTraitment);
      // Edits are made on the object returned by Clone, not on the loaded type's own Selecteurs
      // property.
      _Selecteurs = (TSelecteurs)_TypeCarte.Selecteurs.Clone();
      return _TypeCarte;
      }

    /// <summary>
    /// Retourne le titre de la fenêtre pour une création.
    /// </summary>
    protected override string GetTitleOnCreate()
      {
      return "Création d'un type de carte".Translate();
      }

    /// <summary>
    /// Retourne le titre de la fenêtre pour une modification.
    /// </summary>
    protected override string GetTitleOnUpdate()
      {
      return "Modification d'un type de carte".Translate();
      }

    /// <summary>
    /// Charge les filtres.
    /// </summary>
    protected override void OnOpeningCreation()
      {
      base.OnOpeningCreation();
      // On creation the filter source is a plain list of article tables. DataLoaded sets a joined
      // source instead.
      extractComponent1.FilterQuery("FROM modele, critmod, categorie1, categorie2, categorie3, categorie4, niveau1, niveau2, niveau3, niveau4, marque, sous_famille, collection, saison");

      // A new type begins with default options. The option class picked later decides which branch
      // of CheckData runs.
      _OptionCarteSelect = new TOptionCarte();

      // Control filling is deferred until the host form is shown. FindForm() must return a form
      // here or this line throws.
      FindForm().Shown += ParamTypeCarteModif_Shown;
      }

    /// <summary>
    /// Vérifie la saisie du formulaire avant l'enregitrement des données.
    /// </summary>
    protected override bool CheckData()
      {
      // Called before this pass creates any hotspot.
      _SuppErreur();

      // Leb only goes from true to false and no check returns early, so every failing field gets
      // its hotspot in a single pass.
      bool Leb = true;

      if (vLibelle.Text == "")
        {
        // An empty name is refused. A name made only of spaces passes this check.
        new VCtrlHotSpot(vLibelle, "S'il vous plaît, indiquez un nom.".Translate());
        Leb = false;
        }

      // A true return from ControlSaisie counts as a failed shop check.
      if (avMultiMagasin.ControlSaisie(true))
        {
        Leb = false;
        }

      // Only the loyalty and points option classes get tier checks. Any other option class skips
      // straight to the coherence check.
      if (_OptionCarteSelect is TFidelite)
        {
        // The tier checks run only when the loyalty trigger is not ITicket.
        if ((Declancheur)avFideliteDeclancheur.SelectedItem != Declancheur.ITicket)
          {
          // AnnuleSaisie is called on each loyalty list before its rows are read below.
          ListeFideliteSeuil.AnnuleSaisie();
          ListFideliteMontant.AnnuleSaisie();
          ListFidelitePourcentage.AnnuleSaisie();
          ListeFideliteCadeaux.AnnuleSaisie();

          // Zero tiers is refused. Any non-zero count passes.
          if (vFidelitePaliers.ValueInt == 0)
            {
            new VCtrlHotSpot(vFidelitePaliers, "S'il vous plaît, indiquez une valeur.".Translate());
            Leb = false;
            }

          // Column 1 of each threshold row must be non-zero and must appear once. For example 100,
          // 200, 100 fails on the third row, and the loop stops at the first bad row, so one list
          // gets at most one hotspot.
          Dictionary<decimal, bool> DicSeuil = new Dictionary<decimal, bool>();
          for (int I = 0; I < ListeFideliteSeuil.Items.Count; I++)
            {
            decimal CurValue = Convert.ToDecimal(ListeFideliteSeuil.Items[I].data[1].donnee);

            if (DicSeuil.ContainsKey(CurValue) || CurValue == 0)
              {
              _ListeErreur.Add(new VCtrlHotSpot(ListeFideliteSeuil, "S'il vous plaît, indiquez une valeur d'un palier unique et non nulle.".Translate()));
              Leb = false;
              break;
              }
            DicSeuil.Add(CurValue, true);
            }

          // Only the list that matches the chosen benefit is checked. Benefit values not listed
          // here need nothing more.
          switch ((Avantage)avFideliteAvantage.SelectedItem)
            {
            case Avantage.Montant:
              {
              Dictionary<decimal, bool> DicSeuil2 = new Dictionary<decimal, bool>();
              for (int I = 0; I < ListFideliteMontant.Items.Count; I++)
                {
                decimal CurValue = Convert.ToDecimal(ListFideliteMontant.Items[I].data[1].donnee);

                if (DicSeuil2.ContainsKey(CurValue) || CurValue == 0)
                  {
                  _ListeErreur.Add(new VCtrlHotSpot(ListFideliteMontant, "S'il vous plaît, indiquez une valeur d'un palier unique et non nulle.".Translate()));
                  Leb = false;
                  break;
                  }
                DicSeuil2.Add(CurValue, true);
                }
              break;
              }
            // Both percentage benefits share the same list and the same uniqueness rule on column
            // 1.
            case Avantage.PourcentageTotal:
            case Avantage.PourcentageDebit:
              {
              Dictionary<decimal, bool> DicSeuil2 = new Dictionary<decimal, bool>();
              for (int I = 0; I < ListFidelitePourcentage.Items.Count; I++)
                {
                decimal CurValue = Convert.ToDecimal(ListFidelitePourcentage.Items[I].data[1].donnee);

                if (DicSeuil2.ContainsKey(CurValue) || CurValue == 0)
                  {
                  _ListeErreur.Add(new VCtrlHotSpot(ListFidelitePourcentage, "S'il vous plaît, indiquez une valeur d'un palier unique et non nulle.".Translate()));
                  Leb = false;
                  break;
                  }
                DicSeuil2.Add(CurValue, true);
                }
              break;
              }
            // A message benefit needs a non-empty ticket message instead of a list.
            case Avantage.TypeMessage:
              {
              if (vMessageTicket.Text == "")
                {
                new VCtrlHotSpot(vMessageTicket, "S'il vous plaît, indiquez un message.".Translate());
                Leb = false;
                }
              break;
              }
            }

          // Vérifie que l'on rentre au moins un cadeaux
          if (vFideliteCadeaux.Checked)
            {
            // Ticking gifts requires at least one article in the gift browse.
            if (TWListeFideliteCadeaux.ClassWrites.Count == 0)
              {
              _ListeErreur.Add(new VCtrlHotSpot(TWListeFideliteCadeaux, "S'il vous plaît, indiquez au moins un article.".Translate()));
              Leb = false;
              }
            // Column 1 of the gift tier list must also be non-zero and unique, with the same
            // first-error stop as above.
            Dictionary<decimal, bool> DicSeuil2 = new Dictionary<decimal, bool>();
            for (int I = 0; I < ListeFideliteCadeaux.Items.Count; I++)
              {
              decimal CurValue = Convert.ToDecimal(ListeFideliteCadeaux.Items[I].data[1].donnee);

              if (DicSeuil2.ContainsKey(CurValue) || CurValue == 0)
                {
                _ListeErreur.Add(new VCtrlHotSpot(ListeFideliteCadeaux, "S'il vous plaît, indiquez une valeur d'un palier unique et non nulle.".Translate()));
                Leb = false;
                break;
                }
              DicSeuil2.Add(CurValue, true);
              }
            }
          }
        }
      else if (_OptionCarteSelect is TPoint)
        {
        // As for loyalty, the points checks run only when the trigger is not ITicket.
        if ((Declancheur)avPointDeclancheur.SelectedItem != Declancheur.ITicket)
          {
          ListePointSeuil.AnnuleSaisie();
          ListPointMontant.AnnuleSaisie();
          ListPointPourcentage.AnnuleSaisie();
          TWListePointCadeaux.AnnuleSaisie();

          if (vPointPaliers.ValueInt == 0)
            {
            new VCtrlHotSpot(vPointPaliers, "S'il vous plaît, indiquez une valeur.".Translate());
            Leb = false;
            }

          // Each points threshold row has two columns, 1 and 2, and each is checked on its own.
          // Rows (100, 10) and (200, 10) fail on the second row because 10 repeats in column 2.
          Dictionary<decimal, bool> DicSeuil = new Dictionary<decimal, bool>();
          Dictionary<decimal, bool> DicSeuil2 = new Dictionary<decimal, bool>();
          for (int I = 0; I < ListePointSeuil.Items.Count; I++)
            {
            decimal CurValue = Convert.ToDecimal(ListePointSeuil.Items[I].data[1].donnee);
            decimal CurValue2 = Convert.ToDecimal(ListePointSeuil.Items[I].data[2].donnee);
            if (DicSeuil.ContainsKey(CurValue) || CurValue == 0)
              {
              _ListeErreur.Add(new VCtrlHotSpot(ListePointSeuil, "S'il vous plaît, indiquez une valeur d'un palier unique et non nulle.".Translate()));
              Leb = false;
              break;
              }
            DicSeuil.Add(CurValue, true);

            // The second column is checked after the first value was recorded. A row whose first
            // column fails never reaches this check.
            if (DicSeuil2.ContainsKey(CurValue2) || CurValue2 == 0)
              {
              _ListeErreur.Add(new VCtrlHotSpot(ListePointSeuil, "S'il vous plaît, indiquez une valeur d'un palier unique et non nulle.".Translate()));
              Leb = false;
              break;
              }
            DicSeuil2.Add(CurValue2, true);
            }
          // The points amount and percentage lists check columns 0 and 1, not 1 and 2, and only
          // when their box is ticked.
          if (vPointMontant.Checked)
            {
            Dictionary<decimal, bool> DicSeuil3 = new Dictionary<decimal, bool>();
            Dictionary<decimal, bool> DicSeuil4 = new Dictionary<decimal, bool>();
            for (int I = 0; I < ListPointMontant.Items.Count; I++)
              {
              decimal CurValue = Convert.ToDecimal(ListPointMontant.Items[I].data[0].donnee);
              decimal CurValue2 = Convert.ToDecimal(ListPointMontant.Items[I].data[1].donnee);
              if (DicSeuil3.ContainsKey(CurValue) || CurValue == 0)
                {
                _ListeErreur.Add(new VCtrlHotSpot(ListPointMontant, "S'il vous plaît, indiquez une valeur d'un palier unique et non nulle.".Translate()));
                Leb = false;
                break;
                }
              DicSeuil3.Add(CurValue, true);

              if (DicSeuil4.ContainsKey(CurValue2) || CurValue2 == 0)
                {
                _ListeErreur.Add(new VCtrlHotSpot(ListPointMontant, "S'il vous plaît, indiquez une valeur d'un palier unique et non nulle.".Translate()));
                Leb = false;
                break;
                }
              DicSeuil4.Add(CurValue2, true);
              }
            }
          if (vPointPourcentage.Checked)
            {
            Dictionary<decimal, bool> DicSeuil3 = new Dictionary<decimal, bool>();
            Dictionary<decimal, bool> DicSeuil4 = new Dictionary<decimal, bool>();
            for (int I = 0; I < ListPointPourcentage.Items.Count; I++)
              {
              decimal CurValue = Convert.ToDecimal(ListPointPourcentage.Items[I].data[0].donnee);
              decimal CurValue2 = Convert.ToDecimal(ListPointPourcentage.Items[I].data[1].donnee);
              if (DicSeuil3.ContainsKey(CurValue) || CurValue == 0)
                {
                _ListeErreur.Add(new VCtrlHotSpot(ListPointPourcentage, "S'il vous plaît, indiquez une valeur d'un palier unique et non nulle.".Translate()));
                Leb = false;
                break;
                }
              DicSeuil3.Add(CurValue, true);

              if (DicSeuil4.ContainsKey(CurValue2) || CurValue2 == 0)
                {
                _ListeErreur.Add(new VCtrlHotSpot(ListPointPourcentage, "S'il vous plaît, indiquez une valeur d'un palier unique et non nulle.".Translate()));
                Leb = false;
                break;
                }
              DicSeuil4.Add(CurValue2, true);
              }
            }
          // Points gifts only need at least one article. No tier column is checked for them.
          if (vPointCadeaux.Checked)
            {
            if (TWListePointCadeaux.ClassWrites.Count == 0)
              {
              _ListeErreur.Add(new VCtrlHotSpot(TWListePointCadeaux, "S'il vous plaît, indiquez au moins un article.".Translate()));
              Leb = false;
              }
            }
          }
        }
      // When the coherence flag is set, the error is pinned to the main tab control rather than to
      // one field.
      if (_ErreurCoherence)
        {
        _ListeErreur.Add(new VCtrlHotSpot(vTabTypeCarte, "S'il vous plaît, contrôlez cet onglet.".Translate()));
        Leb = false;
        }
      return Leb;
      }

    protected override void DataLoaded(object LoadedData)
      {
      // The loaded data must be a TTypeCarte, since the cast throws otherwise.
      TTypeCarte Dta = (TTypeCarte)LoadedData;

      vLibelle.Text = Dta.Libelle;

      // For modification the filter source joins codes to their criteria and models with left
      // joins, so codes without a criterion or model still appear.
      extractComponent1.FilterQuery("FROM code AS co LEFT JOIN critcode AS cc ON(co.no_code = cc.no_code) LEFT JOIN critmod AS c ON(c.no_critmod = cc.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele)");
      // A null, empty or "%nil%" ParamObject all mean no saved options, and defaults are used.
      if (_TypeCarte.ParamObject == null || _TypeCarte.ParamObject == "" || _TypeCarte.ParamObject == "%nil%")
        {
        _OptionCarteSelect = new TOptionCarte();
        }
      else
        {
        // Only the OptionCarte part of the deserialized object is kept. Its runtime class selects
        // the loyalty or points checks in CheckData.
        _OptionCarteSelect = SerialiseurOption.LoadFromXML(_TypeCarte.ParamObject).OptionCarte;
        }

      // Same deferral as on creation: each call adds one more handler to the host form's Shown
      // event.
      FindForm().Shown += ParamTypeCarteModif_Shown;
      }

    private void ParamTypeCarteModif_Shown(object sender, EventArgs e)
      {
      // _Affecte is called before the snapshot is taken, so the snapshot reflects the options
      // after it ran.
      _Affecte();
      // The filter as its component gives it back (no filter: the quarantine state's)
      _OptionCarteSelect.DonneeFiltre = extractComponent1.XMLFilter;
      // Serialized only after DonneeFiltre is copied in, so the snapshot already holds the filter.
      _ParamObjectCharge = new SerialiseurOption(_OptionCarteSelect).ToXml();
      // Called after the snapshot is taken, so it plays no part in the stored baseline.
      _ControlAffichage();
      vLibelle.Focus();
      }
    }
  }
