/*
 * Represents one row of the groupe_profils table as a business object, with a child collection of
 * groupe_profils_composition rows that each link to a read-only profil row. NewClass builds the
 * root TClassTable and stores it in _GroupeProfils. Every instance accessor and profil-link method
 * reads or writes through that field, so they work only after NewClass has run, for example
 * through Load in LoadFromGroupeProfils. The rights column is held as a string and cached as a
 * parsed Rights object in _Rights. Two static helpers query the database directly through
 * SQLDirectReader instead of going through the object tree.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RepGestionBase;
using Replication = RepGestionBase.Replication;
using RepGestionSQL;

using IOLicence;

using DalvaFen;

using RepMetier;

namespace norteRo.Metier.BaseSetup
{
    public class MetierGroupeProfils : CMetier
    {
        /// <summary>
        /// Root group row set by NewClass; it stays null until then, so any accessor called earlier
        /// throws a NullReferenceException.
        /// </summary>
        private TClassTable _GroupeProfils = null;
        /// <summary>
        /// Cached parse of the "rights" column; null means the next read parses the column again.
        /// </summary>
        private IOLicence.Rights _Rights = null;

        public MetierGroupeProfils()
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.LowPriority;
        }

        protected override TClassTable[] NewClass(TClassTable Parent, CMetier.ContexteCMetier ContexteCMetier)
        {
            // Built with Ref_GroupeProfils, whose construction handler attaches the composition
            // child collection that the profil methods below rely on.
            _GroupeProfils = new TClassTable(Parent, new Ref_GroupeProfils(), ContexteCMetier);
            return new TClassTable[] { _GroupeProfils };
        }

        #region /// propriétés de la classe         
        public String GetGroupeProfilsGroupName()
        {
            return (String)_GroupeProfils["groupname"];
        }

        public IOLicence.Rights GetGroupeProfilsRights()
        {
            // The first call parses the stored string with FromString (second argument false) and
            // later calls return that same object. Changes made to the returned object reach the
            // column only when they are passed back through SetGroupeProfilsRights(Rights).
            if (_Rights == null)
                _Rights = IOLicence.Rights.FromString((String)_GroupeProfils["rights"], false);
            return _Rights;
        }
        public void SetGroupeProfilsGroupName(String GroupName)
        {
            // Names are stored normalized, so "  Admins " is saved as "admins"; a null argument
            // throws at Trim.
            _GroupeProfils["groupname"] = GroupName.Trim().ToLower();
        }
        public void SetGroupeProfilsRights(IOLicence.Rights Rights)
        {
            _Rights = Rights;
            // Serializes the given object so that the cache and the column stay in step.
            _GroupeProfils["rights"] = _Rights.SaveToString();
        }
        public void SetGroupeProfilsRights(String Rights)
        {
            // Clears the cache so that the next GetGroupeProfilsRights call parses this new
            // string.
            _Rights = null;
            _GroupeProfils["rights"] = Rights;
        }
        #endregion

        #region /// gestion des profils associés

        public List<String> GetProfil()
        {
            List<String> Profils = new List<String>();

            // Reads only the rows exposed by the collection's A_Afficher and returns each
            // no_profil in its string form.
            foreach (TClassTable Class in _GroupeProfils.GetTables("groupe_profils_composition").A_Afficher)
            {
                String No_Profil = Class["no_profil"].ToString();
                Profils.Add(No_Profil);
            }
            return Profils;
        }
        public Replication.MagicNumber AddProfil(long No_Profil)
        {
            TClassTables Table = _GroupeProfils.GetTables("groupe_profils_composition");
            TClassTable Class = Table.AddNewClassTable();
            Class["no_profil"] = No_Profil;
            // The returned MagicNumber identifies the new link row and can be passed to
            // DeleteProfil(MagicNumber) to remove it.
            return Class.MagicNumber;
        }
        public void ClearProfils()
        {
            _GroupeProfils.GetTables("groupe_profils_composition").Delete();
        }
        public void DeleteProfil(long No_Profil)
        {
            Replication.MagicNumber MagicProfil = null;
            // Scans the whole collection rather than A_Afficher. Only the first row whose
            // no_profil matches is removed, and if none matches nothing happens.
            foreach (TClassTable Class in _GroupeProfils.GetTables("groupe_profils_composition"))
            {
                if (((long)Class["no_profil"]) == No_Profil)
                {
                    MagicProfil = Class.MagicNumber;
                    break;
                }
            }
            if (MagicProfil != null)
                _GroupeProfils.GetTables("groupe_profils_composition").Delete(MagicProfil);
        }
        public void DeleteProfil(Replication.MagicNumber MagicProfil)
        {
            _GroupeProfils.GetTables("groupe_profils_composition").Delete(MagicProfil);
        }
        #endregion

        #region /// LOAD
        public static MetierGroupeProfils LoadFromGroupeProfils(ContexteMetier Contexte, String No_Groupe_Profils)
        {
            MetierGroupeProfils MetierGroupeProfils = new MetierGroupeProfils();
            // ToNumero turns an unparsable id into 0, so the filter becomes
            // "groupe_profils.no_groupe_profils = 0". Because the value is formatted from a long,
            // only a number reaches the SQL text.
            MetierGroupeProfils.Load(Contexte, new ChampWhere("groupe_profils", String.Format("groupe_profils.no_groupe_profils = {0}", ToNumero(No_Groupe_Profils))));
            return MetierGroupeProfils;
        }
        public static Dictionary<long, String> LoadSystemGroupeProfils(ContexteMetier Contexte)
        {
            Dictionary<long, String> res = new Dictionary<long, String>();

            // Selects the groups whose rights column is exactly '*', keyed by group number with
            // the group name as value.
            SQLDirectReader SqlDirectReader = new SQLDirectReader(Contexte.Pool, String.Format(@"SELECT no_groupe_profils, groupname FROM groupe_profils WHERE rights = '*'"));
            // The handler is attached before Execute runs the query and fills res from the reader;
            // a repeated no_groupe_profils would make Dictionary.Add throw.
            SqlDirectReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                    res.Add(SqlDataResult.DataReader.GetInt64(0), SqlDataResult.DataReader.GetString(1));
            };
            SqlDirectReader.Execute(Contexte.ProgressTraitment);
            return res;
        }
        public static bool IsProfilInGroup(ContexteMetier Contexte, String No_Profil, String NoGroupe)
        {
            bool res = false;
            String Query = String.Format(
                @"SELECT no_profil FROM groupe_profils_composition WHERE no_profil = {0} AND no_groupe_profils = {1}",
                ToNumero(No_Profil), ToNumero(NoGroupe));

            SQLDirectReader SqlDirectReader = new SQLDirectReader(Contexte.Pool, Query);
            SqlDirectReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                // res becomes true when the query returns at least one row, meaning the pair
                // exists in the composition table.
                if (SqlDataResult.DataReader.Read()) res = true;
                else res = false;
            };
            SqlDirectReader.Execute(Contexte.ProgressTraitment);
            return res;
        }
        private static long ToNumero(String Numero)
        {
            long Res;
            // When parsing fails, Res is left at 0: "42" gives 42 but "12a" gives 0.
            long.TryParse(Numero, out Res);
            return Res;
        }
        #endregion

        #region /// En sortie
        public override List<int> ListCheckData()
        {
            List<int> Errors = new List<int>();

            // Error code 1 marks an empty group name; a null name is not equal to "" and is not
            // reported.
            if (GetGroupeProfilsGroupName() == "")
                Errors.Add(1);

            return Errors;
        }
        #endregion

        #region /// Les classes du métier
        /// table 'groupe_profils'
        private class Ref_GroupeProfils : TRefTable
        {
            public Ref_GroupeProfils()
                : base("groupe_profils")
            {
                EvConstruction += (sender, e) =>
                {
                    // Each group row gets its composition collection here, which is what
                    // GetTables("groupe_profils_composition") later finds.
                    new TClassTables(e.Parent, new Ref_GroupeProfilsComposition());
                    // The "quarantaine" column is forced to TypeRW.Aucun on each loaded group row.
                    e.Parent.Comportement.Force(DalvaFen.TypeRW.Aucun, "quarantaine");
                };
            }
        }
        /// table 'groupe_profils_composition'
        private class Ref_GroupeProfilsComposition : TRefTable
        {
            public Ref_GroupeProfilsComposition()
                : base("groupe_profils_composition")
            {
                TypeInsWrite = TypeInsWrite.Lien;
                EvConstruction += (sender, e) =>
                {
                    // Each composition row gets a child profil row, which Ref_Profil marks as
                    // TypeRW.Lecture.
                    new TClassTable(e.Parent, new Ref_Profil());
                };
            }
        }
        /// table 'Profil'
        private class Ref_Profil : TRefTable
        {
            public Ref_Profil()
                : base("profil")
            {
                TypeRW = DalvaFen.TypeRW.Lecture;
                EvConstruction += (sender, e) =>
                {
                };
            }
        }
        #endregion
    }
}
