/*
 * Compares, sorts and sizes the rows of a BListView, and manages its checked and multi-selected
 * items. IRecherCheDansUneColonne compares one item against an object[] of search keys: it first
 * builds one typed value per level (tree mode) or per search column, then compares key by key.
 * myReverserClass rebuilds the list's ColonnesRecherche from the sortable columns when it is
 * built, and then orders two items column by column, with the reference field as a final tiebreak.
 * The multi-select methods share _ListCheck (keyed by the data cell just past the last column) and
 * _ListeMultiSelect, and guard them with _MutexMulti. AutoSzColTraitement measures column widths
 * in CalculTailles and writes them back in AppliqueTailles, which does nothing if the measuring
 * step reported an error.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using DalvaFen;
using TemplateObjet;
using RepGestionBase;
using VegaControl;
using TemplateObjet.API;
using DesignProgress;

namespace Listes {
    public partial class BListView : Control, IUpdateIU {
        #region Evenement

        /// <summary>
        /// IComparer whose Compare expects x to be a BListViewItem and y to be an object[] of
        /// search keys. Each key must already have the type its column format expects: double for
        /// numeric formats, DateTime for dates, an object[] for Masquer/MasquerCM/DefiniChaine, and
        /// an upper-case string for the default format.
        /// </summary>
        public class IRecherCheDansUneColonne : IComparer {
            /// <summary>
            /// Holds the item's values for the current Compare call and is cleared at the start of
            /// each call, so one instance cannot run two comparisons at the same time.
            /// </summary>
            private List<OInfoRecherche> _ListInfo = new List<OInfoRecherche>();
            private BListView _Liste;
            public IRecherCheDansUneColonne(BListView Liste) {
                _Liste = Liste;
            }

            #region IComparer Membres

            /// <summary>
            /// With no search columns the key loop is skipped and the result is 0. Otherwise the
            /// first key that differs decides the result, with its sign flipped for a descending
            /// entry. If every shared key matches, the item sorts after a request that has fewer
            /// keys than the item has values.
            /// </summary>
            public int Compare(object x, object y) {
                _ListInfo.Clear();
                // The request must be an object[]; any other type makes this cast throw
                // InvalidCastException.
                Object[] Request = (Object[])y;
                int iResult = 0;

                // The tree branch is chosen whenever TreeColumn is set, even though
                // _ColonnesRecherche is only checked for being non-empty here.
                if (_Liste._ColonnesRecherche.Count > 0) {
                    BListViewItem x2 = (BListViewItem)x;
                    List<BListViewItem> z;
                    /// <summary>
                    /// Mis en place du tableau Info recherche quon compare ensuite avec le tableau passer en parametre
                    /// </summary>
                    if (_Liste.TreeColumn != null) {
                        // Walks from the item up through its _Node chain to the root. The list is
                        // then read backwards, so index 0 is the root and the last entry is the
                        // item itself.
                        z = new List<BListViewItem>();
                        for (; x2 != null; x2 = x2._Node) {
                            z.Add(x2);
                        }

                        // k is the depth from the root. _OInfoRecherches[k] gives the format and
                        // direction for that level. Every level reads the same TreeColumn cell,
                        // each from its own node.
                        int k = 0;
                        for (int j = z.Count - 1; j >= 0; j--, k++) {
                            x2 = z[j];
                            if (k < _Liste._OInfoRecherches.Count) {
                                OInfoRecherche _OInfoRecherche = (OInfoRecherche)_Liste._OInfoRecherches[k];
                                switch (_OInfoRecherche.ColumnCasing) {
                                    case ColumnCasing.Integer:
                                    case ColumnCasing.Logical:
                                    case ColumnCasing.Long:
                                    case ColumnCasing.Real:
                                    case ColumnCasing.Monaie:
                                    case ColumnCasing.Pourcentage:
                                        double d = 0;
                                        try {
                                            // A value that cannot be converted to a double counts
                                            // as 0. For example, an empty cell in a Real column
                                            // compares as 0.0.
                                            d = Convert.ToDouble(x2.data[_Liste.TreeColumn.Index].donnee);
                                        } catch {
                                        }
                                        _ListInfo.Add(new OInfoRecherche((object)d, _OInfoRecherche.ColumnCasing, _OInfoRecherche.OrdreCroissant));
                                        break;
                                    case ColumnCasing.Date:
                                    case ColumnCasing.DateCivil:
                                    case ColumnCasing.DateCourte:
                                    case ColumnCasing.DateHeure:
                                        // Date formats are read from the cell's displayed text
                                        // through FormatDate.GetDate, not from the stored value.
                                        _ListInfo.Add(new OInfoRecherche((object)FormatDate.GetDate(x2.data[_Liste.TreeColumn.Index].Text), _OInfoRecherche.ColumnCasing, _OInfoRecherche.OrdreCroissant));
                                        break;

                                    case ColumnCasing.Time: //Time
                                        _ListInfo.Add(new OInfoRecherche((object)FormatDate.GetTime(x2.data[_Liste.TreeColumn.Index].Text), _OInfoRecherche.ColumnCasing, _OInfoRecherche.OrdreCroissant));
                                        break;
                                    default:
                                        _ListInfo.Add(new OInfoRecherche(x2.data[_Liste.TreeColumn.Index].donnee, _OInfoRecherche.ColumnCasing, _OInfoRecherche.OrdreCroissant));
                                        break;
                                }
                            } else {
                                // Levels deeper than the configured entries fall back to
                                // ascending, case-insensitive text. For example, a node three
                                // levels deep with two entries in _OInfoRecherches uses
                                // InsensitiveCase for its own level.
                                _ListInfo.Add(new OInfoRecherche(x2.data[_Liste.TreeColumn.Index].donnee, ColumnCasing.InsensitiveCase, true)); //InsensitiveCase
                            }
                        }
                    } else {
                        // Without a tree, one value is taken per search column, in search order.
                        // The lock keeps other code that locks the same list from changing it
                        // during the loop.
                        lock (_Liste._ColonnesRecherche) {
                            foreach (ORecherche oRecherche in _Liste._ColonnesRecherche) {
                                if (oRecherche.ColonneRecherche == null) {
                                    // A search entry with no column is given the first column in
                                    // original order. The assignment is stored on the entry, so it
                                    // persists after this call.
                                    oRecherche.ColonneRecherche = new Listes.BListView.myReverserClass.ColonneTri(_Liste.Columns.OriginalOrder[0]);
                                }

                                // These three formats use the cell's formatted text, because the
                                // key loop later splits that text into a quantity and a unit. All
                                // other formats use the raw stored value.
                                if (oRecherche.ColonneRecherche.FormatChamp == ColumnCasing.MasquerCM
                                    || oRecherche.ColonneRecherche.FormatChamp == ColumnCasing.Decimal
                                    || oRecherche.ColonneRecherche.FormatChamp == ColumnCasing.DefiniChaine
                                    ) {
                                    _ListInfo.Add(new OInfoRecherche(
                                        x2.data[oRecherche.ColonneRecherche.Index].formatText(oRecherche.ColonneRecherche),
                                        oRecherche.ColonneRecherche.FormatChamp,
                                        oRecherche.OrdreCroissant)
                                    );
                                } else {
                                    _ListInfo.Add(new OInfoRecherche(
                                        x2.data[oRecherche.ColonneRecherche.Index].donnee,
                                        oRecherche.ColonneRecherche.FormatChamp,
                                        oRecherche.OrdreCroissant));
                                }
                            }
                        }
                    }

                    /// <summary>
                    /// Comparaison
                    /// </summary>                
                    for (int i = 0; i < Request.Length; i++) {
                        // The request has more keys than the item has values, for example a
                        // three-key request against a node two levels deep. The item then sorts
                        // before the request when the order for that position is ascending, and
                        // after it when descending. In tree mode the order comes from
                        // _OInfoRecherches[i], or from its last entry when i is past its end.
                        // Otherwise it comes from the last value built.
                        if (i >= _ListInfo.Count) {
                            if (_Liste.TreeColumn != null && _Liste._OInfoRecherches.Count > 0) {
                                if (i < _Liste._OInfoRecherches.Count) {
                                    if (_Liste._OInfoRecherches[i].OrdreCroissant == true) {
                                        return -1;
                                    } else {
                                        return 1;
                                    }
                                } else {
                                    if (_Liste._OInfoRecherches[_Liste._OInfoRecherches.Count - 1].OrdreCroissant == true) {
                                        return -1;
                                    } else {
                                        return 1;
                                    }
                                }
                            } else {
                                if (_ListInfo[_ListInfo.Count - 1].OrdreCroissant == true) {
                                    return -1;
                                } else {
                                    return 1;
                                }
                            }
                        }
                        // When this switch is reached iResult is always 0, because any non-zero
                        // result from an earlier key has already returned. A swallowed exception
                        // below therefore leaves the key counted as equal.
                        OInfoRecherche aInfo = (OInfoRecherche)_ListInfo[i];
                        switch (aInfo.ColumnCasing) {
                            case ColumnCasing.Integer: //Integer
                            case ColumnCasing.Logical: //Logical
                            case ColumnCasing.Long: //Long
                            case ColumnCasing.Real: //Real
                            case ColumnCasing.Monaie: //Monaie
                            case ColumnCasing.Pourcentage: //Pourcentage
                                double xDouble = 0;
                                try {
                                    xDouble = Convert.ToDouble(aInfo.Donnee);
                                } catch {
                                }
                                // The request key is unboxed straight to double, so an int or
                                // decimal key throws InvalidCastException here instead of being
                                // converted.
                                iResult = xDouble.CompareTo((double)Request[i]);
                                break;
                            case ColumnCasing.Date: //date
                            case ColumnCasing.DateHeure: //date heure
                                try {
                                    // An item value that is null or not a DateTime counts as
                                    // DateTime.MinValue. If the request key is not a DateTime, the
                                    // exception is swallowed and the key counts as equal.
                                    DateTime xDate = DateTime.MinValue;
                                    if (aInfo.Donnee != null) {
                                        if (aInfo.Donnee is DateTime) {
                                            xDate = (DateTime)aInfo.Donnee;
                                        }
                                    }
                                    iResult = xDate.CompareTo((DateTime)Request[i]);
                                } catch {
                                }
                                break;
                            case ColumnCasing.DateCourte: //DateCourte    
                            case ColumnCasing.DateCivil:
                                try {
                                    DateTime xDate = DateTime.MinValue;
                                    if (aInfo.Donnee != null) {
                                        if (aInfo.Donnee is DateTime) {
                                            xDate = (DateTime)aInfo.Donnee;
                                        }
                                    }
                                    // Only the calendar date is compared. For example, 10:00 and
                                    // 18:00 on the same day are equal.
                                    iResult = xDate.Date.CompareTo(((DateTime)Request[i]).Date);
                                } catch {
                                }
                                break;
                            case ColumnCasing.Time: //Time
                                try {
                                    DateTime xDate = DateTime.MinValue;
                                    if (aInfo.Donnee != null) {
                                        if (aInfo.Donnee is DateTime) {
                                            xDate = (DateTime)aInfo.Donnee;
                                        }
                                    }
                                    // Only the time of day is compared, so the same hour on
                                    // different days is equal.
                                    iResult = ((System.DateTime)xDate).TimeOfDay.CompareTo(((System.DateTime)Request[i]).TimeOfDay);
                                } catch {
                                }
                                break;
                            case ColumnCasing.Masquer: //Masquer
                                // The stored value is an object[] whose first element is the
                                // number. If that element cannot be converted it counts as 0. The
                                // request key's first element has no such guard.
                                object[] aMasquer = (object[])aInfo.Donnee;
                                decimal a11;
                                try {
                                    a11 = Convert.ToDecimal(aMasquer[0]);
                                } catch {
                                    a11 = 0;
                                }
                                iResult = a11.CompareTo(Convert.ToDecimal(((object[])Request[i])[0]));
                                break;
                            case ColumnCasing.MasquerCM: //MasquerCM
                                // The formatted text is split once at the first space or dash into
                                // a quantity and a unit. For example, "12 kg" gives quantity 12
                                // and unit "kg", and "5-10 m" gives quantity 5 and unit "10 m". A
                                // null value throws at the split.
                                string aDonneeValeur = aInfo.Donnee as string;
                                string[] aDonneeSplit = aDonneeValeur.Split(new char[] { ' ', '-' }, 2);
                                double aDonneeQuantite = 0.0;
                                try {
                                    aDonneeQuantite = Convert.ToDouble(aDonneeSplit[0]);
                                } catch {
                                }
                                string aDonneeUnite = "";
                                if (aDonneeSplit.Length > 1) {
                                    int retByte = aDonneeValeur.IndexOf(' ');
                                    int retTiret = aDonneeValeur.IndexOf('-');
                                    // Whichever separator appears first marks where the unit
                                    // starts. For "3-a b", the space is at 3 and the dash at 1, so
                                    // the unit begins after the dash and is "a b".
                                    if ((retByte >= 0 && retTiret >= 0 && retTiret < retByte) || retByte < 0) {
                                        retByte = retTiret;
                                    }
                                    aDonneeUnite = aDonneeValeur.Substring(retByte + 1);
                                }

                                // The request key is an object[] of {quantity as double, unit}.
                                // The unit is compared only when the quantities are equal.
                                iResult = aDonneeQuantite.CompareTo((double)((Object[])Request[i])[0]);
                                if (iResult == 0) {
                                    if (((Object[])Request[i])[1] is string) {
                                        iResult = CompareChaine(aDonneeUnite, (string)((Object[])Request[i])[1]);
                                    } else {
                                        // When the request's unit is not a string, a unit that
                                        // passes IsNumeric is compared as a number and any other
                                        // unit as text. For example, unit "10" against 9.0
                                        // compares 10 with 9 and returns a positive result.
                                        if (aDonneeUnite.IsNumeric()) {
                                            iResult = Convert.ToDouble(aDonneeUnite).CompareTo((double)((Object[])Request[i])[1]);
                                        } else {
                                            iResult = CompareChaine(aDonneeUnite, Convert.ToString(((Object[])Request[i])[1]));
                                        }
                                    }
                                }
                                break;
                            // The request key here is a plain value converted directly to int, not
                            // an object[]. If either side fails to convert it counts as 0.
                            case ColumnCasing.DefiniChaineIn: //DefiniChaineIn
                                try {
                                    int xA = 0;
                                    try {
                                        // The row's code is the first element of its stored
                                        // value. A value that cannot be converted counts as 0.
                                        xA = Convert.ToInt32(((object[])aInfo.Donnee)[0]);
                                    } catch {
                                    }
                                    int xB = 0;
                                    try {
                                        xB = Convert.ToInt32(Request[i]);
                                    } catch {
                                    }
                                    iResult = xA.CompareTo(xB);
                                } catch {
                                }
                                break;

                            case ColumnCasing.DefiniChaine: //DefiniChaine
                                string DonneeValeur = aInfo.Donnee as string;
                                string[] aDonneeSplit2 = DonneeValeur.Split(new char[] { ' ', '-' }, 2);
                                double aDonneeQuantite2 = 0.0;
                                try {
                                    aDonneeQuantite2 = Convert.ToDouble(aDonneeSplit2[0]);
                                } catch {
                                }
                                string aDonneeUnite2 = "";
                                if (aDonneeSplit2.Length > 1) {
                                    int retByte = DonneeValeur.IndexOf(' ');
                                    int retTiret = DonneeValeur.IndexOf('-');
                                    if ((retByte >= 0 && retTiret >= 0 && retTiret < retByte) || retByte < 0) {
                                        retByte = retTiret;
                                    }
                                    aDonneeUnite2 = DonneeValeur.Substring(retByte + 1);
                                }
                                iResult = aDonneeQuantite2.CompareTo(Convert.ToDouble(((object[])Request[i])[0]));
                                if (iResult == 0 && Request[i] is object[]) {
                                    if (((object[])Request[i])[1] is string) {
                                        iResult = CompareChaine(aDonneeUnite2, (string)((Object[])Request[i])[1]);
                                    } else {
                                        if (aDonneeUnite2.IsNumeric()) {
                                            iResult = Convert.ToDouble(aDonneeUnite2).CompareTo(Convert.ToDouble(((Object[])Request[i])[1]));
                                        } else {
                                            iResult = CompareChaine(aDonneeUnite2, Convert.ToString(((Object[])Request[i])[1]));
                                        }
                                    }
                                }
                                break;
                            default:    //InsensitiveCase
                                // A null value is replaced on the stored entry, so it reads as
                                // empty text. The item text is upper-cased but the request key is
                                // not, so the caller must pass an upper-case key. For example,
                                // item "Dupont" matches request "DUPONT".
                                if (aInfo.Donnee == null) {
                                    aInfo.Donnee = "";
                                }
                                iResult = CompareChaine(Convert.ToString(aInfo.Donnee).ToUpper(), (String)Request[i]);
                                break;
                        }
                        // The first key that differs decides the result. Descending entries negate
                        // it.
                        if (iResult != 0) {
                            if (aInfo.OrdreCroissant) {
                                return iResult;
                            } else {
                                return -iResult;
                            }
                        }
                    }
                }
                // All request keys matched, but the item has more values than the request has
                // keys. For example, a one-key request against a node two levels deep that matches
                // at the root returns 1, placing the item after the request.
                if (((Array)Request).Length < _ListInfo.Count) {
                    return 1;
                }
                return iResult;
            }
            /// <summary>
            /// Uses string.CompareTo, which is culture-sensitive and case-sensitive. A null s1
            /// throws.
            /// </summary>
            private int CompareChaine(string s1, string s2) {
                return s1.CompareTo(s2);
            }
            #endregion
        }

        // Methode de comparaison utiliser avec les Arbres
        public class myReverserClass : IComparer {
            /// <summary>
            /// Column collection captured from the list at construction.
            /// </summary>
            private ListColumnHeader Columns;
            private BListView _List;
            /// <summary>
            /// Set by the constructor when the rebuilt sort order differs from the one it replaced.
            /// Read through Diff.
            /// </summary>
            private bool _Diff = false;
            public bool Diff {
                get { return _Diff; }
            }

            #region IComparer Membres
            /// <summary>
            /// Rebuilds the list's ColonnesRecherche under a lock. It adds each column that has
            /// AutoTrie set, is not NonVisible and is not hidden: ImageIndex 0 as ascending,
            /// ImageIndex 1 as descending. Columns with any other ImageIndex are left out. The
            /// order follows the Columns enumeration.
            /// </summary>
            public myReverserClass(BListView list) {
                lock (list.ColonnesRecherche) {
                    _List = list;
                    Columns = list.Columns;
                    List<ORecherche> aOrdreOld = new List<ORecherche>();
                    aOrdreOld.AddRange(list.ColonnesRecherche);
                    list.ColonnesRecherche.Clear();

                    foreach (BColumnHeader col in this.Columns) {
                        if (col.AutoTrie == true && !col.NonVisible && !col.IsCacher()) {
                            if (col.ImageIndex == 0) {
                                list.ColonnesRecherche.Add(new ORecherche(new ColonneTri(col), true));
                            } else if (col.ImageIndex == 1) {
                                list.ColonnesRecherche.Add(new ORecherche(new ColonneTri(col), false));
                            }
                        }
                    }

                    // A different number of sort columns is enough to mark the order as changed.
                    if (list.ColonnesRecherche.Count != aOrdreOld.Count) {
                        _Diff = true;
                        return;
                    }

                    for (int i = 0; i < list.ColonnesRecherche.Count; i++) {
                        // Entries are compared pairwise in order. The column check is a reference
                        // comparison between ColonneTri objects, and the direction check compares
                        // the flags. The first mismatch sets Diff.
                        if (aOrdreOld[i].ColonneRecherche != list.ColonnesRecherche[i].ColonneRecherche || aOrdreOld[i].OrdreCroissant != list.ColonnesRecherche[i].OrdreCroissant) {
                            _Diff = true;
                            return;
                        }
                    }
                }
            }

            /// <summary>
            /// Returns 0 for every pair while _List.Sortie is set. Otherwise it compares the cell
            /// at each sort column's Index in ColonnesRecherche order, then falls back to the
            /// reference field. Conversion failures in most formats fall back to comparing the
            /// formatted text.
            /// </summary>
            int IComparer.Compare(Object x, Object y) {
                if (_List.Sortie) {
                    return 0;
                }

                int compareData = 0;
                BListViewItem Item1 = (BListViewItem)x;
                BListViewItem Item2 = (BListViewItem)y;

                /// compare chaque item et retourne l'item compare
                for (int i = 0; i < _List.ColonnesRecherche.Count; i++) {
                    ColonneTri aColumn = _List.ColonnesRecherche[i].ColonneRecherche;
                    switch (aColumn.FormatChamp) {
                        case ColumnCasing.Integer: //Integer
                        case ColumnCasing.Long: //Long
                            try {
                                // Integer and Long compare the cell's Int64 value. If reading it
                                // throws, the formatted texts are compared with culture-sensitive
                                // String.Compare instead.
                                compareData = (Item1.data[aColumn.Index].Int64.CompareTo(Item2.data[aColumn.Index].Int64));
                            } catch {
                                compareData = String.Compare(Item1.data[aColumn.Index].formatText(aColumn), Item2.data[aColumn.Index].formatText(aColumn));
                            }
                            break;
                        case ColumnCasing.Logical: //Logical
                        case ColumnCasing.Real: //Real
                        case ColumnCasing.Monaie: //Monaie
                        case ColumnCasing.Pourcentage: //Pourcentage
                            try {
                                // Logical, Real, Monaie and Pourcentage convert the raw value to
                                // double. A value that cannot be converted sends the whole pair to
                                // the text comparison.
                                double xVal1 = Convert.ToDouble(Item1.data[aColumn.Index].donnee);
                                double xVal2 = Convert.ToDouble(Item2.data[aColumn.Index].donnee);
                                compareData = (xVal1.CompareTo(xVal2));
                            } catch {
                                compareData = String.Compare(Item1.data[aColumn.Index].formatText(aColumn), Item2.data[aColumn.Index].formatText(aColumn));
                            }
                            break;
                        case ColumnCasing.DateCourte: // date courte
                        case ColumnCasing.DateCivil: //date civil
                            // Short and civil dates compare only the date part. The cell's
                            // DateTime value is cast directly, with no fallback.
                            DateTime aDate1 = (DateTime)Item1.data[aColumn.Index].DateTime;
                            DateTime aDate2 = (DateTime)Item2.data[aColumn.Index].DateTime;
                            compareData = aDate1.Date.CompareTo(aDate2.Date);
                            break;
                        case ColumnCasing.Date: //date
                        case ColumnCasing.DateHeure: //date heure
                            DateTime aDate11 = (DateTime)Item1.data[aColumn.Index].DateTime;
                            DateTime aDate22 = (DateTime)Item2.data[aColumn.Index].DateTime;
                            compareData = aDate11.CompareTo(aDate22);
                            break;
                        case ColumnCasing.Time: //Time
                            DateTime attime = (DateTime)Item1.data[aColumn.Index].DateTime;
                            DateTime attime2 = (DateTime)Item2.data[aColumn.Index].DateTime;
                            compareData = attime.TimeOfDay.CompareTo(attime2.TimeOfDay);
                            break;
                        case ColumnCasing.Masquer: //Masquer
                            try {
                                decimal aMasquerValue1 = new decimal();
                                // Masquer compares the first stored element as a decimal. Any
                                // conversion error switches to the text comparison.
                                aMasquerValue1 = Convert.ToDecimal(Item1.data[aColumn.Index].Donnees[0]);
                                decimal aMasquerValue2 = new decimal();
                                aMasquerValue2 = Convert.ToDecimal(Item2.data[aColumn.Index].Donnees[0]);
                                compareData = aMasquerValue1.CompareTo(aMasquerValue2);
                            } catch {
                                compareData = String.Compare(Item1.data[aColumn.Index].formatText(aColumn), Item2.data[aColumn.Index].formatText(aColumn));
                            }
                            break;
                        case ColumnCasing.MasquerCM: //MasquerCM
                            // Each side is trimmed and split once at the first space or dash. An
                            // empty quantity counts as 0. Units are compared only when the
                            // quantities are equal and both sides have a unit. For example, "5 kg"
                            // against "5 g" compares "kg" with "g".
                            string[] spl1 = Item1.data[aColumn.Index].formatText(aColumn).Trim().Split(new char[] { ' ', '-' }, 2);
                            string[] spl2 = Item2.data[aColumn.Index].formatText(aColumn).Trim().Split(new char[] { ' ', '-' }, 2);
                            try {
                                double a = 0;
                                if (spl1[0] != "") {
                                    a = Convert.ToDouble(spl1[0]);
                                }
                                double b = 0;
                                if (spl2[0] != "") {
                                    b = Convert.ToDouble(spl2[0]);
                                }
                                compareData = a.CompareTo(b);
                                if (compareData == 0 && spl1.Length > 1 && spl2.Length > 1) {
                                    compareData = spl1[1].CompareTo(spl2[1]);
                                }
                            } catch {
                                compareData = String.Compare(Item1.data[aColumn.Index].formatText(aColumn), Item2.data[aColumn.Index].formatText(aColumn));
                            }
                            break;
                        case ColumnCasing.DefiniChaine: //DefiniChaine
                        case ColumnCasing.DefiniChaineIn:
                            // Both DefiniChaine formats compare the first stored element as a
                            // long. DBNull, or a value that cannot be converted, counts as 0.
                            long xValue1 = 0;
                            try {
                                object oo = Item1.data[aColumn.Index].Donnees[0];
                                if (oo != DBNull.Value) {
                                    xValue1 = Convert.ToInt64(oo);
                                }
                            } catch (Exception) {
                            }
                            long DefiniValue2 = 0;
                            try {
                                if (Item2.data[aColumn.Index].Donnees[0] != DBNull.Value) {
                                    DefiniValue2 = Convert.ToInt64(Item2.data[aColumn.Index].Donnees[0]);
                                }
                            } catch (Exception) {
                            }
                            compareData = xValue1.CompareTo(DefiniValue2);
                            break;
                        default: //InsensitiveCase
                            compareData = String.Compare(Item1.data[aColumn.Index].formatText(aColumn), Item2.data[aColumn.Index].formatText(aColumn));
                            break;
                    }
                    /// si il faut tout inverser
                    if (aColumn.ImageIndex == 0) {
                        if (compareData != 0) {
                            return compareData;
                        }
                    } else if (aColumn.ImageIndex == 1) {
                        if (compareData != 0) {
                            return -compareData;
                        }
                    }
                }

                // Verif si le champ de reference est Icomparer
                object ob1 = _List.GetChampDeReference(Item1);
                object ob2 = _List.GetChampDeReference(Item2);

                System.IComparable aIC1 = ob1 as System.IComparable;
                System.IComparable aIC2 = ob2 as System.IComparable;

                if (aIC1 != null && aIC2 != null) {
                    try {
                        compareData = aIC1.CompareTo(aIC2);
                    } catch {

                    }
                }

                return compareData;
            }

            /// <summary>
            /// A copy of a column header's sorting and display settings taken at construction.
            /// Index, FormatChamp, procStyle and CheckBox are readonly, so later changes to the
            /// header do not reach them.
            /// </summary>
            public class ColonneTri : IDonneeTransform {
                public readonly int Index;
                public readonly ColumnCasing FormatChamp;
                public int ImageIndex;
                public readonly ProcedureFormatage.PTransform procStyle;
                public readonly bool CheckBox;
                public string Nom;
                /// <summary>
                /// Stocke le context d'affichage des colonnes
                /// </summary>
                private object _ContextAffichage;
                /// <summary>
                /// Permet de savoir si la colonne est visible
                /// </summary>
                public bool Visible;
                /// <summary>
                /// retourne le context d'affichage
                /// </summary>
                public object ContextAffichage {
                    get { return this._ContextAffichage; }
                }
                /// <summary>
                /// Position d'affichage de la colonne
                /// </summary>
                public int PosIndex;
                /// <summary>
                /// Taille de la colonne
                /// </summary>
                public int SauvWidth;
                /// <summary>
                /// Si on dois trier en auto la colonne
                /// </summary>
                public bool AutoTrie;
                /// <summary>
                /// Retourne si la colonne doit etre affiché ou non
                /// </summary>
                public bool NonVisible;

                /// <summary>
                /// Visible is the opposite of IsCacher() at the time of the copy. ImageIndex is
                /// copied here too, which fixes the sort direction used by the comparer.
                /// </summary>
                public ColonneTri(BColumnHeader BColumnHeader) {
                    this.Index = BColumnHeader.Index; // Index de la colonne
                    this.FormatChamp = BColumnHeader.FormatChamp;
                    this.ImageIndex = BColumnHeader.ImageIndex;
                    this.procStyle = BColumnHeader.procStyle;
                    this.CheckBox = BColumnHeader.CheckBox;
                    this.Nom = BColumnHeader.Text;
                    this.PosIndex = BColumnHeader.PosIndex;
                    this.Visible = !BColumnHeader.IsCacher();
                    this.SauvWidth = BColumnHeader.SauvWidth;
                    this.AutoTrie = BColumnHeader.AutoTrie;
                    this._ContextAffichage = BColumnHeader.ContextAffichage;
                    this.NonVisible = BColumnHeader.NonVisible;
                }
                /// <summary>
                /// Leaves every field at its default, so Index is 0 and ContextAffichage is null.
                /// </summary>
                public ColonneTri() {
                }
            }
            #endregion
        }
        public class RightClickEventArgs {
            public Point MouseCoords;
            public bool CancelContextMenu;
        }
        public class TreeCheckStateChangeEventArgs {
            public BListViewItem ItemChanged;
        }

        public delegate void ContextMenuShowedEventHandler(BListView List, VegaControl.VMenuItemCollection ContextItems);
        public delegate void PChangeColonneDePlace(object sender, EventArgsColonneChange e);
        public delegate void PHeaderClickColumn(object sender, int Index);
        public delegate void PRechercheChanged(object sender, EventArgs e);
        public delegate void PEdit(object sender, EventArgsEdit e);
        public delegate void PSelectedIndexChanged(object sender, EventArgs e);

        #endregion //Evenement   
        #region Methodes

        #region Fonction Format pour Control OnPaint

        /// <summary>
        /// Composite format giving two decimal places with group separators, for example 1234.5
        /// becomes "1,234.50" under an English culture.
        /// </summary>
        protected static string _FormatDecimal = "{0:n2}";
        /// <summary>
        /// Static, so the same dictionary is shared by every BListView instance.
        /// </summary>
        static Dictionary<string, SizeF> DicFont = new Dictionary<string, SizeF>();
        #endregion

        #region Multi menu

        /// <summary>
        /// Checked items take priority. They are the items whose key cell (data[Columns.Count]) is
        /// in _ListCheck, returned once per key in Items order. If none remain, the method returns
        /// either the selected item alone or _ListeMultiSelect. In the latter case it first appends
        /// the current selection if that is missing and raises EvMultiSelectChange.
        /// </summary>
        public List<BListViewItem> GetMultiSelect() {

            BListViewItem aSelect;

            lock (_MutexMulti) {
                if (_ListCheck.Count > 0) {
                    Dictionary<object, bool> ThisKey = new Dictionary<object, bool>();
                    List<BListViewItem> ThisList = new List<BListViewItem>();
                    foreach (BListViewItem Item in this.Items) {
                        // ThisKey both removes duplicates and becomes the new check set. Two items
                        // with the same key yield only the first.
                        if (_ListCheck.ContainsKey(Item.data[this.Columns.Count].donnee) && ThisKey.ContainsKey(Item.data[this.Columns.Count].donnee) == false) {
                            ThisList.Add(Item);
                            ThisKey.Add(Item.data[this.Columns.Count].donnee, true);
                        }
                    }
                    // Keys no longer present in Items are dropped here, even when the result turns
                    // out empty. In that case _ListCheck becomes an empty dictionary.
                    this._ListCheck = ThisKey;
                    if (ThisList.Count > 0) {
                        return ThisList;
                    }
                }
            }
            // Runs outside the lock, so the fallback to the selection is not guarded by
            // _MutexMulti.
            aSelect = this.SelectedItem;

            // An empty multi-select list, or no current selection, gives a fresh list that holds
            // at most the selected item.
            if (_ListeMultiSelect.Count == 0 || aSelect == null) {
                List<BListViewItem> aResult = new List<BListViewItem>();
                if (aSelect != null) {
                    aResult.Add(this.SelectedItem);
                }
                return aResult;
            } else {
                if (this._ListeMultiSelect.IndexOf(aSelect) < 0) {
                    this._ListeMultiSelect.Add(aSelect);
                    if (this.EvMultiSelectChange != null) {
                        this.EvMultiSelectChange(this,EventArgs.Empty);
                    }
                }
                // Returns the field itself, so changes the caller makes to the returned list
                // change the control's multi-selection.
                return this._ListeMultiSelect;
            }
        }
        /// <summary>
        /// Same pruning of the check set as GetMultiSelect. The fallback returns _ListeMultiSelect
        /// unchanged, without adding the current selection or raising an event.
        /// </summary>
        public List<BListViewItem> GetMultiSelectCheck() {
            lock (_MutexMulti) {
                if (_ListCheck.Count > 0) {
                    Dictionary<object, bool> ThisKey = new Dictionary<object, bool>();
                    List<BListViewItem> ThisList = new List<BListViewItem>();
                    foreach (BListViewItem Item in this.Items) {
                        if (_ListCheck.ContainsKey(Item.data[this.Columns.Count].donnee) && ThisKey.ContainsKey(Item.data[this.Columns.Count].donnee) == false) {
                            ThisList.Add(Item);
                            ThisKey.Add(Item.data[this.Columns.Count].donnee, true);
                        }
                    }
                    this._ListCheck = ThisKey;
                    if (ThisList.Count > 0) {
                        return ThisList;
                    }
                }
            }
            return this._ListeMultiSelect;
        }
        /// <summary>
        /// Ignores the checked items and takes no lock. Otherwise it behaves like the selection
        /// fallback of GetMultiSelect, including appending the current selection and raising
        /// EvMultiSelectChange.
        /// </summary>
        public List<BListViewItem> GetMultiSelectNonCheck() {
            BListViewItem aSelect = this.SelectedItem;
            if (_ListeMultiSelect.Count == 0 || aSelect == null) {
                List<BListViewItem> aResult = new List<BListViewItem>();
                if (aSelect != null) {
                    aResult.Add(this.SelectedItem);
                }
                return aResult;
            } else {
                if (this._ListeMultiSelect.IndexOf(aSelect) < 0) {
                    this._ListeMultiSelect.Add(aSelect);
                    if (this.EvMultiSelectChange != null) {
                        this.EvMultiSelectChange(this, EventArgs.Empty);
                    }
                }
                return this._ListeMultiSelect;
            }
        }
        /// <summary>
        /// Removes the item from both the check set (by its key cell) and the multi-select list.
        /// Each event is raised only if something was removed, and both are raised while the lock
        /// is held.
        /// </summary>
        public void SetAnnuleMultiSelect(BListViewItem Item) {

            lock (_MutexMulti) {
                if (_ListCheck.ContainsKey(Item.data[this.Columns.Count].donnee) != false) {
                    this._ListCheck.Remove(Item.data[this.Columns.Count].donnee);

                    if (this.EvMultiSelectCheckChange != null) {
                        this.EvMultiSelectCheckChange(this,EventArgs.Empty);
                    }
                }

                if (this._ListeMultiSelect.IndexOf(Item) >= 0) {
                    this._ListeMultiSelect.Remove(Item);
                    if (this.EvMultiSelectChange != null) {
                        this.EvMultiSelectChange(this, EventArgs.Empty);
                    }
                }
            }
        }
        /// <summary>
        /// Lets outside code raise EvMultiSelectCheckChange after changing the checks itself.
        /// </summary>
        public void OnEvMultiSelectCheckChange() {
            if (this.EvMultiSelectCheckChange != null) {
                this.EvMultiSelectCheckChange(this, EventArgs.Empty);
            }
        }

        public void OnEvMultiSelectChange() {
            if (EvMultiSelectChange != null) {
                EvMultiSelectChange(this, EventArgs.Empty);
            }
        }

        public void OnEvCheckBoxChange(EventArgsCheckBox ev) {
            if (EvCheckBoxChange != null) {
                EvCheckBoxChange(this, ev);
            }
        }

        /// <summary>
        /// Clears both sets, raising each event only for a set that was not empty. It then repaints
        /// after releasing the lock.
        /// </summary>
        public void AnnuleMultiSelect() {

            lock (_MutexMulti) {
                if (this._ListCheck.Count > 0) {
                    _ListCheck.Clear();
                    if (this.EvMultiSelectCheckChange != null) {
                        this.EvMultiSelectCheckChange(this,EventArgs.Empty);
                    }
                }
                if (_ListeMultiSelect.Count > 0) {
                    _ListeMultiSelect.Clear();
                    if (this.EvMultiSelectChange != null) {
                        this.EvMultiSelectChange(this, EventArgs.Empty);
                    }
                }
            }
            Invalidate();
        }
        #endregion

        /// <summary>
        /// Re-raises the panel's check-box event with the list as sender, so handlers see the
        /// BListView instead of the inner panel.
        /// </summary>
        private void bPanel_EvCheckBoxChange(object sender, EventArgsCheckBox e) {
            if (this.EvCheckBoxChange != null) {
                EvCheckBoxChange(this, e);
            }
        }
        private void bPanel_EvTreeCheckBoxChange(object sender, EventArgsCheckBox e) {
            if (EvTreeCheckBoxChange != null) {
                EvTreeCheckBoxChange(this, e);
            }
        }
        /// <summary>
        /// Lays out the search panel. The text box fills the width left of the menu button, less a
        /// 4-pixel margin, limited to 0–300. For example, Width 500, Left 10 and a 20-pixel menu
        /// give 466, which is capped to 300. The menu width is reserved only when the header is
        /// visible and there is more than one column.
        /// </summary>
        protected internal virtual void OnRezisePanlRecherche() {
            int xRight = this.HeaderVisible && this.Columns.Count > 1 ? this.vPanelRecherche.bMenu.Width : 0;
            // The raw width is written first. The check below then writes the clamped value and
            // repaints only when clamping changed it.
            int xWTextBox = this.vPanelRecherche.vTextBoxRecherche.Width = this.Width - this.vPanelRecherche.vTextBoxRecherche.Left - 4 - xRight;
            if (xWTextBox < 0) {
                xWTextBox = 0;
            }
            xWTextBox = Math.Min(xWTextBox, 300);

            if (this.vPanelRecherche.vTextBoxRecherche.Width != xWTextBox) {
                this.vPanelRecherche.vTextBoxRecherche.Width = xWTextBox;
                this.Invalidate();
            }

            // Panel height is kept 6 pixels taller than the text box. The control repaints only
            // when it was different.
            if (this.vPanelRecherche.Height != this.vPanelRecherche.vTextBoxRecherche.Height + 6) {
                this.vPanelRecherche.Height = this.vPanelRecherche.vTextBoxRecherche.Height + 6;
                this.Invalidate();
            }
            int xLeft = this.Width - this.vPanelRecherche.bMenu.Width - 4;
            // The menu is shown as soon as there is one column, while space is reserved above only
            // from two columns.
            this.vPanelRecherche.bMenu.Visible = this.HeaderVisible && this.Columns.Count > 0;

            if (this.vPanelRecherche.bMenu.Left != xLeft) {
                this.vPanelRecherche.bMenu.Location = new System.Drawing.Point(xLeft, 0);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Acts only when the value really changed. The headers are shifted left by the scroll
        /// offset with layout suspended on both the control and bPanel, and the value is stored for
        /// the next comparison.
        /// </summary>
        private void bhScrollBar_ValueChanged(object sender, EventArgs e) {
            if (this.bhScrollBarOldValue != this.bhScrollBar.Value) {
                this.SuspendLayout();

                this.bPanel.SuspendLayout();

                this._CalculPosHeader(-this.bhScrollBar.Value);

                this.Invalidate();

                this.bPanel.ResumeLayout();
                this.ResumeLayout();

                this.Invalidate();

                this.bhScrollBarOldValue = this.bhScrollBar.Value;
            }
        }
        #region SupEnteteInfos

       

        /// <summary>
        /// Holds text, size, alignment, font, the linked column headers and a uniqueness flag for
        /// one entry. Text defaults to empty and alignment to middle-left.
        /// </summary>
        internal class _SupEnteteInfo {
            public string Text = "";
            public int Taille;
            public ContentAlignment SAlign = ContentAlignment.MiddleLeft;
            public System.Drawing.Font SFont;
            public int Lieur;
            public List<BColumnHeader> BColumnHeaders = new List<BColumnHeader>();
            public bool Unique;
        }


        #endregion

        /// <summary>
        /// Focuses the control before the search box. By default the search text is cleared first;
        /// pass false to keep it.
        /// </summary>
        public void FocusRecherche(bool reset = true) {

            this.Focus();

            if (reset) {
                this.vPanelRecherche.vTextBoxRecherche.Text = "";
            }
            this.vPanelRecherche.vTextBoxRecherche.Focus();
        }

        public void OnSelectedIndexChanged() {
            if (this.SelectedIndexChanged != null) {
                this.SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Delegates the pre-selection computation to the inner panel.
        /// </summary>
        public void PreSelectCalcule() {
            this.bPanel.PreSelectCalcule();
        }
        protected internal struct PosCol {

            public int Order;
            public int Width;
            public int StateImageIndex;
        }
        #endregion        
        #region Context menu remplissage

        /// <summary>
        /// Holds the inputs and results of one column auto-size job run through the progress
        /// framework. TailleColonne must have at least listcolonne.Count entries before
        /// CalculTailles runs. A null Table means every column is sized.
        /// </summary>
        private sealed class AutoSzColTraitement
        {
            public BListView Liste;
            public HashSet<int> Table;
            public List<BColumnHeader> listcolonne;
            public BColumnHeader treecolonne;
            public BListViewItem[] items;
            public int[] TailleColonne;

            /// <summary>
            /// For each visible column in the set, the width is the larger of the header size and
            /// the longest cell text plus indentation. A column whose cells are all empty gets 0.
            /// </summary>
            internal void CalculTailles(Traitment Source, ProgressStats Stats)
            {
                using (Graphics g = this.Liste.CreateGraphics())
                {
                    for (int i = 0; i < this.listcolonne.Count; i++)
                    {
                        if (this.Table == null || this.Table.Contains(this.listcolonne[i].Index))
                        {
                            if (!this.listcolonne[i].NonVisible && !this.listcolonne[i].IsCacher())
                            {
                                bool VideCouvert = true;
                                bool decalage = false;
                                // Starts from the header text width, rounded up to a whole pixel.
                                int SzMax = (int)Math.Ceiling((double)g.MeasureString(this.listcolonne[i].Text, this.listcolonne[i].Font).Width);
                                if (this.treecolonne == this.listcolonne[i])
                                {
                                    decalage = true;
                                }
                                if (this.listcolonne[i].MargeColumn.Right != 0)
                                {
                                    // The column's right margin is subtracted from the header
                                    // width, and the header image width is added when the column
                                    // has one.
                                    SzMax -= this.listcolonne[i].MargeColumn.Right;
                                }
                                if (this.listcolonne[i].ImageIndex != -1 && this.Liste._HeaderImageList != null)
                                {
                                    SzMax += this.Liste._HeaderImageList.Images[this.listcolonne[i].ImageIndex].Width;
                                }
                                Font[] lesfontscase = null;
                                bool Recherchebold = false;
                                lock (this.Liste.ColonnesRecherche)
                                {
                                    // When bold search highlighting is on and this is the first
                                    // search column, bold copies of each style font are built so
                                    // the measurement matches the bold drawing.
                                    if (this.Liste.ColonnesRecherche.Count > 0 && this.Liste._ActiveBoldRecherche && this.Liste.ColonnesRecherche[0].ColonneRecherche.Index == this.Liste._Columns[i].Index)
                                    {
                                        Recherchebold = true;
                                        lesfontscase = new Font[this.Liste.StyleCase.Count];
                                        int aposcase = 0;
                                        foreach (BStyle caseautorise in this.Liste.StyleCase)
                                        {
                                            lesfontscase[aposcase++] = new Font(caseautorise.Font, caseautorise.Font.Style | FontStyle.Bold);
                                        }
                                    }
                                }
                                // Fixed 8-pixel padding around the header content.
                                SzMax += 8;
                                string SzMaxtext = "";
                                int size = 0;
                                int Decalagectrl = 0;
                                Font MaxFont = null;
                                foreach (BListViewItem pat in this.items)
                                {
                                    // Items with fewer cells than this column's Index are skipped.
                                    if (pat.data.Length > this.listcolonne[i].Index)
                                    {
                                        string text2 = pat.data[this.listcolonne[i].Index].formatText(this.listcolonne[i]);
                                        // Only when the cell's Apparence is a valid index into
                                        // StyleCase does the item set the font and contribute an
                                        // indent. Other items still count toward the empty check
                                        // and the longest text.
                                        if ((int)pat.data[i].Apparence <= this.Liste.StyleCase.Count - 1)
                                        {
                                            BStyle acase = this.Liste.StyleCase[(int)pat.data[i].Apparence];
                                            MaxFont = acase.Font;
                                            if (text2 != "")
                                            {
                                                VideCouvert = false;
                                            }
                                            // The longest text is chosen by character count, not
                                            // pixel width. It is measured once at the end with the
                                            // font of the last styled item seen.
                                            if (SzMaxtext.Length < text2.Length)
                                            {
                                                SzMaxtext = text2;
                                            }
                                            int TmpSize = 0;
                                            // A style with an image adds one row height. In the
                                            // tree column each level adds the row height plus 2.
                                            // For example, level 2 with height 18 gives 40 pixels.
                                            // The largest indent across all items is kept.
                                            if (acase.ImageIndex != -1)
                                            {
                                                TmpSize += pat.Height;
                                            }
                                            if (Recherchebold)
                                            {
                                                MaxFont = lesfontscase[(int)pat.data[i].Apparence];
                                            }
                                            if (decalage)
                                            {
                                                TmpSize += pat.NiveauAbs * (pat.Height + 2);
                                            }
                                            if (Decalagectrl < TmpSize)
                                            {
                                                Decalagectrl = TmpSize;
                                            }
                                        }
                                        else
                                        {
                                            if (text2 != "")
                                            {
                                                VideCouvert = false;
                                            }
                                            if (SzMaxtext.Length < text2.Length)
                                            {
                                                SzMaxtext = text2;
                                            }
                                        }
                                    }
                                }
                                // Adds the list's TailleEspace on each side to the indent.
                                Decalagectrl += this.Liste.TailleEspace * 2;
                                if (MaxFont != null)
                                {
                                    // If no item had a valid style, MaxFont stays null and the
                                    // size is only the indent, so the header width usually wins.
                                    size = (int)Math.Ceiling((double)g.MeasureString(SzMaxtext, MaxFont).Width);
                                }
                                size += Decalagectrl;
                                if (size > SzMax)
                                {
                                    SzMax = size;
                                }
                                lesfontscase = null;
                                // A column whose cells are all empty records 0, and
                                // AppliqueTailles then leaves its current width alone.
                                if (!VideCouvert)
                                {
                                    this.TailleColonne[i] = SzMax;
                                }
                                else
                                {
                                    this.TailleColonne[i] = 0;
                                }
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Applies only when the measuring step raised no error, and never sets
            /// ExceptionHandled. Widths are written between BeginUpdate and EndUpdate, with
            /// EndUpdate in finally so it runs even if a write throws. EventResizeColonne is raised
            /// once afterwards.
            /// </summary>
            internal void AppliqueTailles(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error == null)
                {
                    this.Liste.BeginUpdate();
                    try
                    {
                        for (int i = 0; i < this.listcolonne.Count; i++)
                        {
                            // A size of 0 means the column was skipped or entirely empty, so its
                            // width is not changed.
                            if (this.TailleColonne[i] != 0)
                            {
                                this.listcolonne[i].Width = this.TailleColonne[i];
                            }
                        }
                    }
                    finally
                    {
                        this.Liste.EndUpdate();
                    }
                    if (this.Liste.EventResizeColonne != null)
                    {
                        this.Liste.EventResizeColonne(this.Liste, EventArgs.Empty);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Signature for a call that takes an item collection and a flag that requests ordering
        /// after the fill.
        /// </summary>
        private delegate void PInvokeItems(BListViewItemCollection Items, bool OrderListAfterFill);
    }
}
