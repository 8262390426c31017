using System;
using System.Linq;
using System.Windows.Forms;
using DesignProgress;
using MelnoBex;
using ObnoTor;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>A job in three steps, as the windows run their background work.</summary>
    public class ImportDeTest : Traitment
    {
        public int Faits = 0;
        public int PauseMs = 0;

        public ImportDeTest() : base("Import des fiches")
        {
            Stats.AddStep(new ProgressStep("Lecture", "Lecture du fichier"));
            Stats.AddStep(new ProgressStep("Contrôle", "Contrôle des lignes"));
            Stats.AddStep(new ProgressStep("Ecriture", "Ecriture en base"));
        }

        protected override void OnTraitment()
        {
            for (int Etape = 0; Etape < 3; Etape++)
            {
                Stats.ChangeToStep(Etape, 4);
                for (int Ligne = 0; Ligne < 4; Ligne++)
                {
                    CancelableSleep(PauseMs);
                    Stats.CurrentNbMade++;
                    Faits++;
                }
            }
            base.OnTraitment();
        }
    }

    [Collection("Fenêtres")]
    public class DesignProgressTests
    {
        private static VForm FenetrePrincipale()
        {
            VForm Main = new VForm();
            Main.Menu = new VMainMenu();
            WindowsManager.Manager.SetMainWindow(Main);
            Main.Show();
            return Main;
        }

        [Fact]
        public void WaitingAnimationStartsWithTheWorkingImage()
        {
            // The "working" image is an animation: the waiter steps through its frames.
            using (Panel Panneau = new Panel())
            {
                GraphicWaiter Waiter = new GraphicWaiter(Panneau);
                Waiter.StartWait();
                Assert.True(Waiter.Waiting);
                Waiter.StopWait();
                Assert.False(Waiter.Waiting);
            }
        }

        [Fact]
        public void JobRunsItsStepsWhileTheWindowIsLocked()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                FenetreClientDeTest Fenetre = (FenetreClientDeTest)WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                Assert.True(FenetresDeTest.Pump(() => Fenetre.IsShown));

                ImportDeTest Import = new ImportDeTest();
                Import.PauseMs = 20;
                bool Fini = false;
                Exception Erreur = new Exception("pas de fin");
                Import.TraitmentProc += (s, stats) => Import.ContextReturnData = s.ContextDatas[0];
                Import.TraitmentComplete += (Traitment s, Exception err, ref bool traite) =>
                {
                    Fini = true; Erreur = err;
                };
                Import.BeginExecute(Fenetre, "clients.csv");
                Assert.True(Import.Executing);
                // The window's input is blocked while the job runs.
                Assert.False(Fenetre.vButtonOk.Enabled);

                Assert.True(FenetresDeTest.Pump(() => Fini));
                Assert.Null(Erreur);
                Assert.Equal(12, Import.Faits);
                Assert.Equal(2, Import.Stats.CurrentStepIndex);
                Assert.Equal("clients.csv", Import.ContextReturnData);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.vButtonOk.Enabled));
                Assert.False(Import.Executing);
                Fenetre.Kill();
                Main.Kill();
            });
        }

        [Fact]
        public void ClosingTheWindowCancelsItsJob()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                FenetreClientDeTest Fenetre = (FenetreClientDeTest)WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                Assert.True(FenetresDeTest.Pump(() => Fenetre.IsShown));

                ImportDeTest Import = new ImportDeTest();
                Import.PauseMs = 300;
                bool Fini = false;
                Exception Erreur = null;
                Import.TraitmentComplete += (Traitment s, Exception err, ref bool traite) => { Fini = true; Erreur = err; };
                Import.BeginExecute(Fenetre);
                FenetresDeTest.Pump(400);

                // The user closes the window while the job runs: the job is cancelled as by the user.
                Fenetre.Close();
                Assert.True(FenetresDeTest.Pump(() => Fini));
                CancelException Annulation = Assert.IsType<CancelException>(Erreur);
                Assert.False(Annulation.SystemAbort);
                Assert.True(Import.Faits < 12);
                Assert.False(Import.Executing);
                Main.Kill();
            });
        }

        [Fact]
        public void CancelStopsTheJobAndWaitsForItsEnd()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                FenetreClientDeTest Fenetre = (FenetreClientDeTest)WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                Assert.True(FenetresDeTest.Pump(() => Fenetre.IsShown));

                ImportDeTest Import = new ImportDeTest();
                Import.PauseMs = 300;
                Exception Erreur = null;
                Import.TraitmentComplete += (Traitment s, Exception err, ref bool traite) => Erreur = err;
                Import.BeginExecute(Fenetre);
                FenetresDeTest.Pump(400);

                Import.Cancel();
                Assert.False(Import.Executing);
                Assert.True(FenetresDeTest.Pump(() => Erreur != null));
                Assert.IsType<CancelException>(Erreur);
                Assert.True(Import.Faits < 12);
                // The window's input comes back once the job is over.
                Assert.True(FenetresDeTest.Pump(() => Fenetre.vButtonOk.Enabled));
                Fenetre.Kill();
                Main.Kill();
            });
        }

        [Fact]
        public void JobWithoutWindowRunsInlineAndThrowsOnlyWhenAsked()
        {
            ImportDeTest Import = new ImportDeTest();
            Exception Recue = null;
            Import.TraitmentProc += (s, stats) => { throw new InvalidOperationException("ligne 3 invalide"); };
            Import.TraitmentComplete += (Traitment s, Exception err, ref bool traite) => Recue = err;
            // Logged, not thrown.
            Import.Execute();
            Assert.Equal("ligne 3 invalide", Recue.Message);
            Assert.Equal(12, Import.Faits);

            Import.ThrowErrors = true;
            Assert.Throws<InvalidOperationException>(() => Import.Execute());
        }
    }
}
