using System;
using System.Collections.Generic;
using System.Data;
using DalvaFen;
using TemplateObjet;
using IOLicence;
using LoadResources;
using RepGestionBase.Replication;

namespace RepGestionBase.Utilitaire
{
    /// <summary>
    /// Mise à jour de la journée de vente (« traitment MAJVTE &lt;ParameCaisse&gt; » du service, ou l'importation des
    /// ventes) : structures de l'auto-correction que les InstMajDetvte remplissent quand un code vendu manque dans le magasin.
    /// </summary>
    public class MAJJournee : MAJGeneric
    {
        private ParameCaisse _Params;

        public MAJJournee() { }

        public MAJJournee(ProgressTraitment Traitment, RepEnvironment Environment, IDbConnection SqlConnection, ParameCaisse Params)
        {
            _MAJTraitment = Traitment;
            _Environment = Environment;
            _SqlConnection = SqlConnection;
            _Params = Params;
        }

        protected override void SetParams(string Args)
        {
            _Params = SerializableXml<ParameCaisse>.LoadFromXML(Args);
        }

        protected override NoReturns Run()
        {
            return MettreAJour();
        }

        public override CSTRights[] NeedRights()
        {
            return new CSTRights[] { CSTRights.MiseAJourVente };
        }

        public override string GetTraitmentName()
        {
            return LoadPack.Translate("Mise à jour des ventes");
        }

        /// <summary>
        /// Met à jour le stock des ventes des journées DateDeb..DateFin des magasins ListMagasin
        /// (caisses CaisseDeb..CaisseFin sauf AllCaisse) : chaque détail de vente encore à mettre
        /// à jour (ni mis à jour, ni clôturé, hors quarantaine) passe par une InstMajDetvte, dans
        /// une seule opération ; avec Cloture, ces journées sont clôturées (entvte.cloture) dans la
        /// même opération. La correction automatique (transferts, ajustements) n'est pas
        /// faite ici : les détails qui en auraient besoin sont signalés dans le journal.
        /// </summary>
        public NoReturns MettreAJour()
        {
            List<object> Valeurs = new List<object>();
            Valeurs.Add(_Params.DateDeb.Date);
            Valeurs.Add(_Params.DateFin.Date);
            Valeurs.Add((int)OpMaj.TraiteCorrectement);
            Valeurs.Add((int)OpMaj.CLOTURE);
            Valeurs.Add((int)TypeQuarantaine.DeQuarantaine);
            string Journees = "e.date_vte >= @p0 AND e.date_vte <= @p1";
            if (!_Params.AllCaisse)
            {
                Journees += string.Format(" AND e.caisse >= @p{0} AND e.caisse <= @p{1}", Valeurs.Count, Valeurs.Count + 1);
                Valeurs.Add(_Params.CaisseDeb);
                Valeurs.Add(_Params.CaisseFin);
            }
            if (_Params.ListMagasin != null && _Params.ListMagasin.Count > 0)
            {
                List<string> Noms = new List<string>();
                foreach (string No_Magasin in _Params.ListMagasin)
                {
                    Noms.Add("CAST(@p" + Valeurs.Count + " AS int8)");
                    Valeurs.Add(No_Magasin);
                }
                Journees += " AND e.no_magasin IN(" + string.Join(", ", Noms.ToArray()) + ")";
            }
            List<string> NoDetVtes = Lire("SELECT d.no_detvte FROM detvte AS d LEFT JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) " +
                "WHERE " + Journees + " AND d.maj <> @p2 AND d.maj <> @p3 AND d.quarantaine = @p4 ORDER BY e.date_vte, d.no_detvte", Valeurs);

            StuctureCorrection Correction = new StuctureCorrection();
            Correction.Retour = _Params.Retour;
            Operation Op = new Operation();
            foreach (string No_DetVte in NoDetVtes)
            {
                InstMajDetvte Inst = new InstMajDetvte(No_DetVte);
                Inst.Negatif = _Params.NegatifOk;
                Inst.No_Sous_Famille = _Params.No_SousFamille ?? "";
                Inst._StuctureCorrection = Correction;
                Op.Instructions.Add(Inst);
            }
            if (_Params.Cloture)
                foreach (string No_EntVte in Lire("SELECT e.no_entvte FROM entvte AS e WHERE " + Journees + " AND e.quarantaine = @p4 AND NOT e.cloture", Valeurs))
                    Op.Instructions.Add(new InstructionUpdate("entvte", new Field[] { new Field("cloture", true) }, No_EntVte));
            if (Op.Instructions.Count == 0)
                return new NoReturns();
            return Op.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
        }

        /// <summary>
        /// Les numéros (première colonne) que lit Sql, ses paramètres @p0... pris dans Valeurs.
        /// </summary>
        private List<string> Lire(string Sql, List<object> Valeurs)
        {
            List<string> Nos = new List<string>();
            IDbCommand Command = _SqlConnection.CreateCommand();
            try
            {
                Command.CommandText = Sql;
                for (int i = 0; i < Valeurs.Count; i++)
                {
                    IDbDataParameter Parameter = Command.CreateParameter();
                    Parameter.ParameterName = "@p" + i;
                    Parameter.Value = Valeurs[i] ?? DBNull.Value;
                    Command.Parameters.Add(Parameter);
                }
                using (IDataReader Reader = Command.ExecuteReader())
                {
                    while (Reader.Read())
                        Nos.Add(Convert.ToString(Reader.GetValue(0)));
                }
            }
            finally
            {
                Command.Dispose();
            }
            return Nos;
        }

        /// <summary>
        /// Ce qui reste à corriger : détails de vente à reprendre par magasin, codes à créer,
        /// stocks à ajuster par article.
        /// </summary>
        public class StuctureCorrection
        {
            public bool Actif = false;
            public bool Retour = false;
            public Dictionary<string, List<InstMajDetvte>> ListARemettreAJour = new Dictionary<string, List<InstMajDetvte>>();
            public Dictionary<string, InfoCode> ListCodeACreer = new Dictionary<string, InfoCode>();
            public Dictionary<string, InfoStock> ListArticleStock = new Dictionary<string, InfoStock>();
        }

        /// <summary>
        /// Code vendu absent du magasin, avec les quantités et prix cumulés.
        /// </summary>
        public class InfoCode
        {
            public string Libelle;
            public string No_Magasin;
            public string Code;
            public int Taille;
            public int Qte;
            public decimal PV;
            public decimal PVT;

            public InfoCode(string Libelle, string No_Magasin, string Code, int Taille, int Qte, decimal PV, decimal PVT)
            {
                this.Libelle = Libelle;
                this.No_Magasin = No_Magasin;
                this.Code = Code;
                this.Taille = Taille;
                this.Qte = Qte;
                this.PV = PV;
                this.PVT = PVT;
            }
        }

        /// <summary>
        /// Stock d'un article à ajuster : quantité manquante, ventes et ventes soldées.
        /// </summary>
        public class InfoStock
        {
            public string No_Article;
            public int Qte;
            public int QteVte;
            public int QteVts;

            public InfoStock(string No_Article, int Qte) : this(No_Article, Qte, 0, 0) { }
            public InfoStock(string No_Article, int Qte, int QteVte) : this(No_Article, Qte, QteVte, 0) { }
            public InfoStock(string No_Article, int Qte, int QteVte, int QteVts)
            {
                this.No_Article = No_Article;
                this.Qte = Qte;
                this.QteVte = QteVte;
                this.QteVts = QteVts;
            }
        }
    }
}
