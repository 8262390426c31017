/*
 * Manages one stock-movement document: a header table (mvtent) holds one mvtmagasin record per
 * shop, or per shop pair for transfers, and each of those holds mvtlig lines per critmod and
 * mvtdet details per size order. Static factories build the object and must call LoadMagasins
 * before Load, because the after-load handler indexes the shop dictionary filled there. A model is
 * then read with LoadCritMod, LoadModele or LoadMvtLig, which also rebuild string-keyed indexes of
 * lines and details. The Add methods use those indexes to return an existing record instead of
 * creating a duplicate, and MvtTransfert rows read and write quantities through them. Before
 * saving, new empty records are pruned and emission/reception pairs are matched; after saving,
 * link rows are written and replicated, and SetValideMvt queues stock updates inside a
 * transaction.
 */
#region using
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Data.SqlTypes;
using DalvaFen;
using RepMetier;
using RepGestionBase;
using RepGestionBase.Replication;

using TemplateObjet;
using TemplateObjet.ParamsControl;
using logger;
using LienSGBDM;
using LoadResources;
using RepGestionSQL;
using TemplateObjet.API;
#endregion

namespace norteRo.Metier.Mouvement
{
    /// <summary>
    /// Besides the database tables, this object keeps in-memory indexes keyed by shop, linked shop,
    /// critmod magic number and size order, and every Add method consults them first so that
    /// calling it twice returns the same record (restored) rather than a second one.
    /// </summary>
    public class MetierMvt : CMetier
    {

		#region variables privées
        /// <summary>
        /// Root header record created by NewClass during NewMetier in the constructor; every
        /// getter, setter and event handler below dereferences it.
        /// </summary>
        RepMetier.TClassTable _MvtEnt = null;
        /// <summary>
        /// Model tree (modele with critmod, article and size grid) published at the end of
        /// _LoadPartiel and reset to null by ClearModele; while null, GetTransferts returns an
        /// empty list and AddLigne cannot resolve the critmod number.
        /// </summary>
        RepMetier.TClassTable _ModeleEnCours = null;

        /// <summary>
        /// User parameters; NewClass reads the default collection from them and GetTailles reads
        /// the maximum number of sizes.
        /// </summary>
        private readonly TemplateObjet.ParamsControl.IParamsValues _ParamsValues = null;

        /// <summary>
        /// Shops keyed by no_magasin, filled once by LoadMagasins; the comparers and
        /// MvtTransfert.NomMagasin index it directly, so any shop number not returned by that query
        /// raises KeyNotFoundException there.
        /// </summary>
        Dictionary<long, InfoMagasin> _DicNomMagasins = new Dictionary<long, InfoMagasin>();

        /// <summary>
        /// Shop numbers currently active in the plan; GetTransferts builds one column per member
        /// and _LoadPartiel restricts the article filter to them.
        /// </summary>
        HashSet<long> _HashMagasin = new HashSet<long>();
        /// <summary>
        /// Emission/reception pairs keyed "emitterShop-receiverShop"; rebuilt under lock before
        /// each save and read under the same lock after the save to write the link rows.
        /// </summary>
        Dictionary<string, InfomagasinLien> _DicMagasinLien = new Dictionary<string, InfomagasinLien>();
        /// <summary>
        /// For each shop number, every mvtmagasin in which it appears as no_magasin or as
        /// no_magasinlien, so one transfer header is listed under both of its shops;
        /// SetMagasinCheck reads it to decide whether a shop may be unchecked.
        /// </summary>
        Dictionary<long, List<RepMetier.TClassTable>> _DicMagasinExist = new Dictionary<long, List<RepMetier.TClassTable>>();

        /// <summary>
        /// Header-level values cached from the first mvtmagasin after load and changed by the
        /// setters; the document header itself has no column read for them here.
        /// </summary>
        TypeUniversalMvt _SousType = TypeUniversalMvt.Aucun;
        /// <summary>
        /// Defaults to today's date with the time part removed, the same truncation
        /// SetMvtEntDateValeur applies.
        /// </summary>
        DateTime _DateValeur = DateTime.Now.Date;
        TypeRealMvt _TypeRealMvtConfiguration = TypeRealMvt.Aucune;

		#region variables referencielle
		/// <summary>
		/// clé = numMagasin+numMagasinlien
		/// valeur = magicNumber du MvtMagasin correspondant
		/// </summary>
		Dictionary<string, MagicNumber> _DicMvtMagasin = new Dictionary<string, MagicNumber>();

		/// <summary>
		/// clé = numMagasin+numMagasinlien+MagicNumber du mod
		/// valeur = le MvtLig
		/// </summary>
		Dictionary<string, TClassTable> _DicMvtLig = new Dictionary<string, TClassTable>();

        /// <summary>
        /// clé = numMagasin+numMagasinlien+MagicNumber du mod + Ordretaille
        /// valeur = le mvtdet
        /// </summary>
        Dictionary<string, TClassTable> _DicMvtDet = new Dictionary<string, TClassTable>();

        /// <summary>
		/// clé = numMagasin+MagicNumber du mod+OrdreTaille
		/// valeur = l'article concerné
		/// </summary>
		Dictionary<long, Dictionary<long, Dictionary<int, TClassTable>>> _DicMagasinPosTailleArticle = new Dictionary<long, Dictionary<long, Dictionary<int, TClassTable>>>();
		#endregion
		#endregion

        #region repriorities

        /// <summary>
        /// Runs NewMetier first so that _MvtEnt exists, then wires the three handlers that keep the
        /// in-memory indexes and the link rows consistent with what gets loaded and saved.
        /// </summary>
        protected internal MetierMvt(TemplateObjet.ParamsControl.IParamsValues ParamsValues)
            : base(false)
        {
            _ParamsValues = ParamsValues;
            NewMetier();
            TransactionClient = true;
            RepPriorities = DalvaFen.Constantes.RepPriorities.HighPriority;
            // After a load, copies the configuration of the first shop header into the private
            // fields and rebuilds the active-shop set, the existence index and the header key
            // index from the loaded records.
            EvApresLoad += delegate(object sender, ContexteMetierForLoadEventArgs e)
                {
                    #region Stockage dans des membres privé le sous_type et la politique de transfert qui serviront pour les getteurs
                    // Only the first record is read, because of the break; a document with no
                    // mvtmagasin keeps the constructor defaults.
                    foreach (RepMetier.TClassTable MvtMagasin in _MvtEnt.GetTables("mvtmagasin"))
                    {
                        _DateValeur = (DateTime)MvtMagasin["datevaleur"];
                        _TypeRealMvtConfiguration = (MetierMvt.TypeRealMvt)MvtMagasin["typeent"];
                        _SousType = (MetierMvt.TypeUniversalMvt)MvtMagasin["soustype"];
                        break;
                    }
                    #endregion

                    #region Récupère les magasins activés et fiche magasins inactifs

                    // Each loaded header is indexed by the key from _CleMag; for example shop 12
                    // linked to shop 7 gives "12-7", and a header without linked shop gives
                    // "12-0".
                    foreach (RepMetier.TClassTable MvtMagasin in _MvtEnt.GetTables("mvtmagasin"))
                    {
                        long NoMagasin = (long)MvtMagasin["no_magasin"];
                        if (!_HashMagasin.Contains(NoMagasin))
                        {
                            _HashMagasin.Add(NoMagasin);
                        }
                        _AddExist(MvtMagasin);
                        string Cle = _CleMag(NoMagasin, MvtMagasin["no_magasinlien"]);
                        if (!_DicMvtMagasin.ContainsKey(Cle))
                        {
                            _DicMvtMagasin.Add(Cle, MvtMagasin.MagicNumber);
                        }
                    }

                    // Every known shop is first marked inactive, then only those that own a loaded
                    // header are re-marked active, so the flags exactly mirror _HashMagasin after
                    // loading.
                    foreach (KeyValuePair<long, InfoMagasin> KVP in _DicNomMagasins)
                    {
                        KVP.Value.ActifPlan = false;
                    }

                    foreach (long NoMagasin in _HashMagasin)
                    {
                        _DicNomMagasins[NoMagasin].ActifPlan = true;
                    }

                    #endregion
                };
            // Before saving, deletes details, lines and shop headers that were created in this
            // session but carry nothing, then pairs the remaining new emission and reception
            // headers and reorders the headers.
            EvAvantSauvegarde += delegate(object sender, ContexteMetierEventArgs e)
                {
                    #region Remove Ligne
					// Only records with IsCreation are candidates; records already in the database
					// are kept even when their quantity is zero.
					List<RepMetier.TClassTable> mvtligsAFurP = new List<RepMetier.TClassTable>();
                    foreach (RepMetier.TClassTable ligne in _DicMvtLig.Values)
                    {
						TClassTable ligna = ligne;
                        bool ligneAFurP = false;
						List<TClassTable> detsAFur = new List<TClassTable>();

						// A detail is dropped when it is new and its qt_cde is 0; any other detail
						// keeps its line. Example: a new line with new details of 0 and 3 loses
						// the 0 detail and is kept; with details 0 and 0 the whole line is
						// dropped.
						foreach (TClassTable det in ligna.GetTables("mvtdet"))
                        {
                            if ((int)det["qt_cde"] == 0 && det.IsCreation)
                            {
								detsAFur.Add(det);
                            }
                            else
                            {
                                ligneAFurP = true;
                            }
                        }
						// Deletions happen after the enumeration so the mvtdet collection is not
						// modified while it is being iterated; the same pattern is used for lines
						// and shop headers below.
						foreach (TClassTable det in detsAFur)
                        {
							det.Delete();
                        }
						if (!ligneAFurP && ligna.IsCreation)
							mvtligsAFurP.Add(ligna);
                    }
					foreach (TClassTable ligne in mvtligsAFurP)
                    {
						ligne.Delete();
				    }
                    #endregion

					#region Supprime les magasins en trop, ainsi que leurs correspondances
					// The lock guards _DicMagasinLien, which the after-save handler reads under
					// the same lock.
					List<RepMetier.TClassTable> magasinsAFurP = new List<RepMetier.TClassTable>();
					lock (_DicMagasinLien)
					{
						_DicMagasinLien.Clear();
						foreach (RepMetier.TClassTable mvtmagasin in _MvtEnt.GetTables("mvtmagasin"))
						{
							TClassTable mvtMagasina = mvtmagasin;
							// Only new shop headers are examined: those without any mvtlig are
							// collected for deletion, the others are restored and, when they are
							// transfer sides, registered in the pair dictionary.
							if (mvtMagasina.IsCreation)
							{
								if (mvtMagasina.GetTables("mvtlig").Count == 0)
								{
									magasinsAFurP.Add(mvtMagasina);
								}
								else
								{
									mvtMagasina.Restore();
									//reconstruit le dico des liens à ajouter car utilisé pour la prochaine section
									TypeRealMvt MvtMagasinsTypeEnt = GetMvtMagasinsTypeEnt(mvtMagasina.MagicNumber);
									if (MvtMagasinsTypeEnt == TypeRealMvt.EmissionStock)
									{
										// The emission side is keyed shop-then-linked-shop and the
										// reception side linked-shop-then-shop, so an emission
										// from 3 to 5 and the reception at 5 from 3 both produce
										// "3-5" and fill the same InfomagasinLien.
										string CleLien = string.Format("{0}-{1}", mvtMagasina["no_magasin"], mvtMagasina["no_magasinlien"]);
										if (!_DicMagasinLien.ContainsKey(CleLien))
											_DicMagasinLien.Add(CleLien, new InfomagasinLien());
										_DicMagasinLien[CleLien].MvtMagasinE = mvtMagasina;
									}
									else if (MvtMagasinsTypeEnt == TypeRealMvt.ReceptionStock)
									{
										string CleLien = string.Format("{0}-{1}", mvtMagasina["no_magasinlien"], mvtMagasina["no_magasin"]);
										if (!_DicMagasinLien.ContainsKey(CleLien))
											_DicMagasinLien.Add(CleLien, new InfomagasinLien());
										_DicMagasinLien[CleLien].MvtMagasinR = mvtMagasina;
									}
								}
							}
						}
						// Each reception header gets an auto-calculation pointer to its emission
						// header; the pair entries were all filled in the loop above.
						foreach (var info in _DicMagasinLien.Values)
						{
							info.MvtMagasinR.SetPointeurMemoireAutoCalcul(info.MvtMagasinE, 0);
						}
						// Headers are reordered with SortCreateMvtMagasin (by movement type, then
						// by shop codes) before the base class writes them.
						_MvtEnt.GetTables("mvtmagasin").Sort(new SortCreateMvtMagasin(this));
					}
                    foreach (RepMetier.TClassTable mvtMagasin in magasinsAFurP)
                    {
						mvtMagasin.Delete();
                    }
                    #endregion
                };

            // Runs after the headers were written but before commit, so each header already has
            // its no_mvtmagasin; one mvtmagasinlien row is written per pair collected before the
            // save.
            EvApresSauvegardeAvantCommit += delegate(object sender, ContexteMetierNoReturnsEventArgs e)
            {
                #region Création des liens entres magasins

                lock (_DicMagasinLien)
                {
                    foreach (InfomagasinLien InfomagasinLien in _DicMagasinLien.Values)
                    {
                        // SetPointeurMemoire copies the written header's no_mvtmagasin into the
                        // link: no_mvtmagasinref takes the emission side, no_mvtmagasinvers the
                        // reception side.
                        TClassTable Lien = new RepMetier.TClassTable(new Ref_MvtMagasinLien(), _ContexteCMetier);
                        Lien.SetPointeurMemoire(InfomagasinLien.MvtMagasinE, "no_mvtmagasinref", "no_mvtmagasin");
                        Lien.SetPointeurMemoire(InfomagasinLien.MvtMagasinR, "no_mvtmagasinvers", "no_mvtmagasin");
                        RepMetier.BlockInstructions BlockInstructions = Lien.Write(e.ContexteDeSauvegarde);
                        // Replication parameters: index 0 is the emitting shop number, index 1 the
                        // receiving shop number.
                        string[] P3 = new string[2];
                        P3[0] = ((long)InfomagasinLien.MvtMagasinE["no_magasin"]).ToString();
                        P3[1] = ((long)InfomagasinLien.MvtMagasinR["no_magasin"]).ToString();
                        foreach (RepMetier.BlockInstructions.InformationBlock InformationBlock in BlockInstructions)
                        {
                            // Every instruction block of the link write is sent to the replicator
                            // with this object's priority and job types, and each returned value
                            // is kept in e.NoReturns.
                            e.NoReturns.Add(e.ContexteMetier.SendToReplicateur(InformationBlock.GetInstuctions(), RepPriorities, JobTypes, P3));
                        }
                    }
                }

                #endregion
            };
        }
        #endregion

