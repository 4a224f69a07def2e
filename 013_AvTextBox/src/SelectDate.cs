using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AvTextBox 
{
	/// <summary>
	/// Description résumée de SelectDate.
	/// </summary>
	internal class SelectDate : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MonthCalendar monthCalendar1;
		ObnoTor.AvDate Lien;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Constructeur & Destructeur
		public SelectDate(ObnoTor.AvDate Lien)
		{
			// Cet appel est nécessaire pour le Concepteur Windows Form.
			InitializeComponent();

			// The form takes the calendar's size, then is trimmed 30 high and 3 wide and the
			// calendar moved 4 left, so that only the calendar shows inside the border.
			this.Size = monthCalendar1.Size;
			this.Height-=30;
			this.Width-=3;
			monthCalendar1.Location = new Point(-4,0);
			this.Lien = Lien;
			// The calendar opens on the linked field's current date.
			monthCalendar1.SelectionStart = Lien.Date;
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion	

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.monthCalendar1 = new System.Windows.Forms.MonthCalendar();
			this.SuspendLayout();
			// 
			// monthCalendar1
			// 
			this.monthCalendar1.Location = new System.Drawing.Point(8, 13);
			this.monthCalendar1.MaxSelectionCount = 1;
			this.monthCalendar1.Name = "monthCalendar1";
			this.monthCalendar1.ShowToday = false;
			this.monthCalendar1.TabIndex = 0;
			this.monthCalendar1.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.monthCalendar1_DateSelected);
			// 
			// SelectDate
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(187, 178);
			this.ControlBox = false;
			this.Controls.Add(this.monthCalendar1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "SelectDate";
			this.Opacity = 0.9;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		private void monthCalendar1_DateSelected(object sender, System.Windows.Forms.DateRangeEventArgs e)
		{
			// With MaxSelectionCount at 1, Start is the single clicked day; the form closes on the
			// first pick.
			Lien.Date = e.Start; 
			Close();
		}
	}
}
