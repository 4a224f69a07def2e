/*
 * Displays an in-memory List<T> as list rows, one row per element, with caller-supplied handlers
 * filling the cells. The constructor assigns Construction to the inherited ThreadStart delegate.
 * Construction runs Action on the list and asks ControleLigneParLigne whether each element is
 * shown. It then creates a row whose hidden cell after the visible columns holds the element, lets
 * the fill handlers write cells, picks the selected row and sums total columns. AddLigne repeats
 * these steps for one appended element and adds its sums to the existing totals. Both take
 * lock(this) and then lock(_Liste), and the Liste setter also takes lock(this).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
 

namespace Listes
{
    /// <summary>
    /// Browse d'objet en mémoire 
    /// </summary>
    public class BrowseMem<T> : ListeAvecBouton
    {

        /// <summary>
        /// Minimum row width in cells. Rows are never built narrower than this, so handlers can
        /// write into extra cells beyond the columns.
        /// </summary>
        int _NBColonne;

        /// <summary>
        /// Runs once on the whole list before any row is built, so it can sort or edit the list
        /// first.
        /// </summary>
        public delegate void TAction(List<T> Liste);
        public TAction Action;
        /// <summary>
        /// The handler sets AfficherLigne to false to skip an element. The element stays in the
        /// list; only its row is not created.
        /// </summary>
        public delegate void TControleLigneParLigne(List<T> Liste, T DonneeDansListe, ref bool AfficherLigne);
        /// <summary>
        /// Fills the cells of a newly created row that already holds its element in the hidden
        /// cell.
        /// </summary>
        public delegate void TAppelLigneParLigne(List<T> Liste, T DonneeDansListe, BListViewItem Ligne);
        /// <summary>
        /// Tree variant that also receives this browse and the target collection, so it can insert
        /// further rows.
        /// </summary>
        public delegate void TAppelLigneParLigneArbre(BrowseMem<T> BrowseMem,List<T> Liste, T DonneeDansListe, BListViewItem Ligne, BListViewItemCollection Items);
        [Description("Obtient ou définit l'objet ITClassWrites à lister")]
        [Category("Browse")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<T> Liste
        {
            get
            {
                return _Liste;
            }
            set
            {
                // Uses the same lock as Construction and AddLigne, so replacing the list waits for
                // any build in progress.
                lock (this)
                {
                    _Liste = value;
                }
            }
        }

        [Description("Retourne ou définit le nombre de colonnes dans la liste. Ce nombre est automatiquement calculé")]
        [Category("Browse")]
        [Browsable(true)]
        [DefaultValue(0)]
        public int NBColonne
        {
            get
            {
                return _NBColonne;
            }
            set
            {
                _NBColonne = value;

            }
        }

        List<T> _Liste = new List<T>();
        public event TControleLigneParLigne ControleLigneParLigne;
        public event TAppelLigneParLigne AppelLigneParLigne;
        public event TAppelLigneParLigneArbre AppelLigneParLigneArbre;
        public BrowseMem()
        {
            InitializeComponent();
            ThreadStart = new ListeAvecBouton.ListDelegateOrder(Construction);
            _LongTime = false;
        }
        /// <summary>
        /// Retourne le nombre de colonne de la liste en cours.
        /// </summary>
        /// <returns>Nombre de colonne du browse</returns>
        public int GetMaxcolonne()
        {
            // One cell per column, plus the hidden cell that stores the element, plus a quarantine
            // cell when Quarantaine is on, and never fewer than NBColonne. With 4 columns and
            // quarantine this gives 6 cells; with NBColonne set to 8 it gives 8.
            int MaxColomn = Columns.Count + 1;
            if (_Quarantaine)
                MaxColomn++;
            if (MaxColomn < _NBColonne)
                MaxColomn = _NBColonne;
            return MaxColomn;
        }
        void Construction(ref BListViewItem IndexDeSelection, BListViewItemCollection ItemsTrie)
        {
            // A null list builds nothing and leaves IndexDeSelection untouched.
            if (_Liste == null) return;
            int MaxColomn = GetMaxcolonne();

            // valtotal keeps one running sum per column, indexed by the column's Index, so every
            // Index must be below Columns.Count.
            lock (this)
            {
                //Option Total dans le browse
                decimal[] valtotal = new decimal[Columns.Count];
                for (int i = 0; i < valtotal.Length; i++)
                {
                    valtotal[i] = 0;
                }

                lock (_Liste)
                {
                    // Action runs inside the list lock and before enumeration, so any changes it
                    // makes to the list are reflected in the rows.
                    if (Action != null)
                        Action(_Liste);
                    foreach (T ItemEnCours in _Liste)
                    {
                        bool Affichage = true;
                        if (ControleLigneParLigne != null)
                            ControleLigneParLigne(_Liste, ItemEnCours, ref Affichage);
                        if (Affichage)
                        {
                            // The row goes into the collection before the handlers fill it. Tree
                            // mode uses AddTree with a null parent.
                            BListViewItem Ligne = new BListViewItem(MaxColomn);
                            if (TreeColumn != null)
                                ItemsTrie.AddTree(Ligne, null, true);
                            else
                                ItemsTrie.Add(Ligne);
                            // This first check compares references before the handlers run.
                            if (_SelectReference == (object)ItemEnCours)
                                IndexDeSelection = Ligne;
                            // The element is stored in cell Columns.Count, just past the visible
                            // columns; BrowseTri's handlers read it back from there.
                            Ligne.data[Columns.Count].donnee = ItemEnCours;
                            // The quarantine cell starts at "0". A handler that writes any other
                            // value marks the row.
                            if (_Quarantaine) Ligne.data[Columns.Count + 1].donnee = "0";
                            if (AppelLigneParLigne != null)
                                AppelLigneParLigne(_Liste, ItemEnCours, Ligne);
                            if (AppelLigneParLigneArbre != null)
                                AppelLigneParLigneArbre(this, _Liste, ItemEnCours, Ligne, ItemsTrie);
                            // After the handlers run, a row is also selected when its hidden cell
                            // matches _SelectReference by reference or by Equals. When several
                            // rows match, the last one wins.
                            if (_SelectReference != null)
                                if (_SelectReference == Ligne.data[Columns.Count].donnee || _SelectReference.Equals(Ligne.data[Columns.Count].donnee))
                                    IndexDeSelection = Ligne;
                            // A quarantine value other than "0" gives every cell of the row
                            // Apparence 1.
                            if (Quarantaine && Ligne.data[Columns.Count + 1].donnee.ToString() != "0")
                                for (int j = 0; j < Ligne.data.Length; j++)
                                    Ligne.data[j].Apparence = 1;
                            // The five numeric or text formats add the cell converted to decimal
                            // and skip null cells; a value that does not convert makes
                            // Convert.ToDecimal throw. Non-null NestedListView cells go to
                            // AddMonnaies as object[], and every other format is skipped. Example:
                            // an M_Monaie column holding 12.5 and 7 sums to 19.5.
                            if (LigneTotal)
                                for (int i = 0; i < Columns.Count; i++)
                                {
                                    DalvaFen.ColumnCasing Format = Columns[i].FormatChamp;
                                    if (Format != DalvaFen.ColumnCasing.M_Decimal && Format != DalvaFen.ColumnCasing.M_Pourcentage && Format != DalvaFen.ColumnCasing.M_String && Format != DalvaFen.ColumnCasing.M_Entier && Format != DalvaFen.ColumnCasing.M_Monaie)
                                    {
                                        if (Format != DalvaFen.ColumnCasing.NestedListView) continue;
                                    }
                                    else if (Ligne.data[Columns[i].Index].donnee == null) continue;
                                    else
                                    { valtotal[Columns[i].Index] += Convert.ToDecimal(Ligne.data[Columns[i].Index].donnee); continue; }
                                    if (Ligne.data[Columns[i].Index].donnee != null)
                                        AddMonnaies((object[])Ligne.data[Columns[i].Index].donnee, Columns[i].Index);
                                }
                        }
                    }
                    // Totals are written once, after all rows are built, and replace any earlier
                    // values. InitTotal creates the total row on first use.
                    if (LigneTotal)
                    {
                        if (donneeTotal == null)
                            InitTotal();
                        for (int i = 0; i < Columns.Count; i++)
                        {
                            BColumnHeader Col = Columns[i];
                            // Only AutoTotal columns receive a value. CheckBox, Autocomplete and
                            // unlisted formats keep whatever they held.
                            if (Col.AutoTotal)
                            {
                                DalvaFen.ColumnCasing Format = Columns[i].FormatChamp;
                                switch (Format)
                                {
                                    case DalvaFen.ColumnCasing.M_CheckBox:
                                        continue;
                                    case DalvaFen.ColumnCasing.M_Autocomplete:
                                        continue;
                                    case DalvaFen.ColumnCasing.M_Entier:
                                    case DalvaFen.ColumnCasing.M_Monaie:
                                        // Convert.ToInt64 rounds the decimal sum to the nearest
                                        // integer, with halves going to the even neighbour: 19.5
                                        // becomes 20 and 18.5 becomes 18.
                                        donneeTotal.data[Col.Index].Donnee = Convert.ToInt64(valtotal[Col.Index]); continue;
                                    case DalvaFen.ColumnCasing.M_Decimal:
                                    case DalvaFen.ColumnCasing.M_Pourcentage:
                                    case DalvaFen.ColumnCasing.M_String:
                                        donneeTotal.data[Col.Index].Donnee = valtotal[Col.Index]; continue;
                                    case DalvaFen.ColumnCasing.NestedListView:
                                        // NestedListView totals are cleared here; their amounts
                                        // were already passed to AddMonnaies row by row.
                                        donneeTotal.data[Col.Index].Donnee = null;
                                        break;
                                    default: continue;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Appends one element and shows it at the end of the current Items without a rebuild.
        /// Totals grow by this row's sums instead of being recomputed.
        /// </summary>
        public BListViewItem AddLigne(T DonneeDansListe)
        {
            if (_Liste == null) return null;//Pour eviter erreur si la liste est nulle
            // Same width rule as GetMaxcolonne.
            int MaxColomn = Columns.Count + 1;
            if (_Quarantaine) MaxColomn++;
            if (MaxColomn < _NBColonne) MaxColomn = _NBColonne;
            BListViewItem Ligne = new BListViewItem(MaxColomn);

            BListViewItemCollection ItmC = Items;
            lock (this)
            {
                //Option Total dans le browse
                decimal[] valtotal = new decimal[Columns.Count];
                for (int i = 0; i < valtotal.Length; i++)
                {
                    valtotal[i] = 0;
                }
 
                // The element joins the list even when the filter below hides it. In that case the
                // returned row is never added to Items.
                _Liste.Add(DonneeDansListe);
                lock (_Liste)
                {
                    bool Affichage = true;
                    if (ControleLigneParLigne != null)
                        ControleLigneParLigne(_Liste, DonneeDansListe, ref Affichage);
                    if (Affichage)
                    {
                        // Unlike Construction, no selection check is made here.
                        if (TreeColumn != null)
                            ItmC.AddTree(Ligne, null, true);
                        else
                            ItmC.Add(Ligne);

                        Ligne.data[Columns.Count].donnee = DonneeDansListe;
                        if (_Quarantaine) Ligne.data[Columns.Count + 1].donnee = "0";
                        if (AppelLigneParLigne != null)
                            AppelLigneParLigne(_Liste, DonneeDansListe, Ligne);
                        if (AppelLigneParLigneArbre != null)
                            AppelLigneParLigneArbre(this, _Liste, DonneeDansListe, Ligne, ItmC);
                        if (Quarantaine && Ligne.data[Columns.Count + 1].donnee.ToString() != "0")
                            for (int j = 0; j < Ligne.data.Length; j++)
                                Ligne.data[j].Apparence = 1;
                        if (LigneTotal)
                            for (int i = 0; i < Columns.Count; i++)
                            {
                                DalvaFen.ColumnCasing Format = Columns[i].FormatChamp;
                                if (Format != DalvaFen.ColumnCasing.M_Decimal && Format != DalvaFen.ColumnCasing.M_Pourcentage && Format != DalvaFen.ColumnCasing.M_String && Format != DalvaFen.ColumnCasing.M_Entier && Format != DalvaFen.ColumnCasing.M_Monaie)
                                {
                                    if (Format != DalvaFen.ColumnCasing.NestedListView) continue;
                                }
                                else if (Ligne.data[Columns[i].Index].donnee == null) continue;
                                else
                                { valtotal[Columns[i].Index] += Convert.ToDecimal(Ligne.data[Columns[i].Index].donnee); continue; }
                                if (Ligne.data[Columns[i].Index].donnee != null)
                                    AddMonnaies((object[])Ligne.data[Columns[i].Index].donnee, Columns[i].Index);
                            }
                    }
                }
                if (LigneTotal)
                {
                    if (donneeTotal == null)
                        InitTotal();
                    for (int i = 0; i < Columns.Count; i++)
                    {
                        BColumnHeader Col = Columns[i];
                        if (Col.AutoTotal)
                        {
                            DalvaFen.ColumnCasing Format = Columns[i].FormatChamp;
                            switch (Format)
                            {
                                case DalvaFen.ColumnCasing.M_CheckBox:
                                    continue;
                                case DalvaFen.ColumnCasing.M_Autocomplete:
                                    continue;

                                case DalvaFen.ColumnCasing.M_Entier:
                                case DalvaFen.ColumnCasing.M_Monaie:
                                    // Adds to the stored total instead of replacing it. A null
                                    // total converts to 0, and an existing 150 plus a new row's 20
                                    // gives 170.
                                    donneeTotal.data[Col.Index].Donnee = Convert.ToInt64(donneeTotal.data[Col.Index].Donnee) + Convert.ToInt64(valtotal[Col.Index]);
                                    continue;
                                case DalvaFen.ColumnCasing.M_Decimal:
                                case DalvaFen.ColumnCasing.M_Pourcentage:
                                case DalvaFen.ColumnCasing.M_String:
                                    // Same accumulation in decimal.
                                    donneeTotal.data[Col.Index].Donnee = Convert.ToDecimal(donneeTotal.data[Col.Index].Donnee) + valtotal[Col.Index];
                                    continue;
                                case DalvaFen.ColumnCasing.NestedListView:
                                    donneeTotal.data[Col.Index].Donnee = null;
                                    break;
                                default: continue;
                            }
                        }
                    }
                }
            }
            // Repaints because the row was inserted straight into Items.
            Invalidate(); 
            return Ligne;
        }
        /// <summary>
        /// Lets outside code raise the fill handler, for instance to refill a row after its element
        /// has changed.
        /// </summary>
        public void OnAppelLigneParLigne(List<T> Liste, T DonneeDansListe, BListViewItem Ligne)
        {
            if (AppelLigneParLigne != null) AppelLigneParLigne(Liste, DonneeDansListe, Ligne);
        }

        public void ForceRefrechLigne()
        {
            // Re-runs the fill handler on the selected row with the value from
            // GetChampDeReference. It does nothing when no handler is set or SelectValide is
            // false, and the cast fails if that value is not a T.
            if (AppelLigneParLigne != null && SelectValide())
                AppelLigneParLigne(Liste, (T)GetChampDeReference(Selected), Items[Selected]);
        }
        public void ForceRefrechLigne(int Ligne)
        {
            // Indexes outside 0..Items.Count-1 are ignored.
            if (AppelLigneParLigne != null && Ligne < Items.Count && Ligne >= 0)
                AppelLigneParLigne(Liste, (T)GetChampDeReference(Ligne), Items[Ligne]);
        }
        void InitializeComponent()
        {
            this.SuspendLayout();
            FenetrePop = false;
            this.Controls.SetChildIndex(vPanelRecherche, 0);
            this.ResumeLayout(false);


        }
    }
}
