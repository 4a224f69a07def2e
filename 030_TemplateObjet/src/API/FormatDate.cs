/*
 * Turns loosely typed date, week and time text into DateTime values, and provides calendar helpers
 * for months, weeks, same weekday a year apart, ages, weekday masks and Unix seconds. GetDate and
 * newGetDate share one parse. A leading 's' or 'w' selects a week number. Otherwise the text is
 * cut at common separators, each piece is padded to an even length, and the pieces are joined into
 * one digit string whose length picks the case. GetDate lets exceptions escape, while newGetDate
 * turns them into null. Day/month order comes from the short date pattern of
 * LoadPack.CurrentCulture, while week numbering and the final parse use the thread's current
 * culture.
 */
using LoadResources;
using System;


namespace TemplateObjet.API
{
    public static class FormatDate
    {
        /// <summary>
        /// Placeholder tokens understood by ScriptDate and matched without regard to case: Day and
        /// EndDay go in the day slot, Month in the month slot, Year and YearPlus1 in the year slot.
        /// </summary>
        public const string Day = "<Day>";
        public const string EndDay = "<EndDay>";
        public const string Year = "<Year>";
        public const string YearPlus1 = "<YearPlus1>";
        public const string Month = "<Month>";

        /// <summary>
        /// Determine si la date passée en paramètre est suceptible de correpondre à une date.
        /// Vérifie que les caractères de la chaine sont precedés de alpha.
        /// </summary>
        /// <param name="pdate"></param>
        /// <returns></returns>
        public static bool IsPossibleDate(string pdate)
        {
            // Each character is lowercased and compared, as a one-character string, with "a" under
            // the current culture. Any character sorting at or after "a", such as a letter, makes
            // the text fail. An empty string returns true.
            foreach (var item in pdate)
            {
                if (item.ToString().ToLower().CompareTo("a") >= 0)
                    return false;
            }

            return true;
        }