        #region NewClass
        /// <summary>
        /// Called by the base class through NewMetier; builds the header with the collection number
        /// taken from the user parameters, converted with Convert.ToInt64.
        /// </summary>
        protected override RepMetier.TClassTable[] NewClass(RepMetier.TClassTable Parent, RepMetier.CMetier.ContexteCMetier ContexteCMetier)
        {
            _MvtEnt = new RepMetier.TClassTable(Parent, new Ref_MvtEnt(Convert.ToInt64(_ParamsValues.Comportement.CollectionDefaut)), ContexteCMetier);
            return (new RepMetier.TClassTable[]
            {
                _MvtEnt
            });
        }
        /// <summary>
        /// No data checks are defined; the base class gets an empty list.
        /// </summary>
        public override List<int> ListCheckData()
        {
            return new List<int>();
        }
        #endregion

        #region Getters
        public PolitiqueDeSaisie GetMvtEntPolitique()
        {
            return (PolitiqueDeSaisie)_MvtEnt["politique"];
        }
        public long GetMvtEntNoMvtEnt()
        {
            return (long)_MvtEnt["no_mvtent"];
        }
        public string GetMvtEntLibelle()
        {
            return (string)_MvtEnt["libelle"];
        }
        public long GetMvtEntNoCollection()
        {
            return (long)_MvtEnt["no_collection"];
        }
        public long GetMvtEntNoFournisseur()
        {
            return (long)_MvtEnt["no_fournisseur"];
        }
        public long GetMvtEntNoMembre()
        {
            return (long)_MvtEnt["no_membre"];
        }
        /// <summary>
        /// Returns the cached value, not the column of a header record.
        /// </summary>
        public DateTime GetMvtEntDateValeur()
        {
            return _DateValeur;
        }
        public decimal GetMvtEntCoefPa()
        {
            return (decimal)_MvtEnt["coef_pa"];
        }
        public decimal GetMvtEntFrais()
        {
            return (decimal)_MvtEnt["frais"];
        }
        /// <summary>
        /// Carriage returns are removed and the text split on line feeds: "a\r\nb" gives ["a",
        /// "b"], and an empty text gives a single empty string.
        /// </summary>
        public string[] GetMvtEntTextInfo()
        {
            return ((string)_MvtEnt["textinfo"]).Replace("\r", "").Split('\n');
        }
        public Tarification GetMvtEntTarification()
        {
            return (Tarification)_MvtEnt["tarification"];
        }

        /// <summary>
        /// Looks up the shop header by magic number in the mvtmagasin collection and casts its
        /// stored int to the enum.
        /// </summary>
        public TypeRealMvt GetMvtMagasinsTypeEnt(MagicNumber MagicMagasin)
        {
            return (TypeRealMvt)_MvtEnt.GetTables("mvtmagasin")[MagicMagasin]["typeent"];
        }
        public TypeUniversalMvt GetMvtMagasinsSousType(MagicNumber MagicMagasin)
        {
            return (TypeUniversalMvt)_MvtEnt.GetTables("mvtmagasin")[MagicMagasin]["soustype"];
        }

        public TypeRealMvt GetMvtEntTypeEntConfiguration()
        {
            return _TypeRealMvtConfiguration;
        }

        /// <summary>
        /// When no sub-type was stored, a transfer configuration (emission or reception) yields
        /// EmissionTra, an internal order yields PrepaTra, and anything else Aucun.
        /// </summary>
        public TypeUniversalMvt GetMvtEntSousTypeConfiguration()
        {
            if (_SousType == TypeUniversalMvt.Aucun)
            {
                switch (_TypeRealMvtConfiguration)
                {
                    case TypeRealMvt.EmissionStock:
                    case TypeRealMvt.ReceptionStock:
                        return TypeUniversalMvt.EmissionTra;
                    case TypeRealMvt.CommandeInterne:
                        return TypeUniversalMvt.PrepaTra;
                    default:
                        return TypeUniversalMvt.Aucun;
                }
            }
            return _SousType;
        }

        /// <summary>
        /// Transfer and internal-order configurations offer the four transfer policies; every other
        /// configuration gets an empty list.
        /// </summary>
        public List<PolitiqueDeSaisie> GetPolitique()
        {
            
            List<PolitiqueDeSaisie> RetVal = new List<PolitiqueDeSaisie>();
            TypeRealMvt _tm= GetMvtEntTypeEntConfiguration();
            switch (_tm)
            {
                case TypeRealMvt.CommandeInterne:
                case TypeRealMvt.EmissionStock:
                case TypeRealMvt.ReceptionStock:
                    RetVal.Add(PolitiqueDeSaisie.TransfertControleEmetteurControleRecepteur);
                    RetVal.Add(PolitiqueDeSaisie.TransfertControleEmetteurDirectRecepteur);
                    RetVal.Add(PolitiqueDeSaisie.TransfertDirect);
                    RetVal.Add(PolitiqueDeSaisie.TransfertDirectEmetteurControleRecepteur);
                    break;
            }
            return RetVal;
        }

        /// <summary>
        /// A fresh policy is computed only for a new document whose politique column still holds 0
        /// (Aucune); otherwise the stored value is returned unchanged.
        /// </summary>
        public PolitiqueDeSaisie GetPolitiqueDefaut()
        {
            if (IsCreation() && Convert.ToInt32(_MvtEnt["politique"]) == (int)PolitiqueDeSaisie.Aucune)
            {

                switch (GetMvtEntTypeEntConfiguration())
                {
                    case TypeRealMvt.CommandeInterne:
                    case TypeRealMvt.EmissionStock:
                    case TypeRealMvt.ReceptionStock:
                        try
                        {
                            // The configured value is cast to PolitiqueDeSaisie by its number; the
                            // four transfer entries carry the same numbers in both enums. If
                            // reading it throws, TransfertDirect is used.
                            return (PolitiqueDeSaisie)_ParamsValues.Comportement.PolitiqueDeTransfert;
                        }
                        catch
                        {
                            return PolitiqueDeSaisie.TransfertDirect;
                        }
                    default:
                        return PolitiqueDeSaisie.Aucune;

                }
            }
            return GetMvtEntPolitique();
        }
        #endregion

        #region Setters
        /// <summary>
        /// Stored as int because the column is numeric; GetMvtEntPolitique casts it back.
        /// </summary>
        public void SetMvtEntPolitique(PolitiqueDeSaisie PolitiqueDeSaisie)
        {
            _MvtEnt["politique"] = (int)PolitiqueDeSaisie;
        }
        public void SetMvtEntLibelle(String Libelle)
        {
            _MvtEnt["libelle"] = Libelle;
        }
        /// <summary>
        /// The collection is written on the header and then on each record yielded by enumerating
        /// the header.
        /// </summary>
        public void SetMvtEntNoCollection(long No_Collection)
        {
			_MvtEnt["no_collection"] = No_Collection;
			foreach (RepMetier.TClassTable MvtMagasin in _MvtEnt)
            {
                MvtMagasin["no_collection"] = No_Collection;
            }
        }
        /// <summary>
        /// Supplier and member exclude each other: a non-null supplier clears the member and the
        /// linked shop of every shop header. Null just clears the supplier; any other type than
        /// long throws UEG_Exception.
        /// </summary>
        public void SetMvtEntNoFournisseur(Object No_Fournisseur)
        {
            if (No_Fournisseur != null && !(No_Fournisseur is long))
                throw new UEG_Exception(16777378,LoadPack.Translate("Le fournisseur doit être un long ou null"));
            _MvtEnt["no_fournisseur"] = No_Fournisseur;
            if (No_Fournisseur != null)
            {
                _MvtEnt["no_membre"] = null;
                foreach (RepMetier.TClassTable MvtMagasin in _MvtEnt.GetTables("mvtmagasin"))
                {
                    MvtMagasin["no_magasinlien"] = null;
                }
            }
        }
        /// <summary>
        /// Same rule as the supplier setter with the roles swapped: a non-null member clears the
        /// supplier and every linked shop.
        /// </summary>
        public void SetMvtEntNoMembre(Object No_Membre)
        {
            if (No_Membre != null && !(No_Membre is long))
                throw new UEG_Exception(16777378, LoadPack.Translate("Le Membre doit être un long ou null"));
            _MvtEnt["no_membre"] = No_Membre;
            if (No_Membre != null)
            {
                _MvtEnt["no_fournisseur"] = null;
                foreach (RepMetier.TClassTable MvtMagasin in _MvtEnt.GetTables("mvtmagasin"))
                {
                    MvtMagasin["no_magasinlien"] = null;
                }
            }
        }
        /// <summary>
        /// The time part is dropped; every existing shop header is updated, and headers created
        /// later by AddMagasin take the cached date.
        /// </summary>
        public void SetMvtEntDateValeur(DateTime DateValeur)
        {
            _DateValeur = DateValeur.Date;
            foreach (RepMetier.TClassTable MvtMagasin in _MvtEnt.GetTables("mvtmagasin"))
            {
                MvtMagasin["datevaleur"] = _DateValeur;
            }
        }
        public void SetMvtEntCoefPa(decimal CoefPa)
        {
            _MvtEnt["coef_pa"] = CoefPa;
        }
        public void SetMvtEntFrais(decimal Frais)
        {
            _MvtEnt["frais"] = Frais;
        }
        public void SetMvtEntTextInfo(string TextInfo)
        {
            _MvtEnt["textinfo"] = TextInfo;
        }
        public void SetMvtEntTarification(Tarification Tarification)
        {
            _MvtEnt["tarification"] = (int)Tarification;
        }
        /// <summary>
        /// Writes the given TypeRealMvt as int into the typeent column of one shop header.
        /// </summary>
        public void SetMvtEntTarification(MagicNumber MagicMagasin, TypeRealMvt TypeRealMvt)
        {
            _MvtEnt.GetTables("mvtmagasin")[MagicMagasin]["typeent"] = (int)TypeRealMvt;
        }
        public void SetMvtMagasinsSousType(MagicNumber MagicMagasin, TypeUniversalMvt TypeUniversalMvt)
        {
            _MvtEnt.GetTables("mvtmagasin")[MagicMagasin]["soustype"] = (int)TypeUniversalMvt;
        }
        /// <summary>
        /// Changing the sub-type also derives the header type through _RetourTypeEnt and re-runs
        /// GetPolitiqueDefaut, which for an existing document just rewrites the stored policy.
        /// </summary>
        public void SetMvtEntSousType(TypeUniversalMvt TypeUniversalMvt)
        {
            _SousType = TypeUniversalMvt;
            _TypeRealMvtConfiguration = _RetourTypeEnt(TypeUniversalMvt);
            SetMvtEntPolitique(GetPolitiqueDefaut());
        }
        /// <summary>
        /// The policy is recomputed after the type changes, so a new document with no policy picks
        /// up the transfer default.
        /// </summary>
        public void SetMvtEntTypeEntConfiguration(TypeRealMvt TypeRealMvt)
        {
            _TypeRealMvtConfiguration = TypeRealMvt;
            SetMvtEntPolitique(GetPolitiqueDefaut());
        }
        #endregion

