/*
 * An editor for one sort definition of a BListView, shown in the integrated toolbox. _Index 0
 * edits the current sort, while n>0 edits saved slot n-1 in _SauvPosColT and _SauvName. Columns
 * are listed in the inner BrowseTri, and drag-drop or the swap button reorders them through _Tri,
 * which renumbers and re-sorts Liste and then raises EvModification. The handler registered in the
 * constructor copies widths, icons and order either into the saved slot or into a fresh array that
 * is applied right away, and then saves the list. The two-argument constructor must be used, and
 * Liste set, before any modification runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Listes.DragDroppers;
using VegaControl;
using VegaControl.Block;
using LoadResources;
using ObnoTor;
using TemplateObjet;
using Parametre;
using DalvaFen;

namespace Listes
{
	/// <summary>
	/// Contrôle utilisé pour la customisation des tris des listes
	/// </summary>
	internal class UserParametreTri : VegaControl.VUserControl
	{
		/// <summary>
		/// Liste ds colonnes des tris
		/// </summary>
		BListView.PosCol[] _EncourePosColT;
		/// <summary>
		/// The list being configured; it stays null when only the parameterless constructor runs.
		/// </summary>
		protected BListView _BListView;
		/// <summary>
		/// Numero dans la liste des tris
		/// </summary>
		protected int _Index;

		private System.ComponentModel.IContainer components;
		public BrowseTri bListView;
		private BColumnHeader bTri;
		private BStyle bStyle1;
		private BStyle bStyle2;
		private Listes.DragDroppers.BoutonSwapH boutonSwap1;
		private Listes.DragDroppers.ListDragDropper listDragDropper1;
		internal BLabel vBoutonSav;
		private BColumnHeader bColonne;
		private BLabel titleLabel;
		private VegaControl.VTextBox vNomDuTri;
		private VegaControl.VTooltip vTooltip1;

		public event EventHandler EvModification;

		/// <summary>
		/// Constructeur du controle
		/// </summary>
		public UserParametreTri()
		{
			InitializeComponent();
			// Changes made in the inner list are raised again as this control's EvModification.
			bListView.EvModification += (sender, e) =>
			{
				if (EvModification != null)
					EvModification(this, EventArgs.Empty);
			};
			bListView.Metro = true;
			// Registered in the constructor, so it runs before any outside subscriber.
			EvModification += (sender, e) =>
			{
				if (_Index > 0)
				{
					int i = _Index - 1;
					foreach (BListView.myReverserClass.ColonneTri CL in Liste)
					{
						// A hidden column is stored with width 0, and a visible one gets back its
						// saved width.
						if (CL.Visible)
							_BListView._SauvPosColT[i][CL.Index].Width = CL.SauvWidth;
						else
							_BListView._SauvPosColT[i][CL.Index].Width = 0;
						_BListView._SauvPosColT[i][CL.Index].StateImageIndex = CL.ImageIndex;
						_BListView._SauvPosColT[i][CL.Index].Order = CL.PosIndex;
					}
					SetNom();
				}
				else
				{
					// A new array sized to Liste.Count is built each time, so every CL.Index must
					// lie in 0..Count-1.
					_EncourePosColT = new BListView.PosCol[Liste.Count];
					foreach (BListView.myReverserClass.ColonneTri CL in Liste)
					{
						if (CL.Visible)
							_EncourePosColT[CL.Index].Width = CL.SauvWidth;
						else
							_EncourePosColT[CL.Index].Width = 0;
						_EncourePosColT[CL.Index].StateImageIndex = CL.ImageIndex;
						_EncourePosColT[CL.Index].Order = CL.PosIndex;
					}
					_BListView.RestoreEtTri(_EncourePosColT, true);
				}
				// Both branches end by saving the list, so every change is saved.
				_BListView.SauveBrowse();
			};
		}

		public UserParametreTri(BListView BListView, int Index)
			: this()
		{
			_BListView = BListView;
			_Index = Index;
			if (Index > 0)
			{
				// Only saved slots have a name, read at Index-1.
				this.vNomDuTri.Text = _BListView._SauvName[_Index - 1];
				titleLabel.Text = LoadPack.StringFormat("Définition du tri {0}", Index);
			}
			else
			{
				this.vNomDuTri.Visible = false;
				vBoutonSav.Visible = false;
				titleLabel.Text = LoadPack.StringFormat("Définition du tri");
			}
		}

		/// <summary>
		/// Appel l'évènement de modification
		/// </summary>
		public void OnEvModification()
		{
			if (EvModification != null)
				EvModification(this, EventArgs.Empty);
		}

		/// <summary>
		/// Liste ds colonnes des tris
		/// </summary>
		public List<BListView.myReverserClass.ColonneTri> Liste
		{
			get { return bListView.Liste; }
			set
			{
				// The rows are rebuilt first, then _Tri renumbers them (which raises
				// EvModification), and then the name is recalculated.
				bListView.Liste = value;
				bListView.GeneListeNonThread();
				_Tri();
				SetNom();
			}
		}

		/// <summary>
		/// Calcul le nom du tri a afficher
		/// </summary>
		private void SetNom()
		{
			// For the current sort (_Index 0) the slot index passed is -1.
			string T = UserParametre.CalculNom(Liste, _Index - 1);
			vNomDuTri.TextInterieur = T;
			vTooltip1.SetToolTip(vNomDuTri, LoadPack.Translate("Nom du tri : ") + T + "\n" + LoadPack.Translate("Vous pouvez saisir un nom personnalisé"));
			vNomDuTri.Invalidate();
		}

		/// <summary>
		/// Execute le tri
		/// </summary>
		private void listDragDropper1_DragDropCompletedSuccessfully(object sender, DragEventArgs e)
		{
			_Tri();
		}

		/// <summary>
		/// Execute le tri
		/// </summary>
		private void boutonSwap1_EvAvantSwap(object sender, Listes.DragDroppers.SwapEventArgs e)
		{
			_Tri();
		}

		/// <summary>
		/// Execute le tri
		/// </summary>
		private void _Tri()
		{
			int p = 0;
			// Visible rows are numbered in display order through the ColonneTri kept in the extra
			// cell after the last column; with 3 rows that gives 0,1,2, and NonVisible entries
			// then get 3,4,… so they sort last.
			foreach (BListViewItem l in bListView.Items)
				((BListView.myReverserClass.ColonneTri)l.data[bListView.Columns.Count].donnee).PosIndex = p++;
			foreach (BListView.myReverserClass.ColonneTri l in bListView.Liste)
				if (l.NonVisible)
					l.PosIndex = p++;
			bListView.Liste.Sort(delegate(BListView.myReverserClass.ColonneTri x, BListView.myReverserClass.ColonneTri y)
					{ return x.PosIndex.CompareTo(y.PosIndex); });
			if (EvModification != null)
				EvModification(this, EventArgs.Empty);
		}

		/// <summary>
		/// Appliquer le theme utilisateur
		/// </summary>
		public override void UpdateIU(UserConfort UserConfort)
		{
			base.UpdateIU(UserConfort);
			SuspendLayout();
			try
			{
				Font = CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre;
				// The save button and the name box use 1.25 times the theme size, and the title
				// uses 1.5625 times in bold; for example, 8pt gives 10pt and 12.5pt.
				vBoutonSav.Font = new Font(CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.FontFamily, CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.Size * 1.25f, FontStyle.Regular);
				titleLabel.Font = new Font(CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.FontFamily, CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.Size * 1.25f * 1.25f, FontStyle.Bold);
				vNomDuTri.Font = new Font(CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.FontFamily, CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.Size * 1.25f, FontStyle.Regular);

				bListView.BackColorExt(MetroColor.FondFoncer());
			}
			finally
			{
				ResumeLayout();
			}
		}

		/// <summary>
		/// Lit les tris actuels
		/// </summary>
		public void ListeActuel()
		{
			Liste = _BListView.ListeActuel();
		}

		/// <summary>
		/// Evenement du clic sur sauvegarde
		/// </summary>
		private void vBoutonSav_Click(object sender, EventArgs e)
		{
			// The setter already raises EvModification through _Tri, and this line raises it a
			// second time.
			ListeActuel();
			if (EvModification != null)
				EvModification(this, EventArgs.Empty);
		}

		/// <summary>
		/// Evènement de modification du texte
		/// </summary>
		private void vNomDuTri_TextChanged(object sender, EventArgs e)
		{
			// Names are kept only for saved slots, and the current sort has none.
			if (_Index > 0)
				_BListView._SauvName[_Index - 1] = this.vNomDuTri.Text;
		}

		/// <summary>
		/// L'utilisateur clic sur le nom pour mettre ce tri au premier plan
		/// </summary>
		private void titleLabel_Click(object sender, EventArgs e)
		{
			ChangeTri(_Index);
		}

		/// <summary>
		/// Trie les listes
		/// </summary>
		private void ChangeTri(int Index)
		{
			// For the current sort, _EncourePosColT is set only after the modification handler has
			// run with _Index 0.
			if (Index > 0)
				_BListView.RestoreEtTri(_BListView._SauvPosColT[Index - 1], true);
			else
				_BListView.RestoreEtTri(_EncourePosColT, true);
			VForm d = _BListView.FindForm() as VForm;
			if (d != null)
			{
				// After the sort is applied, the toolbox is closed when the list sits on a VForm.
				d.CloseIntegratedToolbox(null);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{

				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// All controls are docked Top in reverse order of adding, so titleLabel ends up at the top
		/// and vBoutonSav at the bottom; changing the order of the Add calls changes how they
		/// stack.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.vNomDuTri = new VegaControl.VTextBox();
			this.vTooltip1 = new VegaControl.VTooltip();
			this.vBoutonSav = new BLabel();
			this.bListView = new BrowseTri();
			this.bTri = new BColumnHeader();
			this.bColonne = new BColumnHeader();
			this.boutonSwap1 = new Listes.DragDroppers.BoutonSwapH();
			this.titleLabel = new BLabel();
			this.bStyle1 = new BStyle();
			this.bStyle2 = new BStyle();
			this.listDragDropper1 = new Listes.DragDroppers.ListDragDropper();
			this.SuspendLayout();
			// 
			// vNomDuTri
			// 
			this.vNomDuTri.Dock = System.Windows.Forms.DockStyle.Top;
			this.vNomDuTri.ForceColor = false;
			this.vNomDuTri.Location = new System.Drawing.Point(0, 28);
			this.vNomDuTri.Name = "vNomDuTri";
			this.vNomDuTri.Size = new System.Drawing.Size(260, 20);
			this.vNomDuTri.SupportTransparency = false;
			this.vNomDuTri.TabIndex = 9;
			this.vNomDuTri.TextInterieur = "Nom du tri";
			this.vTooltip1.SetToolTip(this.vNomDuTri, "");
			this.vNomDuTri.TextChanged += new System.EventHandler(this.vNomDuTri_TextChanged);
			// 
			// vTooltip1
			// 
			this.vTooltip1.AutoPopDelay = 5000;
			this.vTooltip1.ToolTipTitle = "";
			// 
			// vBoutonSav
			// 
			this.vBoutonSav.Desactivation = false;
			this.vBoutonSav.Dock = System.Windows.Forms.DockStyle.Top;
			this.vBoutonSav.Location = new System.Drawing.Point(0, 566);
			this.vBoutonSav.Name = "vBoutonSav";
			this.vBoutonSav.Padding = new System.Windows.Forms.Padding(8);
			this.vBoutonSav.Size = new System.Drawing.Size(260, 20);
			this.vBoutonSav.TabIndex = 5;
			this.vBoutonSav.Text = "Sauvegarde les tris en cours";
			this.vBoutonSav.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vTooltip1.SetToolTip(this.vBoutonSav, "Sauvegarde les tris en cours de la liste dans le tri sélectionné");
			this.vBoutonSav.Click += new System.EventHandler(this.vBoutonSav_Click);
			// 
			// bListView
			// 
			this.bListView.ActiveBoldRecherche = false;
			this.bListView.ActiveLecture = false;
			this.bListView.BackColor_ligne1 = System.Drawing.SystemColors.Window;
			this.bListView.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.bListView.BClone = null;
			this.bListView.BCreer = null;
			this.bListView.BModifier = null;
			this.bListView.BSelect = null;
			this.bListView.BSupprimer = null;
			this.bListView.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bListView.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bListView.ColorGrille = System.Drawing.Color.LightGray;
			this.bListView.ColorPreSelectFond = System.Drawing.Color.FromArgb(233, 242, 250);
			this.bListView.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bListView.ColorSelectFond = System.Drawing.Color.FromArgb(189, 219, 248);
			this.bListView.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bListView.ColumnMove = false;
			this.bListView.Columns.AddRange(new BColumnHeader[] {
				this.bTri,
				this.bColonne});
			this.bListView.Dock = System.Windows.Forms.DockStyle.Top;
			this.bListView.FenetrePop = false;
			this.bListView.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bListView.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bListView.HeaderCliquable = false;
			this.bListView.Location = new System.Drawing.Point(0, 88);
			this.bListView.MenuSauve = false;
			this.bListView.Metro = false;
			this.bListView.Name = "bListView";
			this.bListView.SauveBrowseList = false;
			this.bListView.SauveColList = false;
			this.bListView.SelectNiveauTree = 0;
			this.bListView.Size = new System.Drawing.Size(260, 478);
			this.bListView.TabIndex = 0;
			this.bListView.TailleHeader = 20;
			this.bListView.Tailleligne = 18;
			this.bListView.TailleSupHeader = 20;
			this.bListView.Text = "bListView";
			this.vTooltip1.SetToolTip(this.bListView, "");
			this.bListView.TreeColumn = null;
			this.bListView.TypeFormSaisie = "";
			// 
			// bTri
			// 
			this.bTri.AutoTrie = false;
			this.bTri.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTri.ColForeColor = System.Drawing.Color.Black;
			this.bTri.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTri.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bTri.FormatChamp = DalvaFen.ColumnCasing.Upper;
			this.bTri.IconPackImg = null;
			this.bTri.InfoToolTip = "Tri sur la colonne";
			this.bTri.ListView = this.bListView;
			this.bTri.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bTri.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTri.Width = 20;
			// 
			// bColonne
			// 
			this.bColonne.CheckBox = true;
			this.bColonne.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColonne.ColForeColor = System.Drawing.Color.Black;
			this.bColonne.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColonne.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColonne.IconPackImg = null;
			this.bColonne.ListView = this.bListView;
			this.bColonne.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColonne.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColonne.Text = "Nom";
			this.bColonne.Width = 175;
			// 
			// boutonSwap1
			// 
			this.boutonSwap1.BackColor = System.Drawing.SystemColors.Control;
			this.boutonSwap1.Dock = System.Windows.Forms.DockStyle.Top;
			this.boutonSwap1.Liste = this.bListView;
			this.boutonSwap1.Location = new System.Drawing.Point(0, 48);
			this.boutonSwap1.Name = "boutonSwap1";
			this.boutonSwap1.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.boutonSwap1.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
			this.boutonSwap1.Size = new System.Drawing.Size(260, 40);
			this.boutonSwap1.TabIndex = 4;
			this.vTooltip1.SetToolTip(this.boutonSwap1, "");
			this.boutonSwap1.EvAvantSwap += new System.EventHandler<Listes.DragDroppers.SwapEventArgs>(this.boutonSwap1_EvAvantSwap);
			// 
			// titleLabel
			// 
			this.titleLabel.Desactivation = false;
			this.titleLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.titleLabel.Location = new System.Drawing.Point(0, 0);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Padding = new System.Windows.Forms.Padding(0, 16, 8, 8);
			this.titleLabel.Size = new System.Drawing.Size(260, 28);
			this.titleLabel.TabIndex = 8;
			this.titleLabel.Text = "Définition des tris";
			this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vTooltip1.SetToolTip(this.titleLabel, "");
			this.titleLabel.Click += new System.EventHandler(this.titleLabel_Click);
			// 
			// bStyle1
			// 
			this.bStyle1.BackColor = System.Drawing.Color.White;
			this.bStyle1.CadreColor = System.Drawing.Color.Black;
			this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStyle1.IconPackImg = null;
			this.bStyle1.IconSize = 32;
			this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// bStyle2
			// 
			this.bStyle2.BackColor = System.Drawing.Color.White;
			this.bStyle2.Bordure = System.Windows.Forms.AnchorStyles.Bottom;
			this.bStyle2.CadreColor = System.Drawing.SystemColors.ControlDarkDark;
			this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStyle2.IconPackImg = null;
			this.bStyle2.IconSize = 32;
			this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// listDragDropper1
			// 
			this.listDragDropper1.ParentListView = this.bListView;
			this.listDragDropper1.Restriction = Listes.DragDroppers.ListDragDropper.RestrictMode.AcceptAll;
			this.listDragDropper1.DragDropCompletedSuccessfully += new System.Windows.Forms.DragEventHandler(this.listDragDropper1_DragDropCompletedSuccessfully);
			// 
			// UserParametreTri
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.vBoutonSav);
			this.Controls.Add(this.bListView);
			this.Controls.Add(this.boutonSwap1);
			this.Controls.Add(this.vNomDuTri);
			this.Controls.Add(this.titleLabel);
			this.Name = "UserParametreTri";
			this.Size = new System.Drawing.Size(260, 580);
			this.vTooltip1.SetToolTip(this, "");
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
