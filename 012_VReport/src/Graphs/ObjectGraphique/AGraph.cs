/*
 * Abstract base for graphs that draw from a Stat. It keeps the Stat given to its constructor in
 * _Stat and declares what every concrete graph must supply: painting into a rectangle with user
 * parameters, generating the graph, a minimum region size, colour assignment, XML save and load,
 * tooltip areas, and the scale, legend, pie and degree settings.
 */
using System.Collections.Generic;
using System.Drawing;
using VReport.Graphs.TypeDonnees;

namespace VReport.Graphs.ObjectGraphique
{
    public abstract class AGraph : IGraph
    {
        #region Constructeur
        public AGraph(Stat Stat)
        {
            _Stat = Stat;
        }
        #endregion
        #region  Donnée Privée
        /// <summary>
        /// Shared with subclasses; the constructor sets it and nothing in this class replaces it.
        /// </summary>
        protected Stat _Stat;
        #endregion
        #region  Methode Abstract
        public abstract void OnPaint(TemplateObjet.ParamsControl.IParamsValues UserParams, Rectangle Rectangle, Graphics Graphics);
        public abstract void GenerationGraph();
        public abstract Size MinRegion();
        public abstract void AffectColor(TemplateObjet.ParamsControl.IParamsValues UserParams);
        public abstract string SaveXML();
        public abstract void LoadXML(string XML);
        public abstract List<InfoToolTip> ListInfoToolTips
        {
            get;
        }
        #endregion
        #region  Property Abstract
        public abstract bool VisibleEchelle { get; set; }
        public abstract bool VisibleLegende { get; set; }
        public abstract bool Camembert { get; set; }
        public abstract int Degres { get; set; }
        #endregion
    }
}
