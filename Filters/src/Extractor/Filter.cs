/*
 * Holds the user's choices for one category and turns them into an SQL condition on a given
 * column, and into XML. Filter keeps a default mode plus only the keys that differ from it.
 * DateFilter replaces that with a FilterDateData period, fixed or relative to today, and
 * DecimalFilter with a numeric test. Each subclass overrides HaveActiveFilter, GetSQL, ToXml,
 * FromXml and CopyFrom together, and GetSQL returns an empty string whenever the filter lets
 * everything through.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using DalvaFen;

namespace Filters.Extractor
{
    /// <summary>
    /// Le choix de l'utilisateur sur une catégorie de liste : un mode par défaut (tout inclure ou
    /// tout exclure) et les valeurs qui s'en écartent.
    /// </summary>
    public class Filter
    {
        public enum FilterMode
        {
            include,
            exclude
        }

        public readonly string Id;
        public FilterMode DefaultMode = FilterMode.include;
        /// <summary>
        /// Include and Exclude store only keys whose mode differs from DefaultMode; a key that
        /// matches the default is removed instead of stored.
        /// </summary>
        public readonly Dictionary<string, FilterMode> Datas = new Dictionary<string, FilterMode>();

        public Filter(string Id)
        {
            this.Id = Id;
        }

        public void IncludeAll()
        {
            Datas.Clear();
            DefaultMode = FilterMode.include;
        }

        public void ExcludeAll()
        {
            Datas.Clear();
            DefaultMode = FilterMode.exclude;
        }

        public void Include(string Key)
        {
            // Example: after ExcludeAll, Include("3") stores 3 as include; a later Exclude("3")
            // removes it, returning to excluding everything.
            if (DefaultMode == FilterMode.include) Datas.Remove(Key);
            else Datas[Key] = FilterMode.include;
        }

        public void Exclude(string Key)
        {
            if (DefaultMode == FilterMode.exclude) Datas.Remove(Key);
            else Datas[Key] = FilterMode.exclude;
        }

        public virtual bool HaveActiveFilter()
        {
            // An exclude default counts as active even with no keys, because it then lets nothing
            // through.
            return DefaultMode == FilterMode.exclude || Datas.Count > 0;
        }

        /// <summary>
        /// La condition sur la colonne, "" quand le filtre laisse tout passer.
        /// </summary>
        public virtual string GetSQL(string SQLField)
        {
            if (!HaveActiveFilter())
                return "";
            FilterMode other = DefaultMode == FilterMode.include ? FilterMode.exclude : FilterMode.include;
            // Collects the keys that go against the default; these are the ones named in the IN or
            // NOT IN list.
            List<object> keys = Datas.Where(d => d.Value == other).Select(d => (object)d.Key).ToList();
            // An include default keeps every row except the listed keys, so Datas {5: exclude}
            // gives field NOT IN (…) over key 5.
            if (DefaultMode == FilterMode.include)
                return SQLField + " NOT IN (" + StringSQL.GenerationIN(keys, true) + ")";
            // An exclude default with no included key matches no row, hence the literal false.
            if (keys.Count == 0)
                return "false";
            return SQLField + " IN (" + StringSQL.GenerationIN(keys, true) + ")";
        }

        public virtual XElement ToXml()
        {
            // Modes are written by enum name, which FromXml reads back with Enum.Parse.
            XElement x = new XElement("Filter", new XAttribute("id", Id), new XAttribute("default", DefaultMode));
            foreach (var data in Datas)
                x.Add(new XElement("Data", new XAttribute("key", data.Key), new XAttribute("mode", data.Value)));
            return x;
        }

        public virtual void FromXml(XElement x)
        {
            // A missing default attribute means include; a Data element without key or mode makes
            // the read throw.
            DefaultMode = (FilterMode)Enum.Parse(typeof(FilterMode), (string)x.Attribute("default") ?? "include");
            Datas.Clear();
            foreach (XElement d in x.Elements("Data"))
                Datas[(string)d.Attribute("key")] = (FilterMode)Enum.Parse(typeof(FilterMode), (string)d.Attribute("mode"));
        }

        public virtual void CopyFrom(Filter Source)
        {
            // Entries are copied into this filter's own dictionary, so later changes to the
            // source's dictionary do not reach it.
            DefaultMode = Source.DefaultMode;
            Datas.Clear();
            foreach (var data in Source.Datas)
                Datas[data.Key] = data.Value;
        }
    }

    /// <summary>
    /// Une période : fixée par l'utilisateur (datePerso) ou relative au jour du calcul.
    /// </summary>
    public class FilterDateData
    {
        public enum DateMode
        {
            none,
            datePerso,
            aujourdhui,
            hier,
            semaineEnCours,
            moisEnCours,
            moisPrecedent,
            anneeEnCours
        }

        public const DateMode None = DateMode.none;

        /// <summary>
        /// none means no period: CalculFiltreSQL then returns an empty string and DateFilter
        /// reports no active filter.
        /// </summary>
        public DateMode Mode = DateMode.none;
        public DateTime DatePersoDebut = DateTime.Today;
        public DateTime DatePersoFin = DateTime.Today;

        public void DefinirDates(DateTime Debut, DateTime Fin)
        {
            // Switches to a fixed period and keeps only the date part, so a time of day never
            // narrows the range.
            Mode = DateMode.datePerso;
            DatePersoDebut = Debut.Date;
            DatePersoFin = Fin.Date;
        }

        /// <summary>
        /// Premier jour de la période (sans heure).
        /// </summary>
        public DateTime CalculDateDebut()
        {
            DateTime today = DateTime.Today;
            switch (Mode)
            {
                case DateMode.datePerso: return DatePersoDebut.Date;
                case DateMode.aujourdhui: return today;
                case DateMode.hier: return today.AddDays(-1);
                // DayOfWeek counts from Sunday = 0, so adding 6 modulo 7 gives the days since
                // Monday: Monday 0, Wednesday 2, Sunday 6. The week therefore runs from Monday to
                // Sunday.
                case DateMode.semaineEnCours: return today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
                case DateMode.moisEnCours: return new DateTime(today.Year, today.Month, 1);
                // On the 15th of a month this gives the 1st of the month before.
                case DateMode.moisPrecedent: return new DateTime(today.Year, today.Month, 1).AddMonths(-1);
                case DateMode.anneeEnCours: return new DateTime(today.Year, 1, 1);
                default: return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Dernier jour de la période, compris (sans heure).
        /// </summary>
        public DateTime CalculDateFin()
        {
            DateTime today = DateTime.Today;
            switch (Mode)
            {
                case DateMode.datePerso: return DatePersoFin.Date;
                case DateMode.aujourdhui: return today;
                case DateMode.hier: return today.AddDays(-1);
                // Six days after the Monday start, which is the Sunday of the same week.
                case DateMode.semaineEnCours: return CalculDateDebut().AddDays(6);
                case DateMode.moisEnCours: return new DateTime(today.Year, today.Month, 1).AddMonths(1).AddDays(-1);
                // The day before the 1st of this month, which is the last day of the previous
                // month whatever its length.
                case DateMode.moisPrecedent: return new DateTime(today.Year, today.Month, 1).AddDays(-1);
                case DateMode.anneeEnCours: return new DateTime(today.Year, 12, 31);
                default: return DateTime.MaxValue.Date;
            }
        }

        /// <summary>
        /// "champ &gt;= début AND champ &lt; lendemain de la fin", "" sans période.
        /// </summary>
        public string CalculFiltreSQL(string SQLField)
        {
            if (Mode == DateMode.none)
                return "";
            DateTime fin = CalculDateFin();
            // For a one-day period on day D this gives field >= D AND field < D+1, so rows at any
            // time on D match.
            string sql = SQLField + " >= '" + StringSQL.FormatSQLDate(CalculDateDebut()) + "'";
            // The end is inclusive, so the SQL bound is the next day with a strict <. For the last
            // representable day there is no next day, so the upper bound is dropped rather than
            // overflowing.
            if (fin < DateTime.MaxValue.Date)
                sql += " AND " + SQLField + " < '" + StringSQL.FormatSQLDate(fin.AddDays(1)) + "'";
            return sql;
        }

        public void CopyFrom(FilterDateData Source)
        {
            Mode = Source.Mode;
            DatePersoDebut = Source.DatePersoDebut;
            DatePersoFin = Source.DatePersoFin;
        }
    }

    public class DateFilter : Filter
    {
        public readonly FilterDateData Date = new FilterDateData();

        public DateFilter(string Id) : base(Id) { }

        /// <summary>
        /// Only the period decides activity; these overrides ignore the inherited Datas.
        /// </summary>
        public override bool HaveActiveFilter()
        {
            return Date.Mode != FilterDateData.None;
        }

        public override string GetSQL(string SQLField)
        {
            return Date.CalculFiltreSQL(SQLField);
        }

        public override XElement ToXml()
        {
            // Both custom bounds are written even in a relative mode, so they survive a save and
            // reload whatever the mode.
            return new XElement("Filter", new XAttribute("id", Id), new XAttribute("date", Date.Mode),
                new XAttribute("debut", StringSQL.FormatSQLDate(Date.DatePersoDebut)), new XAttribute("fin", StringSQL.FormatSQLDate(Date.DatePersoFin)));
        }

        public override void FromXml(XElement x)
        {
            Date.Mode = (FilterDateData.DateMode)Enum.Parse(typeof(FilterDateData.DateMode), (string)x.Attribute("date") ?? "none");
            // The bounds are parsed with the yyyy-MM-dd pattern, so FormatSQLDate must have
            // written them in that form. A missing debut or fin makes the parse throw, while a
            // missing date attribute falls back to none.
            Date.DatePersoDebut = DateTime.ParseExact((string)x.Attribute("debut"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
            Date.DatePersoFin = DateTime.ParseExact((string)x.Attribute("fin"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        public override void CopyFrom(Filter Source)
        {
            // A source of another kind leaves this filter unchanged; DecimalFilter.CopyFrom
            // follows the same rule.
            DateFilter src = Source as DateFilter;
            if (src != null) Date.CopyFrom(src.Date);
        }
    }

    public enum FilterNumData
    {
        Aucun,
        Not_Null,
        StockDispo,
        Bornes
    }

    /// <summary>
    /// Un filtre sur une valeur numérique : non nulle, positive (stock disponible) ou entre deux bornes.
    /// </summary>
    public class DecimalFilter : Filter
    {
        /// <summary>
        /// Aucun is the inactive mode; each of the other three gives one condition, and only Bornes
        /// uses Minimum and Maximum.
        /// </summary>
        public FilterNumData _NumMode = FilterNumData.Aucun;
        public decimal Minimum;
        public decimal Maximum;

        public DecimalFilter(string Id) : base(Id) { }

        public override bool HaveActiveFilter()
        {
            return _NumMode != FilterNumData.Aucun;
        }

        public override string GetSQL(string SQLField)
        {
            switch (_NumMode)
            {
                // Not_Null treats NULL as 0, so rows holding NULL are left out along with zeros.
                case FilterNumData.Not_Null: return "COALESCE(" + SQLField + ", 0) <> 0";
                case FilterNumData.StockDispo: return SQLField + " > 0";
                // BETWEEN includes both bounds: Minimum 1 and Maximum 10 keep 1, 10 and everything
                // between.
                case FilterNumData.Bornes: return SQLField + " BETWEEN " + StringSQL.FormatSQLDecimal(Minimum) + " AND " + StringSQL.FormatSQLDecimal(Maximum);
                default: return "";
            }
        }

        public override XElement ToXml()
        {
            return new XElement("Filter", new XAttribute("id", Id), new XAttribute("num", _NumMode),
                new XAttribute("min", StringSQL.FormatSQLDecimal(Minimum)), new XAttribute("max", StringSQL.FormatSQLDecimal(Maximum)));
        }

        public override void FromXml(XElement x)
        {
            _NumMode = (FilterNumData)Enum.Parse(typeof(FilterNumData), (string)x.Attribute("num") ?? "Aucun");
            // Missing bounds read as 0, and a missing num attribute reads as Aucun.
            Minimum = StringSQL.SQLToDecimal((string)x.Attribute("min") ?? "0");
            Maximum = StringSQL.SQLToDecimal((string)x.Attribute("max") ?? "0");
        }

        public override void CopyFrom(Filter Source)
        {
            DecimalFilter src = Source as DecimalFilter;
            if (src == null) return;
            _NumMode = src._NumMode;
            Minimum = src.Minimum;
            Maximum = src.Maximum;
        }
    }
}
