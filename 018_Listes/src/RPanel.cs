/*
 * A search bar for the bottom of a BListView, with a search text box and a sort-menu button. When
 * a theme update arrives, the panel and the button are resized from the text box height. When the
 * text box is validated, its text is stored in the parent list and a search is run. The button
 * opens an integrated toolbox on the enclosing VForm that holds the list's sort settings. Painting
 * happens only while the parent's _ImediateModification is set, and every handler requires the
 * parent to be a BListView.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using DalvaFen;
using VegaControl;
using Listes.DragDroppers;
using VegaControl.Block;
using TemplateObjet;
using ObnoTor;
using Parametre;
using Listes;
using LoadResources;

namespace Listes
{
	/// <summary>
	/// Zone du bas de liste
	/// </summary>
	public class RPanel : VPanel
	{
		/// <summary>
		/// Zone de saisie du filtre
		/// </summary>
		public VTextBox vTextBoxRecherche;
		public VTooltip Tooltip;
		/// <summary>
		/// Bouton d'ouverture des menu tri
		/// </summary>
		public Boutonliste bMenu;
		public event EventHandler EvOpenMenu;
		/// <summary>
		/// Boute des tris
		/// </summary>
		TriContextMenu _TriContextMenu;

		/// <summary>
		/// Constructeur
		/// </summary>
		public RPanel()
		{
			InitializeComponent();
			// Double-buffered user painting is turned on, while ResizeRedraw is turned off so a
			// resize does not by itself repaint the whole panel.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, false);
			_TriContextMenu = new TriContextMenu();
			bMenu.Image = LoadPack.GetImage("barre_arround_ombre");
			// Sizes follow the text box after each theme update: a 20-pixel box gives a 26-pixel
			// panel and a 23-pixel button.
			vTextBoxRecherche.EvUpdateIU += (sender, e) =>
			{
				Font = CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre;
				Height = vTextBoxRecherche.Height + 6;
				bMenu.Height = vTextBoxRecherche.Height + 3;
			};
		}

		/// <summary>
		/// Lecture de la valeur saisie
		/// </summary>
		public string GetTextRecherche()
		{
			return vTextBoxRecherche.Text;
		}

		/// <summary>
		/// ECriture de la valeur saisie
		/// </summary>
		public void SetTextRecherche(string value)
		{
			vTextBoxRecherche.Text = value;
			// The caret is placed after the last character; value must not be null because its
			// Length is read.
			vTextBoxRecherche.Select(value.Length, 1);
		}

		private void InitializeComponent()
		{
			this.vTextBoxRecherche = new VegaControl.VTextBox();
			this.Tooltip = new VegaControl.VTooltip();
			this.bMenu = new Listes.Boutonliste();
			this.SuspendLayout();
			// 
			// vTextBoxRecherche
			// 
			this.vTextBoxRecherche.ForceColor = false;
			this.vTextBoxRecherche.Location = new System.Drawing.Point(0, 2);
			this.vTextBoxRecherche.Name = "vTextBoxRecherche";
			this.vTextBoxRecherche.Size = new System.Drawing.Size(300, 20);
			this.vTextBoxRecherche.SupportTransparency = false;
			this.vTextBoxRecherche.TabIndex = 0;
			this.vTextBoxRecherche.TabStop = false;
			this.vTextBoxRecherche.TextInterieur = "Rechercher...";
			this.Tooltip.SetToolTip(this.vTextBoxRecherche, "");
			this.vTextBoxRecherche.TextChanged += new System.EventHandler(this.vTextBoxRecherche_TextChanged);
			this.vTextBoxRecherche.Validated += new System.EventHandler(this.vTextBoxRecherche_Validated);
			// 
			// Tooltip
			// 
			this.Tooltip.AutoPopDelay = 5000;
			this.Tooltip.ToolTipTitle = "";
			this.Tooltip.UseAnimation = true;
			// 
			// bMenu
			// 
			this.bMenu.FlatAppearance.BorderSize = 0;
			this.bMenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.bMenu.Location = new System.Drawing.Point(0, 0);
			this.bMenu.Margin = new System.Windows.Forms.Padding(0);
			this.bMenu.Name = "bMenu";
			this.bMenu.Size = new System.Drawing.Size(32, 32);
			this.bMenu.TabIndex = 1;
			this.bMenu.TabStop = false;
			this.Tooltip.SetToolTip(this.bMenu, "");
			this.bMenu.UseVisualStyleBackColor = true;
			this.bMenu.Click += new System.EventHandler(this.bMenu_Click);
			// 
			// RPanel
			// 
			this.Controls.Add(this.vTextBoxRecherche);
			this.Controls.Add(this.bMenu);
			this.Size = new System.Drawing.Size(200, 26);
			this.Tooltip.SetToolTip(this, "");
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// While the parent list has _ImediateModification off, the background is not drawn, so
			// redraws are held back.
			if (!((BListView)Parent)._ImediateModification)
				return;
			base.OnPaintBackground(pevent);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			BListView l = ((BListView)Parent);
			if (!l._ImediateModification)
				return;
			l.InitTotal();
			pe.Graphics.FillRectangle(new SolidBrush(l.BackColor), pe.ClipRectangle);
			// Draws the contour line two pixels above the bottom edge, in the parent's contour
			// pen.
			pe.Graphics.DrawLine(l._PenContour, 0, Height - 2, Width, Height - 2);
		}


		private void vTextBoxRecherche_Validated(object sender, EventArgs e)
		{
			BListView liste = ((BListView)Parent);
			liste._ChampRecherche = vTextBoxRecherche.Text;
			// The search runs on the upper-cased text, while _ChampRecherche keeps the casing the
			// user typed.
			liste.Search(liste._ChampRecherche.ToUpper(), true);
			// Focus returns to the list body, so the search box is left after validation.
			liste.bPanel.Focus();
		}


		internal void FocusEdit()
		{
			vTextBoxRecherche.Focus();
		}

		internal void bMenu_Click(object sender, EventArgs e)
		{
			Appeltri();
		}

		internal void Appeltri()
		{
			VForm d = FindForm() as VForm;
			if (d != null)
			{
				// Only works on a VForm; the first lambda builds the toolbox content from the
				// parent list with its sort settings initialised, and the second passes the
				// created control to EvOpenMenu subscribers.
				d.OpenIntegratedToolbox(LoadPack.Translate(""), (oldControl) =>
				{
					UserParametre p = ((Parent as BListView)).CreateUserParametre();
					p.InitTri();
					return p;
				}, (control) =>
				{
					if (EvOpenMenu != null)
						EvOpenMenu(control, EventArgs.Empty);
				});
			}
		}

		public override void UpdateIU(UserConfort UserConfort)
		{
			base.UpdateIU(UserConfort);
			((Parent as BListView)).OnRezisePanlRecherche();
		}

		internal void OnMenuClick()
		{
			// Gives code a way to open the sort toolbox the same way a button click does.
			bMenu_Click(bMenu, EventArgs.Empty);
		}

		private void vTextBoxRecherche_TextChanged(Object sender, EventArgs e)
		{
		}
	}
}