        #region Private

        /// <summary>
        /// Retourne le sens de saisie du transfert
        /// </summary>
        private SensMvt _RetourSens(TypeRealMvt TypeRealMvt)
        {
            // Emission is a debit (-1) and reception a credit (+1); MvtTransfert.GetQuantite
            // multiplies quantities by this sign.
            switch (TypeRealMvt)
            {
                case TypeRealMvt.EmissionStock:
                    return SensMvt.Debit;
                case TypeRealMvt.ReceptionStock:
                    return SensMvt.Credit;
                default:
                    return SensMvt.Aucun;
            }
        }
        /// <summary>
        /// Retoure le type de l'entête en fonction du sous type
        /// </summary>
        private TypeRealMvt _RetourTypeEnt(TypeUniversalMvt TypeUniversalMvt)
        {
            // Sub-types not listed, including the correction and cancellation transfer sub-types,
            // map to Aucune.
            switch (TypeUniversalMvt)
            {
                case TypeUniversalMvt.EmissionTra:
                case TypeUniversalMvt.EmissionVteTra:
                    return TypeRealMvt.EmissionStock;
                case TypeUniversalMvt.ReceptionTra:
                case TypeUniversalMvt.ReceptionAchTra:
                    return TypeRealMvt.ReceptionStock;
                case TypeUniversalMvt.CommandInterne:
                case TypeUniversalMvt.PrepaTra:
                    return TypeRealMvt.CommandeInterne;
            }
            return TypeRealMvt.Aucune;
        }
        /// <summary>
        /// Registers the header under its own shop and, when linked, also under the linked shop;
        /// the Contains checks keep a header from being listed twice when both the after-load
        /// handler and AddMagasin see it.
        /// </summary>
        private void _AddExist(TClassTable MvtMagasin)
        {
            long NoMagasin = (long)MvtMagasin["no_magasin"];

            if (!_DicMagasinExist.ContainsKey(NoMagasin))
            {
                _DicMagasinExist.Add(NoMagasin, new List<RepMetier.TClassTable>());
                _DicMagasinExist[NoMagasin].Add(MvtMagasin);
            }
            else if (!_DicMagasinExist[NoMagasin].Contains(MvtMagasin))
            {
                _DicMagasinExist[NoMagasin].Add(MvtMagasin);
            }

            if (MvtMagasin["no_magasinlien"] != null)
            {
                NoMagasin = (long)MvtMagasin["no_magasinlien"];
                if (!_DicMagasinExist.ContainsKey(NoMagasin))
                {
                    _DicMagasinExist.Add(NoMagasin, new List<RepMetier.TClassTable>());
                    _DicMagasinExist[NoMagasin].Add(MvtMagasin);
                }
                else if (!_DicMagasinExist[NoMagasin].Contains(MvtMagasin))
                {
                    _DicMagasinExist[NoMagasin].Add(MvtMagasin);
                }
            }
        }
        #endregion

        #region Fonctions de création
        /// <summary>
        /// Returns the shop header for this shop and linked shop, creating it if absent. Example:
        /// AddMagasin(4, ReceptionTra, 9) uses key "4-9" and sets typeent ReceptionStock and sens
        /// 1.
        /// </summary>
        public MagicNumber AddMagasin(long No_Magasin, TypeUniversalMvt TypeUniversalMvt, Object No_MagasinLien = null)
        {
            if (No_MagasinLien != null && !(No_MagasinLien is long))
                throw new UEG_Exception(16777378, LoadPack.Translate("Le MagasinLien doit être un long ou null"));
            RepMetier.TClassTables MvtMagasins = _MvtEnt.GetTables("mvtmagasin");
            string Cle = _CleMag(No_Magasin, No_MagasinLien);
            // An already indexed header, even one deleted earlier by SetMagasinCheck, is restored
            // and returned, since deletion does not remove its key.
            if (_DicMvtMagasin.ContainsKey(Cle))
            {
                MvtMagasins[_DicMvtMagasin[Cle]].Restore();
                return _DicMvtMagasin[Cle];
            }
            // The new header inherits the document collection and the cached value date, and its
            // sens and typeent are both derived from the sub-type.
            RepMetier.TClassTable MagasinEnTete = MvtMagasins.AddNewClassTable();
            MagasinEnTete["no_collection"] = _MvtEnt["no_collection"];
            MagasinEnTete["no_magasin"] = No_Magasin;
            MagasinEnTete["no_magasinlien"] = No_MagasinLien;
            TypeRealMvt TypeReal = _RetourTypeEnt(TypeUniversalMvt);
            MagasinEnTete["sens"] = (int)_RetourSens(TypeReal);
            MagasinEnTete["soustype"] = (int)TypeUniversalMvt;
            MagasinEnTete["typeent"] = (int)TypeReal;
            MagasinEnTete["datevaleur"] = _DateValeur;
            _DicMvtMagasin.Add(Cle, MagasinEnTete.MagicNumber);
            _AddExist(MagasinEnTete);
            return MagasinEnTete.MagicNumber;
        }

        /// <summary>
        /// Creates or returns both sides of a transfer: the emitter header linked to the receiver,
        /// and the receiver header linked to the emitter, under keys "E-R" and "R-E".
        /// </summary>
        public void AddEnteteTransfert(long No_MagasinEmis, long No_MagasinRecep, out MagicNumber MagicMagasinEmis, out MagicNumber MagicMagasinRecep)
        {
            MagicMagasinEmis = AddMagasin(No_MagasinEmis, TypeUniversalMvt.EmissionTra, No_MagasinRecep);
            MagicMagasinRecep = AddMagasin(No_MagasinRecep, TypeUniversalMvt.ReceptionTra, No_MagasinEmis);
        }

        /// <summary>
        /// crée une clé de ligne de mvtmagasin à partir de l'entête de mvtmagasin et du mod
        /// </summary>
        private string _CleLigne(RepMetier.TClassTable MvtMagasin, MagicNumber MagicCritMod)
        {
            // Example: shop 12 linked to 7 and a critmod whose magic is 5 gives "12-7-5"; a
            // missing linked shop is written as 0.
            return string.Format("{0}-{1}-{2}", (long)MvtMagasin["no_magasin"], MvtMagasin["no_magasinlien"] == null ? 0 : (long)MvtMagasin["no_magasinlien"], MagicCritMod.Magic);
        }

        /// <summary>
        /// Returns the line of the given critmod inside one shop header, restoring an indexed line
        /// instead of adding a second one.
        /// </summary>
        public MagicNumber AddLigne(MagicNumber MagicMagasin, MagicNumber MagicCritMod)
        {
            RepMetier.TClassTable MvtMagasin = _MvtEnt.GetTables("mvtmagasin")[MagicMagasin];
            string Cle = _CleLigne(MvtMagasin, MagicCritMod);
            if (_DicMvtLig.ContainsKey(Cle))
            {
                _DicMvtLig[Cle].Restore();
                return _DicMvtLig[Cle].MagicNumber;
            }
            RepMetier.TClassTable MagasinLigne = MvtMagasin.GetTables("mvtlig").AddNewClassTable();
            // The critmod number is read from the loaded model by magic number, so a model must be
            // loaded before lines are added.
            MagasinLigne["no_critmod"] = _ModeleEnCours.GetTables("critmod")[MagicCritMod]["no_critmod"];
            _DicMvtLig.Add(Cle, MagasinLigne);
            return MagasinLigne.MagicNumber;
        }

        /// <summary>
        /// Ensures both transfer headers exist, then adds the critmod line on each side.
        /// </summary>
        public void AddLigneTransFert(long No_MagasinEmis, long No_MagasinRecep, MagicNumber MagicCritMod, out MagicNumber MagicLigEmis, out MagicNumber MagicLigRecep)
        {
            MagicNumber MagicMagasinEmis, MagicMagasinRecep;
            AddEnteteTransfert(No_MagasinEmis, No_MagasinRecep, out MagicMagasinEmis, out MagicMagasinRecep);
            AddLigneTransFert(MagicMagasinEmis, MagicMagasinRecep, MagicCritMod, out MagicLigEmis, out MagicLigRecep);
        }

        /// <summary>
        /// Emitter line first, then receiver line; both use the same critmod.
        /// </summary>
        public void AddLigneTransFert(MagicNumber MagicMagasinEmis, MagicNumber MagicMagasinRecep, MagicNumber MagicCritMod, out MagicNumber MagicLigEmis, out MagicNumber MagicLigRecep)
        {
            MagicLigEmis = AddLigne(MagicMagasinEmis, MagicCritMod);
            MagicLigRecep = AddLigne(MagicMagasinRecep, MagicCritMod);
        }

        private string _CleDetail(long No_Magasin, object NoMagasinLien, MagicNumber MagicCritmod, int Ordre)
        {
            // Extends the line key with the size order: shop 12, link 7, magic 5, order 3 gives
            // "12-7-5-3".
            return string.Format("{0}-{1}-{2}-{3}", No_Magasin, NoMagasinLien == null ? 0 : (long)NoMagasinLien, MagicCritmod.Magic, Ordre);
        }

        /// <summary>
        /// Ensures the header line exists, then returns the detail for the size order. An indexed
        /// detail is restored and its qt_cde replaced with Qte, not added to.
        /// </summary>
        private RepMetier.TClassTable AddDetailClassTable(MagicNumber MagicMagasin, MagicNumber MagicCritmod, int Ordre, int Qte)
        {
            RepMetier.TClassTable MvtMagasin = _MvtEnt.GetTables("mvtmagasin")[MagicMagasin];
            MagicNumber MagicMvtLine = AddLigne(MagicMagasin, MagicCritmod);
            RepMetier.TClassTable MvtLine = MvtMagasin.GetTables("mvtlig")[MagicMvtLine];
            long NoMagasin = (long)MvtMagasin["no_magasin"];
            string Cle = _CleDetail(NoMagasin, MvtMagasin["no_magasinlien"], MagicCritmod, Ordre);
            if (_DicMvtDet.ContainsKey(Cle))
            {
                _DicMvtDet[Cle].Restore();
                _DicMvtDet[Cle]["qt_cde"] = Qte;
                return _DicMvtDet[Cle];
            }
            RepMetier.TClassTable Detail = MvtLine.GetTables("mvtdet").AddNewClassTable();
            // A new detail takes its article and prices from the model article of the header's own
            // shop, critmod and size order: pcf from pa_hc, paht from pamp, pvttc from pva.
            // Without such an article only the quantity is set.
            if (_DicMagasinPosTailleArticle.ContainsKey(NoMagasin))
                if (_DicMagasinPosTailleArticle[NoMagasin].ContainsKey(MagicCritmod.Magic))
                    if (_DicMagasinPosTailleArticle[NoMagasin][MagicCritmod.Magic].ContainsKey(Ordre))
                    {
                        var art = _DicMagasinPosTailleArticle[NoMagasin][MagicCritmod.Magic][Ordre];
                        Detail["no_article"] = art["no_article"];
                        Detail["pcf"] = art["pa_hc"];
                        Detail["paht"] = art["pamp"];
                        Detail["pvttc"] = art["pva"];
                    }
            Detail["qt_cde"] = Qte;
            _DicMvtDet.Add(Cle, Detail);
            return Detail;
        }
        /// <summary>
        /// Public form of AddDetailClassTable that exposes only the magic number.
        /// </summary>
        public MagicNumber AddDetail(MagicNumber MagicMagasin, MagicNumber MagicCritmod, int Ordre, int Qte)
        {
            return AddDetailClassTable(MagicMagasin, MagicCritmod, Ordre, Qte).MagicNumber;
        }

        #endregion

        #region Fonctions d'accès aux données pour filtrage
        /// <summary>
        /// One wrapper per loaded shop, active or not; wrappers share the InfoMagasin objects, so
        /// an ActifPlan change is seen by every holder.
        /// </summary>
        public List<MvtMagasin> GetMagasins()
        {
            List<MvtMagasin> ReturnVal = new List<MvtMagasin>();
            foreach (KeyValuePair<long, InfoMagasin> Kp in _DicNomMagasins)
            {
                ReturnVal.Add(new MvtMagasin(Kp.Value, this));
            }
            return ReturnVal;
        }

        /// <summary>
        /// Convert.ToInt64 throws on text that is not a number.
        /// </summary>
        public List<MvtTransfert> GetTransferts(string NoMagasinEmetteur)
        {
            return GetTransferts(Convert.ToInt64(NoMagasinEmetteur));
        }

