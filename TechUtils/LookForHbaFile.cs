/*
 * Two utilities built on IUtilitaires. LookForHbaFile searches the logical drives depth-first for
 * pg_hba.conf, first under each drive's "Program Files\PostgreSQL" and then from each drive root,
 * and keeps the first hit in PgHbaFound. SauvegardeBase reads the schema and writes each non-view
 * table as DELETE and INSERT statements, framed by disabling and re-enabling its triggers, into
 * UTF-8 files Base0000UTF8.sql, Base0001UTF8.sql and so on. Run and AddLigne share _File, _Cpt and
 * _CptFile, so Run must open _File before the first AddLigne.
 */
using System;
using System.Text;
using System.Data;
using DalvaFen;
using RepClient;
using TemplateObjet;

namespace TechUtils.Utilitaires
{
#region LookForHbaFile

    public class LookForHbaFile : IUtilitaires
    {

        #region IUtilitaires Members

        public override string ToString()
        {
            return "Recherche du fichier pg_hba.conf";
        }

        public override bool IsPublic()
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Full path of the match, or "" when none was found. Run never resets it, so a value from
        /// an earlier Run survives when the first loop finds nothing, and the drive-wide search is
        /// then skipped.
        /// </summary>
        public string PgHbaFound = "";

        /// <summary>
        /// Returns the full path of the first match or "". Files are only checked when the
        /// directory's own name is exactly "data" (case-sensitive), so "C:\Program
        /// Files\PostgreSQL\9\data" gives "C:\Program Files\PostgreSQL\9\data\pg_hba.conf".
        /// </summary>
        private string LookForFile(string Pathname, string Filename)
        {
            CancelCheck();
            string TmpFile, TmpDir, Result;
            // An IO or access error ends only this branch with "", so the caller moves on to the
            // next sibling. An error listing the files of a "data" directory also skips its
            // subdirectories.
            try
            {

            if (System.IO.Path.GetFileName(Pathname) == "data")
                foreach (string CurrFile in System.IO.Directory.GetFiles(Pathname))
                {
                    CancelCheck();
                    if (System.IO.Path.GetFileName(CurrFile) == Filename)
                        if (Pathname.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                            return Pathname + Filename;
                        else
                            return Pathname + System.IO.Path.DirectorySeparatorChar + Filename;
                }

            // On ignore les répertoires sytème au cas où
            if (System.IO.Path.GetFileName(Pathname) != "Microsoft")
                foreach (string CurrDir in System.IO.Directory.GetDirectories(Pathname))
                {
                    CancelCheck();
                    // Recursion stops at the first non-empty result, so only one file is ever
                    // reported.
                    TmpDir = LookForFile(CurrDir, Filename);
                    if (TmpDir != "") return TmpDir;
                }
            }
            catch (System.IO.IOException) { }
            catch (System.UnauthorizedAccessException) { }

            return "";
        }

        public override void Run(TemplateObjet.ProgressTraitment Traitment)
        {
            Log(ToString() + "...", LogType.Titre);
            string Tmp, CheminTrouve;

            // Recherche dans les chemins standards
            foreach (string CurrDisk in System.IO.Directory.GetLogicalDrives())
                try
                {
                    // "C:\" gives "C:\Program Files\PostgreSQL". When that directory is absent,
                    // the DirectoryNotFoundException (an IOException) is caught inside
                    // LookForFile, which returns "".
                    CheminTrouve = LookForFile(CurrDisk + "Program Files" + System.IO.Path.DirectorySeparatorChar + "PostgreSQL", "pg_hba.conf");
                    if (CheminTrouve != "")
                    {
                        PgHbaFound = CheminTrouve;
                        // Stops at the first drive with a match, in the order GetLogicalDrives
                        // returns them.
                        break;
                    }
                }
                catch (System.IO.IOException IOEX) { };

            // Recherche sur l'ensemble des disques
            if (PgHbaFound == "")
                foreach (string CurrDisk in System.IO.Directory.GetLogicalDrives())
                    try
                    {
                        // A full scan from the drive root. CancelCheck is called for each
                        // directory and each file, which lets a long scan be interrupted.
                        CheminTrouve = LookForFile(CurrDisk, "pg_hba.conf");
                        if (CheminTrouve != "")
                        {
                            PgHbaFound = CheminTrouve;
                            break;
                        }
                    }
                    catch (System.IO.IOException IOEX) { };


            if (PgHbaFound != "") Log(string.Format(("1 fichier trouvé dans «{0}»"), PgHbaFound), LogType.Titre);
            else
                Log(("Aucune correspondance trouvée"), LogType.Titre);
        }
    }

#endregion

#region SauvegardeBase
 
    public class SauvegardeBase : IUtilitaires
    {
        #region IUtilitaires Members

        public override string ToString()
        {
            return "Sauvegarde de la base en SQL";
        }

        /// <summary>
        /// Characters written to the current part, counted as Length + 2 for the line end. This is
        /// an approximation of the size, not exact UTF-8 bytes.
        /// </summary>
        private int _Cpt = 0;
        /// <summary>
        /// Index of the current part, formatted into the file name with four digits.
        /// </summary>
        private int _CptFile = 0;
        private System.IO.StreamWriter _File = null;

