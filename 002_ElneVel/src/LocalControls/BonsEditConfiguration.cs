/*
 * Shows a bon-type selector beside an edit panel and keeps the two in step. Outside design mode,
 * changing the type re-initialises the edit panel with no filter, and just before an edit the
 * panel is re-initialised with the selector's current filter. SaveTo and LoadFrom pass the same
 * CronArgsBon to the selector first and then to the edit panel.
 */
using System;
using System.Windows.Forms;

using VegaControl;

namespace ElneVel.LocalControls
{
	public partial class BonsEditConfiguration : VUserControl
	{
		public BonsEditConfiguration()
		{
			InitializeComponent();
			if (!Parametre.Params.DesignMode)
			{
				bonsQuickSelector1.TypeBonChange += delegate(object snd, EventArgs e)
				{
					this.bonsEditControl1.Init(this.bonsQuickSelector1.SelectedTypeMvt, base.FindForm(), null, null);
				};
				this.bonsEditControl1.BeforeEdit += delegate(object snd, EventArgs e)
				{
					this.bonsEditControl1.Init(this.bonsQuickSelector1.SelectedTypeMvt, base.FindForm(), null, this.GetSelectedFilter());
				};
			}
		}

		public void CronTaskMode()
		{
			this.bonsEditControl1.CronTaskMode();
		}

		public void Init(piu_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt typeBon)
		{
			this.bonsQuickSelector1.SelectedTypeMvt = typeBon;
		}

		public void SaveTo(ralrifen_GestionStock.Metier.CronArgsBon Args)
		{
			this.bonsQuickSelector1.SaveTo(Args);
			this.bonsEditControl1.SaveTo(Args);
		}

		public void LoadFrom(ralrifen_GestionStock.Metier.CronArgsBon Args)
		{
			this.bonsQuickSelector1.LoadFrom(Args);
			this.bonsEditControl1.LoadFrom(Args);
		}

		/// <summary>
		/// Forwards the call to the selector, which holds the filter selection.
		/// </summary>
		public Filters.FilterComponent GetSelectedFilter()
		{
			return this.bonsQuickSelector1.GetSelectedFilter();
		}
	}
}
