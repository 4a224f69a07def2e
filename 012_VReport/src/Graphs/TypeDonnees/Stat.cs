/*
 * Holds a graph's series and the views derived from them. Add registers each series in a list, in
 * the scale grouping and in a series-to-scale map, and gives it the next colour index. The readers
 * derive a legend index, per-legend value rows across series, and per-scale bounds from the
 * visible series. Clear first snapshots each series' visibility and graph type into
 * _Representations, so series added again in the same order get those settings back. Static
 * helpers convert colours through hue, brightness and saturation to lighten, darken or desaturate
 * them.
 */
using System;
using System.Collections.Generic;

namespace VReport.Graphs.TypeDonnees
{
    public class Stat
    {
        #region  Constructeur
        public Stat()
        {
        }
        #endregion
        #region  Donnée Privée
        private List<Serie> _Series = new List<Serie>();
        private Echelle _Echelle = new Echelle();
        private Dictionary<Serie, string> _SeriesEchelles = new Dictionary<Serie, string>();
        private int _Cpt = 0;
        internal List<Representation> _Representations = new List<Representation>();
        private int _Couleur = 0;
        #endregion
        #region  Methode Privée
        /// <summary>
        /// Keeps only the first line of a multi-line legend; a legend without line breaks is
        /// returned whole.
        /// </summary>
        internal static string RetourneLegende(string Legende)
        {
            return Legende.Split('\n')[0];
        }
        #endregion
        #region  Information Public
        public int NbSerie { get { return _Series.Count; } }
        /// <summary>
        /// Counts visible Cote_A_Cote series but returns at least 1, so with none it still returns
        /// 1.
        /// </summary>
        public int NbCoteACote
        {
            get
            {
                int Cpt = 0;
                foreach (Serie Serie in _Series)
                {
                    if (Serie.TypeGraph == TypeGraphSerie.Cote_A_Cote && Serie.Visible) Cpt++;
                }
                if (Cpt == 0) Cpt = 1;
                return Cpt;
            }
        }
        public int NbVisible
        {
            get
            {
                int Cpt = 0;
                foreach (Serie Serie in _Series)
                {
                    if (Serie.Visible) Cpt++;
                }
                return Cpt;
            }
        }
        public List<Serie> Series { get { return _Series; } }
        public Dictionary<Serie, string> SeriesEchelles { get { return _SeriesEchelles; } }
        #endregion
        #region  Methode Public
        public class HBSCOLOR
        {
            public float Hue;
            public float Brightness;
            public float Saturation;
            public HBSCOLOR(float hue, float brightness, float saturation)
            {
                Hue = hue;
                Brightness = brightness;
                Saturation = saturation;
            }
        }
        /// <summary>
        /// Hue is kept. A positive percent moves brightness or saturation toward 1 by that share of
        /// the remaining gap, and a negative percent scales it toward 0. Brightness 0.4 with
        /// percent_B 50 becomes 0.4 + 0.6 × 0.5 = 0.7, and with percent_B -50 it becomes 0.2.
        /// </summary>
        public static System.Drawing.Color HLS_Transform(System.Drawing.Color rgb, int percent_B, int percent_S)
        {
            float h = rgb.GetHue();
            float b = rgb.GetBrightness();
            float s = rgb.GetSaturation();
            if (percent_B > 0)
            {
                b = (b + ((1f - b) * percent_B) / 100f);
            }
            else if (percent_B < 0)
            {
                b = (b * (100 + percent_B) / 100f);
            }
            if (percent_S > 0)
            {
                s = (s + ((1f - s) * percent_S) / 100f);
            }
            else if (percent_S < 0)
            {
                s = (s * (100 + percent_S) / 100f);
            }
            return HBS2RGB(new HBSCOLOR(h, b, s));
        }
        /// <summary>
        /// Converts hue, lightness and saturation to RGB. rm2 and rm1 are the upper and lower
        /// channel levels, and each channel samples them at the hue shifted by +120, 0 or -120
        /// degrees. Zero saturation gives a grey from brightness alone.
        /// </summary>
        public static System.Drawing.Color HBS2RGB(HBSCOLOR hbs)
        {
            float h = hbs.Hue;
            float b = hbs.Brightness;
            float s = hbs.Saturation;
            if (s == 0)
            {
                return System.Drawing.Color.FromArgb((int)(hbs.Brightness * 255.0f), (int)(hbs.Brightness * 255.0f), (int)(hbs.Brightness * 255.0f));
            }
            float rm2;
            if (b <= 0.5f)
            {
                rm2 = b + b * s;
            }
            else
            {
                rm2 = b + s - b * s;
            }
            float rm1 = 2.0f * b - rm2;
            byte red = _ToRGB(rm1, rm2, h + 120.0f);
            byte green = _ToRGB(rm1, rm2, h);
            byte blue = _ToRGB(rm1, rm2, h - 120.0f);
            return System.Drawing.Color.FromArgb((int)red, (int)green, (int)blue);
        }
        /// <summary>
        /// Wraps the hue by one turn, then ramps up from rm1 over 0 to 60, stays at rm2 until 180,
        /// ramps down over 180 to 240, and stays at rm1 beyond that. The result is scaled to 0 to
        /// 255 and truncated by the cast.
        /// </summary>
        public static Byte _ToRGB(float rm1, float rm2, float rh)
        {
            if (rh > 360)
            {
                rh = rh - 360;
            }
            else if (rh < 0)
            {
                rh = rh + 360;
            }
            if (rh < 60)
            {
                rm1 = rm1 + (rm2 - rm1) * rh / 60.0f;
            }
            else if (rh < 180)
            {
                rm1 = rm2;
            }
            else if (rh < 240)
            {
                rm1 = rm1 + (rm2 - rm1) * (240 - rh) / 60.0f;
            }
            return (Byte)(rm1 * 255.0f);
        }

