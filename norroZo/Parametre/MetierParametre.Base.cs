// norroZo.Parametre.MetierParametre, partie base : lecture par les contextes (front-end, service web),
// sauvegarde (fichier local, options, base par le réplicateur) et plugin du métier magasin.
// Tables lues (vues dans 070 OptionTra.cs, 055 TacheHistorique.cs, 053 MetierMagasin.Class.cs) :
//   params_base (params_key, params_value, quarantaine)            -> ParamLocation.COMPANY
//   params_magasin (no_magasin, params_key, params_value, quarantaine) -> ParamLocation.DataBase
//   params_magasin_profil (no_magasin, no_profil, params_key, params_value, quarantaine) -> ParamLocation.User
using System;
using System.Data;
using TemplateObjet.ParamsControl;

namespace norroZo.Parametre
{
    public partial class MetierParametre
    {
        #region Création et lecture en base
        /// <summary>
        /// Builds the instance through CreateFromMagasinProfil, so the local file and user options
        /// are read first, then LireBase reads the base with this context. Each later read
        /// overwrites the same key in _Valeurs, so a base value wins over a local one.
        /// </summary>
        public static MetierParametre LoadFromMagasinProfil(LienSGBDM.ContexteFrontEnd Contexte, IOLicence.IOLicence Licence, ParamsSet Set, ParamLocationParam Locations, string No_Magasin, string No_Profil)
        {
            MetierParametre m = CreateFromMagasinProfil(Licence, Set, Locations, No_Magasin, No_Profil);
            m.LireBase(Contexte);
            return m;
        }

        /// <summary>
        /// Same load as LoadFromMagasinProfil, with ParamLocation.All as the only requested
        /// location; every Contains check in the reads tests that mask.
        /// </summary>
        public static MetierParametre LoadFromAllMagasinProfil(LienSGBDM.ContexteFrontEnd Contexte, IOLicence.IOLicence Licence, ParamsSet Set, string No_Magasin, string No_Profil)
        {
            return LoadFromMagasinProfil(Contexte, Licence, Set, new ParamLocationParam(ParamLocation.All), No_Magasin, No_Profil);
        }
        #endregion

        #region Base (société, magasin, profil)
        /// <summary>
        /// Reads the base tables from least to most specific, so for the same key the store value
        /// replaces the company value and the profile value replaces both. A step is skipped when
        /// its location is not requested or when the store or profile number it filters on is "".
        /// The profile's user name is read whenever a profile number is set, whatever the
        /// locations.
        /// </summary>
        private void LireBase(RepGestionBase.ContexteMetier Contexte)
        {
            // The connection comes from the context's pool and is returned in the finally block,
            // even when a query or a number conversion throws.
            IDbConnection cnx = Contexte.Pool.GetConnection(Contexte.ProgressTraitment);
            try
            {
                if (_Locations.Contains(ParamLocation.COMPANY))
                    LireTable(cnx, "SELECT params_key, params_value FROM params_base WHERE quarantaine = 0 ORDER BY no_params_base", null, null);
                if (_Locations.Contains(ParamLocation.DataBase) && _No_Magasin != "")
                    LireTable(cnx, "SELECT params_key, params_value FROM params_magasin WHERE no_magasin = @no_magasin AND quarantaine = 0 ORDER BY no_params_magasin", _No_Magasin, null);
                if (_Locations.Contains(ParamLocation.User) && _No_Magasin != "" && _No_Profil != "")
                    LireTable(cnx, "SELECT params_key, params_value FROM params_magasin_profil WHERE no_magasin = @no_magasin AND no_profil = @no_profil AND quarantaine = 0 ORDER BY no_params_magasin_profil", _No_Magasin, _No_Profil);
                // Convert.ToInt64 throws a FormatException for a profile number that is not
                // numeric, so the finally block still returns the connection.
                if (_No_Profil != "")
                    using (IDbCommand cmd = cnx.CreateCommand())
                    {
                        cmd.CommandText = "SELECT utilisateur FROM profil WHERE no_profil = @no_profil";
                        AjouterParametre(cmd, "@no_profil", Convert.ToInt64(_No_Profil));
                        // ExecuteScalar gives null when no profile row matches, and
                        // Convert.ToString turns both null and DBNull into "", so Username is then
                        // empty.
                        _Utilisateur = Convert.ToString(cmd.ExecuteScalar());
                    }
            }
            finally
            {
                Contexte.Pool.Delock(cnx);
            }
        }

