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
using System.Collections.Generic;
using System.Collections;

using LoadResources;
using RepGestionBase;
using Replication = RepGestionBase.Replication;
using InfosReaders;
using DalvaFen;

#endregion using

namespace sydaZo.GestionCdes
  {
  #region LigneCommandeClient

  public class LigneCommandeClient : IEnumerable<DetailLigneCommandeClient>
    {
    #region Private

    private String _NoLigne = "";
    /// <summary>
    /// Keyed by the size's NoLibTaille, so a line holds at most one detail per size.
    /// </summary>
    private Dictionary<String, DetailLigneCommandeClient> _DetailsCommande = new Dictionary<String, DetailLigneCommandeClient>();
    /// <summary>
    /// Starts as true so that the first total read computes the totals.
    /// </summary>
    private bool _TotalInvalidated = true;
    private Decimal _TotalHT = 0;
    private Decimal _TotalTVA = 0;
    private Decimal _TotalGeneralTTC = 0;

    private String _Code_Ligne = "";
    private DateTime _Date_Pre = DateTime.MinValue;
    private InfosProduit _InfosProduit = InfosProduit.Empty;
    /// <summary>
    /// Internal because the details read the order's CdeClient type to decide how shipped
    /// quantities are saved.
    /// </summary>
    internal readonly CommandeClient _CommandeClient = null;
    private bool _HasBeenModified = false;

    #endregion Private

    #region Ctr

    /// <summary>
    /// Builds an unsaved line: its number stays empty, which makes Sauvegarde insert it.
    /// </summary>
    internal LigneCommandeClient(CommandeClient Cde, InfosProduit Produit)
      {
      this._CommandeClient = Cde;
      this._InfosProduit = Produit;
      }

    private LigneCommandeClient(CommandeClient Cde, InfosProduit Produit, String NoLigne, String Code_Ligne, DateTime Date_Pre)
      : this(Cde, Produit)
      {
      this._NoLigne = NoLigne;
      this._Code_Ligne = Code_Ligne;
      this._Date_Pre = Date_Pre;
      }

    #endregion Ctr

    #region GetSqlFields

    public static String GetSqlFields(String ligne_alias, String critmod_alias, String modele_alias, String niv1_alias, String niv2_alias, String niv3_alias, String niv4_alias,
      String sicrit_alias, String simod_alias)
      {
      return String.Format("{0}.no_si_ligcdecli AS {0}_no_si_ligcdecli, {0}.codeligne AS {0}_codeligne, {0}.date_pre AS {0}_date_pre", ligne_alias)
        + ", " + InfosProduit.GetSqlFields(critmod_alias, modele_alias, niv1_alias, niv2_alias, niv3_alias, niv4_alias, sicrit_alias, simod_alias);
      }

    #endregion GetSqlFields

    #region CreateFromDataReader

    /// <summary>
    /// Returns a line with no details; they are attached afterwards through AddDetail or the
    /// quantity methods. A NULL date_pre becomes DateTime.MinValue.
    /// </summary>
    public static LigneCommandeClient CreateFromDataReader(CommandeClient CdeCli,
      String alias_ligne, String alias_critmod, String alias_modele, String alias_niv1, String alias_niv2, String alias_niv3, String alias_niv4, String sicrit_alias, String simod_alias, IDataReader DataReader)
      {
      DateTime date_pre = DateTime.MinValue;
      if (!DataReader.IsDBNull(DataReader.GetOrdinal(alias_ligne + "_date_pre")))
        date_pre = DataReader.GetDateTime(DataReader.GetOrdinal(alias_ligne + "_date_pre"));

      LigneCommandeClient cde = new LigneCommandeClient(CdeCli, InfosProduit.CreateFromDataReader(alias_critmod, alias_modele, alias_niv1, alias_niv2, alias_niv3, alias_niv4, sicrit_alias, simod_alias, DataReader),
        DataReader.GetString(DataReader.GetOrdinal(alias_ligne + "_no_si_ligcdecli")),
        DataReader.GetString(DataReader.GetOrdinal(alias_ligne + "_codeligne")),
        date_pre);
      return cde;
      }
    #endregion CreateFromDataReader

    #region Sauvegarde

    /// <summary>
    /// Throws when the product has no NoCritmod, because each detail also passes that value into
    /// its own article instruction.
    /// </summary>
    public RepGestionBase.Replication.Instructions Sauvegarde(String No_Magasin)
      {
      if (_InfosProduit.NoCritmod == "") throw new ArgumentException(LoadResources.LoadPack.Translate("Une propriété obligatoire à l'enregistrement n'a pas été renseignée"), "NoCritmod");

      Replication.Instructions Instructions = null;
      _HasBeenModified = false;

      // New line: codeligne is generated by the AutoMulti field, and the detail instructions are
      // nested inside the line insert.
      if (_NoLigne == "")
        {
        // In this path the flag is set even when no detail produces an instruction.
        _HasBeenModified = true;
        Replication.InstructionInsert instLigne = new Replication.InstructionInsert("si_ligcdecli"
          , new Replication.Field[] { new Replication.Field("no_si_entcdecli", _CommandeClient.NoCde), new Replication.Field("no_critmod", _InfosProduit.NoCritmod) }
          , new Replication.AutoMulti("codeligne"));

        foreach (DetailLigneCommandeClient detail in _DetailsCommande.Values)
          {
          DetailLigneCommandeClient detailCommande = detail;
          Replication.Instructions instructions = detailCommande.Sauvegarde(_InfosProduit.NoCritmod, No_Magasin);
          if (instructions != null)
            instLigne.Instructions.Add(instructions);
          }

        // A new line with no detail to write produces no instruction at all.
        if (instLigne.Instructions.Count > 0)
          {
          Instructions = new Replication.Instructions();
          Instructions.Add(instLigne);
          }
        }
      else
        {
        // Existing line: the update carries the order number and wraps the detail updates; the
        // line counts as modified when any detail does.
        Replication.InstructionUpdate instLigne = new Replication.InstructionUpdate("si_ligcdecli", new Replication.Field[] { new Replication.Field("no_si_entcdecli", _CommandeClient.NoCde) }, _NoLigne);
        foreach (DetailLigneCommandeClient detail in _DetailsCommande.Values)
          {
          DetailLigneCommandeClient detailCommande = detail;
          Replication.Instructions instructions = detailCommande.Sauvegarde(_InfosProduit.NoCritmod, No_Magasin);
          _HasBeenModified |= detailCommande.HasBeenModified;
          if (instructions != null)
            instLigne.Instructions.Add(instructions);
          }

        if (instLigne.Instructions.Count > 0)
          {
          Instructions = new Replication.Instructions();
          Instructions.Add(instLigne);
          }
        }

      return Instructions;
      }

    #endregion Sauvegarde

    #region AddQte, FixedQte, ChangeQte, Annulation

    /// <summary>
    /// If a detail for the same size is already present, the new one is silently ignored and the
    /// first one is kept.
    /// </summary>
    internal void AddDetail(DetailLigneCommandeClient detail)
      {
      if (!_DetailsCommande.ContainsKey(detail.Taille.NoLibTaille))
        _DetailsCommande.Add(detail.Taille.NoLibTaille, detail);
      }

    /// <summary>
    /// Finds or creates the detail for the size, adds the quantity to it, and marks the totals
    /// stale.
    /// </summary>
    internal DetailLigneCommandeClient AddQte(InfosTaille Taille, Int32 qte, DetailLigneCommandeClient.DetailCommandeClientArgs Args)
      {
      if (Taille == null || Taille.NoLibTaille == "") throw new ArgumentException(LoadResources.LoadPack.Translate("La taille est introuvable !"), "Taille");

      DetailLigneCommandeClient detail = null;
      if (_DetailsCommande.ContainsKey(Taille.NoLibTaille))
        {
        detail = _DetailsCommande[Taille.NoLibTaille];
        }
      else
        {
        detail = new DetailLigneCommandeClient(this, Taille);
        _DetailsCommande.Add(Taille.NoLibTaille, detail);
        }

      detail.AddQte(qte, Args);
      Invalidate();
      return detail;
      }

    /// <summary>
    /// Like AddQte, but replaces the ordered quantity and resets the cancelled quantity to 0.
    /// </summary>
    internal DetailLigneCommandeClient FixedQte(InfosTaille Taille, Int32 qte, DetailLigneCommandeClient.DetailCommandeClientArgs Args)
      {
      if (Taille == null || Taille.NoLibTaille == "") throw new ArgumentException(LoadResources.LoadPack.Translate("La taille est introuvable !"), "Taille");

      DetailLigneCommandeClient detail = null;
      if (_DetailsCommande.ContainsKey(Taille.NoLibTaille))
        {
        detail = _DetailsCommande[Taille.NoLibTaille];
        }
      else
        {
        detail = new DetailLigneCommandeClient(this, Taille);
        _DetailsCommande.Add(Taille.NoLibTaille, detail);
        }

      detail.FixeQte(qte, Args);
      Invalidate();
      return detail;
      }

    /// <summary>
    /// Sets the open quantity and unit price for a size, creating the detail when it is missing.
    /// </summary>
    internal void ChangeQte(InfosTaille Taille, Int32 qte, Decimal Pv)
      {
      if (Taille == null || Taille.NoLibTaille == "") throw new ArgumentException(LoadResources.LoadPack.Translate("La taille est introuvable !"), "Taille");

      DetailLigneCommandeClient detail = null;
      if (_DetailsCommande.ContainsKey(Taille.NoLibTaille))
        {
        detail = _DetailsCommande[Taille.NoLibTaille];
        }
      else
        {
        detail = new DetailLigneCommandeClient(this, Taille);
        _DetailsCommande.Add(Taille.NoLibTaille, detail);
        }

      detail.ChangeQte(qte, Pv);
      Invalidate();
      }

    /// <summary>
    /// The dictionary lookup throws when the size is absent. Cancelling is capped at ordered minus
    /// shipped. For example, 10 ordered, 4 shipped and 3 already cancelled: cancelling 3 more is
    /// accepted (6 ≤ 6), while 4 more throws (7 &gt; 6).
    /// </summary>
    internal void Annulation(String NoLibTaille, Int32 qte_annulation)
      {
      DetailLigneCommandeClient detailCommande = _DetailsCommande[NoLibTaille];
      if (detailCommande.Qte_annul + qte_annulation > (detailCommande.Qte_cde - detailCommande.Qte_exp))
        throw new Exception(LoadPack.Translate("Il est impossible d'annuler plus que ce qui a été commandé, ni les quantités déjà livrées !"));

      detailCommande.Qte_annul += qte_annulation;

      Invalidate();
      }

    /// <summary>
    /// Cancels every detail by setting its cancelled quantity equal to its ordered quantity.
    /// </summary>
    internal void Annulation()
      {
      foreach (DetailLigneCommandeClient detail in _DetailsCommande.Values)
        {
        detail.Qte_annul = detail.Qte_cde;
        }
      Invalidate();
      }
    #endregion AddQte, FixedQte, ChangeQte, Annulation

    #region Public

    public bool ContainsDetail(String No_Article)
      {
      return _DetailsCommande.ContainsKey(No_Article);
      }

    /// <summary>
    /// The key is the size's NoLibTaille, as used by AddQte; returns null when the key is absent.
    /// </summary>
    public DetailLigneCommandeClient FindDetailByNoLibTaille(String No_Article)
      {
      if (_DetailsCommande.ContainsKey(No_Article))
        return _DetailsCommande[No_Article];
      return null;
      }
    #endregion Public

    #region Calcul totaux

    private void Invalidate()
      {
      _TotalInvalidated = true;
      }

    /// <summary>
    /// Sums the detail TTC and VAT totals, derives HT as their difference, and clears the stale
    /// flag.
    /// </summary>
    private void CalculTotal()
      {
      this._TotalGeneralTTC = 0;
      this._TotalTVA = 0;

      foreach (var detailz in _DetailsCommande.Values)
        {
        this._TotalGeneralTTC += detailz.TotalGeneralTTC;
        this._TotalTVA += detailz.TotalTVA;
        }
      this._TotalHT = _TotalGeneralTTC - _TotalTVA;

      _TotalInvalidated = false;
      }

    public Decimal TotalHT
      {
      get
        {
        if (_TotalInvalidated)
          CalculTotal();
        return this._TotalHT;
        }
      }

    public Decimal TotalTVA
      {
      get
        {
        if (_TotalInvalidated)
          CalculTotal();
        return this._TotalTVA;
        }
      }

    public Decimal TotalGeneralTTC
      {
      get
        {
        if (_TotalInvalidated)
          CalculTotal();
        return this._TotalGeneralTTC;
        }
      }
    #endregion Calcul totaux

    #region Divers

    public IEnumerator<DetailLigneCommandeClient> GetEnumerator()
      {
      return _DetailsCommande.Values.GetEnumerator();
      }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
      return _DetailsCommande.Values.GetEnumerator();
      }

    /// <summary>
    /// Clears the line number, the code and every detail's number and shipped quantity, so the next
    /// Sauvegarde inserts everything again.
    /// </summary>
    internal void PasseEnNewLigne()
      {
      _NoLigne = "";
      _Code_Ligne = "";
      foreach (DetailLigneCommandeClient detail in _DetailsCommande.Values)
        {
        detail.PasseEnNewDetail();
        }
      }
    #endregion Divers

    #region Properties

    public InfosProduit Produit
      {
      get
        {
        return this._InfosProduit;
        }
      }

    /// <summary>
    /// Sums Qte_valide (ordered minus cancelled) over all details, so shipped units are still
    /// included.
    /// </summary>
    public int TotalQteEnCommande
      {
      get
        {
        int valeur = 0;
        foreach (DetailLigneCommandeClient detail in this)
          {
          valeur += detail.Qte_valide;
          }
        return valeur;
        }
      }

    public String NoLigne
      {
      get
        {
        return this._NoLigne;
        }
      }

    public String Code_Ligne
      {
      get
        {
        return this._Code_Ligne;
        }
      }

    public DateTime Date_Pre
      {
      get
        {
        return this._Date_Pre;
        }
      }

    public bool HasBeenModified
      {
      get
        {
        return _HasBeenModified;
        }
      }
    #endregion Propriétés
    }
  #endregion LigneCommandeClient
  }
