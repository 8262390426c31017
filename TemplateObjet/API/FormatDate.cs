using System;
using System.Globalization;

namespace TemplateObjet.API
{
    /// <summary>
    /// Saisie et calculs de dates : lecture des dates et heures tapées par l'utilisateur, bornes du
    /// mois, même jour de l'année précédente, âge, dates calculées par script.
    /// </summary>
    public static class FormatDate
    {
        /// <summary>
        /// Jours d'ouverture d'un magasin (stocké en entier dans magasin.jourouverture) : un bit par
        /// jour de la semaine.
        /// </summary>
        [Flags]
        public enum JourBase
        {
            Lundi = 1,
            Mardi = 2,
            Mercredi = 4,
            Jeudi = 8,
            Vendredi = 16,
            Samedi = 32,
            Dimanche = 64,
            Ouvert_Du_Lundi_Au_Samedi = Lundi | Mardi | Mercredi | Jeudi | Vendredi | Samedi,
            Ouvert_Du_Lundi_Au_Dimanche = Ouvert_Du_Lundi_Au_Samedi | Dimanche
        }

        /// <summary>
        /// Lit une date saisie. Accepte les chiffres seuls : "2512" (jour et mois de l'année en
        /// cours), "251224" et "25122024" ; les formats de la culture courante ; et les nombres
        /// séparés dans l'ordre jour, mois, année ("25/12", "25-12-24", "25.12.2024").
        /// Lève une FormatException si la saisie ne se lit pas.
        /// </summary>
        public static DateTime GetDate(string Saisie)
        {
            if (Saisie == null) throw new FormatException();
            string s = Saisie.Trim();
            DateTime result;
            if (s.Length > 0 && IsChiffres(s))
            {
                switch (s.Length)
                {
                    case 4:
                        return new DateTime(DateTime.Today.Year, int.Parse(s.Substring(2, 2)), int.Parse(s.Substring(0, 2)));
                    case 6:
                        return new DateTime(CultureInfo.CurrentCulture.Calendar.ToFourDigitYear(int.Parse(s.Substring(4, 2))), int.Parse(s.Substring(2, 2)), int.Parse(s.Substring(0, 2)));
                    case 8:
                        return new DateTime(int.Parse(s.Substring(4, 4)), int.Parse(s.Substring(2, 2)), int.Parse(s.Substring(0, 2)));
                }
            }
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out result))
                return result;
            return JourMoisAnnee(s);
        }

        /// <summary>
        /// Date écrite en nombres séparés, dans l'ordre jour, mois, année (année en cours si absente,
        /// sur deux chiffres ramenée au siècle par le calendrier).
        /// </summary>
        private static DateTime JourMoisAnnee(string s)
        {
            string[] parts = s.Split(new char[] { '/', '-', '.', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if ((parts.Length != 2 && parts.Length != 3) || !Array.TrueForAll(parts, IsChiffres))
                throw new FormatException();
            int annee = DateTime.Today.Year;
            if (parts.Length == 3)
            {
                annee = int.Parse(parts[2]);
                if (parts[2].Length <= 2) annee = CultureInfo.CurrentCulture.Calendar.ToFourDigitYear(annee);
            }
            return new DateTime(annee, int.Parse(parts[1]), int.Parse(parts[0]));
        }

        /// <summary>
        /// Lit une heure saisie ("14:30", "14h30", "1430", "14") ; la date est celle du jour.
        /// Lève une FormatException si la saisie ne se lit pas.
        /// </summary>
        public static DateTime GetTime(string Saisie)
        {
            if (Saisie == null) throw new FormatException();
            string s = Saisie.Trim().ToLower().Replace('h', ':');
            if (s.EndsWith(":")) s = s.Substring(0, s.Length - 1);
            if (s.Length > 0 && IsChiffres(s))
            {
                if (s.Length <= 2) return DateTime.Today.AddHours(int.Parse(s));
                if (s.Length == 3 || s.Length == 4)
                {
                    int h = int.Parse(s.Substring(0, s.Length - 2));
                    int m = int.Parse(s.Substring(s.Length - 2));
                    if (h > 23 || m > 59) throw new FormatException();
                    return DateTime.Today.AddHours(h).AddMinutes(m);
                }
            }
            DateTime result = DateTime.Parse(s, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.AllowWhiteSpaces);
            return DateTime.Today.Add(result.TimeOfDay);
        }

        public static DateTime PremierJourDuMois(DateTime Date)
        {
            return new DateTime(Date.Year, Date.Month, 1);
        }

        public static DateTime DernierJourDuMois(DateTime Date)
        {
            return new DateTime(Date.Year, Date.Month, DateTime.DaysInMonth(Date.Year, Date.Month));
        }

        /// <summary>
        /// Le même jour de la semaine, un an avant (52 semaines plus tôt), pour comparer des jours
        /// d'activité : le samedi 14/12/2024 donne le samedi 16/12/2023.
        /// </summary>
        public static DateTime MemeJourAnn_1(DateTime Date)
        {
            return Date.AddDays(-364);
        }

        /// <summary>
        /// Age en années révolues, à la date du jour, d'une personne née le Jour/Mois/Annee.
        /// Renvoie 0 si la date de naissance est incomplète ou invalide.
        /// </summary>
        public static int CalculAge(int Jour, int Mois, int Annee)
        {
            if (Annee <= 0 || Mois < 1 || Mois > 12 || Jour < 1 || Jour > DateTime.DaysInMonth(Annee, Mois))
                return 0;
            DateTime today = DateTime.Today;
            int age = today.Year - Annee;
            if (today.Month < Mois || (today.Month == Mois && today.Day < Jour)) age--;
            return age < 0 ? 0 : age;
        }

        /// <summary>
        /// Calcule une date à partir d'un script où &lt;Day&gt; est le jour de Reference,
        /// &lt;EndDay&gt; le dernier jour de son mois, &lt;Month&gt; son mois, &lt;Year&gt; son année et
        /// &lt;YearPlus1&gt; l'année suivante : "&lt;EndDay&gt;/12/&lt;Year&gt;" donne le 31 décembre de
        /// l'année de Reference. Le résultat est lu dans l'ordre jour, mois, année.
        /// </summary>
        public static DateTime ScriptDate(DateTime Reference, string Script)
        {
            string s = (Script ?? "")
                .Replace("<EndDay>", DateTime.DaysInMonth(Reference.Year, Reference.Month).ToString("00"))
                .Replace("<Day>", Reference.Day.ToString("00"))
                .Replace("<Month>", Reference.Month.ToString("00"))
                .Replace("<YearPlus1>", (Reference.Year + 1).ToString("0000"))
                .Replace("<Year>", Reference.Year.ToString("0000"));
            return JourMoisAnnee(s.Trim());
        }

        private static bool IsChiffres(string s)
        {
            if (s.Length == 0) return false;
            foreach (char c in s)
                if (c < '0' || c > '9') return false;
            return true;
        }
    }
}