        /// <summary>
        /// Builds the transfer grid rows for one emitting shop, creating any missing
        /// emitter-to-shop and shop-to-emitter headers through AddMagasin as a side effect.
        /// Example: emitter 1 with active shops 1, 2 and 3 gives 3 summary rows plus 3 rows each
        /// for shops 2 and 3, 9 in all.
        /// </summary>
        public List<MvtTransfert> GetTransferts(long NoMagasinEmetteur)
        {
            List<MvtTransfert> Retval = new List<MvtTransfert>();
            if (_ModeleEnCours == null)
                return Retval;
            // Only the first critmod of the loaded model is used for every row.
            TClassTable CritMod = null;
            foreach (TClassTable TClassTable in _ModeleEnCours.GetTables("critmod"))
            {
                CritMod = TClassTable;
                break;
            }
            TClassTables MvtMagasins = _MvtEnt.GetTables("mvtmagasin");
            List<TClassTable> MvtMagasin = new List<TClassTable>();
            List<TClassTable> MvtMagasinInv = new List<TClassTable>();
            foreach (long NoMagasin in _HashMagasin)
            {
                // The emitter is skipped, so no header is created from a shop to itself.
                if (NoMagasinEmetteur == NoMagasin)
                    continue;
                string Cle = _CleMag(NoMagasinEmetteur, NoMagasin);
                if (_DicMvtMagasin.ContainsKey(Cle))
                    MvtMagasin.Add(MvtMagasins[_DicMvtMagasin[Cle]]);
                else
                    MvtMagasin.Add(MvtMagasins[AddMagasin(NoMagasinEmetteur, TypeUniversalMvt.EmissionTra, NoMagasin)]);

                Cle = _CleMag(NoMagasin, NoMagasinEmetteur);
                if (_DicMvtMagasin.ContainsKey(Cle))
                    MvtMagasinInv.Add(MvtMagasins[_DicMvtMagasin[Cle]]);
                else
                    MvtMagasinInv.Add(MvtMagasins[AddMagasin(NoMagasin, TypeUniversalMvt.ReceptionTra, NoMagasinEmetteur)]);
            }
            // Summary rows span every emission header of the emitter; the demand row passes false
            // for Modifiable, so its total cannot be typed into.
            Retval.Add(new MvtTransfert(this, MvtTransfert.TypeLigne.Stock, MvtMagasin, CritMod));
            Retval.Add(new MvtTransfert(this, MvtTransfert.TypeLigne.Demande, MvtMagasin, CritMod,null,false));
            Retval.Add(new MvtTransfert(this, MvtTransfert.TypeLigne.StockFin, MvtMagasin, CritMod));
            // Receiving shops are ordered by _SortSaisie, which reads each shop's formatted name.
            MvtMagasinInv.Sort(new _SortSaisie(this));
            foreach (RepMetier.TClassTable MvtMagasina in MvtMagasinInv)
            {
                List<RepMetier.TClassTable> TView = new List<RepMetier.TClassTable>();
                TView.Add(MvtMagasina);
                // Each receiving shop gets its own three rows; passing the emitter number makes
                // the middle row write the same quantity on the emitter header too.
                Retval.Add(new MvtTransfert(this, MvtTransfert.TypeLigne.Stock, TView, CritMod,NoMagasinEmetteur));
                Retval.Add(new MvtTransfert(this, MvtTransfert.TypeLigne.Demande, TView, CritMod,NoMagasinEmetteur,true));
                Retval.Add(new MvtTransfert(this, MvtTransfert.TypeLigne.StockFin, TView, CritMod, NoMagasinEmetteur)); 
            }
            return Retval;
        }

        /// <summary>
        /// Returns one column per size order from 1 to NombreMaxTaille, attaching the model's size
        /// label to each position.
        /// </summary>
        public List<MvtTaille> GetTailles()
        {
            List<MvtTaille> ReturnVal = new List<MvtTaille>();
            for (int i = 0; i < _ParamsValues.Comportement.NombreMaxTaille; i++)
            {
                ReturnVal.Add(new MvtTaille(this, i + 1));
            }

            lock (MutexRead)
            {
                if (_ModeleEnCours != null)
                {
                    foreach (TClassTable TClassTablea in _ModeleEnCours.GetTable("grille_taille").GetTables("taille"))
                    {
                        // Size orders start at 1 and the list at 0, so order 3 fills index 2; an
                        // order above NombreMaxTaille would fall outside the list.
                        int Ordre = (int)TClassTablea["ordre"] - 1;
                        ReturnVal[Ordre]._libtaille = TClassTablea;
                    }
                }
            }
            return ReturnVal;
        }
        #endregion

        #region Fonctions d'accès aux données de la classe.
        /// <summary>
        /// Applies a check or uncheck of a shop and returns the state actually kept. Unchecking
        /// fails (shop stays active, returns true) when any header involving the shop already
        /// exists in the database; otherwise those headers lose their lines and are deleted.
        /// </summary>
        private bool SetMagasinCheck(InfoMagasin infoMagasin, bool value)
        {
            if (_HashMagasin.Contains(infoMagasin.No_Magasin))
            {
                if (!value)
                {
                    if (_DicMagasinExist.ContainsKey(infoMagasin.No_Magasin))
                    {
                        bool AFurP = false;
                        foreach (TClassTable MvtMaga in _DicMagasinExist[infoMagasin.No_Magasin])
			            {
			                TClassTable TClassTable = MvtMaga;
                            if (!TClassTable.IsCreation)
                            {
                                AFurP = true;
                                break;
                            }
			            }
                        // All headers of the shop are new: they are emptied and deleted, but their
                        // keys stay in _DicMvtMagasin and _DicMagasinExist, so AddMagasin can
                        // restore them later.
                        if (!AFurP)
                        {
                            foreach (TClassTable MvtMaga in _DicMagasinExist[infoMagasin.No_Magasin])
                            {
                                TClassTable TClassTable = MvtMaga;
                                TClassTable.GetTables("mvtlig").RemoveAll();
                                TClassTable.Delete();
                            }
                            _HashMagasin.Remove(infoMagasin.No_Magasin);
                            infoMagasin.ActifPlan = false;
                            return false;
                        }
                        else
                        {
                            infoMagasin.ActifPlan = true;
                            return true;
                        }
                    }
                    // Reached when the shop is active but has no header at all; it is simply
                    // deactivated.
                    _HashMagasin.Remove(infoMagasin.No_Magasin);
                }
            }
            else
            { 
                // Checking an inactive shop only adds it to the set; its headers are created
                // later, for example by GetTransferts.
                if(value)
                    _HashMagasin.Add(infoMagasin.No_Magasin);
            }
            infoMagasin.ActifPlan = value;
            return value;
        }
        #endregion

        #region LoadFrom & CreateMvt
        /// <summary>
        /// Shops are loaded inactive (Creation false) before the document, so the after-load
        /// handler can activate only those having headers. _NumeroSQL turns a non-numeric number
        /// into NULL, which matches no row.
        /// </summary>
        public static MetierMvt LoadFromMetierMvtEnt(ContexteMetier Contexte, string No_MvtEnt)
        {
            MetierMvt MetierMvt = new MetierMvt(Contexte.UserParam);
            MetierMvt.LoadMagasins(Contexte, false);
            MetierMvt.Load(Contexte, new ChampWhere("mvtent", string.Format("mvtent.no_mvtent = {0}", _NumeroSQL(No_MvtEnt))));
            return MetierMvt;
        }

        /// <summary>
        /// Same as LoadFromMetierMvtEnt, but the header is found through the shop header number in
        /// a subquery.
        /// </summary>
        public static MetierMvt LoadFromMetierMvtMagasin(ContexteMetier Contexte, string No_MvtMagasin)
        {
            MetierMvt MetierMvt = new MetierMvt(Contexte.UserParam);
            MetierMvt.LoadMagasins(Contexte, false);
            MetierMvt.Load(Contexte, new ChampWhere("mvtent", string.Format("mvtent.no_mvtent = (SELECT no_mvtent FROM mvtmagasin WHERE no_mvtmagasin = {0})", _NumeroSQL(No_MvtMagasin))));
            return MetierMvt;
        }

        /// <summary>
        /// For a new document every shop returned by LoadMagasins starts active.
        /// </summary>
        public static MetierMvt CreateMvt(ContexteMetier Contexte)
        {
            MetierMvt MetierMvt = new MetierMvt(Contexte.UserParam);
            MetierMvt.LoadMagasins(Contexte, true);
            return MetierMvt;
        }
        /// <summary>
        /// Builds the object with null parameters and without loading any shop.
        /// </summary>
        public static MetierMvt CreateMvt()
        {
            return new MetierMvt(null);
        }

        /// <summary>
        /// Table definition of the header: its construction attaches the mvtmagasin collection and
        /// sets defaults, with politique 0 so that GetPolitiqueDefaut applies to new documents.
        /// </summary>
        class Ref_MvtEnt : RepMetier.TRefTable
        {
            public Ref_MvtEnt(long no_collection)
                : base("mvtent")
            {
                EvConstruction += delegate(object sender, EventArgsConstruction e)
                {
                    new RepMetier.TClassTables(e.Parent, new Ref_MvtMagasin(no_collection));
                    e.Parent.SetLecture("libelle", "");
                    e.Parent.SetLecture("textinfo", "");
                    e.Parent.SetLecture("frais", (decimal)0);
                    e.Parent.SetLecture("coef_pa", (decimal)1);
                    e.Parent.SetLecture("parite", (decimal)1);
                    e.Parent.SetLecture("multi", false);
                    e.Parent.SetLecture("tarification", 0);
                    // The collection number is assigned through the indexer rather than SetLecture
                    // like the other defaults.
                    e.Parent["no_collection"] = no_collection;
                    e.Parent.SetLecture("politique", 0);
                };
            }
        }

        /// <summary>
        /// Shop header definition: lines are attached in write mode and code_ent is computed from
        /// typeent and no_collection.
        /// </summary>
        class Ref_MvtMagasin : RepMetier.TRefTable
        {
            public Ref_MvtMagasin(long no_collection)
                : base("mvtmagasin")
            {
                EvConstruction += delegate(object sender, EventArgsConstruction e)
                {
                    new RepMetier.TClassTables(e.Parent, new Ref_MvtLig(TypeRW.Ecriture));
                    e.Parent["no_collection"] = no_collection;
                    e.Parent.SetLecture("flag", 0);
                    e.Parent.SetLecture("maj", 0);
                    e.Parent.SetLecture("annulation", false);
                    e.Parent.SetLecture("anciencode", "");
                    e.Parent.SetLecture("tag", "");
                    e.Parent.SetLecture("sens", 0);
                    e.Parent.SetLecture("action", false);
                    e.Parent.AddAutoCalcul(new AutoCode("code_ent", "typeent", "no_collection"));
                };
            }
        }

        /// <summary>
        /// Link table between an emission and a reception header, written with TypeInsWrite.Lien by
        /// the after-save handler.
        /// </summary>
        class Ref_MvtMagasinLien : RepMetier.TRefTable
        {
            public Ref_MvtMagasinLien()
                : base("mvtmagasinlien")
            {
                TypeInsWrite = TypeInsWrite.Lien;
                EvConstruction += delegate(object sender, EventArgsConstruction e)
                {
                    
                };
            }
        }

        /// <summary>
        /// Line definition: the TypeRW given here is passed to the details, Ecriture for lines
        /// created in memory and LectureEcriture for lines read in _LoadPartiel.
        /// </summary>
        class Ref_MvtLig : RepMetier.TRefTable
        {
            public Ref_MvtLig(TypeRW TypeRW)
                : base("mvtlig")
            {
                EvConstruction += delegate(object sender, EventArgsConstruction e)
                {
                    new RepMetier.TClassTables(e.Parent, new Ref_MvtDet(TypeRW));

                    e.Parent.SetLecture("flag", 0);
                    e.Parent.SetLecture("maj", 0);
                    e.Parent.AddAutoCalcul(new AutoCode("code_ligne", "no_mvtmagasin", ""));
                    e.Parent.AddAutoCalcul(new AutoMulti("ligmulti"));
                };
            }
        }


        /// <summary>
        /// Detail definition; the free quantity and the second-price columns default to zero.
        /// </summary>
        class Ref_MvtDet : RepMetier.TRefTable
        {
            public Ref_MvtDet(TypeRW TypeRW)
                : base("mvtdet")
            {
                this.TypeRW = TypeRW;
                EvConstruction += delegate(object sender, EventArgsConstruction e)
                {
                    e.Parent.SetLecture("qtegratuite", 0);
                    e.Parent.SetLecture("pcf2", (decimal)0);
                    e.Parent.SetLecture("paht2", (decimal)0);
                    e.Parent.SetLecture("paht2", (decimal)0);
                    e.Parent.SetLecture("pvttc2", (decimal)0);
                    e.Parent.SetLecture("pvht2", (decimal)0);
                    e.Parent.SetLecture("pvht2", (decimal)0);
                };
            }
        }