        public static DateTime GetDate(string pdate)
        {
            // Splitting the short date pattern gives its parts in order, for example "dd", "MM",
            // "yyyy". Only the first letter of each part is used later, to tell whether day or
            // month comes first.
            string[] model = LoadPack.CurrentCulture.DateTimeFormat.ShortDatePattern.Split(LoadPack.CurrentCulture.DateTimeFormat.DateSeparator.ToCharArray(), 3);
            // At most three pieces are kept, so anything after the second separator stays in the
            // last piece together with its own separators.
            string[] components = pdate.Trim().Split(new char[7] { ',', ' ', '/', '\\', ':', '.', ';' }, 3);
            string dt = "";
            // Text such as "S12" or "w3" is read as a week number of the current year. Everything
            // after the first character must be an integer, or Convert.ToInt32 throws.
            if (pdate.Length > 1 && (pdate.ToLower()[0] == 's' || pdate.ToLower()[0] == 'w'))
            {
                int week = Convert.ToInt32(pdate.Substring(1)) - 1;
                int tmpWeek = 0;

                // On part du 25/12 de l'année précédente pour trouver la premiere semaine de l'année
                DateTime firstDay = new DateTime(DateTime.Now.Year - 1, 12, 25);
                // Checking starts on the 26th of the previous December and moves one day at a
                // time. It stops on the first day that the culture's calendar places in week 1,
                // using the culture's week rule and first day of week.
                do
                {
                    firstDay = firstDay.AddDays(1);
                    tmpWeek = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(firstDay, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.CalendarWeekRule, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
                }
                while (tmpWeek != 1);
                // Steps back to the culture's first day of the week. With Monday first and a
                // Thursday found, the result is -3 days.
                firstDay = firstDay.AddDays(-(((int)firstDay.DayOfWeek - (int)System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7));

                // Week n is found by adding (n-1)*7 days to the first day of week 1, so "S10" adds
                // 63 days. "S0" gives the week before week 1.
                return firstDay.AddDays(week * 7);
            }

            // Odd-length pieces get a leading zero so every piece fills whole two-digit groups.
            // "5/3" becomes "05" + "03" = "0503", and "5.3.24" becomes "050324".
            for (int i = 0; i < components.Length; i++)
            {
                if ((components[i].Length % 2) == 1)
                    components[i] = "0" + components[i];
                dt += components[i];
            }

            // The joined length selects the reading: 2 digits is a day of the current month, and 4
            // is day and month in the current year. For 6 or 8, the text is split back into 2, 2
            // and the rest with the culture's date separator. Any other length is passed to
            // Convert.ToDateTime as it stands, so an empty result throws.
            switch (dt.Length)
            {
                case 2:
                    // Convert.ToByte throws above 255, and the constructor throws for a day the
                    // current month lacks, such as 31 in a 30-day month. The date is turned back
                    // into short date text so the final parse treats it like every other case.
                    dt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, (int)Convert.ToByte(dt)).ToShortDateString();
                    break;
                case 4:
                    {
                        int d = 0;
                        int m = 0;
                        // The first pattern part that starts with M or D decides the order. With
                        // "dd/MM/yyyy", "0503" gives day 5 and month 3; with "MM/dd/yyyy" it gives
                        // month 5 and day 3. A leading year part is skipped. If no part matches,
                        // month and day stay 0 and the constructor throws.
                        for (int i = 0; i < model.Length; i++)
                        {
                            char first = model[i].ToUpper()[0];
                            if (first == 'M')
                            {
                                m = Convert.ToByte(dt.Substring(0, 2));
                                d = Convert.ToByte(dt.Substring(2, 2));
                                break;
                            }
                            if (first == 'D')
                            {
                                m = Convert.ToByte(dt.Substring(2, 2));
                                d = Convert.ToByte(dt.Substring(0, 2));
                                break;
                            }
                        }
                        dt = new DateTime(DateTime.Now.Year, m, d).ToShortDateString();
                        break;
                    }
                case 6:
                case 8:
                    // The first two groups are split off with the separator, so "050324" becomes
                    // "05/03/24" when the separator is "/". The rest is read as the year by the
                    // final parse.
                    string separator = LoadPack.CurrentCulture.DateTimeFormat.DateSeparator;
                    dt = dt.Substring(0, 2) + separator + dt.Substring(2, 2) + separator + dt.Substring(4);
                    break;
            }
            // Convert.ToDateTime parses with the thread's current culture; unreadable text ends in
            // a FormatException for the caller.
            return Convert.ToDateTime(dt);
        }

        /// <summary>
        /// Convertie un texte en date (si vous souhaitez une exception car vous pensez que le texte à convertir
        /// est forcément une date alors vous devez utiliser la méthode GetDate()
        /// </summary>
        /// <param name="pdate">Date en format texte</param>
        /// <returns>La date trouvée ou null si la date n'a pas été trouvée</returns>
        public static DateTime? newGetDate(string pdate)
        {
            // These lines run before any try block, so a null argument still throws from Trim
            // instead of giving null.
            string[] model = LoadPack.CurrentCulture.DateTimeFormat.ShortDatePattern.Split(LoadPack.CurrentCulture.DateTimeFormat.DateSeparator.ToCharArray(), 3);
            string[] components = pdate.Trim().Split(new char[7] { ',', ' ', '/', '\\', ':', '.', ';' }, 3);
            string dt = "";
            if (pdate.Length > 1 && (pdate.ToLower()[0] == 's' || pdate.ToLower()[0] == 'w'))
            {
                // Any failure in the week path, such as a non-numeric suffix, returns null instead
                // of throwing.
                try
                {
                    int week = Convert.ToInt32(pdate.Substring(1)) - 1;
                    int tmpWeek = 0;


                    DateTime now = DateTime.Now; // On récupère la date du jour
                    DateTime newNow = new DateTime(now.Year - 1, 12, 25); // On se rapproche sur le 25/12
                    //La premiere semaine et l'année suivante possède presque forcément 25/12
                    //la premiere semaine
                    do
                    {
                        newNow = newNow.AddDays(1);
                        tmpWeek = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(newNow, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.CalendarWeekRule, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
                    }
                    while (tmpWeek != 1);
                    // Jour correspondant au premier jour de la premiere semaine de l'année
                    newNow = newNow.AddDays(-(((int)newNow.DayOfWeek - (int)System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7));


                    return newNow.AddDays((int)week * 7).Date;
                } catch { return null; }
            }

            for (int i = 0; i < components.Length; i++)
            {
                if ((components[i].Length % 2) == 1)
                    components[i] = "0" + components[i];
                dt += components[i];
            }
            // The try covers the reading and the final parse, so overflowing numbers, impossible
            // days and unparsable text all end in the null at the bottom.
            try
            {
                switch (dt.Length)
                {
                    case 2:
                        {
                            DateTime tmp = new DateTime(DateTime.Now.Year, DateTime.Now.Month, (int)Convert.ToByte(dt));
                            dt = tmp.ToShortDateString(); // On récupère le format court de la date obtenu
                            break;
                        }
                    case 4:
                        {
                            int d = 0;
                            int m = 0;
                            for (int i = 0; i < model.Length; i++)
                            {
                                if (model[i].ToUpper()[0] == 'M')
                                {
                                    m = Convert.ToByte(dt.Substring(0, 2));
                                    d = Convert.ToByte(dt.Substring(2, 2));
                                    break;
                                }
                                else if (model[i].ToUpper()[0] == 'D')
                                {
                                    m = Convert.ToByte(dt.Substring(2, 2));
                                    d = Convert.ToByte(dt.Substring(0, 2));
                                    break;
                                }
                            }
                            DateTime tmp = new DateTime(DateTime.Now.Year, m, d); // On récupère l'année et on test la
                            dt = tmp.ToShortDateString();
                            break;
                        }
                    // The 6-digit case keeps exactly two year digits and the 8-digit case keeps
                    // four, which gives the same text as GetDate for those lengths.
                    case 6:
                        dt = dt.Substring(0, 2) + LoadPack.CurrentCulture.DateTimeFormat.DateSeparator
                            + dt.Substring(2, 2) + LoadPack.CurrentCulture.DateTimeFormat.DateSeparator
                            + dt.Substring(4, 2);
                        break;
                    case 8:
                        dt = dt.Substring(0, 2) + LoadPack.CurrentCulture.DateTimeFormat.DateSeparator
                            + dt.Substring(2, 2) + LoadPack.CurrentCulture.DateTimeFormat.DateSeparator
                            + dt.Substring(4, 4);
                        break;
                }

                return Convert.ToDateTime(dt);
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Builds a time on today's date from hour, minute and second pieces: "9:5" pads to "0905"
        /// and gives 09:05:00, and "14" gives 14:00:00. Any other digit length, empty text
        /// included, returns DateTime.Now with its current time. Hours above 23 or minutes and
        /// seconds above 59 throw from the constructor, and the catch rethrows them unchanged.
        /// </summary>
        public static DateTime GetTime(string ptime)
        {
            string[] model = LoadPack.CurrentCulture.DateTimeFormat.ShortDatePattern.Split(LoadPack.CurrentCulture.DateTimeFormat.DateSeparator.ToCharArray(), 3);
            string[] components = ptime.Split(new char[7] { ',', ' ', '/', '\\', ':', '.', ';' }, 3);
            string dt = "";
            for (int i = 0; i < components.Length; i++)
            {
                if ((components[i].Length % 2) == 1)
                    components[i] = "0" + components[i];
                dt += components[i];
            }
            DateTime d;
            try
            {
                switch (dt.Length)
                {
                    case 2:
                        d = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, (int)Convert.ToByte(dt), 0, 0);
                        break;
                    case 4:
                        d = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, (int)Convert.ToByte(dt.Substring(0, 2)), (int)Convert.ToByte(dt.Substring(2, 2)), 0);
                        break;
                    case 6:
                        d = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, (int)Convert.ToByte(dt.Substring(0, 2)), (int)Convert.ToByte(dt.Substring(2, 2)), Convert.ToByte(dt.Substring(4, 2)));
                        break;
                    default:
                        d = DateTime.Now;
                        break;
                }
            }
            catch
            {
                throw;
            }
            return d;
        }

        /// <summary>
        /// Calcul l'age en faonction de la date fournie par apport à la date du jour.
        /// </summary>
        /// <param name="Jour"></param>
        /// <param name="Mois"></param>
        /// <param name="Annee"></param>
        /// <returns></returns>
        public static int CalculAge(int Jour, int Mois, int Annee)
        {
            // The age is the difference in years, minus one while this year's birthday is still
            // ahead. Someone born on day 15 of month 6, checked on day 10 of month 6 twenty-four
            // years later, is 23.
            int age = (DateTime.Now.Year - Annee);
            if ((DateTime.Now.Month < Mois) || ((DateTime.Now.Month == Mois) && DateTime.Now.Day < Jour))
                age--;
            // Ages of 999 or more, as produced by a year given as 0, are reported as 0.
            if (age >= 999)
                age = 0;
            return age;
        }

        /// <summary>
        /// Resolves the script against the current moment.
        /// </summary>
        public static DateTime ScriptDate(string Script)
        {
            return ScriptDate(DateTime.Now, Script);
        }

        public static DateTime ScriptDate(DateTime Date, string Script)
        {
            try
            {
                // Missing parts are filled in. One piece is a month, so "3" becomes
                // "<EndDay>/3/<Year>". Two pieces are month and year, and three are day, month and
                // year. More than three pieces return DateTime.MinValue.
                string[] sp = Script.Split(new char[4] { '/', '-', ';', ':' });
                switch (sp.Length)
                {
                    case 1:
                        Script = EndDay + "/" + Script + "/" + Year;
                        break;
                    case 2:
                        Script = EndDay + "/" + sp[0] + "/" + sp[1];
                        break;
                    case 3:
                        break;
                    default:
                        return DateTime.MinValue;
                }
                // Splitting again gives every case the same three slots: day, month, year.
                sp = Script.Split(new char[4] { '/', '-', ';', ':' });
                // Month and year are resolved before the day because EndDay needs both as numbers.
                // With Script "<Month>" and a reference date in February of a leap year, the day
                // becomes 29.
                if (sp[1].ToLower() == Month.ToLower())
                    sp[1] = Date.Month.ToString();
                if (sp[2].ToLower() == Year.ToLower())
                    sp[2] = Date.Year.ToString();
                else if (sp[2].ToLower() == YearPlus1.ToLower())
                    sp[2] = (Date.Year + 1).ToString();
                if (sp[0].ToLower() == Day.ToLower())
                    sp[0] = Date.Day.ToString();
                else if (sp[0].ToLower() == EndDay.ToLower())
                    sp[0] = System.DateTime.DaysInMonth(Convert.ToInt32(sp[2]), Convert.ToInt32(sp[1])).ToString();
                // ToFourDigitYear widens a two-digit year using the calendar's TwoDigitYearMax, so
                // "24" becomes 2024 under the usual setting.
                return new DateTime(System.Globalization.CultureInfo.CurrentCulture.Calendar.ToFourDigitYear(Convert.ToInt32(sp[2])), Convert.ToInt32(sp[1]), Convert.ToInt32(sp[0]));
            }
            catch { };
            // Any parse or range error inside the try ends here as DateTime.MinValue, such as a
            // non-numeric piece or day 31 in a 30-day month.
            return DateTime.MinValue;
        }
        /// <summary>
        /// Donne le premier jour du mois
        /// </summary>
        /// <param name="Date"></param>
        /// <returns></returns>
        public static DateTime PremierJourDuMois(DateTime Date)
        {
            // The time of day is dropped.
            return new DateTime(Date.Year, Date.Month, 1);
        }
        /// <summary>
        /// Donne le dernier jour d'un mois
        /// </summary>
        /// <param name="Date"></param>
        /// <returns></returns>
        public static DateTime DernierJourDuMois(DateTime Date)
        {
            // Going to the first of the month, adding a month and stepping back one day handles
            // every month length, leap Februaries included. The result is at midnight.
            DateTime tmpDate = new DateTime(Date.Year, Date.Month, 1);
            tmpDate = tmpDate.AddMonths(1);
            tmpDate = tmpDate.AddDays(-1);
            return tmpDate;
        }

        /// <summary>
        /// Retourne le début de la semaine en comptant le premier jour de semaine comme celui indiqué en paramètre.
        /// </summary>
        /// <param name="Date"></param>
        /// <param name="premierJour"></param>
        /// <returns></returns>
        public static DateTime DebutSemaine(DateTime Date, int premierJour)
        {
            // premierJour uses DayOfWeek numbering, 0 for Sunday to 6 for Saturday. With
            // premierJour 1, a Wednesday (3) moves back 2 days to Monday, and a Sunday (0) moves
            // back 6 days to the previous Monday. The time of day is kept.
            if ((int)Date.DayOfWeek < premierJour)
                return Date.AddDays(-Convert.ToInt32(Date.DayOfWeek) + premierJour - 7);
            return Date.AddDays(-Convert.ToInt32(Date.DayOfWeek) + premierJour);
        }

        /// <summary>
        /// Retourne la fin de la semaine indiquée.
        /// </summary>
        /// <param name="Date"></param>
        /// <param name="premierJour"></param>
        /// <returns></returns>
        public static DateTime FinSemaine(DateTime Date, int premierJour)
        {
            // The result is the first day of the following week, seven days after the start, with
            // the same time of day.
            return DebutSemaine(Date, premierJour).AddDays(7);
        }

        /// <summary>
        /// Retourne le même jour année précédente.
        /// Exemple si la date est Mercredi 14/08/2019 le 'même jour année précédente est Mercredi 15/08/2018'.
        /// </summary>
        /// <param name="Date"></param>
        /// <returns></returns>
        public static DateTime MemeJourAnn_1(DateTime Date)
        {
            // A year back usually lands one or two weekdays earlier. The loop always moves forward
            // at least one day and stops on the matching weekday, so the result is 1 to 7 days
            // after that date.
            var d = Date.AddYears(-1);
            do
                d = d.AddDays(1);
            while (d.DayOfWeek != Date.DayOfWeek);
            return d;
        }

        /// <summary>
        /// Retourne le même jour année suivante.
        /// </summary>
        /// <param name="Date"></param>
        /// <returns></returns>
        public static DateTime MemeJourAnnP1(DateTime Date)
        {
            // Mirror of MemeJourAnn_1: go a year ahead, then step back at least one day until the
            // weekday matches.
            DateTime d = Date.AddYears(1);
            do
                d = d.AddDays(-1);
            while (d.DayOfWeek != Date.DayOfWeek);
            return d;
        }

        /// <summary>
        /// Retourne la date minimum d'un ensemble de dates.
        /// </summary>
        /// <param name="Dates"></param>
        /// <returns></returns>
        public static DateTime Min(params DateTime[] Dates)
        {
            // With no arguments the result is DateTime.MaxValue.
            DateTime d = DateTime.MaxValue;
            foreach (DateTime t in Dates)
                if (t < d)
                    d = t;
            return d;
        }

        /// <summary>
        /// Retoure la date maximum d'un ensemble de dates.
        /// </summary>
        /// <param name="Dates"></param>
        /// <returns></returns>
        public static DateTime Max(params DateTime[] Dates)
        {
            // With no arguments the result is DateTime.MinValue.
            DateTime d = DateTime.MinValue;
            foreach (DateTime t in Dates)
                if (t > d)
                    d = t;
            return d;
        }

        /// <summary>
        /// Each value is 1 shifted left by its DayOfWeek number (Sunday 0 gives 1, Saturday 6 gives
        /// 64), so any set of allowed days fits in one int mask.
        /// </summary>
        [Flags]
        public enum JourBase : int
        {
            Dimanche = 1,
            Lundi = 2,
            Mardi = 4,
            Mercredi = 8,
            Jeudi = 16,
            Vendredi = 32,
            Samedi = 64
        }
        public static bool RetourJourOk(int Jours, DateTime Date)
        {
            bool b = false;
            // True when the bit for Date's weekday is set in Jours. Jours = 34 (Lundi 2 + Vendredi
            // 32) accepts Mondays and Fridays only.
            switch (Date.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    b = (Jours & (int)JourBase.Dimanche) != 0;
                    break;
                case DayOfWeek.Monday:
                    b = (Jours & (int)JourBase.Lundi) != 0;
                    break;
                case DayOfWeek.Tuesday:
                    b = (Jours & (int)JourBase.Mardi) != 0;
                    break;
                case DayOfWeek.Wednesday:
                    b = (Jours & (int)JourBase.Mercredi) != 0;
                    break;
                case DayOfWeek.Thursday:
                    b = (Jours & (int)JourBase.Jeudi) != 0;
                    break;
                case DayOfWeek.Friday:
                    b = (Jours & (int)JourBase.Vendredi) != 0;
                    break;
                case DayOfWeek.Saturday:
                    b = (Jours & (int)JourBase.Samedi) != 0;
                    break;
            }
            return b;
        }

        public static long ToUnixTime(this DateTime Date)
        {
            // DateTime subtraction ignores Kind, so Date is counted as if it were UTC. The cast
            // cuts fractional seconds toward zero, and dates before 1970 give negative values.
            return (long)(Date - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
