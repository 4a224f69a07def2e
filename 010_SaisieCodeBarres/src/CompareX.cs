/*
 * Builds per-model, per-size comparisons between quantities expected from orders or store
 * movements and quantities captured by barcode. LoadBonsCde or LoadBonsMvt fills a new dictionary
 * keyed by no_critmod and then replaces the current one. AddCodeBarre, AddCodeBarresCde and
 * AddCodeBarresTra then add scanned quantities to the matching size entries. When a scanned model
 * was not expected, they load its rows on demand, and they add quantities whose code does not
 * resolve to CptBARInconnus. Every public method locks on the instance, so loads, scans and
 * GetList never interleave.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Listes;
using RepGestionBase;
using DalvaFen;
using RepGestionSQL;

namespace SaisieCodeBarres
{
    public class CompareX
    {
        /// <summary>
        /// Keyed by no_critmod. The load methods replace it with a newly built dictionary, and the
        /// Add methods change it in place through a local reference taken under the lock.
        /// </summary>
        private Dictionary<long, Comparaison> _DicComparaisons = new Dictionary<long, Comparaison>();

        /// <summary>
        /// Sum of scanned quantities whose code gave no model (or, outside AddCodeBarresTra, a zero
        /// size order). The load methods reset it to 0.
        /// </summary>
        private int _CptBARInconnus = 0;

        public int CptBARInconnus
        {
            get { return _CptBARInconnus; }
        }

        /// <summary>
        /// _Read reads these columns by position: no_critmod, code_modele, the four level labels,
        /// brand name, the two classification columns, no_libtaille, ordre and the size label. Each
        /// query appends its quantity columns after them, so reordering this list breaks every
        /// reader.
        /// </summary>
        private const string champs = "c.no_critmod, m.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, ma.nom, cl.t_coderef, cl.libelle, lt.no_libtaille, lt.ordre, lt.libelle ";
        /// <summary>
        /// Starts from modele and reaches libtaille through article's no_libtaille. With LEFT
        /// JOINs, a model with no article still yields a row, unless a WHERE clause on a joined
        /// column filters it out.
        /// </summary>
        private const string tables = "modele as m LEFT JOIN critmod as c USING(no_modele) LEFT JOIN niveau1 as n1 USING(no_niveau1) LEFT JOIN niveau2 as n2 USING(no_niveau2) LEFT JOIN niveau3 as n3 USING(no_niveau3) LEFT JOIN niveau4 as n4 USING(no_niveau4) LEFT JOIN marque as ma USING(no_marque) LEFT JOIN classification as cl USING(no_classification) LEFT JOIN article as a USING(no_critmod) LEFT JOIN libtaille as lt USING(no_libtaille) ";

        /// <summary>
        /// The first query adds each order detail's open quantity to Attendu and keeps only rows
        /// where it is positive. For example, qt_cde 10, qt_liv 3, qt_ann 2 adds 5, while 10, 6, 4
        /// gives 0 and is dropped. The second query fills the "autre" quantities. The field is
        /// replaced only after both queries have filled the local dictionary.
        /// </summary>
        public void LoadBonsCde(RepGestionBase.ContexteMetier ContexteMetier, List<long> No_Entcdes)
        {
            lock (this)
            {
                var dic = new Dictionary<long, Comparaison>();

                ContexteMetier.SQLReader(
                    String.Format("SELECT " + champs + ", d.qt_cde - d.qt_liv- d.qt_ann " + "FROM " + tables + "LEFT JOIN detcde as d USING(no_article) LEFT JOIN ligcde USING(no_ligcde) WHERE no_entcde IN({0}) and d.qt_cde - d.qt_liv- d.qt_ann > 0",
                    DalvaFen.StringSQL.GenerationIN(No_Entcdes)),
                    data => { _Read(dic, data); });
                // {0} appears twice. It covers movements of the given orders and of any order
                // sharing a non-empty tag with one of them. qt_lcde + qt_reliquat goes to
                // AttenduAutre and qt_liv to SaisieAutre.
                ContexteMetier.SQLReader(
                    String.Format("SELECT " + champs + ", d.qt_lcde + d.qt_reliquat, d.qt_liv " + "FROM " + tables + "LEFT JOIN detmvt as d USING(no_article) LEFT JOIN detcde USING(no_detcde) LEFT JOIN ligmvt USING(no_ligmvt) LEFT JOIN entmvt USING(no_entmvt) LEFT JOIN entcde as e USING(no_entcde) WHERE e.tag IN(SELECT tag FROM entcde WHERE tag != '' and tag is not null and no_entcde IN({0})) or no_entcde IN({0})",
                    DalvaFen.StringSQL.GenerationIN(No_Entcdes)),
                    data => { _Read(dic, data, true); });

                // Replacing the field drops any scans added since the previous load.
                _DicComparaisons = dic;

                _CptBARInconnus = 0;
            }
        }

        /// <summary>
        /// Selects a constant 0 as the quantity, so _Read creates the model and size entry with
        /// Attendu unchanged. This lets an unexpected scan still get labels and show up as a
        /// difference. The filter keeps only the scanned size.
        /// </summary>
        private void LoadBonsModele(RepGestionBase.ContexteMetier ContexteMetier, long no_critmod, long no_libtaille, Dictionary<long, Comparaison> DicComparaisons)
        {
            ContexteMetier.SQLReader(
                   String.Format("SELECT " + champs + ", 0 " + "FROM " + tables
                   + String.Format(" WHERE no_critmod = {0} and a.no_libtaille = {1} ", no_critmod, no_libtaille)),
                   data => { _Read(DicComparaisons, data); });
        }

        /// <summary>
        /// Same pattern as LoadBonsCde, but for store movements and with a single query. The open
        /// quantity is qt_cde - qt_mvtcde - qt_a, and only positive values are kept. No "autre"
        /// quantities are loaded.
        /// </summary>
        public void LoadBonsMvt(RepGestionBase.ContexteMetier ContexteMetier, List<long> No_MvtMagasins)
        {
            lock (this)
            {
                var dic = new Dictionary<long, Comparaison>();

                ContexteMetier.SQLReader(
                    String.Format("SELECT " + champs + ", d.qt_cde - d.qt_mvtcde - d.qt_a " + "FROM " + tables + "LEFT JOIN mvtdet as d USING(no_article) LEFT JOIN mvtlig USING(no_mvtlig) WHERE no_mvtmagasin IN({0}) and d.qt_cde - d.qt_mvtcde - d.qt_a > 0",
                    DalvaFen.StringSQL.GenerationIN(No_MvtMagasins)),
                    data => { _Read(dic, data); });

                _DicComparaisons = dic;

                _CptBARInconnus = 0;
            }
        }

        /// <summary>
        /// Creates the Comparaison and TailleDiff on first sight. On every row it overwrites the
        /// descriptive fields and adds the quantities. Sizes are keyed by ordre, not by
        /// no_libtaille, so two rows of one model with the same ordre, say 5 and 3, end with
        /// Attendu 8 on one entry. With autre set, it reads two quantity columns instead of one.
        /// </summary>
        private void _Read(Dictionary<long, Comparaison> Comparaisons, SQLReaderResult data, bool autre = false)
        {
            int j = 0;
            long no_critmod = data.DataReader.GetInt64(j++);

            if (!Comparaisons.ContainsKey(no_critmod))
            {
                Comparaisons.Add(no_critmod, new Comparaison());
            }
            Comparaison comp = Comparaisons[no_critmod];
            comp.CodeModele = data.DataReader.GetString(j++);
            comp.Niveau1 = data.DataReader.GetString(j++);
            comp.Niveau2 = data.DataReader.GetString(j++);
            comp.Niveau3 = data.DataReader.GetString(j++);
            comp.Niveau4 = data.DataReader.GetString(j++);
            comp.Marque = data.DataReader.GetString(j++);
            // Element 0 is the classification's t_coderef and element 1 its libelle.
            comp.RFS = new[] { data.DataReader.GetString(j++), data.DataReader.GetString(j++) };

            long no_LibTaille = data.DataReader.GetInt64(j++);
            int e_order = data.DataReader.GetInt32(j++);
            if (!comp.TailleDiffs.ContainsKey(e_order))
            {
                comp.TailleDiffs.Add(e_order, new TailleDiff());
            }

            var td = comp.TailleDiffs[e_order];
            td.Libelle = data.DataReader.GetString(j++);
            if (autre)
            {
                td.AttenduAutre += data.DataReader.GetInt32(j++);
                td.SaisieAutre += data.DataReader.GetInt32(j++);
            }
            else
            {
                td.Attendu += data.DataReader.GetInt32(j++);
            }
            td.Order = e_order;
            td.No_LibTaille = no_LibTaille;
        }

        /// <summary>
        /// The code is trimmed, stripped of leading zeros and escaped for a quoted SQL literal, so
        /// " 00123 " is looked up as "123". If several rows match, the last one read wins. If none
        /// match, no_critmod and order stay 0 and the quantity counts as unknown.
        /// </summary>
        public void AddCodeBarre(ContexteMetier ContexteMetier, string code, int qte)
        {
            lock (this)
            {
                Dictionary<long, Comparaison> comparaisons = _DicComparaisons;
                long no_critmod = 0;
                int order = 0;
                long no_LibTaille = 0;
                string Libelle = "";
                ContexteMetier.SQLReader(String.Format("SELECT cc.no_critmod, ordre, cc.no_libtaille, libtaille.libelle FROM code LEFT JOIN critcode as cc  USING(no_code) LEFT JOIN libtaille USING(no_libtaille) WHERE code = '{0}' ", code.Trim().TrimStart('0').Replace("\\", "\\\\").Replace("'", "''")),
                    data =>
                    {
                        int j = 0;
                        no_critmod = data.DataReader.GetInt64(j++);
                        order = data.DataReader.GetInt32(j++);
                        no_LibTaille = data.DataReader.GetInt64(j++);
                        Libelle = data.DataReader.GetString(j++);
                    });
                // A size order of 0 is treated like a missing model.
                if (no_critmod != 0 && order != 0)
                {
                    if (!comparaisons.ContainsKey(no_critmod))
                    {
                        // If this query returns no row, the model stays absent, and the scan is
                        // neither added nor counted as unknown.
                        LoadBonsModele(ContexteMetier, no_critmod, no_LibTaille, comparaisons);
                    }
                    if (comparaisons.ContainsKey(no_critmod))
                    {
                        if (comparaisons[no_critmod].TailleDiffs.ContainsKey(order))
                        {
                            comparaisons[no_critmod].TailleDiffs[order].Saisie += qte;
                            return;
                        }
                        else
                        {
                            // A size not loaded for this model gets Saisie equal to the scan and
                            // Attendu 0, so IsErreur reports it.
                            comparaisons[no_critmod].TailleDiffs.Add(order, new TailleDiff());
                            comparaisons[no_critmod].TailleDiffs[order].Saisie = qte;
                            comparaisons[no_critmod].TailleDiffs[order].No_LibTaille = no_LibTaille;
                            comparaisons[no_critmod].TailleDiffs[order].Order = order;
                            comparaisons[no_critmod].TailleDiffs[order].Libelle = Libelle;
                            return;
                        }
                    }
                }
                else
                {
                    _CptBARInconnus += qte;
                }
            }
        }

        /// <summary>
        /// Applies the AddCodeBarre logic to every non-quarantined line of one reception (qte_d per
        /// line). The query runs while a connection from GetNewConnexion is held, and that
        /// connection is disposed at the end. LoadBonsModele runs inside the row callback, so a
        /// nested query can start while rows are still being read.
        /// </summary>
        public void AddCodeBarresCde(ContexteMetier ContexteMetier, long no_entrecbar)
        {
            lock (this)
            {
                using (ContexteMetier.GetNewConnexion())
                {
                    Dictionary<long, Comparaison> dictemp = _DicComparaisons;
                    ContexteMetier.SQLReader(String.Format("SELECT cc.no_critmod, ordre, cc.no_libtaille, libtaille.libelle, qte_d  FROM  reccode as dc LEFT JOIN code USING(code) LEFT JOIN critcode as cc  USING(no_code) LEFT JOIN libtaille USING(no_libtaille)  LEFT JOIN entrecbar USING(no_entrecbar) WHERE no_entrecbar = {0} and dc.quarantaine = 0", no_entrecbar),
                        data =>
                        {
                            int j = 0;
                            long no_critmod = data.DataReader.GetInt64(j++);
                            int order = data.DataReader.GetInt32(j++);
                            long no_LibTaille = data.DataReader.GetInt64(j++);
                            string Libelle = data.DataReader.GetString(j++);
                            int qte = data.DataReader.GetInt32(j++);
                            if (no_critmod != 0 && order != 0)
                            {
                                if (!dictemp.ContainsKey(no_critmod))
                                {
                                    LoadBonsModele(ContexteMetier, no_critmod, no_LibTaille, dictemp);
                                }
                                if (dictemp.ContainsKey(no_critmod))
                                {
                                    if (dictemp[no_critmod].TailleDiffs.ContainsKey(order))
                                    {
                                        dictemp[no_critmod].TailleDiffs[order].Saisie += qte;
                                        // This return only ends the callback for the current row.
                                        // Reading continues with the next row.
                                        return;
                                    }
                                    else
                                    {
                                        dictemp[no_critmod].TailleDiffs.Add(order, new TailleDiff());
                                        dictemp[no_critmod].TailleDiffs[order].Saisie = qte;
                                        dictemp[no_critmod].TailleDiffs[order].No_LibTaille = no_LibTaille;
                                        dictemp[no_critmod].TailleDiffs[order].Order = order;
                                        dictemp[no_critmod].TailleDiffs[order].Libelle = Libelle;
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                _CptBARInconnus += qte;
                            }
                        });
                }
            }
        }

        /// <summary>
        /// Same as AddCodeBarresCde but reads tracode lines of one enttrabar. Here the local
        /// dictionary reference is taken before the connection is opened.
        /// </summary>
        public void AddCodeBarresTra(ContexteMetier ContexteMetier, long no_enttrabar)
        {
            lock (this)
            {
                Dictionary<long, Comparaison> dictemp = _DicComparaisons;
                using (ContexteMetier.GetNewConnexion())
                {
                    ContexteMetier.SQLReader(String.Format("SELECT cc.no_critmod, ordre, cc.no_libtaille, libtaille.libelle, qte_d  FROM  tracode as dc LEFT JOIN code USING(code) LEFT JOIN critcode as cc  USING(no_code) LEFT JOIN libtaille USING(no_libtaille) LEFT JOIN enttrabar USING(no_enttrabar)  WHERE no_enttrabar = {0} and dc.quarantaine = 0", no_enttrabar),
                          data =>
                          {
                              int j = 0;
                              long no_critmod = data.DataReader.GetInt64(j++);
                              int order = data.DataReader.GetInt32(j++);
                              long no_LibTaille = data.DataReader.GetInt64(j++);
                              string Libelle = data.DataReader.GetString(j++);
                              int qte = data.DataReader.GetInt32(j++);
                              // Only the model is tested here. A row with size order 0 is still
                              // added, under size key 0, instead of being counted as unknown.
                              if (no_critmod != 0)
                              {
                                  if (!dictemp.ContainsKey(no_critmod))
                                  {
                                      LoadBonsModele(ContexteMetier, no_critmod, no_LibTaille, dictemp);
                                  }
                                  if (dictemp.ContainsKey(no_critmod))
                                  {
                                      if (dictemp[no_critmod].TailleDiffs.ContainsKey(order))
                                      {
                                          dictemp[no_critmod].TailleDiffs[order].Saisie += qte;
                                          return;
                                      }
                                      else
                                      {
                                          dictemp[no_critmod].TailleDiffs.Add(order, new TailleDiff());
                                          dictemp[no_critmod].TailleDiffs[order].Saisie = qte;
                                          dictemp[no_critmod].TailleDiffs[order].No_LibTaille = no_LibTaille;
                                          dictemp[no_critmod].TailleDiffs[order].Order = order;
                                          dictemp[no_critmod].TailleDiffs[order].Libelle = Libelle;
                                          return;
                                      }
                                  }
                              }
                              else
                              {
                                  _CptBARInconnus += qte;
                              }
                          });
                }
            }
        }

        /// <summary>
        /// Returns a new list, but the Comparaison objects in it are the ones held in the
        /// dictionary, so later scans change them.
        /// </summary>
        public List<Comparaison> GetList()
        {
            lock (this)
            {
                List<Comparaison> List = new List<Comparaison>();

                List.AddRange(_DicComparaisons.Values);

                return List;
            }
        }

        /// <summary>
        /// One model with its labels and its size entries keyed by size order.
        /// </summary>
        public class Comparaison
        {
            public string CodeModele;
            public string Niveau1;
            public string Niveau2;
            public string Niveau3;
            public string Niveau4;
            public string[] RFS;
            public string Marque;

            public Dictionary<int, TailleDiff> TailleDiffs = new Dictionary<int, TailleDiff>();

            /// <summary>
            /// Returns true at the first size where Attendu differs from Saisie or AttenduAutre
            /// from SaisieAutre. For example, Attendu 5 and Saisie 4 gives true. A model with no
            /// sizes gives false.
            /// </summary>
            public bool IsErreur()
            {
                foreach (CompareX.TailleDiff tailleDiff in this.TailleDiffs.Values)
                {
                    if (tailleDiff.Attendu != tailleDiff.Saisie || tailleDiff.AttenduAutre != tailleDiff.SaisieAutre)
                        return true;
                }
                return false;
            }
            /// <summary>
            /// Returns true only when every size has some non-zero "autre" quantity and zero
            /// regular quantities. Any size with regular quantities or with no "autre" quantities
            /// makes it false. With no sizes at all it returns true.
            /// </summary>
            public bool IsAutre()
            {
                foreach (CompareX.TailleDiff tailleDiff in this.TailleDiffs.Values)
                {
                    if ((tailleDiff.AttenduAutre == 0 && tailleDiff.SaisieAutre == 0) || (tailleDiff.Attendu != 0 || tailleDiff.Saisie != 0))
                        return false;
                }
                return true;
            }

            /// <summary>
            /// Returns true as soon as one size has only "autre" quantities. For example,
            /// AttenduAutre 2 with Attendu 0 and Saisie 0 gives true, whatever the other sizes
            /// hold.
            /// </summary>
            public bool IsAutrePossible()
            {
                foreach (CompareX.TailleDiff tailleDiff in this.TailleDiffs.Values)
                {
                    if ((tailleDiff.AttenduAutre != 0 || tailleDiff.SaisieAutre != 0) && (tailleDiff.Attendu == 0 && tailleDiff.Saisie == 0))
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Quantities for one size of one model. Attendu and Saisie come from the loaded documents
        /// and from the scans. AttenduAutre and SaisieAutre are only filled by LoadBonsCde's tagged
        /// movement query.
        /// </summary>
        public class TailleDiff
        {
            public int Attendu;
            public int Saisie;
            public int AttenduAutre;
            public int SaisieAutre;
            public long No_LibTaille;
            public int Order;
            public string Libelle;

            /// <summary>
            /// Looks only at the "autre" pair, whatever the regular quantities are.
            /// </summary>
            public bool IsAutre()
            {
                return (AttenduAutre != 0 || SaisieAutre != 0);
            }

            /// <summary>
            /// With autre set, it adds the two expected quantities: Attendu 4 and AttenduAutre 2
            /// give 6.
            /// </summary>
            public int GetAttendu(bool autre)
            {
                if (autre) return Attendu + AttenduAutre;
                else return Attendu;
            }

            /// <summary>
            /// With autre set, it adds the two captured quantities: Saisie 3 and SaisieAutre 1 give
            /// 4.
            /// </summary>
            public int GetSaisie(bool autre)
            {
                if (autre) return Saisie + SaisieAutre;
                else return Saisie;
            }
        }

    }
}