        /// <summary>
        /// Article rows of the model; only the listed columns are read-write, and the attached
        /// libtaille supplies the size order used in detail keys.
        /// </summary>
        class Ref_Article : RepMetier.TRefTable
        {
            public Ref_Article()
                : base("article")
            {
                TypeRW = TypeRW.LectureEcriture;

                EvConstruction += delegate(object sender, EventArgsConstruction e)
                {
                    new RepMetier.TClassTable(e.Parent, new Ref_LibTaille("libtaille"));

                    e.Parent.Comportement.ForceAll(TypeRW.Lecture);
                    e.Parent.Comportement.Force(TypeRW.LectureEcriture, "no_article", "no_critmod", "no_libtaille", "no_magasin", "pa", "pa_hc", "stock", "pva", "pvb", "pvc", "pvd", "pve", "pvf", "pamp");

                };
            }
        }

        /// <summary>
        /// The same size-label table serves under two aliases: a single "libtaille" per article and
        /// a "taille" collection per size grid.
        /// </summary>
        class Ref_LibTaille : RepMetier.TRefTable
        {
            public Ref_LibTaille(string Alias)
                : base("libtaille", Alias)
            {
                TypeRW = TypeRW.LectureEcriture;

                EvConstruction += delegate(object sender, EventArgsConstruction e)
                {
                    e.Parent.Comportement.ForceAll(TypeRW.Lecture);
                    e.Parent.Comportement.Force(TypeRW.LectureEcriture, "no_libtaille", "libelle", "ordre", "no_grille_taille");
                };
            }

        }
        /// <summary>
        /// Each critmod carries its articles for every shop and four level records niveau1 to
        /// niveau4.
        /// </summary>
        class Ref_Critmod : RepMetier.TRefTable
        {
            public Ref_Critmod()
                : base("critmod")
            {
                TypeRW = TypeRW.LectureEcriture;
                EvConstruction += delegate(object sender, EventArgsConstruction e)
                {
                    new RepMetier.TClassTables(e.Parent, new Ref_Article());
                    new RepMetier.TClassTable(e.Parent, new Ref_Niveau(1));
                    new RepMetier.TClassTable(e.Parent, new Ref_Niveau(2));
                    new RepMetier.TClassTable(e.Parent, new Ref_Niveau(3));
                    new RepMetier.TClassTable(e.Parent, new Ref_Niveau(4));

                    e.Parent.Comportement.ForceAll(TypeRW.Lecture);
                    e.Parent.Comportement.Force(TypeRW.LectureEcriture, "no_critmod", "no_modele", "pm", "no_niveau1", "no_niveau2", "no_niveau3", "no_niveau4");
                };
            }
        }
        /// <summary>
        /// Model root read by _LoadPartiel: its critmods and its size grid.
        /// </summary>
        class Ref_Modele : RepMetier.TRefTable
        {
            public Ref_Modele()
                : base("modele")
            {
                TypeRW = TypeRW.LectureEcriture;
                EvConstruction += delegate(object sender, EventArgsConstruction e)
                {
                    new RepMetier.TClassTables(e.Parent, new Ref_Critmod());
                    new RepMetier.TClassTable(e.Parent, new Ref_Grille_taille());

                    e.Parent.Comportement.ForceAll(TypeRW.Lecture);
                    e.Parent.Comportement.Force(TypeRW.LectureEcriture, "no_modele");
                };
            }
        }
        class Ref_Grille_taille : RepMetier.TRefTable
        {
            public Ref_Grille_taille()
                : base("grille_taille")
            {
                TypeRW = TypeRW.LectureEcriture;
                EvConstruction += delegate(object sender, EventArgsConstruction e)
                {
                    new RepMetier.TClassTables(e.Parent, new Ref_LibTaille("taille"));

                    e.Parent.Comportement.ForceAll(TypeRW.Lecture);
                    e.Parent.Comportement.Force(TypeRW.LectureEcriture, "no_grille_taille");
                };
            }
        }
        /// <summary>
        /// Table name and id column are both built from X, so Ref_Niveau(2) targets niveau2 with
        /// column no_niveau2.
        /// </summary>
        class Ref_Niveau : RepMetier.TRefTable
        {
            int _X;
            public Ref_Niveau(int X)
                : base("niveau" + X)
            {
                _X = X;
                EvConstruction += delegate(object sender, EventArgsConstruction e)
                {
                    e.Parent.Comportement.ForceAll(TypeRW.Lecture);
                    e.Parent.Comportement.Force(TypeRW.LectureEcriture, "no_niveau" + X, "libelle");
                };
            }
        }
        #endregion

