/*
 * A list of data points with a name, display format, visibility, graph type and colour index. Its
 * total is either the sum of its values or a value forced by SetTotal or the four-argument
 * constructor. It offers two orderings: ascending by value, and an alternating
 * smallest-then-largest order.
 */
using System;
using System.Collections.Generic;

namespace VReport.Graphs.TypeDonnees
{
    public class Serie : List<Donnee>
    {
        private string _Name;
        private string _FormatText;
        private bool _Visible = true;
        private bool _ForceTotal = false;
        private decimal _Total;
        private TypeGraphSerie _TypeGraph;
        /// <summary>
        /// Colour index, assigned by Stat.Add in order of addition.
        /// </summary>
        internal int Couleur;

        public void SetTotal(decimal Total)
        {
            _ForceTotal = true;
            _Total = Total;
        }

        public string Name
        {
            get { return _Name; }
        }
        public string FormatText
        {
            get { return _FormatText; }
        }
        public bool Visible
        {
            get { return _Visible; }
            set { _Visible = value; }
        }
        public TypeGraphSerie TypeGraph
        {
            get { return _TypeGraph; }
            set { _TypeGraph = value; }
        }

        public Serie(string Name, string Format, TypeGraphSerie TypeSerie)
        {
            _Name = Name;
            _FormatText = Format;
            _TypeGraph = TypeSerie;
        }

        public Serie(string Name, string Format, TypeGraphSerie TypeSerie, decimal Total)
        {
            _Name = Name;
            _FormatText = Format;
            _TypeGraph = TypeSerie;
            _Total = Total;
            _ForceTotal = true;
        }
        /// <summary>
        /// A forced total is returned even when it differs from the sum. Otherwise the values are
        /// summed, which gives 0 for an empty series.
        /// </summary>
        public decimal Total()
        {
            if (_ForceTotal) return _Total;
            decimal Somme = 0.0M;
            foreach (Donnee Valeur in this)
            {
                Somme += Valeur.Valeur;
            }
            return Somme;
        }
        public void Add(string Legende, decimal Valeur)
        {
            this.Add(new Donnee(Legende, Valeur));
        }
        public void SortByValue()
        {
            this.Sort(this.CompareDonnee);
        }
        /// <summary>
        /// Sorts ascending, then takes values alternately from the low end and the high end. Values
        /// 1, 2, 3, 4, 5 become 1, 5, 2, 4, 3.
        /// </summary>
        public void SortBigMini()
        {
            this.Sort(this.CompareDonnee);
            Donnee[] Permutte = new Donnee[this.Count];
            int Fin = Permutte.Length - 1;
            int Deb = 0;
            bool Boolean = false;
            for (int i = 0; i < Permutte.Length; i++)
            {
                if (Boolean)
                {
                    Permutte[i] = base[Fin--];
                }
                else
                {
                    Permutte[i] = base[Deb++];
                }
                Boolean = !Boolean;
            }
            this.Clear();
            this.AddRange(Permutte);
        }
        /// <summary>
        /// Orders by value, and breaks ties between equal values by legend text, so the order among
        /// ties is fixed.
        /// </summary>
        private int CompareDonnee(Donnee a, Donnee b)
        {
            if (a.Valeur > b.Valeur) return 1;
            if (a.Valeur < b.Valeur) return -1;
            return a.Legende.CompareTo(b.Legende);
        }
    }
}
