/*
 * Colors the cells of a BListView according to a category. InitList builds four styles for each
 * InfoCouleur value except Defaut, appends them to the view's StyleCase and keeps their positions
 * in _ListStyle in enum order. AffectCouleur sets each cell's Apparence to one of those positions,
 * choosing the variant from whether the neighbouring columns lie inside the ColonneDeb–ColonneFin
 * range, and records the category in the row's Tag2. When the view raises EvUpdateIU,
 * RecalculCouleur reloads the user colors into the same styles, so InitList has to run before the
 * other members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using utilitaires;
using Parametre;
namespace Listes
{
    public class CouleurAnalyse
    {
        /// <summary>
        /// The view whose StyleCase receives the styles. It is also the lock object for every color
        /// change.
        /// </summary>
        BListView _BListView;
        /// <summary>
        /// Entry i holds the four style positions of the InfoCouleur whose value is i, because
        /// Defaut is the only value skipped.
        /// </summary>
        List<IndexCouleur> _ListStyle = new List<IndexCouleur>();
        /// <summary>
        /// ColonneDeb and ColonneFin form the inclusive range of column Index values that
        /// AffectCouleur colors.
        /// </summary>
        public int ColonneDeb { get; set; }
        public int ColonneFin { get; set; }
        public void InitList(BListView ListView, int ColonneDeb, int ColonneFin)
        {
            _BListView = ListView;
            // Each call subscribes another handler and appends another set of styles.
            _BListView.EvUpdateIU += new EventHandler(delegate (object sender, EventArgs e)
            {
                RecalculCouleur();
            });
            this.ColonneDeb = ColonneDeb;
            this.ColonneFin = ColonneFin;
            foreach (InfoCouleur Info in Enum.GetValues(typeof(InfoCouleur)))
            {
                if (Info != InfoCouleur.Defaut)
                {
                    Color coulPrincipal = GetColor(Info);
                    Color coulfond;
                    // Black gets a white background; any other color gets a background derived
                    // from it through Drawsplus.HLS_Transform.
                    if (coulPrincipal == Color.Black)
                        coulfond = Color.White;
                    else
                        coulfond = Drawsplus.HLS_Transform(coulPrincipal, 90, -17);
                    BStyle Style = ReturnStyle(coulPrincipal, coulfond);
                    BStyle StyleFin = ReturnStyle(coulPrincipal, coulfond);
                    BStyle StyleDeb = ReturnStyle(coulPrincipal, coulfond);
                    // The four styles differ only for the three Demande categories. For all other
                    // categories they keep the single bottom border from ReturnStyle.
                    BStyle StyleDebFin = ReturnStyle(coulPrincipal, coulfond);
                    switch (Info)
                    {
                        // DemandeTotal gets bold italic text and keeps its borders.
                        case InfoCouleur.DemandeTotal:
                            Style.Font = new Font(Style.Font.FontFamily, Style.Font.Height, FontStyle.Italic | FontStyle.Bold);
                            StyleFin.Font = new Font(Style.Font.FontFamily, Style.Font.Height, FontStyle.Italic | FontStyle.Bold);
                            StyleDeb.Font = new Font(Style.Font.FontFamily, Style.Font.Height, FontStyle.Italic | FontStyle.Bold);
                            StyleDebFin.Font = new Font(Style.Font.FontFamily, Style.Font.Height, FontStyle.Italic | FontStyle.Bold);
                            break;
                        // DemandeClique: every variant gets a dashed frame on all four sides and
                        // bold text.
                        case InfoCouleur.DemandeClique:
                            Style.Bordure = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right | AnchorStyles.Left;
                            Style.Pen.DashStyle = DashStyle.Dash;
                            Style.Font = new Font(Style.Font.FontFamily, Style.Font.Height, FontStyle.Bold);

                            StyleFin.Bordure = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right | AnchorStyles.Left;
                            StyleFin.Pen.DashStyle = DashStyle.Dash;
                            StyleFin.Font = new Font(Style.Font.FontFamily, Style.Font.Height, FontStyle.Bold);

                            StyleDeb.Bordure = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right | AnchorStyles.Left;
                            StyleDeb.Pen.DashStyle = DashStyle.Dash;
                            StyleDeb.Font = new Font(Style.Font.FontFamily, Style.Font.Height, FontStyle.Bold);

                            StyleDebFin.Bordure = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right | AnchorStyles.Left;
                            StyleDebFin.Pen.DashStyle = DashStyle.Dash;
                            StyleDebFin.Font = new Font(Style.Font.FontFamily, Style.Font.Height, FontStyle.Bold);
                            break;
                        // Demande: every variant gets dashed top and bottom borders and bold text.
                        // Style adds the right side, StyleDeb the left and StyleDebFin both, so a
                        // run of adjacent cells reads as one framed block.
                        case InfoCouleur.Demande:
                            Style.Bordure = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
                            Style.Pen.DashStyle = DashStyle.Dash;
                            Style.Font = new Font(Style.Font.FontFamily, Style.Font.Height, FontStyle.Bold);

                            StyleFin.Bordure = AnchorStyles.Top | AnchorStyles.Bottom ;
                            StyleFin.Pen.DashStyle = DashStyle.Dash;
                            StyleFin.Font = new Font(Style.Font.FontFamily, Style.Font.Height, FontStyle.Bold);

                            StyleDeb.Bordure = AnchorStyles.Top | AnchorStyles.Bottom  | AnchorStyles.Left;
                            StyleDeb.Pen.DashStyle = DashStyle.Dash;
                            StyleDeb.Font = new Font(Style.Font.FontFamily, Style.Font.Height, FontStyle.Bold);

                            StyleDebFin.Bordure = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right | AnchorStyles.Left;
                            StyleDebFin.Pen.DashStyle = DashStyle.Dash;
                            StyleDebFin.Font = new Font(Style.Font.FontFamily, Style.Font.Height, FontStyle.Bold);
                            break;
                    }
                    // Positions come from StyleCase.Count before appending, so they stay valid as
                    // long as nothing is removed from StyleCase.
                    int index = ListView.StyleCase.Count;
                    ListView.StyleCase.Add(Style);
                    ListView.StyleCase.Add(StyleFin);
                    ListView.StyleCase.Add(StyleDeb);
                    ListView.StyleCase.Add(StyleDebFin);

                    // The constructor order is right, centre, left, full, so Style becomes Droit,
                    // StyleFin Centre, StyleDeb Gauche and StyleDebFin Full. With 5 styles already
                    // present this gives Droit=5, Centre=6, Gauche=7 and Full=8.
                    _ListStyle.Add(new IndexCouleur(index,index+1,index+2,index+3));
                }
            }

        }
        /// <summary>
        /// lhl_News RecalculCouleur
        /// <para>Fonction qui recalcule les couleurs à appliquer au start en fonction des couleurs définit par les utilisateur</para> 
        /// </summary> 
        private void RecalculCouleur()
        {
            for (int i = 0; i < _ListStyle.Count; i++)
            {
                // Index i maps back to the InfoCouleur whose value is i, matching the order in
                // which InitList filled _ListStyle.
                InfoCouleur info = (InfoCouleur)i;

                Color coulPrincipal = GetColor(info);
                Color coulfond;
                if (coulPrincipal == Color.Black)
                    coulfond = Color.White;
                else
                    coulfond =Drawsplus.HLS_Transform(coulPrincipal, 90, -17);
                // Only the colors are recomputed; the borders and fonts set in InitList stay as
                // they are.
                CalculStyle(_BListView.StyleCase[_ListStyle[i].Centre], coulPrincipal, coulfond);
                CalculStyle(_BListView.StyleCase[_ListStyle[i].Gauche], coulPrincipal, coulfond);
                CalculStyle(_BListView.StyleCase[_ListStyle[i].Droit], coulPrincipal, coulfond);
                CalculStyle(_BListView.StyleCase[_ListStyle[i].Full], coulPrincipal, coulfond);
            }
        }
        private BStyle ReturnStyle(Color coulprincipal, Color coulfond)
        {
            // Every style starts with the three Defaut flags off and a bottom border. InitList may
            // then replace Bordure.
            BStyle Style = new BStyle();
            Style.ColorStyleBackDefaut = false;
            Style.ColorStyleDefaut = false;
            Style.EcritureStyleDefaut = false;
            CalculStyle(Style, coulprincipal, coulfond);
            Style.Bordure = AnchorStyles.Bottom;

            return Style;
        }
        private void CalculStyle(BStyle Style, Color coulprincipal, Color coulfond)
        {
            Style.BackColor = coulfond;
            Style.CadreColor = coulprincipal;

            // White falls back to black text. Any other color gets a text color derived from it by
            // HLS_Transform.
            if (coulprincipal == Color.White)
                Style.ForeColor = Color.Black;
            else
                Style.ForeColor = Drawsplus.HLS_Transform(coulprincipal, -60, 00);
        }
        /// <summary>
        /// mtd_Search AffectCouleur
        /// <para>Fonction qui colore la cellule d'une ligne</para> 
        /// </summary> 
        public void AffectCouleur(BListViewItem Item, InfoCouleur InfoCouleur)
        {
            IndexCouleur Temp = new IndexCouleur(0, 0, 0, 0);

            // Defaut (-1) leaves Temp at position 0 for all four variants, so the cells receive
            // style 0.
            if ((int)InfoCouleur >= 0)
                Temp = _ListStyle[(int)InfoCouleur];
            lock (_BListView)
            {
                // Tag2 records the category so the parameterless AffectCouleur can reapply it.
                Item.Tag2 = InfoCouleur;
                for (int i = 0; i < _BListView.Columns.Count; i++)
                {
                    BColumnHeader Col = _BListView.Columns[i];
                    // Only columns whose Index lies between ColonneDeb and ColonneFin, inclusive,
                    // change; the others keep their Apparence.
                    if (Col.Index >= ColonneDeb && Col.Index <= ColonneFin)
                    {
                        // Neighbours are found by display position i. ColonnePleine gains 1 when
                        // the left neighbour is missing or out of range and 2 when the right one
                        // is: 0 picks Centre, 1 Gauche, 2 Droit and 3 Full. A range 3..5 laid out
                        // as 3,4,5 gives Gauche, Centre, Droit, and a one-column range gives Full.
                        int ColonnePleine = 0;
                        BColumnHeader Col1 = i - 1 >= 0 ? _BListView.Columns[i - 1] : null;
                        BColumnHeader Col2 = (i + 1 < _BListView.Columns.Count) ? _BListView.Columns[i + 1] : null;

                        if (Col1 == null || Col1.Index < ColonneDeb || Col1.Index > ColonneFin)
                            ColonnePleine++;
                        if (Col2 == null || Col2.Index < ColonneDeb || Col2.Index > ColonneFin)
                            ColonnePleine +=2;
                        switch (ColonnePleine)
                        {
                            case 0:
                                Item.data[Col.Index].Apparence = Temp.Centre;
                                break;
                            case 1:
                                Item.data[Col.Index].Apparence = Temp.Gauche;
                                break;
                            case 2:
                                Item.data[Col.Index].Apparence = Temp.Droit;
                                break;
                            default:
                                Item.data[Col.Index].Apparence = Temp.Full;
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Makes the same choice for a single column, finding its neighbours from its PosIndex.
        /// This column is colored whether or not its own Index lies in the range.
        /// </summary>
        public void AffectCouleur(BListViewItem Item,BColumnHeader Column, InfoCouleur InfoCouleur)
        {
            IndexCouleur Temp = new IndexCouleur(0, 0, 0, 0);

            if ((int)InfoCouleur >= 0)
                Temp = _ListStyle[(int)InfoCouleur];
            lock (_BListView)
            {
                Item.Tag2 = InfoCouleur;
                BColumnHeader Col = Column;
                int i = Column.PosIndex;
                {
                    int ColonnePleine = 0;
                    BColumnHeader Col1 = i - 1 >= 0 ? _BListView.Columns[i - 1] : null;
                    BColumnHeader Col2 = (i + 1 < _BListView.Columns.Count) ? _BListView.Columns[i + 1] : null;

                    if (Col1 == null || Col1.Index < ColonneDeb || Col1.Index > ColonneFin)
                        ColonnePleine++;
                    if (Col2 == null || Col2.Index < ColonneDeb || Col2.Index > ColonneFin)
                        ColonnePleine += 2;
                    switch (ColonnePleine)
                    {
                        case 0:
                            Item.data[Col.Index].Apparence = Temp.Centre;
                            break;
                        case 1:
                            Item.data[Col.Index].Apparence = Temp.Gauche;
                            break;
                        case 2:
                            Item.data[Col.Index].Apparence = Temp.Droit;
                            break;
                        default:
                            Item.data[Col.Index].Apparence = Temp.Full;
                            break;
                    }
                    
                }
            }
        }
        /// <summary>
        /// Reapplies each row's recorded category. Every row's Tag2 must already hold an
        /// InfoCouleur, or the cast fails.
        /// </summary>
        public void AffectCouleur()
        {
            lock (_BListView)
            {
                foreach (BListViewItem Item in _BListView.Items)
                {
                    AffectCouleur(Item, (InfoCouleur)Item.Tag2);
                }
            }
        }
       
        Color GetColor(InfoCouleur InfoCouleur)
        {
            // The user color key is "EcritureLinecolor" followed by the enum value, so Vente reads
            // "EcritureLinecolor3".
            return CurrentUser.Params.GetColor("EcritureLinecolor" + ((int)InfoCouleur).ToString());
        }

        /// <summary>
        /// Style positions for the four variants of one category, chosen by where a cell sits
        /// within its run of in-range columns.
        /// </summary>
        private class IndexCouleur
        {
            public int Droit;
            public int Centre;
            public int Gauche;
            /// <summary>
            /// style si il y a au moins une colonne masqué à gauche et à droite
            /// </summary>
            public int Full;
            public IndexCouleur(int d, int c, int g, int f)
            {
                Droit = d;
                Centre = c;
                Gauche = g;
                Full = f;
            }
        }
        /// <summary>
        /// Values count up from 0 in declaration order, and each one indexes _ListStyle. Defaut, at
        /// -1, has no styles.
        /// </summary>
        public enum InfoCouleur
        {
            Defaut = -1,
            CommandeFourniseur,
            QciM,
            Reception,
            Vente,

            /// <summary>
            /// Stock debut de mois
            /// </summary>
            Stocks,
            /// <summary>
            /// Stock fin de Mois
            /// </summary>
            StocksFin,
            /// <summary>
            /// Qt attendu en stock
            /// </summary>
            QteStockFinAttente,

            QtTotalCdeTra,
            QtTotalCdeTraRes,
            QtCdeTra,
            QtCdeTraRes,

            DateCommande,
            Stocks_Reservations,
            DemandeClique,
            Demande,
            DemandeTotal,
            PerfVte,
            CommandeClient,
            StockDeb,
            QciP,

            Transfertsp,
            Transfertsm,
            Transitp,
            Transitm,

            VenteSolde,
            PerVtesVtes,
            StockAlerte,
        }
    }

}
