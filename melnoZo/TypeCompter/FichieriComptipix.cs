/*
 * Imports counter records from a comma-separated export with a header row, making one record per
 * non-empty sensor cell and saving them in one batch through Enregistre. Lines up to the header,
 * the row whose first field is "date", are skipped. After it, each row holds a date, a time and
 * then one column per sensor direction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TemplateObjet;
using TemplateObjet.API;
using mellaNia.Common;
using mellaNia.EDI;
using RepGestionBase;

namespace melnoZo.TypeCompter
{
    public class FichieriComptipix : ACompterFichier
    {

        public FichieriComptipix(OptionCompter OptionCompter, ProgressTraitment ProgressTraitment, RepEnvironment RepEnvironment, IDbConnection SqlConnection) : base(OptionCompter, ProgressTraitment, RepEnvironment, SqlConnection)
        {

        }

        protected override void Lecture()
        {
            List<GestionCompter.DonneeCompter> ListeDonnee = new List<GestionCompter.DonneeCompter>();
            bool OK = false;
            while (!_File.EndOfStream)
            {
                string Li = _File.ReadLine();
                var a = LecteurFile.AvSplit(Li, TSeparateur.Virgule);
                if (a[0].ToLower() == "date")
                {
                    OK = true;
                    continue;
                }
                if (!OK) continue;
                var date=a[0];
                var Heure=a[1];
                // Columns from index 2 onward are sensors, and IdCapteur is the column index minus
                // 2. Even columns count entries and odd ones exits, so column 2 is sensor 0
                // entering and column 3 is sensor 1 leaving.
                for (int i = 2; i < a.Count; i++)
                {
                    var val = a[i];
                    if (val == "")
                    {
                        continue;
                    }
                    GestionCompter.DonneeCompter NewDonnee = new GestionCompter.DonneeCompter();
                    // The two-digit day, two-digit month and four-digit year sit at offsets 0, 3
                    // and 6 with one separator char between them. Hour, minute and second sit at
                    // the same offsets in the time field.
                    NewDonnee.Date = new DateTime(Convert.ToInt32(date.Substring(6, 4)), Convert.ToInt32(date.Substring(3, 2)), Convert.ToInt32(date.Substring(0, 2)));
                    NewDonnee.Heure = new DateTime(NewDonnee.Date.Year, NewDonnee.Date.Month, NewDonnee.Date.Day, Convert.ToInt32(Heure.Substring(0, 2)), Convert.ToInt32(Heure.Substring(3, 2)), Convert.ToInt32(Heure.Substring(6, 2)),0);

                    NewDonnee.IdCapteur = Convert.ToInt32(i-2);
                    NewDonnee.IdMachine = _OptionCompter.IdMachine;
                    NewDonnee.Mo_Magasin = _OptionCompter.No_Magasin;
                    NewDonnee.Passage = Convert.ToInt32(val);
                    NewDonnee.Sens = (i & 1) == 0 ? TSens.Enter : TSens.Sortie;

                    // Entries are stored positive and exits negative.
                    switch (NewDonnee.Sens)
                    {
                        case TSens.Bidirectionnel:
                            NewDonnee.Passage = Math.Abs(NewDonnee.Passage / 2);
                            if (NewDonnee.Passage == 0) NewDonnee.Passage++;
                            break;
                        case TSens.Enter:
                            NewDonnee.Passage = Math.Abs(NewDonnee.Passage);
                            break;
                        case TSens.Sortie:
                            NewDonnee.Passage = -Math.Abs(NewDonnee.Passage);
                            break;
                    }
                    ListeDonnee.Add(NewDonnee);
                }
            }
            // A file with no header row or no values saves nothing.
            if (ListeDonnee.Count > 0) Enregistre(ListeDonnee);
        }
    }
}
