/*
 * Builds one invoice row and links it to store movements and sales lines. NewClass creates the
 * invoice table, and its construction event attaches two child collections. AddMvtMagasin and
 * AddLigVte check the database first, then add child rows and remember each row's MagicNumber in a
 * dictionary keyed by source number, so a later delete can be undone with Restore. The setters
 * keep at most one of four target fields filled. ListCheckData reports missing or conflicting
 * data, and a pre-save handler refreshes the link count and year.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RepMetier;
using RepGestionBase.Replication;
using RepGestionBase;
using RepGestionSQL;

namespace norteRo.Metier.Mouvement
{
	public class MetierFacture : CMetier
	{
  #region Les Références sur les TClassTable

    /// <summary>
    /// La référence sur la TClassTable Facture 
    /// </summary>
		private TClassTable _Facture = null;

    /// <summary>
    /// Maps a store-movement number to the MagicNumber of the child row added for it on this
    /// instance. AddMvtMagasin uses it to restore a deleted row instead of adding a second one, and
    /// DeleteMvtMagasin uses it to find the row.
    /// </summary>
    private Dictionary<long, MagicNumber> _DicMvtMagasin = null;
    /// <summary>
    /// Same role as _DicMvtMagasin, keyed by sales-line number for the ligvtefacture children.
    /// </summary>
    private Dictionary<long, MagicNumber> _DicLigVte = null;

  #endregion

  #region Constructeur
    /// <summary>
    /// Constructeur
    /// </summary>
		public MetierFacture()
		{
			// Stays null until NewClass runs. Every getter and setter indexes it, so calling them
			// earlier throws NullReferenceException.
			_Facture = null;
      _DicMvtMagasin = new Dictionary<long, MagicNumber>();
      _DicLigVte = new Dictionary<long, MagicNumber>();

			TransactionClient = true;
			RepPriorities = DalvaFen.Constantes.RepPriorities.HighPriority;
      // Runs before each save and writes nolien from the live link count and annee from the
      // invoice date. If date was never set, the DateTime unboxing in GetFactureDate throws and
      // the save stops.
      this.EvAvantSauvegarde += (object sender, ContexteMetierEventArgs e) =>
      {
        this._Facture["nolien"]   = this.GetFactureNoLien();
        this._Facture["annee"]    = this.GetFactureDate().Year;
      };
		}
  #endregion

  #region Méthodes d'entrées et sorties Pour la communication WCF
    /// <summary>
    /// Action réalisée avant la création des classes
    /// <para>*Retourne la Classe à connecter sur le Métier</para>
    /// </summary>
    /// <param name="Parent"></param>
    /// <param name="ContexteCMetier"></param>
    /// <returns></returns>
    protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
    {
      // Ref_Facture's construction event creates the mvtmagasinfacture and ligvtefacture
      // collections that GetTables returns everywhere below.
      _Facture = new TClassTable(Parent, new Ref_Facture(), ContexteCMetier);
      return new TClassTable[] { _Facture };
    }
#endregion

	#region Lecture des infos
    public object GetFactureNoSociete() { return _Facture["no_societe"]; }
    public object GetFactureNoMembre(){ return _Facture["no_membre"]; }
    public object GetFactureNoFamilleClient() { return _Facture["no_familleclient"]; }
    public object GetFactureNoMagasin() { return _Facture["no_magasin"]; }
    /// <summary>
    /// Unboxing cast, so this throws when date is still null.
    /// </summary>
    public DateTime GetFactureDate() { return (DateTime)_Facture["date"]; }
    public long GetFactureCodeFacture() { return (long)_Facture["codefacture"]; }
    /// <summary>
    /// Counts child links of both kinds and skips rows marked A_Supprimer. For example, two
    /// movements with one deleted plus three sales lines gives 4.
    /// </summary>
    public int GetFactureNoLien()
    {
      int nolien = 0;
      foreach (TClassTable mvtFacture in _Facture.GetTables(DatabaseTablesDef.Tables.mvtmagasinfacture))
      {
        if (mvtFacture.A_Supprimer) continue;
        nolien++;
      }

      foreach (TClassTable mvtFacture in _Facture.GetTables(DatabaseTablesDef.Tables.ligvtefacture))
      {
        if (mvtFacture.A_Supprimer) continue;
        nolien++;
      }

      return nolien;
    }
    /// <summary>
    /// Ref_Facture initialises both nolien and t_nolien to 0, so a fresh invoice reports true until
    /// one of them changes.
    /// </summary>
    public bool IsFactureAllLien() { return (int)_Facture["nolien"] == (int)_Facture["t_nolien"]; }
	#endregion

  #region Ecriture des infos
    /// <summary>
    /// A non-null long clears the other three target fields, keeping the single-target rule that
    /// ListCheckData checks as code 5. Null clears only no_societe and leaves the others as they
    /// are. Any other type throws, including a boxed int such as 5, because it is not a long.
    /// </summary>
    public void SetFactureNoSociete(object No_Societe)
    {
      if(No_Societe != null)
      {
        if(No_Societe is long)
        {
          _Facture["no_societe"] = No_Societe;
          _Facture["no_magasin"] = null;
          _Facture["no_familleclient"] = null;
          _Facture["no_membre"] = null;
        }
        else
          throw new logger.UEG_Exception(logger.ERR_Logger.Errors16777378, new object[] { LoadResources.LoadPack.Translate("Le numéro de société doit être un long ou null") });
      }
      // For a long this repeats the write above; for null it is the only write.
      _Facture["no_societe"] = No_Societe;
    }
    /// <summary>
    /// Same rule as SetFactureNoSociete, applied to no_magasin.
    /// </summary>
    public void SetFactureNoMagasin(object No_Magasin)
    {
      if (No_Magasin != null)
      {
        if (No_Magasin is long)
        {
          _Facture["no_societe"] = null;
          _Facture["no_magasin"] = No_Magasin;
          _Facture["no_familleclient"] = null;
          _Facture["no_membre"] = null;
        }
        else
          throw new logger.UEG_Exception(logger.ERR_Logger.Errors16777378, new object[] { LoadResources.LoadPack.Translate("Le numéro de magasin doit être un long ou null") });
      }
      _Facture["no_magasin"] = No_Magasin;
    }
    /// <summary>
    /// Same rule as SetFactureNoSociete, applied to no_familleclient.
    /// </summary>
    public void SetFactureNoFamilleClient(object No_FamilleClient)
    {
      if (No_FamilleClient != null)
      {
        if (No_FamilleClient is long)
        {
          _Facture["no_societe"] = null;
          _Facture["no_magasin"] = null;
          _Facture["no_familleclient"] = No_FamilleClient;
          _Facture["no_membre"] = null;
        }
        else
          throw new logger.UEG_Exception(logger.ERR_Logger.Errors16777378, new object[] { LoadResources.LoadPack.Translate("Le numéro de familleclient doit être un long ou null") });
      }
      _Facture["no_familleclient"] = No_FamilleClient;
    }
    /// <summary>
    /// Same rule as SetFactureNoSociete, applied to no_membre.
    /// </summary>
    public void SetFactureNoMembre(object No_Membre)
    {
      if (No_Membre != null)
      {
        if (No_Membre is long)
        {
          _Facture["no_societe"] = null;
          _Facture["no_magasin"] = null;
          _Facture["no_familleclient"] = null;
          _Facture["no_membre"] = No_Membre;
        }
        else
          throw new logger.UEG_Exception(logger.ERR_Logger.Errors16777378, new object[] { LoadResources.LoadPack.Translate("Le numéro de membre doit être un long ou null") });
      }
      _Facture["no_membre"] = No_Membre;
    }
    /// <summary>
    /// Keeps only the date part, so 14:30 on a given day is stored as midnight of that day.
    /// </summary>
    public void SetFactureDate(DateTime Date) { _Facture["date"] = Date.Date; }


  #endregion

    /// <summary>
    /// Ajout les informations sur le mvt magasin puis le lie à la facture
    /// </summary>
    /// <param name="ContexteMetier"></param>
    /// <param name="No_MvtMagasin"></param>
    public MagicNumber AddMvtMagasin(ContexteMetier ContexteMetier, long No_MvtMagasin)
    {
      // Returns null when the movement is already linked in the database or is rejected by the
      // checks below. Otherwise it returns the MagicNumber of the child row, which is the key for
      // indexing the child collection.
      long cpt = 0;

      // Counts saved links to this movement from any invoice. A count above zero means it is
      // already invoiced, so the method returns before touching the children.
      var requete = new SQLDirectReader(ContexteMetier.Pool, string.Format("SELECT count(*) FROM mvtmagasinfacture WHERE no_mvtmagasin = {0}", No_MvtMagasin));
      requete.DatasTraitment += (SQLDirectReader Reader, SQLReaderResult SqlDataResult) =>
      {
        if (SqlDataResult.DataReader.Read())
          cpt = SqlDataResult.DataReader.GetInt64(0);
      };
      requete.Execute(ContexteMetier.ProgressTraitment);

      if (cpt > 0)
        return null;

      TClassTables classmvtmagasinfacture = _Facture.GetTables(DatabaseTablesDef.Tables.mvtmagasinfacture);
      // A number already added on this instance is restored, which undoes a DeleteMvtMagasin, and
      // the same key is returned rather than a duplicate row.
      if (_DicMvtMagasin.ContainsKey(No_MvtMagasin))
      {
        classmvtmagasinfacture[_DicMvtMagasin[No_MvtMagasin]].Restore();
        return _DicMvtMagasin[No_MvtMagasin];
      }

      // The row is created before validation so the query handler can fill no_magasin. Each
      // rejection path below deletes it again.
      TClassTable mvtmagasinFacture = classmvtmagasinfacture.AddNewClassTable();
      mvtmagasinFacture["no_mvtmagasin"] = No_MvtMagasin;

      MetierMvt.TypeRealMvt typerealmvt = MetierMvt.TypeRealMvt.Aucune;
      DalvaFen.OpMaj opmaj = default(DalvaFen.OpMaj);

      // The handler throws when no mvtmagasin row matches, which triggers the catch below.
      requete = new SQLDirectReader(ContexteMetier.Pool, string.Format("SELECT no_magasin, typeent, maj FROM mvtmagasin WHERE no_mvtmagasin = {0}", No_MvtMagasin));
      requete.DatasTraitment += (SQLDirectReader Reader, SQLReaderResult SqlDataResult) =>
      {
        if (SqlDataResult.DataReader.Read())
        {
          mvtmagasinFacture["no_magasin"] = SqlDataResult.DataReader.GetInt64(0);
          typerealmvt = (MetierMvt.TypeRealMvt)SqlDataResult.DataReader.GetInt32(1);
          opmaj = (DalvaFen.OpMaj)SqlDataResult.DataReader.GetInt32(2);
        }
        else
          throw new logger.UEG_Exception(logger.ERR_Logger.Errors16777378, new object[] { LoadResources.LoadPack.Translate("La ligne MvtMagasin n'existe pas ou n'est pas compatible") });
      };
      // On any failure the half-built row is deleted before rethrowing, so it is not saved with
      // the invoice.
      try
      {
        requete.Execute(ContexteMetier.ProgressTraitment);
      }
      catch
      {
        mvtmagasinFacture.Delete();
        throw;
      }

      // Only EmissionStock and VenteClient movements are accepted. A rejected row is deleted and
      // never put in the dictionary, so a later call repeats every check.
      switch (typerealmvt)
      {
        case MetierMvt.TypeRealMvt.EmissionStock:
        case MetierMvt.TypeRealMvt.VenteClient:
          {

          }
          break;
        default:
          mvtmagasinFacture.Delete();
          return null;
      }

      // Only movements whose maj value is NonMisAJour are accepted; any other state deletes the
      // row and returns null.
      switch (opmaj)
      {
        case DalvaFen.OpMaj.NonMisAJour:
          {

          }
          break;
        default:
          mvtmagasinFacture.Delete();
          return null;
      }

      // Recorded only after all checks pass. The ContainsKey test above keeps Add from throwing on
      // a duplicate key.
      _DicMvtMagasin.Add(No_MvtMagasin, mvtmagasinFacture.MagicNumber);
      return mvtmagasinFacture.MagicNumber;
    }

    /// <summary>
    /// Supprimer le lien vers le mvt magasin
    /// </summary>
    /// <param name="No_MvtMagasin"></param>
    public void DeleteMvtMagasin(long No_MvtMagasin)
    {
      // Only numbers added through AddMvtMagasin on this instance are found; others are ignored.
      // The dictionary entry is kept so a later AddMvtMagasin can Restore the row.
      if (_DicMvtMagasin.ContainsKey(No_MvtMagasin))
      {
        TClassTables classmvtmagasinfacture = _Facture.GetTables(DatabaseTablesDef.Tables.mvtmagasinfacture);
        classmvtmagasinfacture[_DicMvtMagasin[No_MvtMagasin]].Delete();
      }
    }

    /// <summary>
    /// Ajoute les informations de la ligne de vente dans la table ligvtefacture
    /// </summary>
    /// <param name="ContexteMetier"></param>
    /// <param name="No_LigVte"></param>
    /// <returns></returns>
    public MagicNumber AddLigVte(ContexteMetier ContexteMetier, long No_LigVte)
    {
      // Same flow as AddMvtMagasin: reject numbers already linked in the database, restore a known
      // row, otherwise add and fill a new one. Unlike movements, sales lines face no type or
      // update-state check.
      long cpt = 0;

      var requete = new SQLDirectReader(ContexteMetier.Pool, string.Format("SELECT count(*) FROM ligvtefacture WHERE no_ligvte = {0}", No_LigVte));
      requete.DatasTraitment += (SQLDirectReader Reader, SQLReaderResult SqlDataResult) =>
      {
        if (SqlDataResult.DataReader.Read())
          cpt = SqlDataResult.DataReader.GetInt64(0);
      };
      requete.Execute(ContexteMetier.ProgressTraitment);

      if (cpt > 0)
        return null;

      TClassTables classligvtefacture = _Facture.GetTables(DatabaseTablesDef.Tables.ligvtefacture);
      if (_DicLigVte.ContainsKey(No_LigVte))
      {
        classligvtefacture[_DicLigVte[No_LigVte]].Restore();
        return _DicLigVte[No_LigVte];
      }
      
      TClassTable ligvteFacture = classligvtefacture.AddNewClassTable();
      ligvteFacture["no_ligvte"] = No_LigVte;

      // Reads the store through the sale header. With the LEFT JOIN, a line without a header
      // yields a null no_magasin; GetInt64 throws on it, and the catch below removes the row.
      requete = new SQLDirectReader(ContexteMetier.Pool, string.Format("SELECT e.no_magasin FROM ligvte AS l LEFT JOIN entvte AS e ON(l.no_entvte = e.no_entvte) WHERE l.no_ligvte = {0}", No_LigVte));
      requete.DatasTraitment += (SQLDirectReader Reader, SQLReaderResult SqlDataResult) =>
      {
        if (SqlDataResult.DataReader.Read())
        {
          ligvteFacture["no_magasin"] = SqlDataResult.DataReader.GetInt64(0);
        }
        else
          throw new logger.UEG_Exception(logger.ERR_Logger.Errors16777378, new object[] { LoadResources.LoadPack.Translate("La ligne MvtMagasin n'existe pas ou n'est pas compatible") });
      };
      try
      {
        requete.Execute(ContexteMetier.ProgressTraitment);
      }
      catch
      {
        ligvteFacture.Delete();
        throw;
      }

      // Recorded only after the store lookup succeeds, so failed attempts leave no entry.
      _DicLigVte.Add(No_LigVte, ligvteFacture.MagicNumber);
      return ligvteFacture.MagicNumber;
    }
    /// <summary>
    /// Supprime les informations en lien avec la ligne de vente
    /// </summary>
    /// <param name="No_LigVte"></param>
    public void DeleteLigVte(long No_LigVte)
    {
      // Same behaviour as DeleteMvtMagasin, for sales lines added on this instance.
      if (_DicLigVte.ContainsKey(No_LigVte))
      {
        TClassTables classligvtefacture = _Facture.GetTables(DatabaseTablesDef.Tables.ligvtefacture);
        classligvtefacture[_DicLigVte[No_LigVte]].Delete();
      }
    }

    /// <summary>
    /// Retourne la liste des mvtmagasinfacture
    /// </summary>
    /// <returns></returns>
    public List<MvtMagasinFacture> GetMvtMagasinFactures()
    {
      // Leaves out rows marked for deletion. Each wrapper reads and writes straight through to its
      // child row.
      List<MvtMagasinFacture> lst = new List<MvtMagasinFacture>();
      foreach (TClassTable mvtFacture in _Facture.GetTables(DatabaseTablesDef.Tables.mvtmagasinfacture))
      {
        if (mvtFacture.A_Supprimer) continue;
        lst.Add(new MvtMagasinFacture(mvtFacture));
      }
      return lst;
    }

    /// <summary>
    /// Retourne la liste des ligvtefacture
    /// </summary>
    /// <returns></returns>
    public List<LigVteFacture> GetLigVteFactures()
    {
      // Leaves out rows marked for deletion, like GetMvtMagasinFactures.
      List<LigVteFacture> lst = new List<LigVteFacture>();
      foreach (TClassTable ligVteFacture in _Facture.GetTables(DatabaseTablesDef.Tables.ligvtefacture))
      {
        if (ligVteFacture.A_Supprimer) continue;
        lst.Add(new LigVteFacture(ligVteFacture));
      }
      return lst;
    }

    /// <summary>
    /// Contrôler les informations obligatoires du métier
    /// </summary>
    /// <returns>Liste des erreurs</returns>
    public override List<int> ListCheckData()
    {
      // Error codes: 1 when IsCreation is false, 2 with no date, 3 with no live link, 4 with no
      // target, 5 with more than one target. An empty list means the data passes. Example: a new
      // invoice with a date, one live sales line and only no_magasin set returns an empty list.
      List<int> lst = new List<int>();
      if (!IsCreation()) lst.Add(1);
      if (_Facture["date"] == null) lst.Add(2);
      if (GetFactureNoLien() <= 0) lst.Add(3);

      int nodatavalide = 0;
      // Counts how many of the four target fields are filled. Exactly one is valid.
      if (_Facture["no_societe"] != null) nodatavalide++;
      if (_Facture["no_magasin"] != null) nodatavalide++;
      if (_Facture["no_familleclient"] != null) nodatavalide++;
      if (_Facture["no_membre"] != null) nodatavalide++;

      if (nodatavalide == 0)
        lst.Add(4);
      else if (nodatavalide > 1)
        lst.Add(5);

      return lst;
    }

    /// <summary>
    /// Logique métier de la table facture
    /// </summary>
    private class Ref_Facture : TRefTable
    {
      /// <summary>
      /// Constructeur de la table
      /// </summary>
      public Ref_Facture() : base(DatabaseTablesDef.Tables.facture)
      {
        EvConstruction += (object sender, EventArgsConstruction e) =>
        {
          // Creates the two child collections under the new invoice row. Without them, GetTables
          // in the outer class would have nothing to return.
          new TClassTables(e.Parent, new Ref_MvtMagasinFacture());
          new TClassTables(e.Parent, new Ref_LigVteFacture());

          // Gives both counters a starting value of 0, which IsFactureAllLien compares.
          e.Parent.SetLecture("nolien", 0);
          e.Parent.SetLecture("t_nolien", 0);
          // Registers an automatic calculation over annee and codefacture. The pre-save handler
          // sets annee from the invoice date.
          e.Parent.AddAutoCalcul(new AutoCode("annee", "codefacture", ""));
        };
      }
    }

    /// <summary>
    /// Logique métier de la table ligvtefacture
    /// </summary>
    private class Ref_LigVteFacture : TRefTable
    {
      /// <summary>
      /// Constructeur de la table
      /// </summary>
      public Ref_LigVteFacture() : base(DatabaseTablesDef.Tables.ligvtefacture)
      {
        TypeInsWrite = TypeInsWrite.InsertToUpdate;
        EvConstruction += (object sender, EventArgsConstruction e) =>
        {
        };
      }
    }

    /// <summary>
    /// Logique métier de la table mvtmagasinfacture
    /// </summary>
    private class Ref_MvtMagasinFacture : TRefTable
    {
      /// <summary>
      /// Constructeur de la table
      /// </summary>
      public Ref_MvtMagasinFacture() : base(DatabaseTablesDef.Tables.mvtmagasinfacture)
      {
        TypeInsWrite = TypeInsWrite.InsertToUpdate;
        EvConstruction += (object sender, EventArgsConstruction e) =>
        {
        };
      }
    }

    #region Les struct pour le métier
    /// <summary>
    /// Structure d'une ligne ligvtefacture
    /// </summary>
    public class LigVteFacture : MetierData
    {
      /// <summary>
      /// Le logique métier de la table ligvtefacture
      /// </summary>
      private TClassTable _LigVteFacture = null;

      /// <summary>
      /// Constructeur de la structure d'une ligne ligvtefacture
      /// </summary>
      /// <param name="LigVteFacture"></param>
      internal LigVteFacture(TClassTable LigVteFacture)
      {
        // Keeps the child row itself, so setting No_LigVte changes the invoice's child row
        // directly.
        this._LigVteFacture = LigVteFacture;
      }

      /// <summary>
      /// Lecture/écriture du no_ligvte
      /// </summary>
      public long No_LigVte
      {
        // Unboxing cast; throws if no_ligvte is null.
        get { return (long)_LigVteFacture["no_ligvte"]; }
        set { _LigVteFacture["no_ligvte"] = value; }
      }

      /// <summary>
      /// Lecture du magicnumber
      /// </summary>
      public MagicNumber InfoMagicNumberMagasin { get { return _LigVteFacture.MagicNumber; } }
    }

    /// <summary>
    /// Structure d'une ligne mvtmagasinfacture
    /// </summary>
    public class MvtMagasinFacture : MetierData
    {
      /// <summary>
      /// Le logique métier de la table mvtmagasinfacture
      /// </summary>
      private TClassTable _MvtMagasinFacture = null;

      /// <summary>
      /// Constructeur de la structure d'une ligne mvtmagasinfacture
      /// </summary>
      /// <param name="MvtMagasinFacture"></param>
      internal MvtMagasinFacture(TClassTable MvtMagasinFacture)
      {
        // Keeps the child row itself, so setting No_MvtMagasin changes the invoice's child row
        // directly.
        this._MvtMagasinFacture = MvtMagasinFacture;
      }

      /// <summary>
      /// Lecture/écriture du no_mvtmagasin
      /// </summary>
      public long No_MvtMagasin
      {
        // Unboxing cast; throws if no_mvtmagasin is null.
        get { return (long)_MvtMagasinFacture["no_mvtmagasin"]; }
        set { _MvtMagasinFacture["no_mvtmagasin"] = value; }
      }

      /// <summary>
      /// Lecture du magicnumber
      /// </summary>
      public MagicNumber InfoMagicNumberMagasin { get { return _MvtMagasinFacture.MagicNumber; } }
    } 
    #endregion
	}
}
