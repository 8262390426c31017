/*
 * Models one client order line for a single product as a set of per-size details, and turns
 * pending edits into replication instructions. The line keys its details by each size's
 * NoLibTaille and routes quantity changes to them through AddQte, FixedQte, ChangeQte and
 * Annulation. Each of those calls marks the cached TTC, VAT and HT totals stale, and the next
 * total read recomputes them. Sauvegarde emits an insert for a line that has no number yet, or an
 * update otherwise. It nests inside it whatever each detail's own Sauvegarde returns, and it
 * returns null when no detail has anything to write.
 */
#region using

using System;
using System.Data;

using InfosReaders;
using DalvaFen;
using RepGestionBase;
using Replication = RepGestionBase.Replication;

#endregion using

namespace sydaZo.GestionCdes
  {
  public class DetailLigneCommandeClient
    {
    #region Détail commande

    /// <summary>
    /// Price, tax, date and status values passed in when quantities change; AddQte and FixeQte copy
    /// every field from it except Date_Pre.
    /// </summary>
    public class DetailCommandeClientArgs
      {
      public Decimal Pvuttc = 0;
      public Decimal Pvuttc_normal = 0;
      public Decimal Taxe1 = 0;
      public Decimal Taxe2 = 0;
      public DateTime Date_Pre = DateTime.MinValue;
      public StatutVte StatutVte = StatutVte.NonVendu;

      public DetailCommandeClientArgs()
        {
        }
      public DetailCommandeClientArgs(Decimal PVUTTC, Decimal PVUTTC_Normal, Decimal Taxe1, Decimal Taxe2, DateTime Date_Pre, StatutVte StatutVte = StatutVte.NonVendu)
        {
        this.Pvuttc = PVUTTC;
        this.Pvuttc_normal = PVUTTC_Normal;
        this.Taxe1 = Taxe1;
        this.Taxe2 = Taxe2;
        this.Date_Pre = Date_Pre;
        this.StatutVte = StatutVte;
        }
      
      }

    /// <summary>
    /// Class interne pour les class d'ajout
    /// </summary>
    private class DetailCde
      {
      public Int32 Qte_cde = 0;
      public Int32 Qte_exp = 0;
      public Int32 Qte_annul = 0;

      /// <summary>
      /// Each DetailCde creates its own Args object, so the current and origin snapshots never
      /// share one, and the constructor has to copy values field by field.
      /// </summary>
      public readonly DetailCommandeClientArgs Args = new DetailCommandeClientArgs();

      public DetailCde()
        {
        }
      }
    private readonly InfosTaille _Taille = InfosTaille.Empty;
    /// <summary>
    /// An empty number means the detail is not stored yet, and Sauvegarde then takes the insert
    /// path.
    /// </summary>
    private string _NoDetail = "";
    /// <summary>
    /// _CurrentData receives every edit, while _OriginData keeps the values as loaded; Sauvegarde
    /// compares the two to decide which columns to update.
    /// </summary>
    private readonly DetailCde _CurrentData = new DetailCde();
    private readonly DetailCde _OriginData = new DetailCde();
    #endregion Détail commande


    #region Ctr

    private readonly LigneCommandeClient _LigneCdeClient = null;
    private bool _HasBeenModified = false;

    /// <summary>
    /// Used for a size not yet stored: both snapshots keep their zero and MinValue defaults and the
    /// number stays empty.
    /// </summary>
    internal DetailLigneCommandeClient(LigneCommandeClient LigneCdeCli, InfosTaille Taille)
      {
      this._Taille = Taille;
      this._LigneCdeClient = LigneCdeCli;
      }
    /// <summary>
    /// Fills both snapshots with the same values, so right after loading no field counts as
    /// changed.
    /// </summary>
    internal DetailLigneCommandeClient(LigneCommandeClient LigneCdeCli, InfosTaille Taille, string NoDetail, Decimal PVUTTC, Decimal PVUTTCNormal, Int32 qte_cde, Int32 qte_exp, Int32 qte_annul, Decimal Taxe1, Decimal Taxe2, DateTime Date_Pre, StatutVte StatutVte)
      : this(LigneCdeCli, Taille)
      {
      this._NoDetail = NoDetail;

      this._CurrentData.Qte_cde = qte_cde;
      this._CurrentData.Qte_exp = qte_exp;
      this._CurrentData.Qte_annul = qte_annul;

      this._CurrentData.Args.Pvuttc = PVUTTC;
      this._CurrentData.Args.Pvuttc_normal = PVUTTCNormal;
      this._CurrentData.Args.Taxe1 = Taxe1;
      this._CurrentData.Args.Taxe2 = Taxe2;
      this._CurrentData.Args.Date_Pre = Date_Pre;
      this._CurrentData.Args.StatutVte = StatutVte;

      this._OriginData.Qte_cde = qte_cde;
      this._OriginData.Qte_exp = qte_exp;
      this._OriginData.Qte_annul = qte_annul;

      this._OriginData.Args.Pvuttc = PVUTTC;
      this._OriginData.Args.Pvuttc_normal = PVUTTCNormal;
      this._OriginData.Args.Taxe1 = Taxe1;
      this._OriginData.Args.Taxe2 = Taxe2;
      this._OriginData.Args.Date_Pre = Date_Pre;
      this._OriginData.Args.StatutVte = StatutVte;
      }

    #endregion Ctr

    #region GetSqlFields

    /// <summary>
    /// Every detail column is aliased as prefix_column, e.g. with prefix "d": "d.pvuttc AS
    /// d_pvuttc"; CreateFromDataReader looks the columns up under these same names, so the two must
    /// change together.
    /// </summary>
    public static String GetSqlFields(String detail_alias, String Taille_alias)
      {
      return String.Format("{0}.no_si_detcdecli AS {0}_no_si_detcdecli, {0}.pvuttc AS {0}_pvuttc, {0}.pvuttc_normal AS {0}_pvuttc_normal, {0}.qte_cde AS {0}_qte_cde, {0}.qte_exp AS {0}_qte_exp, {0}.qte_annul AS {0}_qte_annul, {0}.taxe1 AS {0}_taxe1, {0}.taxe2 AS {0}_taxe2, {0}.date_pre AS {0}_date_pre, {0}.statutvte AS {0}_statutvte", detail_alias) + ", " + InfosTaille.GetSqlFields(Taille_alias);
      }

    #endregion GetSqlFields

    #region CreateFromDataReader

    public static DetailLigneCommandeClient CreateFromDataReader(LigneCommandeClient LigneCdeCli, String detail_alias, String Taille_alias, IDataReader DataReader)
      {
      // A NULL date_pre becomes DateTime.MinValue, which Sauvegarde later writes back as "%nil%"
      // rather than as a date.
      DateTime date_pre = DateTime.MinValue;
      if (!DataReader.IsDBNull(DataReader.GetOrdinal(detail_alias + "_date_pre")))
        date_pre = DataReader.GetDateTime(DataReader.GetOrdinal(detail_alias + "_date_pre"));

      // statutvte is read as an integer and cast to StatutVte, and the size info is built from the
      // same reader row using its own alias.
      DetailLigneCommandeClient cde = new DetailLigneCommandeClient(LigneCdeCli, InfosTaille.CreateFromDataReader(Taille_alias, DataReader),
        DataReader.GetString(DataReader.GetOrdinal(detail_alias + "_no_si_detcdecli")),
        DataReader.GetDecimal(DataReader.GetOrdinal(detail_alias + "_pvuttc")),
        DataReader.GetDecimal(DataReader.GetOrdinal(detail_alias + "_pvuttc_normal")),
        DataReader.GetInt32(DataReader.GetOrdinal(detail_alias + "_qte_cde")),
        DataReader.GetInt32(DataReader.GetOrdinal(detail_alias + "_qte_exp")),
        DataReader.GetInt32(DataReader.GetOrdinal(detail_alias + "_qte_annul")),
        DataReader.GetDecimal(DataReader.GetOrdinal(detail_alias + "_taxe1")),
        DataReader.GetDecimal(DataReader.GetOrdinal(detail_alias + "_taxe2")),
        date_pre,
        (StatutVte)DataReader.GetInt32(DataReader.GetOrdinal(detail_alias + "_statutvte"))
        );
      return cde;
      }
    #endregion CreateFromDataReader

    #region Sauvegarde

    /// <summary>
    /// Returns null when there is nothing to write. It also resets and then sets HasBeenModified,
    /// which therefore reflects only the latest call.
    /// </summary>
    public RepGestionBase.Replication.Instructions Sauvegarde(String No_CritMod, String No_Magasin)
      {
      // The size number goes into the article instruction and keys the detail in its line, so
      // saving without it is refused.
      if (_Taille == null || _Taille.NoLibTaille == "")
        throw new ArgumentException(LoadResources.LoadPack.Translate("Une propriété obligatoire à l'enregistrement n'a pas été renseignée"), "Taille");
      Replication.Instructions Instructions = null;
      _HasBeenModified = false;
      if (_NoDetail == "")
        {
        // A new detail is inserted only if some quantity remains open. For example, ordered 5,
        // shipped 0, cancelled 5 gives 0, so nothing is written and null is returned.
        if ((_CurrentData.Qte_cde - _CurrentData.Qte_exp - _CurrentData.Qte_annul) > 0)
          {
          _HasBeenModified = true;

          Replication.InstArticle instArticle = new RepGestionBase.Replication.InstArticle(No_CritMod, No_Magasin, _Taille.NoLibTaille);
          // For a ClientFinal order the whole ordered quantity counts as shipped at once, and this
          // also changes the in-memory Qte_exp.
          if (_LigneCdeClient._CommandeClient.CdeClient == TypeCdeClient.ClientFinal)
            _CurrentData.Qte_exp = _CurrentData.Qte_cde;

          // A Date_Pre of DateTime.MinValue is sent as the "%nil%" marker instead of a date.
          Replication.InstructionInsert instDetail = new Replication.InstructionInsert("si_detcdecli",
            new Replication.Field("no_si_ligcdecli", _LigneCdeClient.NoLigne),
            new Replication.Field("pvuttc", _CurrentData.Args.Pvuttc),
            new Replication.Field("pvuttc_normal", _CurrentData.Args.Pvuttc_normal),
            new Replication.Field("qte_cde", _CurrentData.Qte_cde),
            new Replication.Field("qte_exp", _CurrentData.Qte_exp),
            new Replication.Field("qte_annul", _CurrentData.Qte_annul),
            new Replication.Field("taxe1", _CurrentData.Args.Taxe1),
            new Replication.Field("taxe2", _CurrentData.Args.Taxe2),
            _CurrentData.Args.Date_Pre != DateTime.MinValue ? new Replication.Field("date_pre", _CurrentData.Args.Date_Pre) : new Replication.Field("date_pre", "%nil%"),
            new Replication.Field("statutvte", (Int32)_CurrentData.Args.StatutVte)
            );

          // The article instruction records the detail insert's id in its links, and the article
          // instruction is added first.
          instArticle.Liens.Add(instDetail.IdInsttruction);

          Instructions = new Replication.Instructions();
          Instructions.Add(instArticle);
          Instructions.Add(instDetail);
          }
        }
      else
        {
        // Update path: only columns whose current value differs from the loaded one are sent.
        Replication.Fields updFields = new Replication.Fields();

        if (_CurrentData.Args.Pvuttc != _OriginData.Args.Pvuttc)
          {
          _HasBeenModified = true;
          updFields.Add(new Replication.Field("pvuttc", _CurrentData.Args.Pvuttc));
          }
        if (_CurrentData.Args.Pvuttc_normal != _OriginData.Args.Pvuttc_normal)
          {
          _HasBeenModified = true;
          updFields.Add(new Replication.Field("pvuttc_normal", _CurrentData.Args.Pvuttc_normal));
          }

        if (_CurrentData.Qte_annul != _OriginData.Qte_annul)
          {
          _HasBeenModified = true;
          updFields.Add(new Replication.Field("qte_annul", _CurrentData.Qte_annul));
          }
        // For a ClientFinal order, qte_exp follows qte_cde whenever the ordered quantity changes.
        if (_CurrentData.Qte_cde != _OriginData.Qte_cde)
          {
          _HasBeenModified = true;
          updFields.Add(new Replication.Field("qte_cde", _CurrentData.Qte_cde));
          // En vente directe : réception directe sans attente !
          if (_LigneCdeClient._CommandeClient.CdeClient == TypeCdeClient.ClientFinal)
            updFields.Add(new Replication.Field("qte_exp", _CurrentData.Qte_cde));
          }
        // A change to qte_exp alone is sent only for orders that are not ClientFinal, and it does
        // not set _HasBeenModified.
        if (_CurrentData.Qte_exp != _OriginData.Qte_exp && _LigneCdeClient._CommandeClient.CdeClient != TypeCdeClient.ClientFinal)
          updFields.Add(new Replication.Field("qte_exp", _CurrentData.Qte_exp));

        if (_CurrentData.Args.Taxe1 != _OriginData.Args.Taxe1)
          {
          _HasBeenModified = true;
          updFields.Add(new Replication.Field("taxe1", _CurrentData.Args.Taxe1));
          }
        if (_CurrentData.Args.Taxe2 != _OriginData.Args.Taxe2)
          {
          _HasBeenModified = true;
          updFields.Add(new Replication.Field("taxe2", _CurrentData.Args.Taxe2));
          }
        // Clearing the date to DateTime.MinValue sends "%nil%".
        if (_CurrentData.Args.Date_Pre != _OriginData.Args.Date_Pre)
          {
          _HasBeenModified = true;
          if (_CurrentData.Args.Date_Pre != DateTime.MinValue)
            updFields.Add(new Replication.Field("date_pre", _CurrentData.Args.Date_Pre));
          else updFields.Add(new Replication.Field("date_pre", "%nil%"));
          }
        if (_CurrentData.Args.StatutVte != _OriginData.Args.StatutVte)
          {
          _HasBeenModified = true;
          updFields.Add(new Replication.Field("statutvte", (Int32)_CurrentData.Args.StatutVte));
          }

        // The line number is appended only when at least one other column changed; with no change
        // no update is built and null is returned.
        if (updFields.Count > 0)
          {
          updFields.Add(new Replication.Field("no_si_ligcdecli", _LigneCdeClient.NoLigne));
          Replication.InstructionUpdate instUpdate = new Replication.InstructionUpdate("si_detcdecli",
            updFields, _NoDetail);

          Instructions = new Replication.Instructions();
          Instructions.Add(instUpdate);
          }
        }
      return Instructions;
      }

    #endregion Sauvegarde

    #region AddQte, ChangeQte

    /// <summary>
    /// Adds qte to the ordered quantity. A null Args keeps the current prices, taxes and status,
    /// and Date_Pre is never taken from Args.
    /// </summary>
    internal void AddQte(Int32 qte, DetailCommandeClientArgs Args)
      {
      if (Args != null)
        {
        this._CurrentData.Args.Pvuttc = Args.Pvuttc;
        this._CurrentData.Args.Pvuttc_normal = Args.Pvuttc_normal;
        this._CurrentData.Args.Taxe1 = Args.Taxe1;
        this._CurrentData.Args.Taxe2 = Args.Taxe2;
        _CurrentData.Args.StatutVte = Args.StatutVte;
        }
      _CurrentData.Qte_cde += qte;
      }

    /// <summary>
    /// Replaces the ordered quantity and sets the cancelled quantity back to 0. A null Args leaves
    /// prices, taxes and status unchanged.
    /// </summary>
    internal void FixeQte(Int32 qte, DetailCommandeClientArgs Args)
      {
      if (Args != null)
        {
        this._CurrentData.Args.Pvuttc = Args.Pvuttc;
        this._CurrentData.Args.Pvuttc_normal = Args.Pvuttc_normal;
        this._CurrentData.Args.Taxe1 = Args.Taxe1;
        this._CurrentData.Args.Taxe2 = Args.Taxe2;
        _CurrentData.Args.StatutVte = Args.StatutVte;
        }

      _CurrentData.Qte_cde = qte;
      _CurrentData.Qte_annul = 0;
      }

    /// <summary>
    /// qte is the quantity still open, so shipped and cancelled quantities are added back. For
    /// example, qte 3 with 2 shipped and 1 cancelled gives Qte_cde 6, and Qte_restante then returns
    /// 3.
    /// </summary>
    internal void ChangeQte(Int32 qte, Decimal Pv)
      {
      _CurrentData.Args.Pvuttc = Pv;
      _CurrentData.Qte_cde = qte + Qte_exp + Qte_annul;
      }

    #endregion AddQte, ChangeQte

    #region Propriétés

    public DateTime Date_Pre
      {
      get
        {
        return this._CurrentData.Args.Date_Pre;
        }
      set
        {
        this._CurrentData.Args.Date_Pre = value;
        }
      }

    /// <summary>
    /// Cancelled units are excluded. For example, 5 ordered, 2 cancelled and a unit price of 10
    /// give 30.
    /// </summary>
    public Decimal TotalGeneralTTC
      {
      get
        {
        return ((_CurrentData.Qte_cde - _CurrentData.Qte_annul) * _CurrentData.Args.Pvuttc);
        }
      }
    public Decimal TotalHT
      {
      get
        {
        return TotalGeneralTTC - TotalTVA;
        }
      }
    /// <summary>
    /// Taxe1 is used as a divisor on the TTC total. For example, a total of 120 with Taxe1 1.2
    /// gives 120 - 100 = 20. When Taxe1 is 0 the result is 0, which avoids a division by zero.
    /// </summary>
    public Decimal TotalTVA
      {
      get
        {
        if (Taxe1 != 0)
          return (TotalGeneralTTC) - (TotalGeneralTTC / Taxe1);
        else return 0;
        }
      }

    public LigneCommandeClient LigneCdeClient
      {
      get
        {
        return this._LigneCdeClient;
        }
      }

    public InfosTaille Taille
      {
      get
        {
        return this._Taille;
        }
      }

    public String NoDetail
      {
      get
        {
        return this._NoDetail;
        }
      }

    public Decimal Pvuttc
      {
      get
        {
        return this._CurrentData.Args.Pvuttc;
        }
      set
        {
        this._CurrentData.Args.Pvuttc = value;
        }
      }

    public Decimal PvuttcNormal
      {
      get
        {
        return this._CurrentData.Args.Pvuttc_normal;
        }
      set
        {
        this._CurrentData.Args.Pvuttc_normal = value;
        }
      }

    public Int32 Qte_cde
      {
      get
        {
        return this._CurrentData.Qte_cde;
        }
      set
        {
        this._CurrentData.Qte_cde = value;
        }
      }

    public Int32 Qte_exp
      {
      get
        {
        return this._CurrentData.Qte_exp;
        }
      set
        {
        this._CurrentData.Qte_exp = value;
        }
      }

    public Int32 Qte_annul
      {
      get
        {
        return this._CurrentData.Qte_annul;
        }
      set
        {
        this._CurrentData.Qte_annul = value;
        }
      }

    /// <summary>
    /// Ordered minus cancelled; shipped units still count as valid.
    /// </summary>
    public Int32 Qte_valide
      {
      get
        {
        return (this._CurrentData.Qte_cde - this._CurrentData.Qte_annul);
        }
      }

    /// <summary>
    /// Ordered minus cancelled minus shipped. For example, 10 - 2 - 3 = 5, and this is the same
    /// figure Sauvegarde checks before an insert.
    /// </summary>
    public Int32 Qte_restante
      {
      get
        {
        return (this._CurrentData.Qte_cde - this._CurrentData.Qte_annul - this._CurrentData.Qte_exp);
        }
      }

    /// <summary>
    /// Indique si la quantité expédiée a été modifiée
    /// </summary>
    public bool QteExpChanged
      {
      // The origin value is set only by the loading constructor, so this compares against the
      // quantity as read.
      get
        {
        return !(this._OriginData.Qte_exp == this._CurrentData.Qte_exp);
        }
      }

    public Decimal Taxe1
      {
      get
        {
        return this._CurrentData.Args.Taxe1;
        }
      set
        {
        this._CurrentData.Args.Taxe1 = value;
        }
      }

    public Decimal Taxe2
      {
      get
        {
        return this._CurrentData.Args.Taxe2;
        }
      set
        {
        this._CurrentData.Args.Taxe2 = value;
        }
      }

    /// <summary>
    /// Set by Sauvegarde only; it stays false until the first save.
    /// </summary>
    public bool HasBeenModified
      {
      get
        {
        return _HasBeenModified;
        }
      }
    #endregion Propriétés

    #region Divers

    /// <summary>
    /// Clearing the number sends the next Sauvegarde down the insert path, and resetting the
    /// shipped quantity lets the full open quantity be inserted again.
    /// </summary>
    internal void PasseEnNewDetail()
      {
      _NoDetail = "";
      _CurrentData.Qte_exp = 0;
      }


    public StatutVte StatutVte
      {
      get
        {
        return this._CurrentData.Args.StatutVte;
        }
      }
    #endregion Divers
    }
  }
