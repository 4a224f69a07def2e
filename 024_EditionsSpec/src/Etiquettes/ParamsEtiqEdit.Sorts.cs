/*
 * Converts between sort keys of type SortEtiquettesStock and their stored text form, which is
 * integer codes joined by '*'. The two strings StringTri and StringIntercalaire hold the keys.
 * GetFields merges them into one ordered list of (key, flag) pairs, and the pairs overload of
 * SetField splits such a list back into the two strings. Together they let a caller edit the sort
 * order and the flagged keys as a single list.
 */
using System;
using System.Collections.Generic;

namespace EditionsSpec.Etiquettes
{
    partial class ParamsEtiqEdit
    {
        /// <summary>
        /// The three codes are parsed by Get or GetField, and the two strings are rewritten
        /// together by the pairs overload of SetField.
        /// </summary>
        public string StringTri = "0*4*1";
        public string StringIntercalaire = "0*4*1";

        public SortEtiquettesStock[] Get(string from)
        {
            // Empty pieces are dropped, so "0**4" and "*0*4*" both give two keys, and an empty
            // string gives an empty array.
            string[] triStr = from.Split(new[] { '*' }, StringSplitOptions.RemoveEmptyEntries);

            var builder = new Queue<SortEtiquettesStock>();
            // pour chaque clef de tri
            foreach (string tri in triStr)
            {
                // A code that is not a number makes int.Parse throw here, and the exception is not
                // caught. The cast does not check that the value is a defined member.
                builder.Enqueue((SortEtiquettesStock)int.Parse(tri));
            }
            return builder.ToArray();
        }

        public string Set(IEnumerable<SortEtiquettesStock> sortFields)
        {
            var builder = new System.Text.StringBuilder();
            foreach (var field in sortFields)
            {
                // A separator goes only before the second and later codes, so there is no leading
                // or trailing '*', and an empty sequence gives "".
                if (builder.Length > 0)
                    builder.Append('*');

                builder.Append(((int)field).ToString());
            }
            return builder.ToString();
        }

        public SortEtiquettesStock[] GetField(string from)
        {
            try
            {
                string[] champStr = from.Split(new[] { '*' }, StringSplitOptions.RemoveEmptyEntries);

                var builder = new Queue<SortEtiquettesStock>();
                // pour chaque clef de tri
                foreach (string champ in champStr)
                {
                    builder.Enqueue((SortEtiquettesStock)int.Parse(champ));
                }
                return builder.ToArray();
            }
            catch
            {
                // The same parse as Get, except that any failure, including a null string or a bad
                // number, falls back to Magasin, Modele, Taille.
                return new[] { SortEtiquettesStock.Magasin, SortEtiquettesStock.Modele, SortEtiquettesStock.Taille };
            }
        }

        public string SetField(IEnumerable<SortEtiquettesStock> sortFields)
        {
            var builder = new System.Text.StringBuilder();
            foreach (var field in sortFields)
            {
                if (builder.Length > 0)
                    builder.Append('*');

                builder.Append(((int)field).ToString());
            }
            return builder.ToString();
        }

        public IEnumerable<KeyValuePair<object, bool>> GetFields()
        {
            var done = new HashSet<SortEtiquettesStock>();
            var data = new List<KeyValuePair<object, bool>>();

            // The flagged keys come first with true. Then come the sort keys not yet listed, then
            // every other key from TriNormal, all with false. For example, intercalaire "2" and
            // tri "0*2*1" give (2,true), (0,false), (1,false), and then the rest.
            foreach (var currFld in GetField(StringIntercalaire))
            {
                data.Add(new KeyValuePair<object, bool>(currFld, true));
                done.Add(currFld);
            }
            foreach (var currFld in GetField(StringTri))
            {
                if (done.Contains(currFld))
                    continue;

                data.Add(new KeyValuePair<object, bool>(currFld, false));
                done.Add(currFld);
            }
            foreach (SortEtiquettesStock currFld in SortEtiquettesAttribute.TriNormal())
            {
                if (done.Contains(currFld))
                    continue;

                data.Add(new KeyValuePair<object, bool>(currFld, false));
                done.Add(currFld);
            }
            return data;
        }

        public void SetField(IEnumerable<KeyValuePair<object, bool>> sortFields)
        {
            var intercalairesFields = new List<SortEtiquettesStock>();
            var sortTypeFields = new List<SortEtiquettesStock>();

            foreach (var item in sortFields)
            {
                // Keys of any other type are skipped.
                if (item.Key is SortEtiquettesStock == false)
                    continue;

                // Every key joins the sort order in list order, and flagged keys also join the
                // flagged list.
                sortTypeFields.Add((SortEtiquettesStock)item.Key);
                if (item.Value == true)
                    intercalairesFields.Add((SortEtiquettesStock)item.Key);
            }
            StringIntercalaire = Set(intercalairesFields);
            StringTri = Set(sortTypeFields);
        }
    }
}
