/*
 * Imports counter records from a text file of semicolon-separated lines and saves them in one
 * batch through Enregistre. Each line gives a date, a time, a sensor id, a count and a direction
 * letter. Lines with an empty count are skipped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RepGestionBase;
using TemplateObjet;
using mellaNia.Common;
using mellaNia.EDI;

namespace melnoZo.TypeCompter
{
    public class FichierRensaren : ACompterFichier
    {
        public FichierRensaren(OptionCompter OptionCompter, ProgressTraitment ProgressTraitment, RepEnvironment RepEnvironment, IDbConnection SqlConnection)
            : base(OptionCompter, ProgressTraitment, RepEnvironment, SqlConnection)
        {
        }

        protected override void Lecture()
        {
            List<GestionCompter.DonneeCompter> ListeDonnee=new List<GestionCompter.DonneeCompter>();
            // Fields are the date as yyyyMMdd, the time as HHmmss, the sensor id, the count, then
            // 'e' for entries, 's' for exits and anything else for both ways. A malformed number
            // throws from Convert.ToInt32 or DateTime and stops the import before anything is
            // saved.
            while (!_File.EndOfStream)
            {
                string Li = _File.ReadLine();
                var a=LecteurFile.AvSplit(Li, TSeparateur.PointVirgule);
                var date=a[0];
                var Heure=a[1];
                var ID=a[2];
                var NumbPixel=a[3];
                var sense = a[4].ToLower();
                if (NumbPixel == "") continue;
                GestionCompter.DonneeCompter NewDonnee = new GestionCompter.DonneeCompter();
                NewDonnee.Date = new DateTime(Convert.ToInt32(date.Substring(0, 4)), Convert.ToInt32(date.Substring(4, 2)), Convert.ToInt32(date.Substring(6, 2)));
                NewDonnee.Heure = new DateTime(NewDonnee.Date.Year, NewDonnee.Date.Month, NewDonnee.Date.Day, Convert.ToInt32(Heure.Substring(0, 2)), Convert.ToInt32(Heure.Substring(2, 2)), Convert.ToInt32(Heure.Substring(4, 2)),0);

                NewDonnee.IdCapteur = Convert.ToInt32(ID);
                NewDonnee.IdMachine = _OptionCompter.IdMachine;
                NewDonnee.Mo_Magasin = _OptionCompter.No_Magasin;
                NewDonnee.Passage = Convert.ToInt32(NumbPixel);
                NewDonnee.Sens = sense == "e" ? TSens.Enter : (sense == "s" ? TSens.Sortie : TSens.Bidirectionnel);
                // Both-way counts are halved with a minimum of one (7 gives 3), entries are stored
                // positive and exits negative.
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
            // An empty file writes nothing.
            if(ListeDonnee.Count>0)Enregistre(ListeDonnee);
        }
    }
}