        /// <summary>
        /// Runs under a lock on this Stat. If the snapshot has an entry at the new series' index,
        /// that entry overrides the series' own visibility and graph type. The colour index keeps
        /// increasing until Clear resets it. Each Serie can be added once, because the final map
        /// Add throws for a Serie already present.
        /// </summary>
        public void Add(string Echelle, Serie Serie)
        {
            lock (this)
            {
                if (_Representations.Count > Series.Count)
                {
                    Serie.Visible = _Representations[Series.Count].Visible;
                    Serie.TypeGraph = _Representations[Series.Count].TypeGraph;
                }
                Serie.Couleur = _Couleur;
                _Couleur++;
                _Series.Add(Serie);
                if (_Echelle.ContainsKey(Echelle))
                {
                    _Echelle[Echelle].Add(Serie);
                }
                else
                {
                    List<Serie> NewSerie = new List<Serie>();
                    NewSerie.Add(Serie);
                    _Echelle.Add(Echelle, NewSerie);
                }
                _SeriesEchelles.Add(Serie, Echelle);
            }
        }
        public void BeginStat()
        {
            _Cpt++;
        }
        public void EndStat()
        {
            _Cpt--;
        }
        /// <summary>
        /// Maps each distinct legend, across all series visible or not, to its order of first
        /// appearance. Series A with x and y and series B with y and z give x 0, y 1 and z 2.
        /// </summary>
        public Dictionary<string, int> RetourneLegende()
        {
            Dictionary<string, int> Legendes = new Dictionary<string, int>();
            int i = 0;
            foreach (Serie Serie in _Series)
            {
                foreach (Donnee Valeur in Serie)
                {
                    if (!Legendes.ContainsKey(Valeur.Legende))
                    {
                        Legendes.Add(Valeur.Legende, i);
                        i++;
                    }
                }
            }
            return Legendes;
        }
        /// <summary>
        /// Builds one row per legend found in visible series, in order of first appearance. Numero
        /// advances for hidden series too, so slot i always belongs to _Series[i]. If A has x=1 and
        /// y=2 and B has y=5, the rows are x [1, 0] and y [2, 5].
        /// </summary>
        protected internal List<SerieLegende> ReturneSeriesLegende()
        {
            List<SerieLegende> Result = new List<SerieLegende>();
            Dictionary<string, SerieLegende> Legendes = new Dictionary<string, SerieLegende>();
            int NbSerie = _Series.Count;
            int Numero = 0;
            foreach (Serie Serie in _Series)
            {
                if (Serie.Visible)
                {
                    foreach (Donnee Valeur in Serie)
                    {
                        if (!Legendes.ContainsKey(Valeur.Legende))
                        {
                            SerieLegende NewSerie = new SerieLegende(Valeur.Legende, NbSerie);
                            Legendes.Add(Valeur.Legende, NewSerie);
                            Result.Add(NewSerie);
                            NewSerie.Valeurs[Numero] = Valeur.Valeur;
                            NewSerie.Series[Numero] = Serie;
                        }
                        else
                        {
                            Legendes[Valeur.Legende].Valeurs[Numero] = Valeur.Valeur;
                            Legendes[Valeur.Legende].Series[Numero] = Serie;
                        }
                    }
                }
                Numero++;
            }

            // Slots left empty above, whether from hidden series or from series lacking this
            // legend, get their series and a value of 0, so no Series entry stays null.
            foreach (SerieLegende ItemLegende in Legendes.Values)
            {
                for (int NumSerie = 0; NumSerie < ItemLegende.Valeurs.Length; NumSerie++)
                {
                    if (ItemLegende.Series[NumSerie] == null)
                    {
                        ItemLegende.Series[NumSerie] = _Series[NumSerie];
                        ItemLegende.Valeurs[NumSerie] = 0.0M;
                    }
                }
            }
            return Result;
        }
        /// <summary>
        /// Returns one SerieEchelle per scale name that has at least one visible series. Its bounds
        /// come from that scale's visible values, and it takes the format of the last visible
        /// series.
        /// </summary>
        protected internal Dictionary<string, SerieEchelle> ReturnSeriesEchelle()
        {
            Dictionary<string, SerieEchelle> Result = new Dictionary<string, SerieEchelle>();
            foreach (string Name in _Echelle.Keys)
            {
                if (_Echelle.Afficher(Name))
                {
                    decimal Max = 0.0M;
                    decimal Min = 0.0M;
                    string Format = "";
                    int VisibleCpt = _Echelle.Borme(Name, out Max, out Min, ref Format);
                    if (VisibleCpt > 0)
                    {
                        SerieEchelle NewEchelle = new SerieEchelle(Name, Max, Min, Format);
                        Result.Add(Name, NewEchelle);
                    }
                }
            }
            return Result;
        }
        /// <summary>
        /// The snapshot must be taken before the series list is emptied, because it is read from
        /// that list.
        /// </summary>
        public void Clear()
        {
            SyncroBufferDeForme();
            _Couleur = 0;
            _Series.Clear();
            _SeriesEchelles.Clear();
            _Echelle.Clear();
        }
        internal void SyncroBufferDeForme()
        {
            // With no series, the previous snapshot is kept, so a second Clear in a row does not
            // wipe it.
            if (_Series.Count != 0)
            {
                _Representations.Clear();

                for (int i = 0; i < _Series.Count; i++)
                {
                    Representation Serie = new Representation();
                    Serie.TypeGraph = Series[i].TypeGraph;
                    Serie.Visible = Series[i].Visible;
                    _Representations.Add(Serie);
                }
            }
        }
        /// <summary>
        /// Drops the snapshot, so later Add calls keep each series' own visibility and graph type.
        /// </summary>
        public void ClearRepresentation()
        {
            _Representations.Clear();
        }
        #endregion
    }
}
