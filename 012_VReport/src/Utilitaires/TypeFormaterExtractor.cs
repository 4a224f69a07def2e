/*
 * Splits an array of formatters into those that are of type T, which are returned, and the others,
 * which come back through Rest; both keep the input order.
 */
using System.Collections.Generic;
using VReport.Formaters;

namespace VReport.Utilitaires
{
    public class TypeFormaterExtractor<T>
        where T :  VReportFormater
    {
        /// <summary>
        /// A null entry fails the `is T` test, so it goes to Rest.
        /// </summary>
        public T[] Extract(VReportFormater[] List, out VReportFormater[] Rest)
        {
            List<T> _res = new List<T>();
            List<VReportFormater> _rRest = new List<VReportFormater>();

            foreach (VReportFormater f in List)
            {
                if (f is T)
                    _res.Add((T)f);
                else
                    _rRest.Add(f);
            }
            Rest = _rRest.ToArray();
            return _res.ToArray();
        }
    }
}