        #region LoadPartiel
        /// <summary>
        /// Fills the shop dictionary with non-quarantined shops, narrowed by the user filter of the
        /// context; with Creation true every shop also enters the active set.
        /// </summary>
        protected void LoadMagasins(RepGestionBase.ContexteMetier Contexte, bool Creation)
        {
            lock (MutexRead)
            {
                StringBuilder Requete = new StringBuilder();
                Requete.Append("SELECT m.code_magasin, m.nom, m.ville, m.t_nomsociete, m.no_magasin, m.no_monnaies, m.t_symbole ");
                Requete.Append("FROM magasin AS m ");
                Requete.Append("WHERE m.quarantaine = 0");
                Filters.UserFilterComponent Filter = Contexte.CreateFilter();
                Filter.FilterQuery(Requete.ToString());
                string SqlFilter = Filter.SQLFilter;
                // The user filter is appended with AND only when it is not empty.
                if (SqlFilter != "")
                {
                    Requete.Append(" AND ");
                    Requete.Append(SqlFilter);
                }
                SQLDirectReader SQLDirectReader = new SQLDirectReader(Contexte.Pool, Requete.ToString());
                SQLDirectReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            // Nom keeps the first four columns (code_magasin, nom, ville,
                            // t_nomsociete); the number, currency and symbol are read from columns
                            // 4, 5 and 6.
                            object[] row = new object[4];
                            for (int i2 = 0; i2 < 4; i2++)
                                row[i2] = SqlDataResult.DataReader.GetValue(i2);
                            InfoMagasin InfoMagasin = new InfoMagasin();
                            InfoMagasin.Nom = row;
                            InfoMagasin.No_Magasin = SqlDataResult.DataReader.GetInt64(4);
                            InfoMagasin.Code_Magasin = SqlDataResult.DataReader.GetInt32(0);
                            InfoMagasin.No_Monnaies = SqlDataResult.DataReader.GetInt64(5);
                            InfoMagasin.Symbole = SqlDataResult.DataReader.GetString(6);
                            InfoMagasin.ActifPlan = Creation;
                            // Dictionary.Add throws on a shop number already present, so a second
                            // call on the same instance fails.
                            _DicNomMagasins.Add(SqlDataResult.DataReader.GetInt64(4), InfoMagasin);
                            if (InfoMagasin.ActifPlan)
                                _HashMagasin.Add(InfoMagasin.No_Magasin);
                        }

                    };
                SQLDirectReader.Execute(Contexte.ProgressTraitment);
            }
        }


		public void LoadCritMod(RepGestionBase.ContexteMetier Contexte, string No_CritMod)
		{
			LoadCritMod(Contexte, Convert.ToInt64(No_CritMod));
		}

        /// <summary>
        /// Mode 1: reads the model that owns this critmod but only that critmod, and P2 carries the
        /// critmod number for the line filter.
        /// </summary>
        public void LoadCritMod(ContexteMetier Contexte, long No_CritMod)
		{
			LoadPartiel(Contexte, new object[] { 1, No_CritMod },
			new ChampWhere("modele", string.Format("modele.no_modele = (SELECT no_modele FROM critmod WHERE no_critmod = {0})", No_CritMod)),
			new ChampWhere("critmod", string.Format("critmod.no_critmod = {0}", No_CritMod)));
		}

		/// <summary>
		/// The number goes through _NumeroSQL into the critmod subquery of the modele filter; no
		/// critmod filter is given, so every critmod of the matching model is read.
		/// </summary>
		public void LoadModele(ContexteMetier Contexte, string No_Modele)
		{
			// Mode 0 applies no line filter in _LoadPartiel.
			LoadPartiel(Contexte, new object[] { 0, null },
			new ChampWhere("modele", string.Format("modele.no_modele = (SELECT no_modele FROM critmod WHERE no_critmod = {0})", _NumeroSQL(No_Modele))));
		}

		/// <summary>
		/// Mode 2: reads the model and critmod of the given line; the sanitized number is also
		/// passed as P2 for the line filter.
		/// </summary>
		public void LoadMvtLig(RepGestionBase.ContexteMetier Contexte, string No_MvtLig)
        {
            string NoMvtLig = _NumeroSQL(No_MvtLig);
            LoadPartiel(Contexte, new object[] { 2, NoMvtLig },
            new ChampWhere("modele", string.Format("modele.no_modele = (SELECT no_modele FROM critmod WHERE no_critmod IN(SELECT DISTINCT no_critmod FROM mvtlig WHERE no_mvtlig = {0}))", NoMvtLig)),
            new ChampWhere("critmod", string.Format("critmod.no_critmod IN(SELECT DISTINCT no_critmod FROM mvtlig WHERE no_mvtlig = {0})", NoMvtLig)));
        }

        /// <summary>
        /// Retourne le numéro sous forme numérique pour la requête, ou NULL s'il n'est pas numérique
        /// </summary>
        private static string _NumeroSQL(string Valeur)
        {
            // "42" gives "42", while "4a", an empty string or null give "NULL"; the invariant
            // culture keeps the digits plain.
            long Numero;
            return long.TryParse(Valeur, out Numero) ? Numero.ToString(CultureInfo.InvariantCulture) : "NULL";
        }

		/// <summary>
		/// Key of a shop header: shop 12 with no link gives "12-0", linked to 7 gives "12-7".
		/// </summary>
		private string _CleMag(long No_Magasin, Object No_MagasinLien = null)
        {
            return string.Format("{0}-{1}", No_Magasin, No_MagasinLien == null ? 0 : (long)No_MagasinLien);
        }
		/// <summary>
		/// Collects only headers already saved; new ones have a null no_mvtmagasin and receive no
		/// lines from the database.
		/// </summary>
		private void _GetFiltreMagasin(Dictionary<long, TClassTable> DicMvtMagasin, List<long> MvtMagasins)
        {
			foreach (TClassTable TClassTable in _MvtEnt.GetTables("mvtmagasin"))
            {
				object No_MvtMagasin = TClassTable["no_mvtmagasin"];
                if (No_MvtMagasin != null)
                {
                    MvtMagasins.Add((long)No_MvtMagasin);
					DicMvtMagasin.Add((long)No_MvtMagasin, TClassTable);
                }
            }
        }

        /// <summary>
        /// Drops every loaded line from the shop headers and the model, and empties the line and
        /// detail indexes; the shop header index is kept.
        /// </summary>
        private void _ClearBuffer()
        {
			foreach (TClassTable MvtMagasin in _MvtEnt.GetTables("mvtmagasin"))
            {
                MvtMagasin.GetTables("mvtlig").RemoveAll();
            }
            if (_ModeleEnCours != null)
                Clear(_ModeleEnCours);
            _DicMvtLig.Clear();
            _DicMvtDet.Clear();
        }

		/// <summary>
		/// Unloads the model and notifies listeners; after this AddLigne cannot resolve critmods
		/// until another load.
		/// </summary>
		public void ClearModele()
		{
			lock (MutexRead)
			{
				_ClearBuffer();
				_ModeleEnCours = null;
				if (EvChangedModele != null)
					EvChangedModele(this, EventArgs.Empty);
			}
		}
        /// <summary>
        /// Data must be an object array {mode, value}. Clears previous lines, reads the model,
        /// indexes its articles, then for an existing document reads the matching lines and details
        /// and attaches them to the saved shop headers.
        /// </summary>
        protected override void _LoadPartiel(ContexteMetier Contexte, object Data, params ChampWhere[] ChampWheres)
        {
			
            lock (MutexRead)
            {
				object P1 = ((object[])Data)[0];
				object P2 = ((object[])Data)[1];
				Dictionary<long, TClassTable> DicMvtMagasin = new Dictionary<long, TClassTable>();
                List<long> MvtMagasins = new List<long>();
                _ClearBuffer();
                List<ChampWhere> ChampWhere = new List<ChampWhere>();
                ChampWhere.AddRange(ChampWheres);
				ContexteDeLecture ContexteDeLecture = ContexteDeLecture.ReBuildContexteDeLecture(_MvtEnt);
				// The model is read with only the caller's filters, so its articles cover every
				// shop.
				TClassTable Modele = new RepMetier.TClassTable(null, new Ref_Modele(), _ContexteCMetier);
				Modele.Read(Contexte, ContexteDeLecture, ChampWhere);
                Dictionary<long, Dictionary<long, Dictionary<int, TClassTable>>> DicMagasinPosTailleArticle = new Dictionary<long, Dictionary<long, Dictionary<int, RepMetier.TClassTable>>>();
				var critmods = Modele.GetTables("critmod");
                // Index shop, then critmod magic, then size order; when two articles share those
                // three values, the first one read is kept.
                foreach (var critmod in critmods)
                {
                    foreach (TClassTable Article in critmod.GetTables("article"))
                    {
                        long NoMagasin = (long)Article["no_magasin"];
                        if (!DicMagasinPosTailleArticle.ContainsKey(NoMagasin))
                            DicMagasinPosTailleArticle.Add(NoMagasin, new Dictionary<long, Dictionary<int, TClassTable>>());
                        if (!DicMagasinPosTailleArticle[NoMagasin].ContainsKey(critmod.MagicNumber.Magic))
                            DicMagasinPosTailleArticle[NoMagasin].Add(critmod.MagicNumber.Magic, new Dictionary<int, TClassTable>());
                        TClassTable libtaille = Article.GetTable("libtaille");
                        int ordre = (int)libtaille["ordre"];
                        if (!DicMagasinPosTailleArticle[NoMagasin][critmod.MagicNumber.Magic].ContainsKey(ordre))
                            DicMagasinPosTailleArticle[NoMagasin][critmod.MagicNumber.Magic].Add(ordre, Article);
                    }
                };
                _GetFiltreMagasin(DicMvtMagasin, MvtMagasins);
                // This article filter on active shops is added after the model read, so it only
                // joins the line read below.
                ChampWhere.Add(new ChampWhere("article", string.Format("article.no_magasin IN({0})", StringSQL.GenerationIN(_HashMagasin))));
                // Lines are read only for a document already in the database; mode 0 adds no line
                // filter, as noted above.
                if (!IsCreation())
                {
                    switch ((int)P1)
                    {
                        case 1:
                            ChampWhere.Add(new ChampWhere("mvtlig", string.Format("mvtlig.no_critmod = {0} AND mvtlig.no_mvtmagasin IN({1})", P2, StringSQL.GenerationIN(MvtMagasins))));
                            break;
                        case 2:
                            ChampWhere.Add(new ChampWhere("mvtlig", string.Format("mvtlig.no_critmod IN (SELECT DISTINCT no_critmod FROM mvtlig WHERE no_mvtlig = {0}) AND mvtlig.no_mvtmagasin IN({1})", P2, StringSQL.GenerationIN(MvtMagasins))));
                            break;
                        //les chargements de ligne par modèles sont transparent (pas de filtre), car il sont nécessaire avant de saisir les TRE ou FFE (prix en dur)
                    }
                // les lignes sont filtrées au niveau du mod, mais pas des magasins détails
                    TClassTables MvtLigs = null;
                    // Lines are read into a separate collection and then copied under the matching
                    // shop header with LienTClassTable.
                    MvtLigs = new TClassTables(null, new Ref_MvtLig(TypeRW.LectureEcriture), _ContexteCMetier);
                    MvtLigs.Read(Contexte, ContexteDeLecture, ChampWhere);
                    foreach (TClassTable MvtLig in MvtLigs)
                    {
                        // The critmod is taken from the freshly read model by number, so its magic
                        // number matches the article index built above.
                        TClassTable CritMod = critmods.GetNo((long)MvtLig["no_critmod"]); //on va utiliser le mod du serveur a jour
                        long No_MvtMagasin = (long)MvtLig["no_mvtmagasin"];
                        TClassTables Articles = CritMod.GetTables("article");
                        // Lines whose header is not among the saved headers of this document are
                        // ignored.
                        if (DicMvtMagasin.ContainsKey(No_MvtMagasin))
                        {
                            // Ajout des lignes
                            TClassTable RefMvtLig = DicMvtMagasin[No_MvtMagasin].GetTables("mvtlig").AddNewClassTable();
                            RefMvtLig.LienTClassTable(ContexteDeLecture, MvtLig);
                            string CleMvtLig = _CleLigne(DicMvtMagasin[No_MvtMagasin], CritMod.MagicNumber);
                            _DicMvtLig.Add(CleMvtLig, RefMvtLig);

                            // ajout des détails
                            TClassTables RefMvtDets = RefMvtLig.GetTables("mvtdet");
                            long no_magasin = (long)DicMvtMagasin[No_MvtMagasin]["no_magasin"];
                            object no_magasinlien = DicMvtMagasin[No_MvtMagasin]["no_magasinlien"];
                            foreach (TClassTable MvtDet in MvtLig.GetTables("mvtdet"))
                            {
                                TClassTable RefMvtDet = RefMvtDets.AddNewClassTable();
                                RefMvtDet.LienTClassTable(ContexteDeLecture, MvtDet);
                                // The size order comes from the detail's article in this critmod,
                                // so the detail key matches the one AddDetailClassTable builds for
                                // the same cell.
                                string CleMvtDet = _CleDetail(no_magasin, no_magasinlien, CritMod.MagicNumber, (int)Articles.GetNo((long)MvtDet["no_article"]).GetTable("libtaille")["ordre"]);
                                _DicMvtDet.Add(CleMvtDet, RefMvtDet);
                            }
                        }
                    }
                }

                // The article index and model are published only after every read has succeeded.
                _DicMagasinPosTailleArticle = DicMagasinPosTailleArticle;
                _ModeleEnCours = Modele;
				if (EvChangedModele != null)
					EvChangedModele(this, EventArgs.Empty);
				// Both the header and the model become the object's class tables.
				this.ClassTables = new[] { _MvtEnt, _ModeleEnCours };
            }
        }
        #endregion
		/// <summary>
		/// Raised after a model is loaded or cleared.
		/// </summary>
		public event EventHandler EvChangedModele;

		#region class privée de données
		/// <summary>
		/// regroupe les infos des magasins lié pour transferts et corrections auto
		/// </summary>
		class InfomagasinLien
	{
		/// <summary>
		/// Emission side of the pair; its no_mvtmagasin becomes no_mvtmagasinref in the link row.
		/// </summary>
		public TClassTable MvtMagasinE = null;
		public TClassTable MvtMagasinR = null;
	}
		/// <summary>
		/// Orders headers by typeent first, then by the code of the emitting shop, then by the code
		/// of the receiving shop. Example: EmissionStock (0x40) sorts before ReceptionStock (0x80).
		/// </summary>
		class SortCreateMvtMagasin : IComparer<RepMetier.TClassTable>
	{
		MetierMvt _MetietMvt = null;
		public SortCreateMvtMagasin(MetierMvt MetietMvt)
		{
			_MetietMvt = MetietMvt;
		}
		#region IComparer<TClassTable> Membres
		public int Compare(RepMetier.TClassTable x, RepMetier.TClassTable y)
		{
			MetierMvt.TypeRealMvt xtype = _MetietMvt.GetMvtMagasinsTypeEnt(x.MagicNumber);
			MetierMvt.TypeRealMvt ytype = _MetietMvt.GetMvtMagasinsTypeEnt(y.MagicNumber);
			if (xtype == ytype)
			{
				string P1 = "no_magasin";
				// For a reception header the emitting shop is in no_magasinlien, so both sides of
				// one transfer are compared on the same shop pair.
				if (xtype == TypeRealMvt.ReceptionStock)
					P1 = "no_magasinlien";
				long xnomagasin = (long)x[P1];
				long ynomagasin = (long)y[P1];
				if (xnomagasin == ynomagasin)
				{
					P1 = "no_magasinlien";
					if (xtype == TypeRealMvt.ReceptionStock)
						P1 = "no_magasin";
					// A missing linked shop is read as -1 before its code is looked up.
					xnomagasin = x[P1] == null ? -1 : (long)x[P1];
					ynomagasin = y[P1] == null ? -1 : (long)y[P1];
					return _MetietMvt._DicNomMagasins[xnomagasin].Code_Magasin.CompareTo(_MetietMvt._DicNomMagasins[ynomagasin].Code_Magasin);
				}
				else
				{
					return _MetietMvt._DicNomMagasins[xnomagasin].Code_Magasin.CompareTo(_MetietMvt._DicNomMagasins[ynomagasin].Code_Magasin);
				}
			}
			else
			{
				return xtype.CompareTo(ytype);
			}
		}

		#endregion
		}
		/// <summary>
		/// Per-shop data loaded by LoadMagasins; ActifPlan mirrors membership in _HashMagasin.
		/// </summary>
		public class InfoMagasin : MetierData
	{
		/// <summary>
		/// Holds the first four columns of the shop query, used for display and by _SortSaisie.
		/// </summary>
		public object[] Nom = null;
		public long No_Monnaies = 0;
		public bool ActifPlan = false;
		public string Symbole = "";
		public long No_Magasin = 0;
		public long Code_Magasin = 0;
		public RepMetier.TClassTable MvtEntMagasin = null;
		public RepMetier.TClassTable MvtEntMagasinLien = null;

	}
		/// <summary>
		/// Checkbox wrapper of one shop for the plan.
		/// </summary>
		public class MvtMagasin : MetierData
	{
		#region Proterties
		public object[] NomMagasin
		{
			get
			{
				return _InfoMagasin.Nom;
			}
		}

		/// <summary>
		/// Setting goes through SetMagasinCheck, which may refuse an uncheck; reading afterwards
		/// returns the state actually kept.
		/// </summary>
		public bool SelectMagain
		{
			get
			{
				return _InfoMagasin.ActifPlan;
			}
			set
			{
				_MetierMvt.SetMagasinCheck(_InfoMagasin, value);
			}
		}

		public InfoMagasin InfoMagasin { get { return _InfoMagasin; } }
		#endregion

		#region Privates
		InfoMagasin _InfoMagasin = null;
		MetierMvt _MetierMvt = null;
		#endregion

		#region Publics
		internal MvtMagasin(InfoMagasin InfoMagasin, MetierMvt MetierMvt)
		{
			_InfoMagasin = InfoMagasin;
			_MetierMvt = MetierMvt;
		}
		#endregion
	}
		/// <summary>
		/// One row of the transfer grid: stock before, demanded quantity or stock after, over one
		/// or more shop headers and the first critmod.
		/// </summary>
		public class MvtTransfert : MetierData
	{
		#region Properties
		public object[] NomMagasin
		{
			get
			{
                // Shop of the first header passed to the constructor.
                return _MetierMvt._DicNomMagasins[(long)_RefMvtMagasin["no_magasin"]].Nom;
            }
		}

		/// <summary>
		/// A demand row with an emitter is the editable per-shop row; without one it is the
		/// emitter's total row.
		/// </summary>
		public string Libelle
		{
			get
			{
				switch (_Type)
				{
					case TypeLigne.Stock:
                        return LoadPack.Translate("Stock avant transfert");
                    case TypeLigne.Demande:
                        if (_RefMvtMagasinEmetteur == null)
                            return LoadPack.Translate("Total transferts Demandés");
                        else
                            return LoadPack.Translate("Saisisser ici  =>");

                    case TypeLigne.StockFin:
                        return LoadPack.Translate("Stock après transfert");
					default:
						return "";
				}
			}
		}

		public TypeLigne TypeDeLigne
		{
			get
			{
				return _Type;
			}
		}

		#endregion

		#region Privates
		TypeLigne _Type = TypeLigne.Stock;
		MetierMvt _MetierMvt = null;
		List<TClassTable> _MvtMagasins = null;
		TClassTable _RefMvtMagasin = null;
		TClassTable _RefMvtMagasinEmetteur = null;
		MagicNumber _MagicLigEmis = null;
		MagicNumber _MagicLigRecep = null;
		TClassTable _CritMod = null;
		#endregion

		#region Publics
		/// <summary>
		/// Computes the cell for one size order from the article index and the detail index.
		/// </summary>
		public int GetQuantite(int Ordre)
		{
			switch (_Type)
			{
				// Stock of the model article for the row's first shop, 0 when no article exists at
				// that order.
				case TypeLigne.Stock:
					long NoMagasin = (long)_RefMvtMagasin["no_magasin"];
					if (_MetierMvt._DicMagasinPosTailleArticle.ContainsKey(NoMagasin))
						if (_MetierMvt._DicMagasinPosTailleArticle[NoMagasin].ContainsKey(_CritMod.MagicNumber.Magic))
							if (_MetierMvt._DicMagasinPosTailleArticle[NoMagasin][_CritMod.MagicNumber.Magic].ContainsKey(Ordre))
								return (int)_MetierMvt._DicMagasinPosTailleArticle[NoMagasin][_CritMod.MagicNumber.Magic][Ordre]["stock"];
					return 0;
				// Sums qt_cde times the header sens: emission headers count negative, reception
				// headers positive. Example: emitter sends 2 and 3 to two shops, total is -5.
				case TypeLigne.Demande:
					int RetVal = 0;
					foreach (RepMetier.TClassTable MvtMagasin in _MvtMagasins)
					{
						string Cle = _MetierMvt._CleDetail((long)MvtMagasin["no_magasin"], MvtMagasin["no_magasinlien"], _CritMod.MagicNumber, Ordre);
						if (_MetierMvt._DicMvtDet.ContainsKey(Cle))
							RetVal += (int)_MetierMvt._DicMvtDet[Cle]["qt_cde"] * (int)MvtMagasin["sens"];

					}
					return RetVal;
				// Stock plus the signed demand: emitter stock 10 with -5 gives 5; receiver stock 4
				// receiving 2 gives 6.
				case TypeLigne.StockFin:
					RetVal = 0;
					NoMagasin = (long)_RefMvtMagasin["no_magasin"];
					if (_MetierMvt._DicMagasinPosTailleArticle.ContainsKey(NoMagasin))
						if (_MetierMvt._DicMagasinPosTailleArticle[NoMagasin].ContainsKey(_CritMod.MagicNumber.Magic))
							if (_MetierMvt._DicMagasinPosTailleArticle[NoMagasin][_CritMod.MagicNumber.Magic].ContainsKey(Ordre))
								RetVal = (int)_MetierMvt._DicMagasinPosTailleArticle[NoMagasin][_CritMod.MagicNumber.Magic][Ordre]["stock"];

					foreach (RepMetier.TClassTable MvtMagasin in _MvtMagasins)
					{
						string Cle = _MetierMvt._CleDetail((long)MvtMagasin["no_magasin"], MvtMagasin["no_magasinlien"], _CritMod.MagicNumber, Ordre);
						if (_MetierMvt._DicMvtDet.ContainsKey(Cle))
							RetVal += (int)_MetierMvt._DicMvtDet[Cle]["qt_cde"] * (int)MvtMagasin["sens"];
					}
					return RetVal;
			}
			return 0;
		}

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public readonly bool Modifiable = false;
        
		/// <summary>
		/// Non-modifiable rows ignore the call. Otherwise the same quantity replaces, not adds to,
		/// the detail on the receiving header and, when present, on the emitter's header.
		/// </summary>
		public void SetGetQuantite(int Ordre, int Qte)
		{
			if (Modifiable)
			{
				_Ligne();
				_MetierMvt.AddDetailClassTable(_RefMvtMagasin.MagicNumber, _CritMod.MagicNumber, Ordre, Qte);

				if (_RefMvtMagasinEmetteur != null)
				{
					_MetierMvt.AddDetailClassTable(_RefMvtMagasinEmetteur.MagicNumber, _CritMod.MagicNumber, Ordre, Qte);
				}
			}
		}
		/// <summary>
		/// Creates the lines once for single-header rows: on both transfer sides when an emitter is
		/// known, otherwise on the row's own header; the cached magic number makes later calls do
		/// nothing.
		/// </summary>
		private void _Ligne()
		{
			if (_MvtMagasins.Count == 1)
			{
				if (_MagicLigRecep == null)
				{
					if (_RefMvtMagasinEmetteur != null)
					{
						_MetierMvt.AddLigneTransFert(_RefMvtMagasinEmetteur.MagicNumber, _RefMvtMagasin.MagicNumber, _CritMod.MagicNumber, out _MagicLigEmis, out _MagicLigRecep);
					}
					else
					{
						_MagicLigRecep = _MetierMvt.AddLigne(_RefMvtMagasin.MagicNumber, _CritMod.MagicNumber);
					}
				}
			}
		}
		#endregion


		/// <summary>
		/// Constructeur pour entête de colonnes
		/// </summary>
		internal MvtTransfert(MetierMvt MetierMvt, TypeLigne Type, List<TClassTable> _MvtMagasins, TClassTable CritMod, Object NoMagasinEmetteur = null, bool Modifiable = false)
		{
			_MetierMvt = MetierMvt;
			_Type = Type;
			this._MvtMagasins = _MvtMagasins;
			_CritMod = CritMod;
            this.Modifiable = Modifiable;
			// The first header of the list becomes the row's reference header.
			foreach (TClassTable RefMvtMagasin in _MvtMagasins)
			{
				_RefMvtMagasin = RefMvtMagasin;
				break;
			}
			// Calls AddMagasin for the emitter-to-shop header, which returns the one GetTransferts
			// already created or restores it.
			if (NoMagasinEmetteur != null)
			{
				_RefMvtMagasinEmetteur = MetierMvt._MvtEnt.GetTables("mvtmagasin")[MetierMvt.AddMagasin((long)NoMagasinEmetteur, TypeUniversalMvt.EmissionTra, (long)_RefMvtMagasin["no_magasin"])];
			}
		}

		/// <summary>
		/// Order of the three rows produced per shop by GetTransferts.
		/// </summary>
		public enum TypeLigne
		{
			Stock,
			Demande,
			StockFin,
		}
	}
		/// <summary>
		/// Orders receiving shops by formatted name, numerically when both names start with a
		/// number.
		/// </summary>
		class _SortSaisie : IComparer<TClassTable>
	{
		MetierMvt _MetierMvt = null;
		public _SortSaisie(MetierMvt MetierMvt)
		{
			_MetierMvt = MetierMvt;
		}
		#region IComparer<TClassTable> Membres

		public int Compare(TClassTable x, TClassTable y)
		{

			string xs = ProcedureFormatage.PMagasin(_MetierMvt._ParamsValues, _MetierMvt._DicNomMagasins[(long)x["no_magasin"]].Nom);
			string ys = ProcedureFormatage.PMagasin(_MetierMvt._ParamsValues, _MetierMvt._DicNomMagasins[(long)y["no_magasin"]].Nom);

			string[] xtab = xs.Split(' ');
			string[] ytab = ys.Split(' ');
			// Example: "9 Paris" and "10 Lyon" compare 9 with 10, so 9 comes first, whereas text
			// comparison would put "10" first. If the number conversion throws, the full texts are
			// compared.
			if (TemplateObjet.API.FormatString.IsNumeric(xtab[0]))
			{
				if (TemplateObjet.API.FormatString.IsNumeric(ytab[0]))
				{
					try
					{
						return Convert.ToInt32(xtab[0]).CompareTo(Convert.ToInt32(ytab[0]));
					}
					catch
					{
					}
				}
			}
			return xs.CompareTo(ys);
		}

		#endregion
		}
		/// <summary>
		/// Column header of one size order; without a size label it shows an empty label, number 0
		/// and a null magic number.
		/// </summary>
		public class MvtTaille : MetierData
	{
		internal TClassTable _libtaille = null;
		public MagicNumber MagicLibTaille { get { return _libtaille == null ? null : _libtaille.MagicNumber; } }
		public string libTaille { get { return _libtaille == null ? "" : (string)_libtaille["libelle"]; } }
		public long NolibTaille { get { return _libtaille == null ? 0 : (long)_libtaille["no_libtaille"]; } }

		private readonly MetierMvt _MetierMvt = null;

		private readonly int _Ordre = 0;
		public int Ordre { get { return _Ordre; } }

		internal MvtTaille(MetierMvt MetierMvt, int Ordre)
		{
			_MetierMvt = MetierMvt;
			_Ordre = Ordre;
		}
	}
		#endregion


        #region Corrections automatiques
        #region Localisation des problèmes de stocks
        /// <summary>
        /// Queues the stock updates of a direct transfer side. The two numbers are used as shop
        /// numbers in the query and as the keys of DicOperation, and the query is limited to this
        /// document.
        /// </summary>
        private void _LectureMvtMagasinTraDirect(ContexteMetier ContexteMetier, long No_MvtMagasin, long No_MvtMagasinLien, TypeRealMvt TypeRealMvt, Dictionary<long, Instructions> DicOperation)
        {
            SQLDirectReader Connexion = null;
            string Requete = string.Format("SELECT d.no_mvtdet, d.qt_cde, a.no_libtaille, a.no_critmod FROM mvtdet AS d LEFT JOIN mvtlig AS l ON(l.no_mvtlig = d.no_mvtlig) LEFT JOIN article AS a On(a.no_article = d.no_article) WHERE l.no_mvtmagasin IN(SELECT no_mvtmagasin FROM mvtmagasin WHERE no_mvtent = {2} AND no_magasin = {0} AND no_magasinlien = {1})", No_MvtMagasin, No_MvtMagasinLien, GetMvtEntNoMvtEnt());
            Connexion = new SQLDirectReader(ContexteMetier.Pool, Requete);
            Connexion.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    // Checked on every row so that a cancel request interrupts the read.
                    Reader.CancelCheck();
                    
                    if (!DicOperation.ContainsKey(No_MvtMagasin))
                        DicOperation.Add(No_MvtMagasin,new Instructions());
                    if (!DicOperation.ContainsKey(No_MvtMagasinLien))
                        DicOperation.Add(No_MvtMagasinLien, new Instructions());

                    // pour l'émetteur et pour le récepteur
                    int q=SqlDataResult.DataReader.GetInt32(1);
                    // Each detail gets qt_mvt and qt_mvtcde set to its ordered quantity, queued
                    // under the first shop.
                    DicOperation[No_MvtMagasin].Add(new InsUpdateMagic("mvtdet", new UField[] { new UField("qt_mvt",q),new UField("qt_mvtcde",q) }, SqlDataResult.DataReader.GetString(0)));
                    // Details whose article has no size label or critmod get only the detail
                    // update.
                    if (SqlDataResult.DataReader.IsDBNull(2) || SqlDataResult.DataReader.IsDBNull(3))
                        continue;
                    // The article of the linked shop at the same size and critmod is updated: an
                    // emission writes qtrarep, a reception writes qtraem.
                    switch (TypeRealMvt)
                    {
                        case TypeRealMvt.EmissionStock:
                            DicOperation[No_MvtMagasinLien].Add(new InsUpdateConditionMagic("article", new UField[] { new UField("qtrarep",q) },
                                "no_magasin = {0} AND no_libtaille = {1} AND no_critmod = {2}", new Field[] { new Field("no_magasin", No_MvtMagasinLien),
                                new Field("no_libtaille", SqlDataResult.DataReader.GetInt64(2)),
                                new Field("no_critmod", SqlDataResult.DataReader.GetInt64(3)) }));
                            break;
                        case TypeRealMvt.ReceptionStock:
                            DicOperation[No_MvtMagasinLien].Add(new InsUpdateConditionMagic("article", new UField[] { new UField("qtraem",q) },
                                "no_magasin = {0} AND no_libtaille = {1} AND no_critmod = {2}", new Field[] { new Field("no_magasin", No_MvtMagasinLien),
                                new Field("no_libtaille", SqlDataResult.DataReader.GetInt64(2)),
                                new Field("no_critmod", SqlDataResult.DataReader.GetInt64(3)) }));
                            break;
                        default:
                            break;
                    }
                }
            };
            Connexion.Execute(ContexteMetier.ProgressTraitment);
        }

        #endregion

        #region validation mouvement
        /// <summary>
        /// Dispatches by header type; other types do nothing.
        /// </summary>
        public void SetValideMvt(ContexteMetier ContexteMetier)
        {
            switch (GetMvtEntTypeEntConfiguration())
            {
                case TypeRealMvt.EmissionStock:
                case TypeRealMvt.ReceptionStock:
                    _MiseAJourTransfert(ContexteMetier);
                    break;
                case TypeRealMvt.CommandeInterne:
                    _MiseAJourCommandeInterne(ContexteMetier);
                    break;
            }
        }

        /// <summary>
        /// Validates a transfer inside one transaction: marks each header, queues stock updates for
        /// direct sides, saves the document, then saves the queued instructions.
        /// </summary>
        private void _MiseAJourTransfert(ContexteMetier ContexteMetier)
        {
            lock (MutexRead)
            {
                TClassTables MvtMagasins = _MvtEnt.GetTables("mvtmagasin");

                ContexteMetier.ProgressTraitment.Stats.ClearSteps();
                ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Pré-calcul du bon"), LoadPack.Translate("Préparation de la validation du bon"), true));
                ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Enregistrement des données dans la base"), LoadPack.Translate("Enregistre les données des bons dans la base.\nAucune donnée ne sera réellement enregistrée avant la fin de cette opération"), true));
                
                ContexteMetier.ProgressTraitment.Stats.ChangeToStep(0, MvtMagasins.Count);
                Dictionary<long, Instructions> DicOperation = new Dictionary<long, Instructions>();

                ContextTransaction ContextTransaction = BeginTransation(ContexteMetier, true);
                try
                {
                    // Per side and policy: a direct side gets maj 2 and its updates are queued, a
                    // controlled side gets maj 1. TransfertDirect makes both sides direct, the two
                    // mixed policies one side each, and TransfertControleEmetteurControleRecepteur
                    // neither.
                    foreach (TClassTable MvtMagasin in MvtMagasins)
                    {
                        switch (GetMvtMagasinsSousType(MvtMagasin.MagicNumber))
                        {
                            case TypeUniversalMvt.EmissionTra:
                            case TypeUniversalMvt.EmissionVteTra:
                            case TypeUniversalMvt.EmissionCorrectionAutoTra:
                                switch (GetMvtEntPolitique())
                                {
                                    case PolitiqueDeSaisie.TransfertDirectEmetteurControleRecepteur:
                                    case PolitiqueDeSaisie.TransfertDirect:
                                        // The query finds the header from the document, the
                                        // shop and the linked shop.
                                        MvtMagasin["maj"] = 2;
                                        _LectureMvtMagasinTraDirect(ContexteMetier, (long)MvtMagasin["no_magasin"], (long)MvtMagasin["no_magasinlien"], (TypeRealMvt)MvtMagasin["typeent"], DicOperation);
                                        break;
                                    case PolitiqueDeSaisie.TransfertControleEmetteurControleRecepteur:
                                    case PolitiqueDeSaisie.TransfertControleEmetteurDirectRecepteur:
                                        MvtMagasin["maj"] = 1;
                                        break;
                                }
                                break;
                            case TypeUniversalMvt.ReceptionTra:
                            case TypeUniversalMvt.ReceptionAchTra:
                            case TypeUniversalMvt.ReceptionCorrectionAutoTra:
                                switch (GetMvtEntPolitique())
                                {
                                    case PolitiqueDeSaisie.TransfertControleEmetteurDirectRecepteur:
                                    case PolitiqueDeSaisie.TransfertDirect:
                                        MvtMagasin["maj"] = 2;
                                        _LectureMvtMagasinTraDirect(ContexteMetier, (long)MvtMagasin["no_magasin"], (long)MvtMagasin["no_magasinlien"], (TypeRealMvt)MvtMagasin["typeent"], DicOperation);
                                        break;
                                    case PolitiqueDeSaisie.TransfertControleEmetteurControleRecepteur:
                                    case PolitiqueDeSaisie.TransfertDirectEmetteurControleRecepteur:
                                        MvtMagasin["maj"] = 1;
                                        break;
                                }
                                break;
                        }
                    }

                    // The document itself is saved within the transaction before the queued
                    // instructions.
                    BlockSauvegarde(ContextTransaction);

                    foreach (KeyValuePair<long, Instructions> Kp in DicOperation)
                    {
                        // Each shop's instructions are saved in blocks of 30 with the shop number
                        // as the only parameter.
                        SauvegardeParBlock(ContextTransaction, 30, Kp.Value, new string[] { Kp.Key.ToString() });
                    }
                    // A cancellation rolls back without error; any other failure rolls back and is
                    // rethrown.
                    try
                    {
                        Commit(ContextTransaction);
                    }
                    catch (CancelException)
                    {
                        RollBack(ContextTransaction);
                    }
                    catch
                    {
                        RollBack(ContextTransaction);
                        throw;
                    }
                }
                catch (CancelException)
                {
                    RollBack(ContextTransaction);
                }
                catch
                {
                    RollBack(ContextTransaction);
                    throw;
                }
            }
        }

        /// <summary>
        /// Internal orders mark every header with maj 2 and go through the normal save, without
        /// queued stock instructions.
        /// </summary>
        private void _MiseAJourCommandeInterne(ContexteMetier ContexteMetier)
        {
            lock (MutexRead)
            {
                TClassTables MvtMagasins = _MvtEnt.GetTables("mvtmagasin");

                foreach (TClassTable MvtMagasin in MvtMagasins)
                {
                    MvtMagasin["maj"] = 2;
                }


                ContexteMetier.ProgressTraitment.Stats.ClearSteps();
                ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Pré-calcul du bon"), LoadPack.Translate("Préparation de la validation du bon"), true));
                ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Enregistrement des données dans la base"), LoadPack.Translate("Enregistre les données des bons dans la base.\nAucune donnée ne sera réellement enregistrée avant la fin de cette opération"), true));
                ContexteMetier.ProgressTraitment.Stats.ChangeToStep(0, MvtMagasins.Count);

                Sauvegarde(ContexteMetier, true);
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Returns the short code before "=" in the sub-type description: ETR from "ETR = Emission
        /// de stock..."; an unreadable value gives an empty string.
        /// </summary>
        public static string PSousType(IParamsValues UserParams, object[] Reader)
		{
			try
			{
				MetierMvt.TypeUniversalMvt S0 = (MetierMvt.TypeUniversalMvt)Convert.ToInt32(Reader[0]);
				string[] tab = EnumDescription.ReturnDescription(S0).Split('=');
				return tab[0].Trim();
			}
			catch
			{
				return "";
			}
		}

        #region Filtres mouvements

        public enum PolitiqueDeTransfert
        {
            [Description("Transfert direct")]
            TransfertDirect = 0x103,
            [Description("Transfert direct sur le magasin émetteur, avec un contrôle sur le magasin récepteur")]
            TransfertDirectEmetteurControleRecepteur = 0x101,
            [Description("Transfert avec un contrôle sur le magasin émetteur et sur le magasin récepteur")]
            TransfertControleEmetteurControleRecepteur = 0x100,
            [Description("Transfert avec un contrôle sur le magasin émetteur et une validation automatique du magasin récepteur")]
            TransfertControleEmetteurDirectRecepteur = 0x102,
        }

        /// <summary>
        /// Same numbers as PolitiqueDeTransfert plus Aucune = 0, which marks a document whose
        /// policy has not been chosen.
        /// </summary>
        public enum PolitiqueDeSaisie
        {
            Aucune = 0x0,
            [Description("Transfert direct")]
            TransfertDirect = 0x103,
            [Description("Transfert direct sur le magasin émetteur, avec un contrôle sur le magasin récepteur")]
            TransfertDirectEmetteurControleRecepteur = 0x101,
            [Description("Transfert avec un contrôle sur le magasin émetteur et sur le magasin récepteur")]
            TransfertControleEmetteurControleRecepteur = 0x100,
            [Description("Transfert avec un contrôle sur le magasin émetteur et une validation automatique du magasin récepteur")]
            TransfertControleEmetteurDirectRecepteur = 0x102,
        }

        /// <summary>
        /// Each value is a distinct bit; it is stored as int in typeent, and SortCreateMvtMagasin
        /// orders headers by this number.
        /// </summary>
        public enum TypeRealMvt
        {
            Aucune = 0x0000000000000000,
            [Description("Réceptions fournisseurs")]
            ReceptionFournisseur = 0x0000000000000001,
            [Description("Ajustements de stocks")]
            AjustementStock = 0x0000000000000002,
            [Description("Changements de tarifications")]
            Tarification = 0x0000000000000004,
            [Description("Demandes d'étiquettes")]
            Etiquette = 0x0000000000000008,
            [Description("Commandes fournisseurs")]
            CommandeFournisseur = 0x0000000000000010,
            [Description("Commandes internes d'un magasin vers un autres")]
            CommandeInterne = 0x0000000000000020,
            [Description("Émissions de stocks d'un magasin vers un autre")]
            EmissionStock = 0x0000000000000040,
            [Description("Réceptions de stocks d'un magasin vers un autre")]
            ReceptionStock = 0x0000000000000080,
            [Description("Devis clients")]
            Devis = 0x0000000000000100,
            [Description("Commandes clients")]
            CommmandeClient = 0x0000000000000200,
            [Description("Rétrocession et ventes en gros")]
            VenteClient = 0x0000000000000400,
        }

        /// <summary>
        /// Valeurs figées, ne pas modifier ces valeurs, sinon problèmes de correspondance avec la base de données
        /// </summary>
        public enum TypeUniversalMvt
        {
            Aucun = 0,

            // Valeurs pour autres modules
            #region ReceptionEntete (TypeRealMvt.ReceptionFournisseurs)
            [Description("LD = Réception directe de saison")]
            LD = 1,
            [Description("LC = Réception sur commande de saison")]
            LC = 2,
            [Description("LB = Réception de saison par codes barres")]
            LB = 3,
            [Description("LBD = Réception directe de saison par cb")]
            LBD = 11,
            [Description("LBC = Réception sur commande de saison par cb")]
            LBC = 12,
            [Description("RLC = Réception sur commandes de réassort")]
            RLC = 13,
            [Description("ABU = Ajustement de bon de réception par l'utilisateur")]
            ABU = 63,
            [Description("RLD = Réception directe de réassort")]
            RLD = 64,
            [Description("RLB = Réception de réassort par codes barres")]
            RLB = 66,
            [Description("RBD = Réception directe de réassort par cb")]
            RBD = 67,
            [Description("RBC = Réception sur commande de réassort par cb")]
            RBC = 68,
            [Description("ARU = Ajustement de bon de réassort par l'utilisateur")]
            ARU = 127,
            #endregion ReceptionEntete

            #region AjustementEntete
            [Description("AT = Ajustement sur transferts")]
            AT = 128,
            [Description("RC = Rétrocession")]
            RC = 129,
            [Description("AE = Ajustement sur erreurs")]
            AE = 130,
            [Description("AI = Ajustement sur inventaires")]
            AI = 131,
            [Description("AV = Ajustement sur les ventes")]
            AV = 132,
            [Description("RF = Retour fournisseur")]
            RF = 133,
            [Description("RB = Retour fournisseur par codes barres")]
            RB = 134,
            [Description("ABE = Ajustement par codes barres")]
            ABE = 135,
            [Description("RS = Reprise de stock")]
            RS = 136,
            [Description("AN = Ajustement sur stock négatif")]
            AN = 137,
            [Description("LOT = Transfert des modèles dans les lots")]
            LOT = 138,
            [Description("ECL = Éclatement des lots vers leur modèle d'origine")]
            ECL = 139,
            [Description("AAU = Ajustement d'un ajustement par l'utilisateur")]
            AAU = 255,
            #endregion AjustementEntete

            #region TarificationEntete
            [Description("CP = Changement de prix")]
            CP = 256,
            [Description("CT = Création de modèles avec tarification")]
            CT = 257,
            [Description("PS = Demande d'étiquettes de soldes")]
            PS = 258,
            [Description("ET = Demande d'étiquettes")]
            ET = 259,
            #endregion TarificationEntete

            #region CommandeFournisseurEntete
            [Description("SCD = Commande de saison")]
            SCD = 65536,
            [Description("SCP = Commande de saison annulée partiellement")]
            SCP = 65537,
            [Description("SCA = Commande de saison annulée")]
            SCA = 65538,
            [Description("SCR = Commande entièrement reçue")]
            SCR = 65539,
            [Description("SRP = Commande reçue et annulée")]
            SRP = 65540,
            [Description("RCD = Commande de réassort")]
            RCD = 65792,
            [Description("RCP = Commande de réassort annulée partiellement")]
            RCP = 65793,
            [Description("RCA = Commande de réassort annulée")]
            RCA = 65794,
            [Description("RCR = Commande de réassort entièrement reçue")]
            RCR = 65795,
            [Description("RRP = Commande de réassort reçue et annulée")]
            RRP = 65796,
            #endregion CommandeFournisseurEntete

            #region CommandeInterne (TypeRealMvt.CommandeInterne)
            [Description("CTR = Commande interne")]
            CommandInterne = 2097152,
            [Description("PTR = Préparation de transfert de stock")]
            PrepaTra = 2097153,
            [Description("DTR = Devis de transfert de stock")]
            DevisTra = 2097154,
            #endregion CommandeInterne

            #region TransfertEntetes (TypeRealMvt.EmissionStock)
            /// <summary>
            /// _RetourTypeEnt maps only EmissionTra and EmissionVteTra to EmissionStock, while
            /// _MiseAJourTransfert also treats EmissionCorrectionAutoTra as an emission; the
            /// reception group below follows the same pattern.
            /// </summary>
            [Description("ETR = Emission de stock vers un autre magasin")]
            EmissionTra = 4194304,
            [Description("VTR = Vente à un autre magasin")]
            EmissionVteTra = 4194305,
            [Description("ECA = Correction automatique")]
            EmissionCorrectionAutoTra = 4194306,
            [Description("AN = Annulation de transfert")]
            AnnulationETra = 4259839,
            #endregion TransfertEntetes

            #region TransfertEntetes (TypeRealMvt.ReceptionStock)
            [Description("RTR = Réception de stock d'un autre magasin")]
            ReceptionTra = 8388608,
            [Description("ATR = achat à un autre magasin")]
            ReceptionAchTra = 8388609,
            [Description("RCA = Correction automatique")]
            ReceptionCorrectionAutoTra = 8388610,
            [Description("AN = Annulation de transfert")]
            AnnulationRTra = 8454143,
            #endregion TransfertEntetes
        }

        /// <summary>
        /// Used as the sign multiplier of ordered quantities in MvtTransfert.GetQuantite.
        /// </summary>
        public enum SensMvt
        {
            Aucun = 0,
            Credit = 1,
            Debit = -1
        }
        #endregion

        
    }
}
