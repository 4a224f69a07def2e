/*
 * Draws three charts of sales and store-entry counts for the sales headers picked in a
 * BlockDePassage control, each beside the same figures for the period one year earlier. When the
 * block raises its command event, _Lecture looks at the selected tab and builds SQL text from
 * blockDePassage1.Commande() and CommandeN_1(). It runs that SQL inside SGBDM.Action and merges
 * the rows into one record per hour or weekday, through RechecheCA or RechecheIndice. CalculListe
 * or CalculIndice then turns those records into chart series. Changing tab switches the block's
 * week mode on or off and calls its Lecture again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ObnoTor;
using DesignProgress;
using LienSGBDM;
using DalvaFen;
using RepGestionBase;
using VegaControl;
using VegaControl.Rounder;
using System.Globalization;
using RepGestionSQL;
using LoadResources;
using VReport.Graphs.TypeDonnees;
using VReport.Graphs;
using System.Drawing;

namespace Ventes.Statistiques
{
    /// <summary>
    /// Three-tab statistics form: hourly revenue, hourly indices and weekday indices, each compared
    /// with the prior year.
    /// </summary>
    public class AnalyseCaTrancheHoraire : VForm
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Supplies the sales header list that goes into every query's IN clause, and raises
        /// EvActionCommande to start a reload.
        /// </summary>
        private BlockDePassage blockDePassage1;
        private VegaControl.Templates.VButtonTemplate vClose;
        private VegaControl.VTabControl vTabControl1;
        private VegaControl.VTabPage vTabPage1;
        private VegaControl.VTabPage vTabPage2;
        private VegaControl.VTabPage vTabPage3;
        /// <summary>
        /// One chart per tab: statistique1 for hourly revenue, statistique2 for hourly indices,
        /// statistique3 for weekday indices.
        /// </summary>
        private GraphStat.Statistique statistique1;
        private GraphStat.Statistique statistique2;
        private GraphStat.Statistique statistique3;

        public AnalyseCaTrancheHoraire()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The register bounds are reduced modulo 100 on the caller's own object, so 1203 becomes 3
        /// and 45 stays 45. The parameters must be assigned before the block's first Lecture, and
        /// only after that read is the prior-year flag set.
        /// </summary>
        public AnalyseCaTrancheHoraire(ParameCaisse ParameCaisse)
            : this()
        {
            ParameCaisse.CaisseDeb = ParameCaisse.CaisseDeb % 100;
            ParameCaisse.CaisseFin = ParameCaisse.CaisseFin % 100;

            blockDePassage1.ParameCaisse = ParameCaisse;
            blockDePassage1.Lecture();

            blockDePassage1.AnneeN_1 = true;
        }

        private void vClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Each command from the block reloads the chart of the tab that is currently shown.
        /// </summary>
        private void blockDePassage1_EvActionCommande(object sender, CommandeEventArgs e)
        {
            _Lecture(e.Commande);
        }

        /// <summary>
        /// Works on the selected tab index: 0 gives the hourly revenue chart, while 1 and 2 share
        /// one path in which the index, kept in action, picks grouping by hour or by weekday. Any
        /// other index does nothing.
        /// </summary>
        private void _Lecture(string Commande)
        {
            int action = vTabControl1.SelectedIndex;
            switch (action)
            {
                case 0:
                    // The SQL text is built before SGBDM.Action is called. The first delegate runs
                    // it against the context it receives and fills the two lists captured below.
                    // The second delegate reads those lists, so it depends on the first having
                    // filled them.
                    StringBuilder sbcaCommande = RechercheCA(blockDePassage1.Commande());
                    StringBuilder sbpassageCommande = RecherchePassage(blockDePassage1.Commande());

                    StringBuilder sbcaCommandeN_1 = RechercheCA(blockDePassage1.CommandeN_1());
                    StringBuilder sbpassageCommandeN_1 = RecherchePassage(blockDePassage1.CommandeN_1());

                    List<CAHeure> listeheure = null;
                    List<CAHeure> listeheureN_1 = null;

                    SGBDM.Action(FindForm(), delegate(ContexteFrontEnd c)
                        {
                            listeheure = RechecheCA(c, sbcaCommande, sbpassageCommande);
                            listeheureN_1 = RechecheCA(c, sbcaCommandeN_1, sbpassageCommandeN_1);
                        },
                        delegate(Traitment t)
                        {
                            // Calcul la taille de l'affichage du C.A
                            string format = "0.00";
                            // RechecheCA always seeds the hours 8 to 21, so each list it returns
                            // holds at least 14 entries. The currency symbol is the first
                            // non-empty one in the current period, and the prior year is searched
                            // only when the current period has none.
                            if (listeheure.Count > 0 || listeheureN_1.Count > 0)
                            {
                                string symbole = "";
                                foreach (CAHeure heure in listeheure)
                                {
                                    if (heure.Symbole != "")
                                    {
                                        symbole = heure.Symbole;
                                        break;
                                    }
                                }
                                if (symbole == "")
                                {
                                    foreach (CAHeure heure in listeheureN_1)
                                    {
                                        if (heure.Symbole != "")
                                        {
                                            symbole = heure.Symbole;
                                            break;
                                        }
                                    }
                                }

                                // The current culture is cloned so that it is not changed. Group
                                // separators are removed and the decimal count comes from the user
                                // setting. A sample zero is then formatted, and every ',' becomes
                                // '.' because in a .NET custom format '.' is the decimal
                                // placeholder. For example, with 2 decimals, the symbol € and a
                                // culture that prints "0,00 €", the result is the format "0.00 €".
                                NumberFormatInfo info = (NumberFormatInfo)NumberFormatInfo.CurrentInfo.Clone();
                                info.CurrencySymbol = symbole;
                                info.CurrencyGroupSeparator = "";
                                info.CurrencyDecimalDigits = Parametre.CurrentUser.Params.LocalComportement.TailleDecimal;
                                format = string.Format(info, "{0:c}", 0.00M).Replace(',', '.');
                            }

                            // Three series per period: revenue, client count and entries. The
                            // entry series is still filled but starts hidden.
                            Serie serie1 = new Serie(LoadPack.Translate("C.A"), format, TypeGraphSerie.Normal);
                            Serie serie2 = new Serie(LoadPack.Translate("Client" + "\n" +
                                "Nombre de débits sans les mouvements de caisse et les débits en attente"),
                                "0.##", TypeGraphSerie.Normal);
                            Serie serie3 = new Serie(LoadPack.Translate("Passage" + "\n" +
                                "Nombre d'entrées dans le magasin"),
                                "0.##", TypeGraphSerie.Normal);
                            serie3.Visible = false;

                            Serie serie4 = new Serie(LoadPack.Translate("C.A Année-1" + "\n" +
                                "(La comparaison se fait sur le même jour de la semaine, un samedi avec un samedi ...)"),
                                format, TypeGraphSerie.Normal);
                            Serie serie5 = new Serie(LoadPack.Translate("Client Année-1" + "\n" +
                                "Nombre de débits sans les mouvements de caisse et les débits en attente" + "\n" +
                                "(La comparaison se fait sur le même jour de la semaine, un samedi avec un samedi ...)"),
                                "0.##", TypeGraphSerie.Normal);
                            Serie serie6 = new Serie(LoadPack.Translate("Passage Année-1" + "\n" +
                                "Nombre d'entrées dans le magasin" + "\n" +
                                "(La comparaison se fait sur le même jour de la semaine, un samedi avec un samedi ...)"),
                                "0.##", TypeGraphSerie.Normal);
                            serie6.Visible = false;

                            // The two calls fill the current-period series and the prior-year
                            // series in the same way, so their hour labels line up.
                            CalculListe(listeheure, serie1, serie2, serie3);
                            CalculListe(listeheureN_1, serie4, serie5, serie6);

                            // BeginGraph and EndGraph bracket the refill, and the finally block
                            // makes sure EndGraph still runs if an Add throws. Revenue series go
                            // under the "C.A" key and count series under "Passage".
                            statistique1.BeginGraph();
                            try
                            {
                                statistique1.Stat.Clear();

                                statistique1.Stat.Add("C.A", serie1);
                                statistique1.Stat.Add("Passage", serie2);
                                statistique1.Stat.Add("Passage", serie3);
                                statistique1.Stat.Add("C.A", serie4);
                                statistique1.Stat.Add("Passage", serie5);
                                statistique1.Stat.Add("Passage", serie6);

                            }
                            finally
                            {
                                statistique1.EndGraph();
                            }
                        }
                    );
                    break;

                case 1:
                case 2:
                    // Three queries per period: the gross line count, the net line count and the
                    // entry total. Each is grouped by hour when action is 1 and by weekday when it
                    // is 2.
                    StringBuilder sbindice1 = RechercheIndice1(blockDePassage1.Commande(), action);
                    StringBuilder sbindice2 = RechercheIndice2(blockDePassage1.Commande(), action);
                    StringBuilder sbindice3 = RechercheIndice3(blockDePassage1.Commande(), action);

                    StringBuilder sbindice1N_1 = RechercheIndice1(blockDePassage1.CommandeN_1(), action);
                    StringBuilder sbindice2N_1 = RechercheIndice2(blockDePassage1.CommandeN_1(), action);
                    StringBuilder sbindice3N_1 = RechercheIndice3(blockDePassage1.CommandeN_1(), action);

                    List<DonneeIndice> listeIndice = null;
                    List<DonneeIndice> listeIndiceN_1 = null;

                    SGBDM.Action(FindForm(), delegate(ContexteFrontEnd c)
                        {
                            listeIndice = RechecheIndice(c, sbindice1, sbindice2, sbindice3, action);
                            listeIndiceN_1 = RechecheIndice(c, sbindice1N_1, sbindice2N_1, sbindice3N_1, action);
                        },
                        delegate(Traitment t)
                        {
                            // Graph
                            Serie Brut = new Serie(LoadPack.Translate("Brut" + "\n" +
                                "Nombre de débits sans les mouvements de caisse et les débits en attente"),
                                "0.##", TypeGraphSerie.Normal);
                            Serie Net = new Serie(LoadPack.Translate("Net" + "\n" +
                                "Nombre de débits sans les mouvements de caisse, les débits en attente, les retours " +
                                "et les émissions d'avoir"),
                                "0.##", TypeGraphSerie.Normal);
                            Serie Passage = new Serie(LoadPack.Translate("Passage" + "\n" +
                                "Nombre d'entrées dans le magasin"),
                                "0.##", TypeGraphSerie.Normal);
                            Passage.Visible = false;

                            // The index series hold plain ratios such as Brut / Passage. For
                            // example, 30 clients for 120 entries gives 0.25, and the "p" format
                            // shows it as a percentage, which fits the "(En pourcentage)" axis
                            // key.
                            Serie IndiceBrut = new Serie(LoadPack.Translate("Indice Brut" + "\n" + "Brut / Passage"),
                                "p", TypeGraphSerie.Line, 0);
                            Serie IndiceNet = new Serie(LoadPack.Translate("Indice Net" + "\n" + "Net / Passage"),
                                "p", TypeGraphSerie.Line, 0);

                            Serie Brut_N_1 = new Serie(LoadPack.Translate("Brut Année-1" + "\n" +
                                "Nombre de débits sans les mouvements de caisse et les débits en attente" + "\n" +
                                "(La comparaison se fait sur le même jour de la semaine, un samedi avec un samedi ...)"),
                                "0.##", TypeGraphSerie.Normal);
                            Serie Net_N_1 = new Serie(LoadPack.Translate("Net Année-1" + "\n" +
                                "Nombre de débits sans les mouvements de caisse, les débits en attente, les retours " +
                                "et les émissions d'avoir" + "\n" +
                                "(La comparaison se fait sur le même jour de la semaine, un samedi avec un samedi ...)"),
                                "0.##", TypeGraphSerie.Normal);
                            Serie Passage_N_1 = new Serie(LoadPack.Translate("Passage Année-1" + "\n" +
                                "Nombre d'entrées dans le magasin" + "\n" +
                                "(La comparaison se fait sur le même jour de la semaine, un samedi avec un samedi ...)"),
                                "0.##", TypeGraphSerie.Normal);
                            Passage_N_1.Visible = false;
                            Serie IndiceBrut_N_1 = new Serie(LoadPack.Translate("Indice Brut Année-1" + "\n" +
                                "Brut / Passage" + "\n" + "(La comparaison se fait sur le même jour de la semaine, " +
                                "un samedi avec un samedi ...)"), "p", TypeGraphSerie.Line, 0);
                            Serie IndiceNet_N_1 = new Serie(LoadPack.Translate("Indice Net Année-1" + "\n" +
                                "Net / Passage" + "\n" +
                                "(La comparaison se fait sur le même jour de la semaine, un samedi avec un samedi ...)"),
                                "p", TypeGraphSerie.Line, 0);

                            CalculIndice(listeIndice, action, Brut, Net, Passage, IndiceBrut, IndiceNet);
                            CalculIndice(listeIndiceN_1, action, Brut_N_1, Net_N_1, Passage_N_1, IndiceBrut_N_1, IndiceNet_N_1);

                            // The weekday tab draws into statistique3, and every other path here
                            // draws into statistique2.
                            GraphStat.Statistique graph;
                            if (action == 2)
                                graph = statistique3;
                            else
                                graph = statistique2;

                            graph.BeginGraph();
                            try
                            {
                                graph.Stat.Clear();
                                graph.Stat.Add("Passage", Brut);
                                graph.Stat.Add("Passage", Net);
                                graph.Stat.Add("Passage", Passage);
                                graph.Stat.Add("Indice" + "\n" + "(En pourcentage)", IndiceBrut);
                                graph.Stat.Add("Indice" + "\n" + "(En pourcentage)", IndiceNet);
                                graph.Stat.Add("Passage", Brut_N_1);
                                graph.Stat.Add("Passage", Net_N_1);
                                graph.Stat.Add("Passage", Passage_N_1);
                                graph.Stat.Add("Indice" + "\n" + "(En pourcentage)", IndiceBrut_N_1);
                                graph.Stat.Add("Indice" + "\n" + "(En pourcentage)", IndiceNet_N_1);

                            }
                            finally
                            {
                                graph.EndGraph();
                            }
                        }
                    );
                    break;
            }
        }

        /// <summary>
        /// Turns the sorted records into five series: gross, net, entries, gross index and net
        /// index. When a key jumps by more than one from the previous key, the missing keys are
        /// added with zero in every series. For example, after 21 a record at 23 first adds 22. No
        /// gaps are filled before the first record. In weekday mode a wrap such as 6 followed by 0
        /// adds nothing, because the keys go down.
        /// </summary>
        private void CalculIndice(List<DonneeIndice> listeIndice, int action, Serie Serie1, Serie Serie2, Serie Serie3, Serie Serie4, Serie Serie5)
        {
            // Calcul larriveé des données ds les séries
            int i = 0;
            int precHeure = -1;
            string format = "";

            if (action == 1)
                format = LoadPack.Translate("{0} h");
            foreach (DonneeIndice ind in listeIndice)
            {
                i += 1;
                if (precHeure != -1 && precHeure < ind.HeureJour - 1)
                {
                    for (int j = precHeure + 1; j < ind.HeureJour; j++)
                    {
                        if (action == 2)
                            format = StringSQL.Jour(j);
                        Serie1.Add(String.Format(format, j), 0.00M);
                        Serie2.Add(String.Format(format, j), 0.00M);
                        Serie3.Add(String.Format(format, j), 0.00M);
                        Serie4.Add(String.Format(format, j), 0.00M);
                        Serie5.Add(String.Format(format, j), 0.00M);
                        i += 1;
                    }
                }

                if (action == 2)
                    format = StringSQL.Jour(ind.HeureJour);
                Serie1.Add(String.Format(format, ind.HeureJour), ind.Brut);
                Serie2.Add(String.Format(format, ind.HeureJour), ind.Net);
                Serie3.Add(String.Format(format, ind.HeureJour), ind.Passage);
                // An hour or day with no entries gets an index of 0 instead of causing a division
                // by zero.
                if (ind.Passage != 0)
                {
                    Serie4.Add(String.Format(format, ind.HeureJour), (decimal)ind.Brut / ind.Passage);
                    Serie5.Add(String.Format(format, ind.HeureJour), (decimal)ind.Net / ind.Passage);
                }
                else
                {
                    Serie4.Add(String.Format(format, ind.HeureJour), 0.00M);
                    Serie5.Add(String.Format(format, ind.HeureJour), 0.00M);
                }

                precHeure = ind.HeureJour;
            }

            // The index totals are the ratio of the series totals, not built from the hourly
            // ratios. For example, gross 30 and 10 against entries 100 and 0 gives points 0.30 and
            // 0, while the total becomes 40 / 100 = 0.40. When the entry total is zero, no total
            // is set.
            decimal total = Serie3.Total();
            if (total != 0.00M)
            {
                Serie4.SetTotal(Serie1.Total() / total);
                Serie5.SetTotal(Serie2.Total() / total);
            }
        }

        /// <summary>
        /// Seeds one record per slot so that empty slots still show: 14 hours from 8 to 21 when
        /// action is 1, otherwise the weekdays 0 to 6 as numbered by PostgreSQL 'dow', where 0 is
        /// Sunday. Each of the three readers sets only its own field. A key outside the seeded
        /// slots gets a new record, whose other fields stay 0.
        /// </summary>
        private List<DonneeIndice> RechecheIndice(ContexteFrontEnd c, StringBuilder recherche, StringBuilder recherche1, StringBuilder recherche2, int action)
        {
            Dictionary<int, DonneeIndice> dicInfo = new Dictionary<int, DonneeIndice>();
            if (action == 1)
            {
                for (int i = 8; i < 22; i++)
                {
                    DonneeIndice dateheureinfo = new DonneeIndice();
                    dateheureinfo.HeureJour = i;
                    dicInfo.Add(i, dateheureinfo);
                }
            }
            else
            {
                for (int i = 0; i < 7; i++)
                {
                    DonneeIndice dateheureinfo = new DonneeIndice();
                    dateheureinfo.HeureJour = i;
                    dicInfo.Add(i, dateheureinfo);
                }
            }

            c.SQLReader(recherche.ToString(), delegate(SQLReaderResult data)
            {
                int valeurjour = data.DataReader.GetInt32(0);
                if (!dicInfo.ContainsKey(valeurjour))
                {
                    DonneeIndice dateheureinfo = new DonneeIndice();
                    dateheureinfo.HeureJour = valeurjour;
                    dateheureinfo.Brut = data.DataReader.GetInt32(1);
                    dicInfo.Add(valeurjour, dateheureinfo);
                }
                else
                {
                    dicInfo[valeurjour].Brut = data.DataReader.GetInt32(1);
                }
            });

            c.SQLReader(recherche1.ToString(), delegate(SQLReaderResult data)
            {
                int valeurjour = data.DataReader.GetInt32(0);
                if (!dicInfo.ContainsKey(valeurjour))
                {
                    DonneeIndice dateheureinfo = new DonneeIndice();
                    dateheureinfo.HeureJour = valeurjour;
                    dateheureinfo.Net = data.DataReader.GetInt32(1);
                    dicInfo.Add(valeurjour, dateheureinfo);
                }
                else
                {
                    dicInfo[valeurjour].Net = data.DataReader.GetInt32(1);
                }
            });

            c.SQLReader(recherche2.ToString(), delegate(SQLReaderResult data)
            {
                int valeurjour = data.DataReader.GetInt32(0);
                if (!dicInfo.ContainsKey(valeurjour))
                {
                    DonneeIndice dateheureinfo = new DonneeIndice();
                    dateheureinfo.HeureJour = valeurjour;
                    dateheureinfo.Passage = data.DataReader.GetInt32(1);
                    dicInfo.Add(valeurjour, dateheureinfo);
                }
                else
                {
                    dicInfo[valeurjour].Passage = data.DataReader.GetInt32(1);
                }
            });

            List<DonneeIndice> listeIndice = new List<DonneeIndice>();
            listeIndice.AddRange(dicInfo.Values);
            // Hours sort in ascending order. Weekdays are rotated so that the user's first day of
            // the week comes first. With JourDebutSemaine = 1, Monday maps to 0 and Sunday maps to
            // (0 - 1 + 7) % 7 = 6, so the order is 1,2,3,4,5,6,0. Adding 7 keeps the operand
            // non-negative, because C# % keeps the sign of the dividend.
            listeIndice.Sort(delegate(DonneeIndice x, DonneeIndice y)
            {
                if (action == 1)
                    return x.HeureJour.CompareTo(y.HeureJour);
                else
                {
                    int px = (x.HeureJour - Parametre.CurrentUser.Params.LocalComportement.JourDebutSemaine + 7) % 7;
                    int py = (y.HeureJour - Parametre.CurrentUser.Params.LocalComportement.JourDebutSemaine + 7) % 7;
                    return px.CompareTo(py);
                }
            });
            return listeIndice;
        }

        /// <summary>
        /// Gross count: distinct sale lines per hour or weekday. Only action 1 and action 2 set a
        /// grouping column. The header list is pasted as text into IN(...), so it must already be a
        /// valid SQL value list. The filters keep lines with both low flag bits clear, not
        /// cancelled, with no cancelling-line reference, and with the lowest typevente bit clear.
        /// </summary>
        private StringBuilder RechercheIndice1(string Commande, int action)
        {
            string collumEntite = "";
            switch (action)
            {
                case 1:
                    collumEntite = "date_part('hour', d.heure)";
                    break;
                case 2:
                    collumEntite = "date_part('dow', d.date_vte)";
                    break;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.AppendFormat("{0}, ", collumEntite);
            sb.Append("COUNT(distinct l.no_ligvte) ");
            sb.Append("FROM detvte AS d ");
            sb.Append("LEFT JOIN ligvte AS l ON(d.no_ligvte = l.no_ligvte) ");
            sb.AppendFormat("WHERE l.no_entvte IN({0}) ", Commande);
            sb.Append("AND l.flag & 3 = 0 and l.annulation = false and l.no_ligvteann is null ");
            sb.AppendFormat("AND (l.typevente & {0}) <> {0} ", 1);
            sb.AppendFormat("GROUP BY {0} ORDER BY {0}", collumEntite);
            return sb;
        }

        /// <summary>
        /// Net count: the same filters as the gross count, plus a positive quantity. The line also
        /// needs at least one payment row not in quarantine, and no such payment whose reglement
        /// flag, masked with the first constant, equals the second. The extra modreg join can
        /// repeat a line, but COUNT(distinct) counts it only once.
        /// </summary>
        private StringBuilder RechercheIndice2(string Commande, int action)
        {
            string collumEntite = "";
            switch (action)
            {
                case 1:
                    collumEntite = "date_part('hour', d.heure)";
                    break;
                case 2:
                    collumEntite = "date_part('dow', d.date_vte)";
                    break;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.AppendFormat("{0}, ", collumEntite);
            sb.Append("COUNT(distinct l.no_ligvte) ");
            sb.Append("FROM detvte AS d ");
            sb.Append("LEFT JOIN ligvte AS l ON(d.no_ligvte = l.no_ligvte) ");
            sb.Append("LEFT JOIN modreg AS md ON(md.no_ligvte = l.no_ligvte) ");
            sb.AppendFormat("WHERE l.no_entvte IN({0}) ", Commande);
            sb.Append("AND l.flag & 3 = 0 and l.annulation = false and l.no_ligvteann is null ");
            sb.Append("AND d.qt_vte > 0 ");
            sb.AppendFormat("AND (l.typevente & {0}) <> {0}  and l.annulation = false and l.no_ligvteann is null ", 1);
            sb.Append("AND (SELECT COALESCE(MAX(COALESCE(no_ligvte, 0)), 0) FROM modreg AS mo LEFT JOIN reglement AS r ON(r.no_reglement = mo.no_reglement) WHERE mo.no_ligvte = l.no_ligvte AND mo.quarantaine = 0) <> 0 ");
            sb.AppendFormat("AND (SELECT COALESCE(MAX(COALESCE(no_ligvte, 0)), 0) FROM modreg AS mo LEFT JOIN reglement AS r ON(r.no_reglement = mo.no_reglement) WHERE mo.no_ligvte = l.no_ligvte AND r.Flag & {0} = {1} AND mo.quarantaine = 0) = 0 ",
                133693442,
                3670018);
            sb.AppendFormat("GROUP BY {0} ORDER BY {0}", collumEntite);
            return sb;
        }

        /// <summary>
        /// Entry total per hour or weekday, taken from the counter rows' own date and hour. The
        /// join to entvte matches a counter row once for each selected header of the same store and
        /// date. The inner DISTINCT removes those repeats before summing. Zero or negative counts
        /// add nothing, and rows whose sens is 2 are left out.
        /// </summary>
        private StringBuilder RechercheIndice3(string Commande, int action)
        {
            string collumEntite = "";
            switch (action)
            {
                case 1:
                    collumEntite = "date_part('hour', l.heure)";
                    break;
                case 2:
                    collumEntite = "date_part('dow', l.date)";
                    break;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.AppendFormat("{0}, ", collumEntite);
            sb.Append("SUM(CASE WHEN l.passage > 0 THEN l.passage ELSE 0 END) ");
            sb.Append("FROM (");
            sb.Append("SELECT DISTINCT no_compterpassage, cp.date, cp.heure, cp.passage ");
            sb.Append("FROM compterpassage AS cp ");
            sb.Append("LEFT JOIN entvte AS e ON(cp.date = e.date_vte AND cp.no_magasin = e.no_magasin) ");
            sb.AppendFormat("WHERE e.no_entvte IN({0}) AND cp.quarantaine = 0  AND cp.sens <> {1}", Commande, 2);
            sb.Append(") AS l ");
            sb.AppendFormat("GROUP BY {0} ORDER BY {0}", collumEntite);
            return sb;
        }

        /// <summary>
        /// Fills the revenue, client and entry series hour by hour with "{0} h" labels. Gaps
        /// between recorded hours are filled with zeros in the same way as in CalculIndice, but no
        /// ratios are computed.
        /// </summary>
        private void CalculListe(List<CAHeure> listeheure, Serie Serie1, Serie Serie2, Serie Serie3)
        {
            // Calcul larriveé des données ds les séries
            int i = 0;
            int precHeure = -1;
            foreach (CAHeure ca in listeheure)
            {
                i += 1;
                if (precHeure != -1 && precHeure < ca.Heure - 1)
                {
                    for (int j = precHeure + 1; j < ca.Heure; j++)
                    {
                        Serie1.Add(LoadPack.StringFormat("{0} h", j), 0.00M);
                        Serie2.Add(LoadPack.StringFormat("{0} h", j), 0.00M);
                        Serie3.Add(LoadPack.StringFormat("{0} h", j), 0.00M);
                        i += 1;
                    }
                }
                Serie1.Add(LoadPack.StringFormat("{0} h", ca.Heure), ca.CA);
                Serie2.Add(LoadPack.StringFormat("{0} h", ca.Heure), ca.CptClient);
                Serie3.Add(LoadPack.StringFormat("{0} h", ca.Heure), ca.Passage);

                precHeure = ca.Heure;
            }
        }

        /// <summary>
        /// Columns in order: revenue as the sum of pvt minus remise, the count of distinct sale
        /// lines, the hour, and the store's currency symbol. Grouping is by hour and symbol, so
        /// headers from stores with different currencies can return several rows for one hour.
        /// </summary>
        private StringBuilder RechercheCA(string Commande)
        {
            // Recherche le CA
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("COALESCE(SUM(d.pvt - d.remise), 0), ");
            sb.Append("COUNT(distinct l.no_ligvte), ");
            sb.Append("date_part('hour', d.heure), ");
            sb.Append("mo.symbole ");
            sb.Append("FROM detvte AS d ");
            sb.Append("LEFT JOIN ligvte AS l ON(d.no_ligvte = l.no_ligvte) ");
            sb.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
            sb.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            sb.Append("LEFT JOIN monnaies AS mo ON(mo.no_monnaies = m.no_monnaies) ");
            sb.AppendFormat("WHERE l.no_entvte IN({0}) ", Commande);
            sb.Append("AND l.flag & 3 = 0 and l.annulation = false and l.no_ligvteann is null ");
            sb.AppendFormat("AND (l.typevente & {0}) <> {0} ", 1);
            sb.Append("GROUP BY date_part('hour', d.heure), mo.symbole ORDER BY date_part('hour', d.heure)");

            return sb;
        }

        /// <summary>
        /// Columns in order: hour, entry total and currency symbol. The inner DISTINCT removes the
        /// repeats that the entvte join creates for one counter row, as in RechercheIndice3.
        /// </summary>
        private StringBuilder RecherchePassage(string Commande)
        {
            // Recherche les passages
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT date_part('hour', l.heure), SUM(CASE WHEN l.passage > 0 THEN l.passage ELSE 0 END), l.symbole ");
            sb.Append("FROM ");
            sb.Append("(SELECT distinct ");
            sb.Append("cp.no_compterpassage, cp.heure, cp.passage, mo.symbole  ");
            sb.Append("FROM compterpassage AS cp ");
            sb.Append("LEFT JOIN entvte AS e ON(cp.date = e.date_vte AND cp.no_magasin = e.no_magasin) ");
            sb.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            sb.Append("LEFT JOIN monnaies AS mo ON(mo.no_monnaies = m.no_monnaies) ");
            sb.AppendFormat("WHERE e.no_entvte IN({0}) AND cp.quarantaine = 0 AND cp.sens <> {1}", Commande, 2);
            sb.Append(") AS l ");
            sb.Append("GROUP BY date_part('hour', l.heure), l.symbole ORDER BY date_part('hour', l.heure) ");

            return sb;
        }

        /// <summary>
        /// Seeds the hours 8 to 21, then the revenue rows set CA, CptClient and Symbole. When one
        /// hour comes back in more than one row, the last row read replaces the earlier values. The
        /// entry rows then set Passage, and an hour that is new at that stage takes its symbol from
        /// the entry row. Sorting by hour gives the ascending order that CalculListe's gap filling
        /// relies on.
        /// </summary>
        private List<CAHeure> RechecheCA(ContexteMetier c, StringBuilder recherche, StringBuilder recherche2)
        {
            Dictionary<int, CAHeure> diclisteheure = new Dictionary<int, CAHeure>();
            for (int i = 8; i < 22; i++)
            {
                CAHeure cah = new CAHeure();
                cah.Heure = i;
                diclisteheure.Add(i, cah);
            }

            c.SQLReader(recherche.ToString(), delegate(SQLReaderResult data)
            {
                int p = Convert.ToInt32(data.DataReader.GetString(2));
                if (!diclisteheure.ContainsKey(p))
                {
                    CAHeure ca = new CAHeure();
                    ca.Heure = p;
                    diclisteheure.Add(ca.Heure, ca);
                }
                diclisteheure[p].CA = data.DataReader.GetDecimal(0);
                diclisteheure[p].CptClient = data.DataReader.GetInt32(1);
                diclisteheure[p].Symbole = data.DataReader.GetString(3);

            });

            c.SQLReader(recherche2.ToString(), delegate(SQLReaderResult data)
            {
                int p = Convert.ToInt32(data.DataReader.GetString(0));
                if (!diclisteheure.ContainsKey(p))
                {
                    CAHeure ca = new CAHeure();
                    ca.CA = 0;
                    ca.CptClient = 0;
                    ca.Heure = p;
                    ca.Symbole = data.DataReader.GetString(2);
                    diclisteheure.Add(ca.Heure, ca);
                }
                diclisteheure[p].Passage = data.DataReader.GetInt32(1);

            });

            List<CAHeure> listecaheure = new List<CAHeure>();

            listecaheure.AddRange(diclisteheure.Values);
            listecaheure.Sort(delegate(CAHeure x, CAHeure y)
            {
                return x.Heure.CompareTo(y.Heure);
            });
            return listecaheure;
        }

        /// <summary>
        /// Week mode is turned on only for the weekday tab. The block then reads again so that its
        /// selection matches the tab now shown.
        /// </summary>
        private void vTabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (vTabControl1.SelectedIndex == 2)
                blockDePassage1.ModeSemaine = true;
            else
                blockDePassage1.ModeSemaine = false;
            blockDePassage1.Lecture();
        }

        /// <summary>
        /// Disposes the designer components when disposing, and then lets the base form dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and connects the three handlers: the close button click, the block's
        /// EvActionCommande and the tab change. vClose is also the CancelButton with DialogResult
        /// Cancel, so Esc closes the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.vClose = new VegaControl.Templates.VButtonTemplate();
            this.blockDePassage1 = new BlockDePassage();
            this.vTabControl1 = new VegaControl.VTabControl();
            this.vTabPage1 = new VegaControl.VTabPage();
            this.statistique1 = new GraphStat.Statistique();
            this.vTabPage2 = new VegaControl.VTabPage();
            this.statistique2 = new GraphStat.Statistique();
            this.vTabPage3 = new VegaControl.VTabPage();
            this.statistique3 = new GraphStat.Statistique();
            this.vTabControl1.SuspendLayout();
            this.vTabPage1.SuspendLayout();
            this.vTabPage2.SuspendLayout();
            this.vTabPage3.SuspendLayout();
            this.SuspendLayout();

            this.vClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.vClose.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Fermer;
            this.vClose.DialogResult = DialogResult.Cancel;
            this.vClose.IconSize = 32;
            this.vClose.Image = null;
            this.vClose.ImageAlign = ContentAlignment.MiddleLeft;
            this.vClose.ImageFromIconPack = "Fermer";
            this.vClose.Location = new Point(687, 450);
            this.vClose.MultiLineLabel = true;
            this.vClose.Name = "vClose";
            this.vClose.Size = new Size(75, 23);
            this.vClose.TabIndex = 2;
            this.vClose.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vClose, "Ferme la fenêtre");
            this.vClose.UseVisualStyleBackColor = true;
            this.vClose.Click += new EventHandler(this.vClose_Click);

            this.blockDePassage1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.blockDePassage1.BackColor = SystemColors.Control;
            this.blockDePassage1.Location = new Point(12, 12);
            this.blockDePassage1.Name = "blockDePassage1";
            this.blockDePassage1.ParameCaisse = null;
            this.blockDePassage1.Size = new Size(750, 24);
            this.blockDePassage1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.blockDePassage1, "");
            this.blockDePassage1.EvActionCommande += new EventHandler<CommandeEventArgs>(this.blockDePassage1_EvActionCommande);

            this.vTabControl1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.vTabControl1.Controls.Add(this.vTabPage1);
            this.vTabControl1.Controls.Add(this.vTabPage2);
            this.vTabControl1.Controls.Add(this.vTabPage3);
            this.vTabControl1.Location = new Point(12, 42);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new Size(750, 402);
            this.vTabControl1.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vTabControl1, "");
            this.vTabControl1.SelectedIndexChanged += new EventHandler(this.vTabControl1_SelectedIndexChanged);

            this.vTabPage1.Controls.Add(this.statistique1);
            this.vTabPage1.Location = new Point(4, 22);
            this.vTabPage1.Name = "vTabPage1";
            this.vTabPage1.Size = new Size(742, 376);
            this.vTabPage1.TabIndex = 0;
            this.vTabPage1.Text = "C.A. Par tranches horaires";
            this.vToolTip.SetToolTip(this.vTabPage1, "");

            this.statistique1.BackColor = SystemColors.Control;
            this.statistique1.Dock = DockStyle.Fill;
            this.statistique1.Location = new Point(0, 0);
            this.statistique1.Name = "statistique1";
            this.statistique1.Size = new Size(742, 376);
            this.statistique1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.statistique1, "");

            this.vTabPage2.Controls.Add(this.statistique2);
            this.vTabPage2.Location = new Point(4, 22);
            this.vTabPage2.Name = "vTabPage2";
            this.vTabPage2.Size = new Size(742, 376);
            this.vTabPage2.TabIndex = 1;
            this.vTabPage2.Text = "Indices de passages journaliers";
            this.vToolTip.SetToolTip(this.vTabPage2, "");

            this.statistique2.BackColor = SystemColors.Control;
            this.statistique2.Dock = DockStyle.Fill;
            this.statistique2.Location = new Point(0, 0);
            this.statistique2.Name = "statistique2";
            this.statistique2.Size = new Size(742, 376);
            this.statistique2.TabIndex = 1;
            this.vToolTip.SetToolTip(this.statistique2, "");

            this.vTabPage3.Controls.Add(this.statistique3);
            this.vTabPage3.Location = new Point(4, 22);
            this.vTabPage3.Name = "vTabPage3";
            this.vTabPage3.Size = new Size(742, 376);
            this.vTabPage3.TabIndex = 2;
            this.vTabPage3.Text = "Indices de passages hebdomadaires";
            this.vToolTip.SetToolTip(this.vTabPage3, "");

            this.statistique3.BackColor = SystemColors.Control;
            this.statistique3.Dock = DockStyle.Fill;
            this.statistique3.Location = new Point(0, 0);
            this.statistique3.Name = "statistique3";
            this.statistique3.Size = new Size(742, 376);
            this.statistique3.TabIndex = 1;
            this.vToolTip.SetToolTip(this.statistique3, "");

            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.vClose;
            this.ClientSize = new Size(774, 485);
            this.Controls.Add(this.vTabControl1);
            this.Controls.Add(this.vClose);
            this.Controls.Add(this.blockDePassage1);
            this.Name = "AnalyseCaTrancheHoraire";
            this.Text = "C.A. par tranches horaires et indices de passages";
            this.vToolTip.SetToolTip(this, "");
            this.vTabControl1.ResumeLayout(false);
            this.vTabPage1.ResumeLayout(false);
            this.vTabPage2.ResumeLayout(false);
            this.vTabPage3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// One slot of the index tabs. HeureJour holds an hour when action is 1, or a 'dow' weekday
        /// from 0 to 6 when action is 2.
        /// </summary>
        private class DonneeIndice
        {
            public int HeureJour;
            public int Brut;
            public int Net;
            public int Passage;
        }

        /// <summary>
        /// One hour of the revenue tab. Symbole starts as "", which the symbol search in _Lecture
        /// treats as having no symbol.
        /// </summary>
        private class CAHeure
        {
            public int Heure;
            public int CptClient;
            public decimal CA;
            public int Passage;
            public string Symbole = "";
        }
    }
}
