using System;
using System.IO;
using System.Text;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>XML saving of the suite's settings classes and deep cloning of replication keys.</summary>
    public class TemplateObjetTests
    {
        [Fact]
        public void CronArgumentsSavedAsXmlLoadBackEqual()
        {
            CronArgsMessage args = new CronArgsMessage();
            args.Message = "Inventaire terminé : 12 écarts <à vérifier> & relancer";
            args.SendToAllNetwork = true;

            CronArgsMessage loaded = SerializableXml<CronArgsMessage>.LoadFromXML(args.ToXml());

            Assert.Equal(args.Message, loaded.Message);
            Assert.True(loaded.SendToAllNetwork);
        }

        [Fact]
        public void HumanXmlFileIsReadBackAndUnreadableXmlGivesNullOrTheError()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                CronArgsMessage args = new CronArgsMessage();
                args.Message = "Sauvegarde";
                args.SaveToHumanXmlFile(path, Encoding.UTF8);
                Assert.Equal("Sauvegarde", CronArgsMessage.LoadFromXmlFileWithError(path).Message);

                File.WriteAllText(path, "<CronArgsMessage><Message>");
                Assert.Null(CronArgsMessage.LoadFromXmlFile(path));
                Assert.Null(CronArgsMessage.LoadFromXML("pas du xml"));
                Assert.ThrowsAny<Exception>(() => CronArgsMessage.LoadFromXmlFileWithError(path));
                Assert.ThrowsAny<Exception>(() => CronArgsMessage.LoadFromXMLWithError("pas du xml"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ClonedReplicationKeyIsEqualAndIndependent()
        {
            Cle cle = new Cle(new string[] { "No_Interne", "No_Magasin" }, "pk_ligvte");

            Cle clone = (Cle)cle.Clone();

            Assert.NotSame(cle, clone);
            Assert.Equal(0, cle.CompareTo(clone));
            Assert.Equal("pk_ligvte", clone.Contrainte);
            // The clone has its own index: a key added to it is not in the original.
            clone.Add("no_article");
            Assert.Equal(2, cle.Count);
            Assert.Equal(3, clone.Count);
            Assert.Equal(2, clone.IndexOf("no_article"));
            Assert.NotEqual(0, cle.CompareTo(clone));
        }
    }
}