        /// <summary>
        /// Passing null for NoMagasin or NoProfil adds no parameter, which matches the queries that
        /// do not use it. Rows come back in ascending row number, so when a key appears twice the
        /// last row read wins. Ecriture targets that same row with DESC LIMIT 1.
        /// </summary>
        private void LireTable(IDbConnection Cnx, string Sql, string NoMagasin, string NoProfil)
        {
            using (IDbCommand cmd = Cnx.CreateCommand())
            {
                cmd.CommandText = Sql;
                if (NoMagasin != null) AjouterParametre(cmd, "@no_magasin", Convert.ToInt64(NoMagasin));
                if (NoProfil != null) AjouterParametre(cmd, "@no_profil", Convert.ToInt64(NoProfil));
                // A NULL params_value reaches Lire as "". For a parameter with a typed default,
                // the conversion may reject that text, and the value already held is then kept.
                using (IDataReader r = cmd.ExecuteReader())
                    while (r.Read())
                        Lire(r.GetString(0), r.IsDBNull(1) ? "" : r.GetString(1));
            }
        }

        /// <summary>
        /// Uses the provider's own parameter type, so the same helper serves whatever database the
        /// pool connects to.
        /// </summary>
        private static void AjouterParametre(IDbCommand Cmd, string Nom, object Valeur)
        {
            IDbDataParameter p = Cmd.CreateParameter();
            p.ParameterName = Nom;
            p.Value = Valeur;
            Cmd.Parameters.Add(p);
        }

        /// <summary>
        /// Ecrit les valeurs modifiées là où chaque paramètre est rangé : fichier local (IniFile, Xml,
        /// XMLIMPORT), options de l'utilisateur (UserOption, Parametre.CurrentUser.ConfortParams) et,
        /// si Base, la base par le réplicateur : params_base (COMPANY), params_magasin (DataBase),
        /// params_magasin_profil (User).
        /// </summary>
        public void Sauvegarde(LienSGBDM.ContexteFrontEnd Contexte, bool Base)
        {
            // The keys modified so far: a value set while this runs stays modified for the next save
            string[] modifies;
            // The snapshot is taken under the same lock that SetValue uses, so a key is never
            // half-recorded while the array is copied.
            lock (_Modifies)
            {
                modifies = new string[_Modifies.Count];
                _Modifies.CopyTo(modifies);
            }
            // The local file is written first. If loading or saving it throws, Sauvegarde stops
            // before the ExceptWith at the end, and every key stays pending.
            EcrireFichierLocal(modifies);

            TemplateObjet.UtilisateurParam confort = global::Parametre.CurrentUser.ConfortParams;
            RepGestionBase.Replication.Instructions instructions = new RepGestionBase.Replication.Instructions();
            // A key absent from _Set is skipped, so a value set under an undeclared key is never
            // written to the options or the base.
            foreach (string cle in modifies)
            {
                Param p = _Set[cle];
                if (p == null) continue;
                // GetValue returns the modified value, and VersTexte turns it into the same text
                // form that DepuisTexte reads back.
                string texte = VersTexte(GetValue(cle));
                // User options are updated even when Base is false. With Base false, only the
                // local file and the user options receive the values.
                if ((p.SaveMethod & ParamLocation.UserOption) != 0 && confort != null)
                    confort.SetParam(SectionOptions, p.Name, texte);
                if (!Base) continue;
                if ((p.SaveMethod & ParamLocation.COMPANY) != 0)
                    instructions.Add(Ecriture(Contexte, "params_base", null, null, new RepGestionBase.Replication.Field[] {
                        new RepGestionBase.Replication.Field("params_key", p.Name), new RepGestionBase.Replication.Field("params_value", texte) }));
                // These conditions mirror LireBase: without a store number nothing goes to
                // params_magasin, and without a store and a profile number nothing goes to
                // params_magasin_profil.
                if ((p.SaveMethod & ParamLocation.DataBase) != 0 && _No_Magasin != "")
                    instructions.Add(Ecriture(Contexte, "params_magasin", _No_Magasin, null, new RepGestionBase.Replication.Field[] {
                        new RepGestionBase.Replication.Field("no_magasin", _No_Magasin), new RepGestionBase.Replication.Field("params_key", p.Name), new RepGestionBase.Replication.Field("params_value", texte) }));
                if ((p.SaveMethod & ParamLocation.User) != 0 && _No_Magasin != "" && _No_Profil != "")
                    instructions.Add(Ecriture(Contexte, "params_magasin_profil", _No_Magasin, _No_Profil, new RepGestionBase.Replication.Field[] {
                        new RepGestionBase.Replication.Field("no_magasin", _No_Magasin), new RepGestionBase.Replication.Field("no_profil", _No_Profil),
                        new RepGestionBase.Replication.Field("params_key", p.Name), new RepGestionBase.Replication.Field("params_value", texte) }));
            }
            // SauveXml runs whenever the user options exist, even if no UserOption parameter
            // changed.
            if (confort != null) confort.SauveXml();
            // Instructions are sent in one batch, and only when the base is targeted and at least
            // one write was produced.
            if (Base && instructions.Count > 0)
                Contexte.SendToReplicateur(instructions, DalvaFen.Constantes.RepPriorities.Normal, DalvaFen.Constantes.JobTypes.Replication, new string[] { _No_Magasin });
            // Only the keys in the snapshot are removed. A key first added during the save stays
            // pending, but a snapshot key set again during the save is removed as well.
            lock (_Modifies) _Modifies.ExceptWith(modifies);
        }

