using System.Linq;
using NetworkLayer.Comm;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The replication engine: journals written with a job, and the security of a job.</summary>
    public class RepGestionBaseTests
    {
        [Fact]
        public void JournalBecomesLogapplicatifInsertWithOneDetlogPerLine()
        {
            LogWriter Log = new LogWriter("Mise à jour des transferts", TypeLogApplicatif.InvTra);
            Log.Add("Ligne 1 traitée", Typeligne.Information);
            Log.Add("Code inconnu", Typeligne.Erreur);

            Instructions Result = Log.InstructionsWrite("12");

            Assert.Single(Result);
            InstructionInsert Entete = (InstructionInsert)Result[0];
            Assert.Equal("logapplicatif", Entete.Table);
            Assert.Equal("12", Entete.Fields.ValeurChamp("no_magasin"));
            Assert.Equal(((int)TypeLogApplicatif.InvTra).ToString(), Entete.Fields.ValeurChamp("type"));
            Assert.Equal(((int)Typeligne.Erreur).ToString(), Entete.Fields.ValeurChamp("flag"));
            Assert.Equal(2, Entete.Instructions.Count);
            Assert.Equal("Code inconnu", ((InstructionInsert)Entete.Instructions[1]).Fields.ValeurChamp("message"));
        }

        [Fact]
        public void JournalLevelOnlyRises()
        {
            LogWriter Log = new LogWriter();
            Log.Add("attention", Typeligne.Warning);
            Log.Add("information", Typeligne.Information);
            Assert.Equal(Typeligne.Warning, Log.NiveauErreur);

            Log.Add("sans niveau");
            Log.Add("critique", Typeligne.Critique);
            Assert.Equal(Typeligne.Critique, Log.NiveauErreur);
            Assert.Equal(4, Log.LigneWriters.Count);
        }

        [Fact]
        public void KeyAddsAValueItAlreadyHoldsOnlyOnce()
        {
            Cle Cle = new Cle(new string[] { "no_magasin", "no_article", "no_critmod" });
            Cle.Remove("no_magasin");
            Cle.Add("no_critmod");
            Cle.Add("no_article");
            Assert.Equal(new[] { "no_article", "no_critmod" }, Cle.Cast<string>().ToArray());
        }

        [Fact]
        public void JobSecurityIsTheHighestOfItsInstructions()
        {
            Assert.Equal(TALDABEXCrypting.Never, RepJob.ComputeSecurity(null));

            InstructionInsert Sure = new InstructionInsert("magasin", new Field("libelle", "A"));
            Sure.Security = TALDABEXCrypting.Never;
            InstructionInsert Sensible = new InstructionInsert("profil", new Field("password", "x"));
            Sensible.Security = TALDABEXCrypting.Always;
            Instructions Instrs = new Instructions();
            Instrs.Add(Sure);
            Assert.Equal(TALDABEXCrypting.Never, RepJob.ComputeSecurity(Instrs));

            Instrs.Add(Sensible);
            Assert.Equal(TALDABEXCrypting.Always, RepJob.ComputeSecurity(Instrs));
        }

        [Fact]
        public void MergedReturnsWithTheSameInstructionIdStillAnswerLookups()
        {
            NoReturns Premier = new NoReturns();
            Premier.ListReturn.Add(new NoReturn { IdIns = 7, NomTable = "article", No_Interne = 16385 });
            NoReturns Second = new NoReturns();
            Second.ListReturn.Add(new NoReturn { IdIns = 7, NomTable = "article", No_Interne = 32769 });
            Premier.Add(Second);

            Assert.Equal("16385", Premier.ReturnNo_Interne(7u));
            Assert.Equal(2, Premier.ReturnNosReturn(" Article ").Length);
        }
    }
}
