using System;
using System.Data;
using System.IO;
using evleNex;
using NetworkLayer.Utilitaires;
using RepGestionSQL;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The Ralvemex barcode import (052) skips a file already recorded in filecontrol (same MD5,
    /// size and type) on the local database (build/createdb.sh).
    /// </summary>
    public class EvleNexTests : IDisposable
    {
        readonly SqlConnectionsPool _Pool = new SqlConnectionsPool();
        readonly string _Fichier = Path.GetTempFileName();

        public EvleNexTests()
        {
            _Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            File.WriteAllText(_Fichier, "eoe     " + Guid.NewGuid().ToString("N") + "\r\n");
        }

        public void Dispose()
        {
            Executer("DELETE FROM filecontrol WHERE no_filecontrol = -52");
            _Pool.CloseConnections();
            File.Delete(_Fichier);
        }

        void Executer(string Sql, params object[] Valeurs)
        {
            IDbConnection cnx = _Pool.GetConnection(null);
            try
            {
                using (IDbCommand cmd = cnx.CreateCommand())
                {
                    cmd.CommandText = Sql;
                    for (int i = 0; i < Valeurs.Length; i++)
                    {
                        IDbDataParameter p = cmd.CreateParameter();
                        p.ParameterName = "@p" + i;
                        p.Value = Valeurs[i];
                        cmd.Parameters.Add(p);
                    }
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                _Pool.Delock(cnx);
            }
        }

        bool DejaIntegre()
        {
            IDbConnection cnx = _Pool.GetConnection(null);
            try
            {
                return new TacheRalvemexImport().ControleDuFichier(null, _Fichier, cnx);
            }
            finally
            {
                _Pool.Delock(cnx);
            }
        }

        [Fact]
        public void ImportSkipsAFileAlreadyRecorded()
        {
            Assert.False(DejaIntegre());

            // The row the import writes after integrating the file (AddControlFile).
            string md5 = IOLicence.Md5Hash.HexaHash(IOLicence.Md5Hash.Hash(_Fichier));
            Executer("INSERT INTO filecontrol (no_filecontrol, md5, size, type) VALUES (-52, @p0, @p1, @p2)",
                md5, new FileInfo(_Fichier).Length, (int)TypeFile.DataImport);
            Assert.True(DejaIntegre());

            // An EDI import of the same file (another type in the same column) does not count.
            Executer("UPDATE filecontrol SET type = @p0 WHERE no_filecontrol = -52", (int)mellaNia.Common.TImp.Vente);
            Assert.False(DejaIntegre());
        }
    }
}
