using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using NetworkLayer.Utilitaires;
using norroZo.Utilitaire;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// Photo slideshows (058 MetierSequencePhoto) read from the local database (build/createdb.sh)
    /// as the slideshow control (076 Diaporama) loads them.
    /// </summary>
    public class SequencePhotoTests : IDisposable
    {
        /// <summary>The front-end context, reading through the pool; nothing is sent to replication here.</summary>
        class Contexte : ContexteMetier
        {
            public Contexte(ISqlConnectionsPool Pool) : base(new ProgressTraitment(), Pool, Parametre.CurrentUser.Params, null, "", 0, null, "") { }
            public override NoReturns SendToReplicateur(RepJob Job) { throw new NotSupportedException(); }
            public override NoReturns SendToReplicateur(Instructions Instructions, DalvaFen.Constantes.RepPriorities RepPriorities, DalvaFen.Constantes.JobTypes JobTypes, string[] No_Magasins) { throw new NotSupportedException(); }
            public override void EnqueueWork(DalvaFen.RepQueuedWork Work) { throw new NotSupportedException(); }
            public override void Transaction() { }
            public override NoReturns Commit() { throw new NotSupportedException(); }
            public override void RollBack() { }
            public override void AddLogWarning(string Msg) { }
            public override void AddLogWarning(Exception Exception) { }
            public override void AddLogDebug(string Msg) { }
            public override void AddLogCritical(Exception Exception) { }
            public override void AddLogError(Exception Exception) { }
        }

        const long NoSequence = 990000001L;
        readonly SqlConnectionsPool _Pool = new SqlConnectionsPool();

        public SequencePhotoTests()
        {
            _Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            string image;
            using (Bitmap b = new Bitmap(4, 3))
            using (MemoryStream m = new MemoryStream())
            {
                b.Save(m, ImageFormat.Png);
                image = Convert.ToBase64String(m.ToArray());
            }
            Executer("DELETE FROM listesequencephoto WHERE no_sequencephoto = @s; DELETE FROM photo WHERE no_photo IN (@s + 1, @s + 2, @s + 3); DELETE FROM sequencephoto WHERE no_sequencephoto = @s;" +
                "INSERT INTO sequencephoto (no_sequencephoto, nom) VALUES (@s, 'vitrine');" +
                "INSERT INTO photo (no_photo, data, quarantaine) VALUES (@s + 1, @i, 0), (@s + 2, @i, 1), (@s + 3, @i, 0);" +
                "INSERT INTO listesequencephoto (no_photo, no_sequencephoto, index) VALUES (@s + 3, @s, 0), (@s + 1, @s, 1), (@s + 2, @s, 2);", image);
        }

        public void Dispose()
        {
            Executer("DELETE FROM listesequencephoto WHERE no_sequencephoto = @s; DELETE FROM photo WHERE no_photo IN (@s + 1, @s + 2, @s + 3); DELETE FROM sequencephoto WHERE no_sequencephoto = @s;", "");
            _Pool.CloseConnections();
        }

        void Executer(string Sql, string Image)
        {
            BaseLocale.Executer(_Pool, Sql, "@s", NoSequence, "@i", Image);
        }

        [Fact]
        public void SlideshowIsReadInOrderWithoutThePhotosInQuarantine()
        {
            MetierSequencePhoto sequence = MetierSequencePhoto.LoadFromSequencePhoto(new Contexte(_Pool), NoSequence.ToString());

            Assert.Equal("vitrine", sequence.GetSequencePhotoNom());
            Assert.Equal(NoSequence, sequence.GetSequencePhotoNoSequencePhoto());
            Assert.Equal(new[] { (NoSequence + 3).ToString(), (NoSequence + 1).ToString(), (NoSequence + 2).ToString() }, sequence.GetNoPhotos());
            Assert.Equal(2, sequence.CountPhoto());
            Assert.Equal(100, sequence.PercentageLoad);

            MetierSequencePhoto.Photo premiere = sequence.GetPhotos()[0];
            Assert.Equal(NoSequence + 3, premiere.No_Photo);
            Assert.Equal(new Size(4, 3), premiere.Image.Size);
        }

        [Fact]
        public void APhotoCollectionOfTheWebInterfaceOnTheSlideshowSendsItsPhotosInOrder()
        {
            // A page's renderer, as the web server makes it for a request, draws the collection set on the slideshow
            const System.Reflection.BindingFlags Interne = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static;
            object Requete = Activator.CreateInstance(typeof(EmbeddedHttpServer.Core.HttpRequest), Interne, null, new object[] { null, null, "GET", "/", "HTTP/1.1", new System.Collections.Generic.Dictionary<string, string>(), null }, null);
            EmbeddedHttpServer.Core.HttpResponse Reponse = (EmbeddedHttpServer.Core.HttpResponse)Activator.CreateInstance(typeof(EmbeddedHttpServer.Core.HttpResponse), Interne, null, new[] { Requete }, null);
            web_ui.Base.HTMLRenderer Page = (web_ui.Base.HTMLRenderer)typeof(web_ui.Base.HTMLRenderer).GetMethod("CreateAndUse", Interne).Invoke(null, new object[] { Reponse, new Contexte(_Pool), null });
            web_ui.Controls.WPhotoCollection Photos = new web_ui.Controls.WPhotoCollection();
            Photos.SetDiapo(NoSequence.ToString());
            Page.Renderer.OpenTag("body");
            typeof(web_ui.Controls.WPhotoCollection).GetMethod("ToHTML", Interne).Invoke(Photos, new object[] { Page });
            Page.Renderer.EndOfUse();
            byte[] Html = ((MemoryStream)typeof(EmbeddedHttpServer.Core.HttpResponse).GetField("_Body", Interne).GetValue(Reponse)).ToArray();
            Assert.Contains("{ \"photos\": [\"" + (NoSequence + 3) + "\", \"" + (NoSequence + 1) + "\"] }", System.Text.Encoding.UTF8.GetString(Html));
        }
    }
}
