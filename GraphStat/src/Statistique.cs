using System.Drawing;
using System.Windows.Forms;
using VReport.Graphs.Grouping;
using VReport.Graphs.ObjectGraphique;
using VReport.Graphs.TypeDonnees;

namespace GraphStat
{
	/// <summary>
	/// Contrôle graphique d'une statistique : les séries de Stat, remplies entre BeginGraph et EndGraph,
	/// sont dessinées par le graphique de VReport aux couleurs de l'utilisateur connecté.
	/// </summary>
	public class Statistique : UserControl
	{
		private readonly Stat _Stat = new Stat();
		private IGraph _Graph;
		private int _Construction;

		public Statistique()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		public Stat Stat { get { return _Stat; } }

		public bool Animate { get; set; }

		public void BeginGraph()
		{
			_Construction++;
		}

		public void EndGraph()
		{
			if (_Construction > 0)
				_Construction--;
			if (_Construction == 0)
			{
				_Graph = new HistoLigne(Parametre.CurrentUser.Params, _Stat);
				_Graph.GenerationGraph();
				Invalidate();
			}
		}

		/// <summary>
		/// Redraws the graph from the series of Stat (when the control is shown again).
		/// </summary>
		public void BrowseGenListe()
		{
			BeginGraph();
			EndGraph();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_Graph != null && _Construction == 0)
				_Graph.OnPaint(Parametre.CurrentUser.Params, ClientRectangle, e.Graphics);
		}
	}
}
