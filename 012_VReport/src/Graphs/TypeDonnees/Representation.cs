/*
 * Stores a series' visibility and graph type apart from the series itself. Stat snapshots these on
 * Clear and gives them back to series added later at the same position.
 */
namespace VReport.Graphs.TypeDonnees
{
    public class Representation
    {
        private bool _Visible = true;
        private TypeGraphSerie _TypeGraph;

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
    }
}