        public override void Run(TemplateObjet.ProgressTraitment Traitment)
        {
            try
            {
                // The check runs before connecting. The finally block disconnects whatever path is
                // taken.
                AssureRepIsNotOnline(Traitment);
                SqlConnexion(true);

                InfoTables Infos = InfoTables.GetShema(SqlConnection);
                Infos.Sort();
                // Removes parts left from an earlier dump so that no stale higher-numbered files
                // remain in the current directory.
                foreach (System.IO.FileInfo File in new System.IO.DirectoryInfo(System.Environment.CurrentDirectory).GetFiles("Base*.sql"))
                    File.Delete();

                int Cpt = 0;
                _Cpt = 0;
                _CptFile = 0;

                _File = new System.IO.StreamWriter(string.Format("Base{0:0000}UTF8.sql", _CptFile), false, System.Text.Encoding.UTF8);

                try
                {
                    // These session settings go only at the top of the first part; later parts do
                    // not repeat them.
                    AddLigne("SET client_encoding = 'UTF8';");
                    AddLigne("SET standard_conforming_strings = off;");
                    AddLigne("SET check_function_bodies = false;");
                    AddLigne("SET client_min_messages = warning;");
                    AddLigne("SET escape_string_warning = off;");
                    AddLigne("SET search_path = public, pg_catalog;");

                    foreach (InfoTable Info in Infos)
                    {
                        // Progress is computed before the increment with integer division. With 40
                        // tables it runs from 0 up to 39*100/40 = 97. An empty schema never enters
                        // the loop, so there is no division by zero.
                        ParentForm.DoProgress(Cpt * 100 / Infos.Count);
                        Cpt++;
                        // Views are skipped but still counted toward progress.
                        if (Info.TypeTable == TypeTable.View) continue;
                        Log(string.Format("Fichier en cours : {0}", Info.Table), IUtilitaires.LogType.Infos);

                        // Triggers stay disabled across the DELETE and all INSERTs and are
                        // re-enabled at the end of this table.
                        AddLigne(string.Format("ALTER TABLE {0} DISABLE TRIGGER ALL;", Info.Table));
                        AddLigne(string.Format("DELETE FROM {0};", Info.Table));

                        IDbCommand Query = CreateQuery(string.Format("SELECT * FROM {0}", Info.Table));
                        IDataReader Reader = Query.ExecuteReader();
                        try
                        {
                            while (Reader.Read())
                            {
                                // Each column adds a leading ", ", which Substring(2) later
                                // strips: id and nom give ", id, nom", then "id, nom".
                                string Champs = "";
                                string Valeurs = "";

                                for (int i = 0; i < Reader.FieldCount; i++)
                                {
                                    string Name = Reader.GetName(i);
                                    Champs += string.Format(", {0}", Name);

                                    if (Reader.IsDBNull(i))
                                        Valeurs += ", null";
                                    else
                                    {
                                        // Every non-null value is written quoted, numbers
                                        // included, leaving conversion to the column type to the
                                        // server.
                                        if (Reader.GetValue(i) is DateTime)
                                            Valeurs += string.Format(", '{0}'", DalvaFen.StringSQL.FormatSQLDateTime((DateTime)Reader.GetValue(i)));
                                        else if (Reader.GetValue(i) is Decimal)
                                            Valeurs += string.Format(", '{0}'", DalvaFen.StringSQL.FormatSQLDecimal((Decimal)Reader.GetValue(i)));
                                        else if (Reader.GetValue(i) is Double)
                                            Valeurs += string.Format(", '{0}'", DalvaFen.StringSQL.FormatSQLDouble((Double)Reader.GetValue(i)));
                                        else if (Reader.GetValue(i) is TimeSpan)
                                            Valeurs += string.Format(", '{0}'", DalvaFen.StringSQL.FormatSQLTime((TimeSpan)Reader.GetValue(i)));
                                        else if (Reader.GetValue(i) is string)
                                            Valeurs += string.Format(", '{0}'", DalvaFen.StringSQL.AddSlash((string)Reader.GetValue(i)).Replace("\n", "\\n").Replace("\r", ""));
                                        else if (Reader.GetValue(i) is byte[])
                                            Valeurs += string.Format(", '{0}'", FormatBytea((byte[])Reader.GetValue(i)));
                                        else
                                            Valeurs += string.Format(", '{0}'", Reader.GetValue(i));
                                    }
                                }

                                Champs = Champs.Substring(2);
                                Valeurs = Valeurs.Substring(2);

                                AddLigne(string.Format("INSERT INTO {0} ({1}) VALUES({2});", Info.Table, Champs, Valeurs));
                            }
                        }
                        finally
                        {
                            // Closing in finally frees the reader before the next table's query,
                            // even on error.
                            Reader.Close();
                        }
                        AddLigne(string.Format("ALTER TABLE {0} ENABLE TRIGGER ALL;", Info.Table));
                    }
                }
                finally
                {
                    // Closes whichever part is current, which may no longer be the first file.
                    _File.Close();
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                SqlDeconnexion();
            }
        }

        /// <summary>
        /// Each byte becomes two backslashes and three octal digits: 10 is octal "12", padded to
        /// "012", giving \\012. With standard_conforming_strings off, the literal reduces this to
        /// \012, which bytea escape input reads as one byte.
        /// </summary>
        private static string FormatBytea(byte[] Data)
        {
            StringBuilder Sb = new StringBuilder();
            foreach (byte B in Data)
                Sb.Append("\\\\").Append(Convert.ToString(B, 8).PadLeft(3, '0'));
            return Sb.ToString();
        }

        /// <summary>
        /// The line is written before the size check, so the line that crosses 104857600 characters
        /// stays in the current part and the next line starts Base0001UTF8.sql. Parts can therefore
        /// run slightly past the limit.
        /// </summary>
        private void AddLigne(string Ligne)
        {
            _Cpt += Ligne.Length + 2;
            _File.WriteLine(Ligne);
            if (_Cpt > 100 * 1024 * 1024) // 100 Mo
            {
                _Cpt = 0;
                _File.Close();
                _CptFile++;
                _File = new System.IO.StreamWriter(string.Format("Base{0:0000}UTF8.sql", _CptFile), false, System.Text.Encoding.UTF8);
            }
        }

        #endregion


    }

    #endregion
}
