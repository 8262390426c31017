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
        public static MetierParametre LoadFromMagasinProfil(LienSGBDM.ContexteFrontEnd Contexte, IOLicence.IOLicence Licence, ParamsSet Set, ParamLocationParam Locations, string No_Magasin, string No_Profil)
        {
            MetierParametre m = CreateFromMagasinProfil(Licence, Set, Locations, No_Magasin, No_Profil);
            m.LireBase(Contexte);
            return m;
        }

        public static MetierParametre LoadFromAllMagasinProfil(LienSGBDM.ContexteFrontEnd Contexte, IOLicence.IOLicence Licence, ParamsSet Set, string No_Magasin, string No_Profil)
        {
            return LoadFromMagasinProfil(Contexte, Licence, Set, new ParamLocationParam(ParamLocation.All), No_Magasin, No_Profil);
        }
        #endregion

        #region Base (société, magasin, profil)
        private void LireBase(RepGestionBase.ContexteMetier Contexte)
        {
            IDbConnection cnx = Contexte.Pool.GetConnection(Contexte.ProgressTraitment);
            try
            {
                if (_Locations.Contains(ParamLocation.COMPANY))
                    LireTable(cnx, "SELECT params_key, params_value FROM params_base WHERE quarantaine = 0", null, null);
                if (_Locations.Contains(ParamLocation.DataBase) && _No_Magasin != "")
                    LireTable(cnx, "SELECT params_key, params_value FROM params_magasin WHERE no_magasin = @no_magasin AND quarantaine = 0", _No_Magasin, null);
                if (_Locations.Contains(ParamLocation.User) && _No_Magasin != "" && _No_Profil != "")
                    LireTable(cnx, "SELECT params_key, params_value FROM params_magasin_profil WHERE no_magasin = @no_magasin AND no_profil = @no_profil AND quarantaine = 0", _No_Magasin, _No_Profil);
            }
            finally
            {
                Contexte.Pool.Delock(cnx);
            }
        }

        private void LireTable(IDbConnection Cnx, string Sql, string NoMagasin, string NoProfil)
        {
            using (IDbCommand cmd = Cnx.CreateCommand())
            {
                cmd.CommandText = Sql;
                if (NoMagasin != null) AjouterParametre(cmd, "@no_magasin", Convert.ToInt64(NoMagasin));
                if (NoProfil != null) AjouterParametre(cmd, "@no_profil", Convert.ToInt64(NoProfil));
                using (IDataReader r = cmd.ExecuteReader())
                    while (r.Read())
                        Lire(r.GetString(0), r.IsDBNull(1) ? "" : r.GetString(1));
            }
        }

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
            lock (_Modifies)
            {
                modifies = new string[_Modifies.Count];
                _Modifies.CopyTo(modifies);
            }
            EcrireFichierLocal(modifies);

            TemplateObjet.UtilisateurParam confort = global::Parametre.CurrentUser.ConfortParams;
            RepGestionBase.Replication.Instructions instructions = new RepGestionBase.Replication.Instructions();
            foreach (string cle in modifies)
            {
                Param p = _Set[cle];
                if (p == null) continue;
                string texte = VersTexte(GetValue(cle));
                if ((p.SaveMethod & ParamLocation.UserOption) != 0 && confort != null)
                    confort.SetParam(SectionOptions, p.Name, texte);
                if ((p.SaveMethod & ParamLocation.COMPANY) != 0)
                    instructions.Add(new RepGestionBase.Replication.InstInsToUpdate("params_base", new RepGestionBase.Replication.Field[] {
                        new RepGestionBase.Replication.Field("params_key", p.Name), new RepGestionBase.Replication.Field("params_value", texte) }));
                if ((p.SaveMethod & ParamLocation.DataBase) != 0 && _No_Magasin != "")
                    instructions.Add(new RepGestionBase.Replication.InstInsToUpdate("params_magasin", new RepGestionBase.Replication.Field[] {
                        new RepGestionBase.Replication.Field("no_magasin", _No_Magasin), new RepGestionBase.Replication.Field("params_key", p.Name), new RepGestionBase.Replication.Field("params_value", texte) }));
                if ((p.SaveMethod & ParamLocation.User) != 0 && _No_Magasin != "" && _No_Profil != "")
                    instructions.Add(new RepGestionBase.Replication.InstInsToUpdate("params_magasin_profil", new RepGestionBase.Replication.Field[] {
                        new RepGestionBase.Replication.Field("no_magasin", _No_Magasin), new RepGestionBase.Replication.Field("no_profil", _No_Profil),
                        new RepGestionBase.Replication.Field("params_key", p.Name), new RepGestionBase.Replication.Field("params_value", texte) }));
            }
            if (confort != null) confort.SauveXml();
            if (Base && instructions.Count > 0)
                Contexte.SendToReplicateur(instructions, DalvaFen.Constantes.RepPriorities.Normal, DalvaFen.Constantes.JobTypes.Replication, new string[] { _No_Magasin });
            lock (_Modifies) _Modifies.ExceptWith(modifies);
        }
        #endregion

        /// <summary>
        /// Plugin du métier magasin : après chargement d'un magasin, ses paramètres sont lus.
        /// </summary>
        public RepMetier.PluginMetier CreatePluginMetier(string Alias)
        {
            return new PluginParametre(this, Alias);
        }

        private class PluginParametre : RepMetier.PluginMetier
        {
            private readonly MetierParametre _Metier;
            private readonly TPluginTableParametre _Table = new TPluginTableParametre();

            public PluginParametre(MetierParametre Metier, string Alias) : base(Alias)
            {
                _Metier = Metier;
                EvApresLoad += (sender, e) => _Metier.LireBase(e.ContexteMetier);
            }

            protected internal override RepMetier.TPluginTable PluginTable { get { return _Table; } }

            private class TPluginTableParametre : RepMetier.TPluginTable
            {
                public override void EvConstruction(object sender, RepMetier.TRefTable.EventArgsConstruction e) { }
            }
        }
    }
}