        /// <summary>
        /// L'écriture d'une valeur (Champs : ceux de la ligne, la clé puis la valeur en dernier) : la mise à jour de la
        /// ligne de la clé que la lecture retient (la dernière hors quarantaine), l'insertion d'une ligne s'il n'y en a pas.
        /// </summary>
        private static RepGestionBase.Replication.Instruction Ecriture(RepGestionBase.ContexteMetier Contexte, string Table, string NoMagasin, string NoProfil, RepGestionBase.Replication.Field[] Champs)
        {
            // Each call takes and returns its own pooled connection, so saving n keys to the base
            // costs n lookups.
            IDbConnection cnx = Contexte.Pool.GetConnection(Contexte.ProgressTraitment);
            try
            {
                using (IDbCommand cmd = cnx.CreateCommand())
                {
                    // For params_magasin with a store number, this becomes SELECT
                    // no_params_magasin FROM params_magasin WHERE lower(params_key) =
                    // lower(@params_key) AND quarantaine = 0 AND no_magasin = @no_magasin ORDER BY
                    // no_params_magasin DESC LIMIT 1. Keys are compared without case, like the
                    // case-insensitive _Valeurs.
                    cmd.CommandText = "SELECT no_" + Table + " FROM " + Table + " WHERE lower(params_key) = lower(@params_key) AND quarantaine = 0"
                        + (NoMagasin != null ? " AND no_magasin = @no_magasin" : "") + (NoProfil != null ? " AND no_profil = @no_profil" : "") + " ORDER BY no_" + Table + " DESC LIMIT 1";
                    // The key is the second-to-last field and the value the last. For
                    // params_magasin, Champs is [no_magasin, params_key, params_value], so
                    // Champs[1] is the key and Champs[2] is the value.
                    AjouterParametre(cmd, "@params_key", Champs[Champs.Length - 2].Value);
                    if (NoMagasin != null) AjouterParametre(cmd, "@no_magasin", Convert.ToInt64(NoMagasin));
                    if (NoProfil != null) AjouterParametre(cmd, "@no_profil", Convert.ToInt64(NoProfil));
                    object No = cmd.ExecuteScalar();
                    // When a row is found, only the value field is updated, on that row number
                    // passed as text. Otherwise the insert instruction after the finally block
                    // receives every field.
                    if (No != null && No != DBNull.Value)
                        return new RepGestionBase.Replication.InstructionUpdate(Table, new RepGestionBase.Replication.Field[] { Champs[Champs.Length - 1] }, Convert.ToString(No));
                }
            }
            finally
            {
                Contexte.Pool.Delock(cnx);
            }
            return new RepGestionBase.Replication.InstInsToUpdate(Table, Champs);
        }
        #endregion

        /// <summary>
        /// Plugin du métier magasin : après chargement d'un magasin, ses paramètres sont lus.
        /// </summary>
        public RepMetier.PluginMetier CreatePluginMetier(string Alias)
        {
            // Each call returns a new plugin bound to this instance, so the values it reads land
            // in this object.
            return new PluginParametre(this, Alias);
        }

        private class PluginParametre : RepMetier.PluginMetier
        {
            private readonly MetierParametre _Metier;
            private readonly TPluginTableParametre _Table = new TPluginTableParametre();

            public PluginParametre(MetierParametre Metier, string Alias) : base(Alias)
            {
                _Metier = Metier;
                // LireBase runs with the context carried by the load event, but with this
                // instance's _No_Magasin and _No_Profil, not with a store number taken from the
                // event.
                EvApresLoad += (sender, e) => _Metier.LireBase(e.ContexteMetier);
            }

            /// <summary>
            /// The table plugin contributes nothing: its EvConstruction handler is empty, so the
            /// plugin acts only through EvApresLoad.
            /// </summary>
            protected internal override RepMetier.TPluginTable PluginTable { get { return _Table; } }

            private class TPluginTableParametre : RepMetier.TPluginTable
            {
                public override void EvConstruction(object sender, RepMetier.TRefTable.EventArgsConstruction e) { }
            }
        }
    }
}
