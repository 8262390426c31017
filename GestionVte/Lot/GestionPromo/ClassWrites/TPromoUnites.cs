/*
 * Models promotion units and computes automatic promotion discounts for one sale line. Promo.Load
 * reads the groups active at the sale date for the store, with their units, then fills each unit
 * with the critmod numbers, and when the group allows it the sub-families, that its XML filter
 * selects; the result replaces _PromoGroups only once complete. For a sale line, SetDebit comes
 * first; ValidePromo then clears earlier results, Recolte sorts the line's details into GroupVente
 * buckets, PromoValide keeps the groups whose every unit can be filled and searches for the set
 * with the highest total bonus, and that bonus is spread over the details.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GestionBase.ClassWrite;
using RepGestionSQL;
using Filters;
using ExtractionWindow;
using System.Threading;
using DalvaFen;

namespace GestionVte.Lot.GestionPromo.ClassWrites
{
    public class TPromoUnites : GestionBase.ClassWrite.TClassWrites<TPromoUnite>
    {
    }
}

namespace GestionVte.Lot.GestionPromo.ClassWrites
{
    /// <summary>
    /// Promotion unit record: needed quantity (1 by default), owning group number, XML filter and
    /// quarantine state; each setter marks the record modified only on a real change.
    /// </summary>
    public class TPromoUnite : TClassWrite
    {
        internal string _C_No_PromoGroup = null;
        internal string _I_No_PromoUnite = "";
        internal int _C_Qte = 1;
        internal string _C_FiltreXML = null;
        internal int _C_Quarantaine = 0;

        internal string No_PromoGroup
        {
            get { return _C_No_PromoGroup; }

            set
            {
                if (_C_No_PromoGroup != value)
                {
                    _C_No_PromoGroup = value;
                    _Modifier = true;
                }
            }
        }

        internal TypeQuarantaine Quarantaine
        {
            // The enum is kept as its int value in _C_Quarantaine, so the setter compares and
            // stores the int.
            get { return (TypeQuarantaine)_C_Quarantaine; }

            set
            {
                if (_C_Quarantaine != (int)value)
                {
                    _C_Quarantaine = (int)value;
                    _Modifier = true;
                }
            }
        }

        internal int Qte
        {
            get { return _C_Qte; }

            set
            {
                if (_C_Qte != value)
                {
                    _C_Qte = value;
                    _Modifier = true;
                }
            }
        }

        internal string FiltreXML
        {
            get { return _C_FiltreXML; }
            set
            {
                if (_C_FiltreXML != value)
                {
                    _C_FiltreXML = value;
                    _Modifier = true;
                }
            }
        }
    }
}

namespace GestionVte.Lot.GestionPromo
{
    /// <summary>
    /// Bucket of detail lines sharing one key, "A" plus a critmod number or "F" plus a sub-family
    /// number, with the promotion units that matched them.
    /// </summary>
    internal sealed class GroupVente
    {
        public readonly string Key = null;

        /// <summary>
        /// Used as a set: only the keys are read, and AddDetVte ignores a line already present.
        /// </summary>
        public Dictionary<TDetVte, bool> DetVtes = new Dictionary<TDetVte, bool>();

        public List<PromoUnite> PromoUnites = new List<PromoUnite>();

        public GroupVente()
        { }

        public GroupVente(string Key)
        {
            this.Key = Key;
        }

        public void AddDetVte(TDetVte DetVte)
        {
            if (!DetVtes.ContainsKey(DetVte))
            {
                DetVtes.Add(DetVte, false);
            }
        }
    }

    /// <summary>
    /// Candidate items for one promotion unit: one Indice per single item on the matching detail
    /// lines, later sorted by price so the dearest items are taken first.
    /// </summary>
    internal sealed class PossibiliteGroup
    {
        public List<Indice> Indices = new List<Indice>();

        public readonly PromoUnite PromoUnite = null;

        public bool Trier = false;

        public PossibiliteGroup()
        { }

        public PossibiliteGroup(PromoUnite PromoUnite)
        {
            this.PromoUnite = PromoUnite;
        }

        public void AddDetVte(TDetVte DetVte)
        {
            // Adds |QT_Vte| indices: QT_Vte 3 gives positions 0, 1, 2, QT_Vte -2 gives 0 and 1,
            // and a zero-quantity line adds none.
            for (int Cpt = 0; Cpt < System.Math.Abs(DetVte.QT_Vte); Cpt++)
            {
                Indices.Add(new Indice(Cpt, DetVte));
            }
        }

        public sealed class Indice
        {
            public readonly Key Key;
            public readonly int Qte = 0;
            public readonly TDetVte DetVte = null;
            public readonly decimal PV = 0.00m;

            public Indice()
            { }

            public Indice(int Cpt, TDetVte DetVte)
            {
                Key = new Key(Cpt, DetVte);
                this.DetVte = DetVte;
                // Qte is the sign of the quantity and PV the per-item price: QT_Vte -2 with PVT
                // -20 gives Qte -1 and PV -10. AddDetVte never builds an index for a zero line,
                // and this guard keeps the division off zero.
                if (DetVte.QT_Vte != 0)
                {
                    Qte = DetVte.QT_Vte / System.Math.Abs(DetVte.QT_Vte);
                    PV = DetVte.PVT / System.Math.Abs(DetVte.QT_Vte);
                }
            }
        }

        /// <summary>
        /// Identifies one item by its position in a detail line plus that line; default struct
        /// equality compares both fields, which is how the used-item sets tell items apart.
        /// </summary>
        public struct Key
        {
            internal readonly int Cpt;
            internal readonly TDetVte DetVte;

            internal Key(int Cpt, TDetVte DetVte)
            {
                this.Cpt = Cpt;
                this.DetVte = DetVte;
            }
        }
    }

    public class Promo
    {
        readonly DateTime _DateVte;
        readonly string _No_Magasin;
        readonly string _XMLFilterSession = "";
        readonly string _QueryArticle = "";
        readonly string _QueryRFS = "";
        /// <summary>
        /// Groups active for the store and date, keyed by promogroup number; replaced as a whole at
        /// the end of Load.
        /// </summary>
        Dictionary<string, PromoGroup> _PromoGroups = new Dictionary<string, PromoGroup>();
        /// <summary>
        /// Buckets of the current sale line; cleared by SetDebit and ValidePromo, filled by
        /// Recolte.
        /// </summary>
        Dictionary<string, GroupVente> _GroupVentes = new Dictionary<string, GroupVente>();

        TLigVte _LigVte = null;

        /// <summary>
        /// Payment template cloned when ValidePromo has to add an automatic discount payment to the
        /// line.
        /// </summary>
        readonly GestionBase.ClassWrite.TReglement _RemiseAuto = null;

        public Promo(DateTime DateVte, string No_Magasin, GestionBase.ClassWrite.TReglement RemiseAuto, string XMLFilter)
        {
            _DateVte = DateVte;
            _XMLFilterSession = XMLFilter;
            _No_Magasin = No_Magasin;
            _RemiseAuto = RemiseAuto;

            // Both base queries end without a WHERE clause, so Loader_DatasTraitment can append
            // each unit's own filter as " WHERE ...".
            StringBuilder Query = new StringBuilder();
            Query.Append("SELECT ");
            Query.Append("no_critmod ");
            Query.Append("FROM critmod AS c ");
            Query.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
            _QueryArticle = Query.ToString();

            StringBuilder Query2 = new StringBuilder();
            Query2.Append("SELECT ");
            Query2.Append("no_sous_famille ");
            Query2.Append("FROM sous_famille AS sf ");
            _QueryRFS = Query2.ToString();
        }

        /// <summary>
        /// Runs the main query giving groups and units, then for each unit one query for its
        /// critmod numbers, plus one for sub-families when the group's VteRFS is set.
        /// </summary>
        public void Load(TemplateObjet.ProgressTraitment Traitment, ISqlConnectionsPool Pool, TemplateObjet.ParamsControl.IParamsValues Params)
        {
            StringBuilder Query = new StringBuilder();
            Query.Append("SELECT  ");
            Query.Append("pg.no_promogroup, pg.pourcentage, pg.libelle, pg.vterfs, pg.solde, pu.no_promounite, pu.qte, pu.filtrexml, pg.isfixe, pg.pvfixe ");
            Query.Append("FROM promounite AS pu ");
            Query.Append("LEFT JOIN promogroup AS pg ON(pu.no_promogroup = pg.no_promogroup) ");
            Query.Append("LEFT JOIN lotplan AS lp ON(lp.no_lotplan = pg.no_lotplan) ");
            Query.Append("LEFT JOIN lotplanmagasin AS lpm ON(lp.no_lotplan = lpm.no_lotplan) ");
            // A lot plan with no start or end date is open on that side; testing lpm.no_magasin in
            // WHERE drops rows without a lotplanmagasin match, so only plans assigned to this
            // store remain. Single quotes in the store number are doubled.
            Query.AppendFormat("WHERE (lp.datedebut IS NULL OR lp.datedebut <= '{0}') AND (lp.datefin IS NULL OR lp.datefin >= '{0}') AND lpm.no_magasin = '{1}' ", StringSQL.FormatSQLDate(_DateVte), (_No_Magasin ?? "").Replace("'", "''"));

            // The session's user filter is turned into SQL for this query and added with AND only
            // when not empty.
            FilterComponent UserFilter = new UserFilterComponent(Pool, Params, _XMLFilterSession, Query.ToString());
            UserFilter.FilterQuery(Query.ToString());
            string filtre = UserFilter.SQLFilter;
            if (filtre != "")
                Query.AppendFormat("AND {0} ", filtre);

            // These components are bound to the article and sub-family base queries here;
            // Loader_DatasTraitment then feeds them each unit's XML filter and reads back the SQL.
            FilterComponent sessionFilterArticle = new UserFilterComponent(Pool, Params, _XMLFilterSession);
            sessionFilterArticle.FilterQuery(_QueryArticle);

            FilterComponent sessionFilterRFS = new UserFilterComponent(Pool, Params, _XMLFilterSession);
            sessionFilterRFS.FilterQuery(_QueryRFS);

            SQLDirectReader loader = new SQLDirectReader(Pool, Query.ToString());
            loader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(Loader_DatasTraitment);
            // The two filters passed here reach Loader_DatasTraitment as ContextDatas[0] and
            // ContextDatas[1], and its result comes back in ContextReturnData.
            loader.Execute(Traitment, sessionFilterArticle, sessionFilterRFS);

            Dictionary<string, PromoGroup> PromoGroups = (Dictionary<string, PromoGroup>)loader.ContextReturnData;

            foreach (PromoGroup pg in PromoGroups.Values)
            {
                foreach (PromoUnite pu in pg.PromoUnites)
                {
                    SQLDirectReader loaderModeles = new SQLDirectReader(Pool, pu.RequeteArticle);
                    loaderModeles.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(LoaderModele_DatasTraitment);
                    loaderModeles.Execute(pu);

                    if (pg.VteRFS)
                    {
                        SQLDirectReader LoaderSousFamille = new SQLDirectReader(Pool, pu.RequeteRFS);
                        LoaderSousFamille.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(LoaderRFS_DatasTraitment);
                        LoaderSousFamille.Execute(pu);
                    }
                }
            }

            // The whole dictionary is built before it replaces _PromoGroups, so until this point
            // Recolte still uses the previous set; the swap is done under the lock on this
            // instance.
            try
            {
                Monitor.Enter(this);
                _PromoGroups = PromoGroups;
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds each sub-family number returned by the unit's RFS query to that unit, which arrives
        /// as ContextDatas[0].
        /// </summary>
        private void LoaderRFS_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            PromoUnite PromoUnite = Reader.ContextDatas[0] as PromoUnite;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                PromoUnite.AddSousFamille(SqlDataResult.DataReader.GetString(0));
            }
        }

        /// <summary>
        /// Same pattern for the unit's article query: each critmod number returned is added to the
        /// unit.
        /// </summary>
        private void LoaderModele_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            PromoUnite PromoUnite = Reader.ContextDatas[0] as PromoUnite;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                PromoUnite.AddModeles(SqlDataResult.DataReader.GetString(0));
            }
        }

        /// <summary>
        /// Builds the group dictionary, one PromoUnite per row; a group is created the first time
        /// its number appears and later rows only add units. Column indexes follow the SELECT order
        /// in Load (0 group number, 5 unit number, 6 quantity, 7 filter XML, 8 and 9 fixed-price
        /// fields), so both must change together.
        /// </summary>
        private void Loader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            FilterComponent sessionFilterArticle = Reader.ContextDatas[0] as FilterComponent;
            FilterComponent sessionFilterRFS = Reader.ContextDatas[1] as FilterComponent;

            Dictionary<string, PromoGroup> PromoGroups = new Dictionary<string, PromoGroup>();

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                string ID = SqlDataResult.DataReader.GetString(0);
                PromoGroup pg;
                if (!PromoGroups.ContainsKey(ID))
                {
                    pg = new PromoGroup();
                    pg.Pourcentage = SqlDataResult.DataReader.GetDecimal(1);
                    pg.Libelle = SqlDataResult.DataReader.GetString(2);
                    pg.VteRFS = SqlDataResult.DataReader.GetBoolean(3);
                    pg.Solde = SqlDataResult.DataReader.GetBoolean(4);
                    pg.IsFixe = SqlDataResult.DataReader.GetBoolean(8);
                    pg.PvFixe = SqlDataResult.DataReader.GetDecimal(9);
                    PromoGroups.Add(ID, pg);
                }

                PromoUnite pu = new PromoUnite(PromoGroups[ID]);
                pu.No_PromoUnite = SqlDataResult.DataReader.GetString(5);
                pu.Qte = SqlDataResult.DataReader.GetInt32(6);

                // One filter component serves every row: setting XMLFilter replaces the previous
                // unit's filter, and an empty SQLFilter leaves the query returning every critmod.
                sessionFilterArticle.XMLFilter = SqlDataResult.DataReader.GetString(7);

                if (sessionFilterArticle.SQLFilter == "")
                    pu.RequeteArticle = _QueryArticle;
                else
                    pu.RequeteArticle = string.Format("{0} WHERE {1}", _QueryArticle, sessionFilterArticle.SQLFilter);

                // The RFS query is built only for groups with VteRFS, matching Load, which runs it
                // only for those groups.
                if (PromoGroups[ID].VteRFS)
                {
                    sessionFilterRFS.XMLFilter = SqlDataResult.DataReader.GetString(7);

                    if (sessionFilterRFS.SQLFilter == "")
                        pu.RequeteRFS = _QueryRFS;
                    else
                        pu.RequeteRFS = string.Format("{0} WHERE {1}", _QueryRFS, sessionFilterRFS.SQLFilter);
                }

                PromoGroups[ID].PromoUnites.Add(pu);
            }

            Reader.ContextReturnData = PromoGroups;
        }

        /// <summary>
        /// Sorts the current line's non-quarantined details into _GroupVentes. Each detail is keyed
        /// by its sub-family for RFS sales or by its critmod otherwise; details with neither are
        /// skipped. A detail joins its bucket once a unit of an eligible group contains that model
        /// or sub-family, so a detail matching no unit creates no bucket.
        /// </summary>
        internal void Recolte()
        {
            if (_LigVte == null)
                return;

            foreach (TDetVte dv in _LigVte.DetVtes)
            {
                if (dv.Quarantaine == TypeQuarantaine.Quarantaine)
                    continue;

                string ID;
                if (dv.IsVteRFS)
                    ID = "F" + dv.No_Sous_Famille;
                else if (dv.No_Critmod != "%nil%" && dv.No_Critmod != "" && dv.No_Critmod != null)
                    ID = "A" + dv.No_Critmod;
                else
                    continue;

                // A key that is already known only gets a new line on sale or already promoted,
                // since its units already cover every group such a line can match. Other lines
                // run the group checks again.
                if (_GroupVentes.ContainsKey(ID) && dv.IsSoldeOrPromo)
                {
                    _GroupVentes[ID].AddDetVte(dv);
                }
                else
                {
                    foreach (PromoGroup pg in _PromoGroups.Values)
                    {
                        // A detail on sale or already promoted is offered only to groups with
                        // Solde set, and an RFS detail only to groups with VteRFS set.
                        if ((dv.IsSoldeOrPromo) && (!pg.Solde)) continue;
                        if ((dv.IsVteRFS) && (!pg.VteRFS)) continue;

                        foreach (PromoUnite pu in pg.PromoUnites)
                        {
                            bool present = false;
                            if (dv.IsVteRFS)
                                present = pu.ExisteRFS(dv.No_Sous_Famille);
                            else if (dv.No_Critmod != "%nil%" && dv.No_Critmod != "" && dv.No_Critmod != null)
                                present = pu.ExisteModele(dv.No_Critmod);
                            else
                                continue;

                            if (present)
                            {
                                if (!_GroupVentes.ContainsKey(ID))
                                {
                                    GroupVente gv = new GroupVente(ID);
                                    _GroupVentes.Add(ID, gv);
                                }

                                // A detail can match several units and each is recorded on the
                                // bucket, but a unit is listed only once.
                                if (!_GroupVentes[ID].PromoUnites.Contains(pu))
                                    _GroupVentes[ID].PromoUnites.Add(pu);
                                _GroupVentes[ID].AddDetVte(dv);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Call before ValidePromo for each sale line; clearing the buckets keeps the previous
        /// line's details out of the next calculation.
        /// </summary>
        public void SetDebit(TLigVte LigVte)
        {
            _GroupVentes.Clear();
            _LigVte = LigVte;
        }

        /// <summary>
        /// Collects for each group and unit the items that could fill it, drops every group that
        /// cannot be filled, then searches for the best set of groups. Returns null when no set
        /// gives a total bonus above 0.
        /// </summary>
        internal List<PromoEncours> PromoValide()
        {
            Dictionary<string, GroupVente> GrpDV = _GroupVentes;
            Dictionary<PromoGroup, Dictionary<PromoUnite, PossibiliteGroup>> DicPossible = new Dictionary<PromoGroup, Dictionary<PromoUnite, PossibiliteGroup>>();

            // Calcul des combinaisons possibles
            foreach (GroupVente gv in GrpDV.Values)
            {
                foreach (PromoUnite pu in gv.PromoUnites)
                {
                    PromoUnite Unite = pu;
                    PromoGroup Groupe = Unite.Parent;

                    foreach (TDetVte dv in gv.DetVtes.Keys)
                    {
                        // These checks run again because Recolte's known-key shortcut adds details
                        // to a bucket without them.
                        if (dv.Quarantaine == TypeQuarantaine.Quarantaine)
                            continue;

                        if (dv.IsSoldeOrPromo && !Groupe.Solde)
                            continue;

                        if (dv.IsVteRFS && !Groupe.VteRFS)
                            continue;

                        if (!DicPossible.ContainsKey(Groupe))
                        {
                            DicPossible.Add(Groupe, new Dictionary<PromoUnite, PossibiliteGroup>());
                        }

                        if (!DicPossible[Groupe].ContainsKey(Unite))
                        {
                            PossibiliteGroup gp = new PossibiliteGroup(Unite);
                            DicPossible[Groupe].Add(Unite, gp);
                        }

                        DicPossible[Groupe][Unite].AddDetVte(dv);
                    }
                }
            }

            // Toutes les promos doivent être valide
            List<PromoGroup> rm = new List<PromoGroup>();
            foreach (KeyValuePair<PromoGroup, Dictionary<PromoUnite, PossibiliteGroup>> GroupePossible in DicPossible)
            {
                // Nombre de promo unité dans le PromoGroup
                if (GroupePossible.Key.PromoUnites.Count != GroupePossible.Value.Count)
                {
                    rm.Add(GroupePossible.Key);
                    continue;
                }

                // La quantité de promo unité est inférieur ou égal a la quantité demandé
                foreach (PromoUnite pu in GroupePossible.Key.PromoUnites)
                {
                    PromoUnite Unite = pu;
                    if (!GroupePossible.Value.ContainsKey(Unite))
                    {
                        rm.Add(GroupePossible.Key);
                        break;
                    }

                    // Sorted once, by descending unit price, so later searches take the dearest
                    // items first.
                    if (!GroupePossible.Value[Unite].Trier)
                    {
                        GroupePossible.Value[Unite].Indices.Sort(_SortIndice);
                        GroupePossible.Value[Unite].Trier = true;
                    }

                    // Sums item signs, so returns cancel sales: 3 sold and 1 returned give 2,
                    // enough for a unit needing 2. A unit quantity of 0 or less always drops the
                    // group.
                    int qte = 0;
                    foreach (PossibiliteGroup.Indice Indice in GroupePossible.Value[Unite].Indices)
                    {
                        if (Indice.DetVte.Quarantaine == TypeQuarantaine.Quarantaine)
                            continue;
                        qte += Indice.Qte;
                    }

                    if (qte < Unite.Qte || Unite.Qte <= 0)
                    {
                        rm.Add(GroupePossible.Key);
                        break;
                    }
                }
            }

            foreach (PromoGroup pg in rm)
                DicPossible.Remove(pg);

            Dictionary<PossibiliteGroup.Key, bool> DejaUtilise = new Dictionary<PossibiliteGroup.Key, bool>();
            decimal Bonus = 0.00m;

            return _Max(DicPossible, DejaUtilise, null, ref Bonus);
        }

        /// <summary>
        /// Depth-first search over group combinations. For each group still fillable from items not
        /// in DejaUtiliser, it tries the list so far plus that group, then recurses with a copy of
        /// the used set so sibling branches keep the caller's set. A list replaces the best only
        /// when its total is strictly higher, so on equal totals the first found stays; Bonus
        /// returns the best total, and null comes back when nothing beat 0.
        /// </summary>
        private List<PromoEncours> _Max(Dictionary<PromoGroup, Dictionary<PromoUnite, PossibiliteGroup>> DicPossible, Dictionary<PossibiliteGroup.Key, bool> DejaUtiliser, List<PromoEncours> PromoEncourss, ref decimal Bonus)
        {
            bool Ok = false;
            decimal BonusMax = 0.00m;
            List<PromoEncours> Promos = PromoEncourss;

            foreach (KeyValuePair<PromoGroup, Dictionary<PromoUnite, PossibiliteGroup>> pair in DicPossible)
            {
                PromoEncours Encours = _MaxGroup(pair, DejaUtiliser);
                if (Encours != null)
                {
                    Dictionary<PossibiliteGroup.Key, bool> DejaUtilise = new Dictionary<PossibiliteGroup.Key, bool>();
                    foreach (PossibiliteGroup.Key key in DejaUtiliser.Keys)
                    {
                        DejaUtilise.Add(key, true);
                    }
                    Encours.AddDeja(DejaUtilise);

                    decimal LocalBonus = Encours.Bonus;

                    List<PromoEncours> LPE = null;
                    if (PromoEncourss != null)
                    {
                        LPE = new List<PromoEncours>();
                        foreach (PromoEncours pen in PromoEncourss)
                        {
                            LPE.Add(pen);
                        }
                    }
                    else
                        LPE = new List<PromoEncours>();

                    LPE.Add(Encours);

                    if (BonusMax < LocalBonus + Bonus)
                    {
                        Ok = true;
                        Promos = LPE;
                        BonusMax = LocalBonus + Bonus;
                    }

                    // LocalBonus returns holding the deeper branch's full total. Example: A alone
                    // yields 5, so [A] and 5 are kept; the recursion after A adds B worth 3,
                    // LocalBonus comes back as 8, and [A, B] replaces [A].
                    LPE = _Max(DicPossible, DejaUtilise, LPE, ref LocalBonus);
                    if (BonusMax < LocalBonus + Bonus && LPE != null)
                    {
                        Promos = LPE;
                        BonusMax = LocalBonus + Bonus;
                    }

                }
            }

            if (Ok)
            {
                Bonus = BonusMax;
                return Promos;
            }
            else
                return null;
        }

        /// <summary>
        /// Fills each unit with pu.Qte unused items in the order sorted by PromoValide, so the
        /// dearest free items go first. Every unit has an entry in Enregistrement.Value because
        /// PromoValide removed groups missing one. The scan for a unit stops at the first item with
        /// quantity 0 or less, and if any unit ends short the group gives null.
        /// </summary>
        private PromoEncours _MaxGroup(
            KeyValuePair<PromoGroup, Dictionary<PromoUnite, PossibiliteGroup>> Enregistrement,
            Dictionary<PossibiliteGroup.Key, bool> DejaUtiliser)
        {
            PromoGroup Groups = Enregistrement.Key;
            PromoEncours Encours = new PromoEncours(Groups);

            foreach (PromoUnite pu in Groups.PromoUnites)
            {
                // pu.Qte is above 0 here, since PromoValide dropped groups with a unit quantity of
                // 0 or less.
                PossibiliteGroup.Indice[] Indices = new PossibiliteGroup.Indice[pu.Qte];
                PossibiliteGroup gp = Enregistrement.Value[pu];
                int i = 0;
                foreach (PossibiliteGroup.Indice indice in gp.Indices)
                {
                    if (indice.DetVte.Quarantaine == TypeQuarantaine.Quarantaine)
                        continue;

                    if (indice.Qte <= 0)
                        break;

                    if (!DejaUtiliser.ContainsKey(indice.Key))
                    {
                        Indices[i] = indice;
                        i++;
                        if (i == Indices.Length)
                            break;
                    }
                }

                if (i != Indices.Length)
                    return null;

                Encours.AddIndice(Indices);
            }

            return Encours;
        }

        /// <summary>
        /// Negating the comparison makes List.Sort put the highest PV first: prices 5, 12, 8 end up
        /// as 12, 8, 5.
        /// </summary>
        private int _SortIndice(PossibiliteGroup.Indice X, PossibiliteGroup.Indice Y)
        {
            // Classement pour que les PV soit dans l'ordre décroissant : 1, 0, -1 et on inverse
            return -X.PV.CompareTo(Y.PV);
        }

        /// <summary>
        /// Recomputes the line's automatic discount from scratch. With the Promotion option off, an
        /// existing automatic payment is taken out of quarantine when promotions apply or removed
        /// when none do, and one is cloned from the template if missing. With the option on, a
        /// payment that is not quarantined is removed and discounts go on the details only.
        /// </summary>
        public void ValidePromo()
        {
            if (_LigVte == null)
                return;

            _LigVte.ResetRemiseAuto();
            _GroupVentes.Clear();

            Recolte();

            List<PromoEncours> Promos = PromoValide();

            GestionBase.ClassWrite.TModReg RemiseAuto = _LigVte.ModRegs.RechercherRemise(ComportementReglement.RemiseAuto);
            if (RemiseAuto != null)
            {
                if (Promos == null || Promos.Count == 0 || quaveZa.ParamVente.OptionVente.Promotion)
                {
                    if (RemiseAuto.Quarantaine != TypeQuarantaine.Quarantaine)
                    {
                        _LigVte.SuppressionReglement(RemiseAuto);
                    }
                }
                else
                {
                    RemiseAuto.Quarantaine = TypeQuarantaine.DeQuarantaine;
                }
            }
            else if (!quaveZa.ParamVente.OptionVente.Promotion && Promos != null && Promos.Count != 0)
            {
                RemiseAuto = new GestionBase.ClassWrite.TModReg();
                RemiseAuto.SetReglement((GestionBase.ClassWrite.TReglement)_RemiseAuto.Clone());
                RemiseAuto.No_LigVte = _LigVte.No_Interne;
                _LigVte.ModRegs.Add(RemiseAuto);
            }

            if (Promos == null)
                return;

            if (!quaveZa.ParamVente.OptionVente.Promotion)
            {
                if (RemiseAuto != null)
                {
                    _CalculRemiseAuto(RemiseAuto, Promos);
                }
            }
            else
            {
                _RepartitionPromo(Promos);
            }
        }

        /// <summary>
        /// Spreads each promotion's bonus over its items: every item but the last gets its PV times
        /// the group percentage, rounded to TailleDecimal, and the last gets the remainder, so the
        /// shares add up to the bonus. With TailleDecimal 2, a bonus of 10.00 and three items at PV
        /// 10 with percentage 0.333: 3.33, 3.33, then 3.34.
        /// </summary>
        private void _RepartitionPromo(List<PromoEncours> Promos)
        {
            decimal Bonus;
            int i;
            PossibiliteGroup.Indice IndiceFin;
            foreach (PromoEncours Promo in Promos)
            {
                Bonus = Promo.Bonus; // On donne le bonus au dernier élément
                for (i = 0; i < Promo.Indices.Count - 1; i++)
                {
                    decimal remiseAuto;
                    PossibiliteGroup.Indice Indice = Promo.Indices[i];
                    remiseAuto = Math.Round(Indice.PV * Promo.PromoGroup.Pourcentage, Parametre.CurrentUser.Params.Comportement.TailleDecimal);
                    Bonus -= remiseAuto;
                    Indice.DetVte.RemiseAuto += remiseAuto;
                }
                IndiceFin = Promo.Indices[Promo.Indices.Count - 1]; // On donne le bonus au dernier élément
                IndiceFin.DetVte.RemiseAuto += Bonus;
            }
            _LigVte.Promo = true;
        }

        /// <summary>
        /// Spreads onto the details as _RepartitionPromo does and also sums every promotion's bonus
        /// into Remise.Rg, rounded to TailleDecimal; a total of exactly 0 removes the payment
        /// instead.
        /// </summary>
        private void _CalculRemiseAuto(GestionBase.ClassWrite.TModReg Remise, List<PromoEncours> Promos)
        {
            decimal Bonus = 0.00m;
            foreach (PromoEncours Promo in Promos)
            {
                Bonus += Promo.Bonus;
                decimal RA = Promo.Bonus;
                int i;
                PossibiliteGroup.Indice Indice;
                decimal remiseAuto;
                for (i = 0; i < Promo.Indices.Count - 1; i++)
                {
                    Indice = Promo.Indices[i];
                    remiseAuto = Math.Round(Indice.PV * Promo.PromoGroup.Pourcentage, Parametre.CurrentUser.Params.Comportement.TailleDecimal);
                    RA -= remiseAuto;
                    Indice.DetVte.RemiseAuto += remiseAuto;
                }
                PossibiliteGroup.Indice IndiceFin = Promo.Indices[Promo.Indices.Count - 1]; // On donne le bonus au dernier élément
                IndiceFin.DetVte.RemiseAuto += RA;
            }

            if (Bonus != 0.00m)
            {
                Remise.Rg = Math.Round(Bonus, Parametre.CurrentUser.Params.Comportement.TailleDecimal);
            }
            else
            {
                _LigVte.SuppressionReglement(Remise);
            }
        }
    }

    /// <summary>
    /// Front-end variant taking its filter XML from the current front-end session and loading with
    /// the global connection list and the current user's parameters.
    /// </summary>
    public class PromFE : Promo
    {
        public PromFE(DateTime DateVte, string No_Magasin, GestionBase.ClassWrite.TReglement RemiseAuto)
            : base(DateVte, No_Magasin, RemiseAuto, FrontEndFilterComponent.CurrentSessionFF.ToXML())
        { }

        public void Load(ObnoTor.VForm Form)
        {
            DesignProgress.Traitment tct = new DesignProgress.Traitment();
            tct.TraitmentProc += (Source, Stats) =>
            Load(Source, LienSGBDM.SGBDM.ListeConnexions, Parametre.CurrentUser.Params);
            tct.BeginExecute(Form);
        }

        public void Load(DesignProgress.Traitment Source)
        {
            Load(Source, LienSGBDM.SGBDM.ListeConnexions, Parametre.CurrentUser.Params);
        }
    }
}
