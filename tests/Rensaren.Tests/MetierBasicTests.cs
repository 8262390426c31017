/*
 * Tests CompterPassage's pending session. A reading added outside a session counts at once in
 * InstructionWrite. After Logout, added readings stay out until Commit, RollBack drops them, and a
 * second Logout while one is open throws.
 */
using System;
using melnoZo.GestionCompter;
using RepGestionBase.Replication;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>TemplateMetierBasic's pending session, through the visitor counter's readings (CompterPassage) as ACompter uses them.</summary>
    public class MetierBasicTests
    {
        /// <summary>
        /// Builds one reading for store "1" at a fixed date and hour, using the passage count as
        /// sensor id so that successive readings differ.
        /// </summary>
        private static DonneeCompter Lecture(int Passage)
        {
            DonneeCompter d = new DonneeCompter();
            d.Passage = Passage;
            d.Date = new DateTime(2026, 3, 10);
            d.Heure = new DateTime(2026, 3, 10, 9, 0, 0);
            d.IdCapteur = Passage;
            d.Mo_Magasin = "1";
            return d;
        }

        [Fact]
        public void ReadingsAddedDuringASessionWaitForCommit()
        {
            CompterPassage Compter = new CompterPassage();
            Compter.Add(Lecture(1));
            // The instruction count after one reading outside any session is the baseline the
            // later steps compare to.
            int Seules = Compter.InstructionWrite().Count;
            Assert.True(Seules > 0);

            Compter.Logout();
            Compter.Add(Lecture(2));
            Assert.Equal(Seules, Compter.InstructionWrite().Count);
            Assert.ThrowsAny<Exception>(() => Compter.Logout());

            Compter.RollBack();
            Assert.Equal(Seules, Compter.InstructionWrite().Count);

            Compter.Logout();
            Compter.Add(Lecture(3));
            Compter.Commit();
            Assert.True(Compter.InstructionWrite().Count > Seules);
        }
    }
}
