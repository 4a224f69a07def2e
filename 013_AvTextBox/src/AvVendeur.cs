/*
 * A seller picker made of an "all sellers" check box, a search field over the seller table, and
 * previous and next buttons. After the control loads, a Traitment fills the list of available
 * sellers, and InitialisationDemarrage then selects the first active one. An activity dictionary
 * marks sellers inactive, and previous, next, Home, End and unchecking the box all skip inactive
 * sellers, wrapping around the list once. Selection changes raise AvantDataChanged before and
 * DataChanged after, while SetVendeurSelectedWithoutEvenement only updates the field and the
 * stored seller.
 */
using Browse;
using DesignProgress;
using Filters;
using InfosReaders;
using Listes;
using LoadResources;
using LienSGBDM;
using Parametre;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VegaControl;
using logger;
using TemplateObjet;
using TemplateObjet.API;
using ExtractionWindow;

namespace AvTextBox
{
	public class AvVendeur : VegaControl.VUserControl,VegaControl.IHotModifiableCtrl
	{
		#region public event
		[Category("Polaris Event"),Browsable(true),Description("Evénement produit lors du changement de la sélection")]public event EventHandler DataChanged;

		[Category("Polaris Event"),Browsable(true),Description("Evénement produit avant le changement de la sélection")]public event EventHandler AvantDataChanged;
		#endregion
		#region Propriétés
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public InfosVendeurs VendeursDispo{get{ return _VendeursDispo;}}
		[Category("Base"),Browsable(true),Description("Retourne ou définit si tous les vendeurs sont sélectionnés"),DefaultValue(false)]
		public bool Checked
		{
			get
			{
				return vCheckBox1.Checked;
			}
			set
			{
				// The handler is detached while the box changes and then called once directly, so
				// it runs exactly once for the new value.
				if (vCheckBox1.Checked!=value)
				{
					vCheckBox1.CheckedChanged -= vCheckBox1_CheckedChanged;
					vCheckBox1.Checked=value;
					vCheckBox1.CheckedChanged += vCheckBox1_CheckedChanged;
					vCheckBox1_CheckedChanged(vCheckBox1,EventArgs.Empty);
				}
			}
		}

		
		[Browsable(true),DefaultValue (false)]
		[Description("Retourne ou définit si le checkbox de sélection de tous les vendeurs doit être caché"),Category("Base")]

		public bool HideCheckBox{
			get{return _bHideCheckBox;}
			set{
				_bHideCheckBox = value;
				// Hiding the box gives its width to the search field, and showing it lays the
				// field out after the box again.
				if (_bHideCheckBox)
				{
					vCheckBox1.Visible = false;
					vCheckBox1.TabStop = false;
					ResizeFromCheckBox(0);
				}
				else
				{
					vCheckBox1.Visible = true;
					vCheckBox1.TabStop = true;
					ResizeFromCheckBox(vCheckBox1.Width);
				}
				_UpdateUI();
				base.Invalidate();
			}
		}

		[Browsable(true),DefaultValue ("Tous les vendeurs")]
		[Description("Retourne ou définit l'intitulé du checkbox"),Category("Base")]
		public string Intitule{
			get{return vCheckBox1.Text;}
			set{
				// An empty label falls back to the translated default text.
				if (value == "" )
				{
					_DefaultValue =LoadResources.LoadPack.Translate("T&ous les vendeurs");					
				}
				else
				{
					_DefaultValue = value;
				}
				vCheckBox1.Text=_DefaultValue;
				// While all sellers are chosen the field shows the label, so the field follows the
				// new text.
				if (vCheckBox1.Checked)
				{
					avSimpleVd1.Text = FormatString.FiltreEtCommercial(_DefaultValue);	
				}				
			}
		}
		
		[Browsable(true),DefaultValue (124)]
		[Description("Retourne ou définit la longueur de l'intitulé du checkbox (en px)"),Category("Base")]
		public int LongueurIntitule{
			get{return vCheckBox1.Width;}
			set{
				vCheckBox1.Width=value;
				ResizeFromCheckBox(value);
			}
		}

		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Choix
		{
			get{
				return _SelectedVd?.NoVendeur;
			}
		}

		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public InfosVendeur SelectedVendeur
		{
			get
			{
				return _SelectedVd;
			}
			set
			{
				// A different object for the same seller, as judged by IsSameEntity, counts as no
				// change and raises nothing.
				if (_SelectedVd!=value)
				{
					if (value!=null && value.IsSameEntity(_SelectedVd)) return;
					if (AvantDataChanged!=null) AvantDataChanged(this, EventArgs.Empty);
					SetVendeurSelectedWithoutEvenement(value);
					if (DataChanged!=null) DataChanged(this, EventArgs.Empty);
				}
			}
		}

		private InfosVendeurs _VendeursDispo;
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public String Libelle
		{
			get{
				return avSimpleVd1.Text;
			}
		}

		#endregion
		#region Variables privées
		/// <summary>
		/// Maps a seller number to an active flag; a seller missing from it counts as active.
		/// </summary>
		private Dictionary<string,bool> _VendeursActif = new Dictionary<string,bool>();
		private bool _bHideCheckBox;
		private InfosVendeur _SelectedVd;
		private string _DefaultValue=LoadResources.LoadPack.Translate("T&ous les vendeurs");
		#endregion

		private System.ComponentModel.Container components = null;
		private VCheckBox vCheckBox1;
		private VButton vPrecedent;
		private VButton vSuivant;

		private AvRechFile avSimpleVd1;
		#region Constructeurs

		#region Constructeurs génériques
		public AvVendeur()
		{
			InitializeComponent();

			SetStyle(ControlStyles.FixedWidth | ControlStyles.FixedHeight, true);
			SetStyle(ControlStyles.ContainerControl, true);

			// The default header is forced to the "v" state format and gives the search field its
			// SQL field and style. The field also uses this control as its filter.
			BrowseColumnHeader dftHeader = new BrowseColumnHeader();
			AutoFormat.ForceFormat(dftHeader,FormatHeaderType.Etat,new string[]{"v"});
			avSimpleVd1.Filtre = this;

			_VendeursDispo = new InfosVendeurs();
			avSimpleVd1.SetChamp(dftHeader.ChampSQL);
			avSimpleVd1.ProStyle = dftHeader.procStyle;
			// Sellers are loaded only at run time, once the control is loaded and has a parent
			// form.
			if (!Params.DesignMode) Load += AvVendeur_Load;
		}

		private void AvVendeur_Load(object sender, EventArgs e)
		{
			Traitment traitment = new Traitment();
			traitment.TraitmentProc += chargementVendeurs_TraitmentProc;
			traitment.TraitmentComplete += chargementVendeurs_TraitmentComplete;
			traitment.BeginExecute(FindForm());
		}

		private void chargementVendeurs_TraitmentProc(Traitment Source, TemplateObjet.ProgressStats Stats)
		{
			// Replaces the list with the sellers read for the profile across the known connections
			// and stores, leaving out those in quarantine.
			_VendeursDispo = new InfosVendeurs(InfosVendeur.CreateFromBaseForProfil(Source, SGBDM.ListeConnexions, SGBDM.Magasins, new FrontEndFilterComponent()).GetWithoutQuarantaine());
		}

		private void chargementVendeurs_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			// Runs when loading ends, whatever Error holds, so the first selection is made from
			// the new list.
			InitialisationDemarrage();
		}
		#endregion
		#endregion

		private void ResizeFromCheckBox(int larg)
		{
			int w;
			// Zero means no check box: the buttons sit at the right edge, and the field starts at
			// 0 and takes the rest minus 2 px. With the default width 273 and 21 px buttons, the
			// buttons sit at 252 and 231 and the field is 229 wide.
			if (larg == 0)
			{
				w = Width;
				w -= vSuivant.Width;
				vSuivant.Location=new Point(w,vSuivant.Location.Y);
				w -= vPrecedent.Width;
				vPrecedent.Location=new Point(w,vPrecedent.Location.Y);
				w -= 2;
				avSimpleVd1.Location=new Point(0,avSimpleVd1.Location.Y);
				avSimpleVd1.Width=w;
			}
			else
			{
				// With the default label width 124 the minimum is 10 + 124 + 21 + 21 + 2 = 178. A
				// 273 px control then gives the field 273 - 178 + 10 = 105 px starting at x 124,
				// matching the designer layout.
				const int espace = 10;
				int minimumWidth = espace + larg + vPrecedent.Width + vSuivant.Width + 2;
				int tailleChampSaisie = Width - minimumWidth;
				MinimumSize = new Size(minimumWidth,MinimumSize.Height);

				vCheckBox1.Width=larg;

				w = Width;
				w -= vSuivant.Width;
				vSuivant.Location=new Point(w,vSuivant.Location.Y);
				w -= vPrecedent.Width;
				vPrecedent.Location=new Point(w,vPrecedent.Location.Y);
				w -= 2;
				avSimpleVd1.Location=new Point(larg,avSimpleVd1.Location.Y);
				avSimpleVd1.Width=tailleChampSaisie + espace;					
			}
		}

		private void _UpdateUI()
		{
			try
			{
				SuspendLayout();
				// The field and buttons are usable when the box is hidden or unchecked.
				var enabled = _bHideCheckBox || !vCheckBox1.Checked;
				avSimpleVd1.Enabled = enabled;
				vPrecedent.Enabled = enabled;
				vSuivant.Enabled = enabled;
			}
			finally { ResumeLayout(); }
		}

		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur de composants
		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.vCheckBox1 = new VCheckBox();
			this.vPrecedent = new VButton();
			this.vSuivant = new VButton();
			this.avSimpleVd1 = new AvTextBox.AvRechFile();
			this.SuspendLayout();
			// 
			// vCheckBox1
			// 
			this.vCheckBox1.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckBox1.ImageFromIconPack = null;
			this.vCheckBox1.Location = new System.Drawing.Point(0, 0);
			this.vCheckBox1.Name = "vCheckBox1";
			this.vCheckBox1.Size = new System.Drawing.Size(124, 21);
			this.vCheckBox1.TabIndex = 0;
			this.vCheckBox1.Text = "Tous les vendeurs";
			this.vCheckBox1.UseVisualStyleBackColor = false;
			this.vCheckBox1.CheckedChanged += new System.EventHandler(this.vCheckBox1_CheckedChanged);
			// 
			// vPrecedent
			// 
			this.vPrecedent.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.vPrecedent.IconSize = 32;
			this.vPrecedent.ImageFromIconPack = "sqlpc_slow";
			this.vPrecedent.Location = new System.Drawing.Point(231, 0);
			this.vPrecedent.MultiLineLabel = true;
			this.vPrecedent.Name = "vPrecedent";
			this.vPrecedent.Size = new System.Drawing.Size(21, 21);
			this.vPrecedent.TabIndex = 2;
			this.vPrecedent.TabStop = false;
			this.vPrecedent.Click += new System.EventHandler(this.vPrecedent_Click);
			// 
			// vSuivant
			// 
			this.vSuivant.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.vSuivant.IconSize = 32;
			this.vSuivant.ImageFromIconPack = "sqlpc_fast";
			this.vSuivant.Location = new System.Drawing.Point(252, 0);
			this.vSuivant.MultiLineLabel = true;
			this.vSuivant.Name = "vSuivant";
			this.vSuivant.Size = new System.Drawing.Size(21, 21);
			this.vSuivant.TabIndex = 3;
			this.vSuivant.TabStop = false;
			this.vSuivant.Click += new System.EventHandler(this.vSuivant_Click);
			// 
			// avSimpleVd1
			// 
			this.avSimpleVd1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.avSimpleVd1.BackColor = System.Drawing.SystemColors.Control;
			this.avSimpleVd1.FormSize = new System.Drawing.Size(0, 0);
			this.avSimpleVd1.IgnoreRef = "";
			this.avSimpleVd1.Location = new System.Drawing.Point(124, 0);
			this.avSimpleVd1.Name = "avSimpleVd1";
			this.avSimpleVd1.Size = new System.Drawing.Size(105, 21);
			this.avSimpleVd1.TabIndex = 1;
			this.avSimpleVd1.TableToUse = AvTextBox.AvRechFile.table.Vendeur;
			this.avSimpleVd1.DataValidated += new System.EventHandler(this.avSimpleMag1_ValideSelection);
			// 
			// AvVendeur
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.avSimpleVd1);
			this.Controls.Add(this.vSuivant);
			this.Controls.Add(this.vPrecedent);
			this.Controls.Add(this.vCheckBox1);
			this.Name = "AvVendeur";
			this.Size = new System.Drawing.Size(273, 21);
			this.ResumeLayout(false);

		}
		#endregion

		public bool IsActif(InfosVendeur vendeur)
		{
			// A null seller is inactive, and a seller with no entry is active.
			if (vendeur == null) return false;

			lock(_VendeursActif)
			{
				if (_VendeursActif.ContainsKey(vendeur.NoVendeur))
					return _VendeursActif[vendeur.NoVendeur];
			}

			return true;
		}

		public void SetAllVendeurActive()
		{
			lock(_VendeursActif)
			{
				_VendeursActif.Clear();
			}
		}

		public void SetActivity(InfosVendeur vendeur, bool Actif)
		{
			lock(_VendeursActif)
			{
				if (_VendeursActif.ContainsKey(vendeur.NoVendeur))
				{
					_VendeursActif[vendeur.NoVendeur]=Actif;
				}
				else
				{
					_VendeursActif.Add(vendeur.NoVendeur,Actif);
				}
			}
		}

		/// <summary>
		/// Clears every flag, then records for each available seller whether its number is in the
		/// list, so sellers outside VendeursDispo stay active. The nested calls take the same lock
		/// again, which lock allows on the same thread.
		/// </summary>
		public void SetActivity(List<string> nos_vendeurs_actifs)
		{
			lock(_VendeursActif)
			{
				SetAllVendeurActive();
				foreach(InfosVendeur v in VendeursDispo)
				{
					SetActivity(v,nos_vendeurs_actifs.Contains(v.NoVendeur));
				}
			}
		}

		public void SetActivity(string[] nos_vendeurs_actifs)
		{
			List<string> liste =  new List<string>();
			liste.AddRange(nos_vendeurs_actifs);
			SetActivity(liste);
		}


		/// <summary>
		/// Sélectionne un vendeur, sans produire les événements
		/// </summary>
		private void SetVendeurSelectedWithoutEvenement(InfosVendeur vendeur)
		{
			// Null clears both the stored seller and the field's choice and text.
			if(vendeur != null)
			{
				_SelectedVd = vendeur;
				avSimpleVd1.Choix = vendeur.NoVendeur;
				avSimpleVd1.Text = vendeur.ToString(CurrentUser.Params);
			}
			else
			{
				_SelectedVd = null;
				avSimpleVd1.Choix = "";
				avSimpleVd1.Text = "";
			}
		}

		private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
		{
			vPrecedent.Enabled = !vCheckBox1.Checked;
			vSuivant.Enabled = !vCheckBox1.Checked;
			avSimpleVd1.Enabled = !vCheckBox1.Checked;

			// AvantDataChanged is raised before any change of selection, whichever way the box
			// went.
			if (AvantDataChanged!=null)	AvantDataChanged(this, EventArgs.Empty);

			if (!vCheckBox1.Checked)
			{

				// Unchecking keeps the current seller if it is active. Otherwise it searches
				// forward from that seller to the end, then again from the first seller. When none
				// is active it shows the translated "Aucun vendeur" and returns without raising
				// DataChanged.
				if (!Params.DesignMode && _VendeursDispo.Count>0)
				{
					InfosVendeurs ven = _VendeursDispo;
					InfosVendeur v =this._SelectedVd;
					if (v==null)
					{
						// No seller selected yet: the search for an active one starts at the first.
						v=ven[0];
					}
					int i=0;
					for(i=0;i<ven.Count;i++)
					{
						if (v.NoVendeur==ven[i].NoVendeur) {break;}
					}
					if (!this.IsActif(ven[i]))
					{
						while(!this.IsActif(ven[i]))
						{
							i++;
							if (i>=ven.Count) {break;}
						}

						if (i>=ven.Count)
						{
							i=0;
							while(!this.IsActif(ven[i]))
							{
								i++;
								if (i>=ven.Count) {break;}
							}

							if (i>=ven.Count)
							{
								SetVendeurSelectedWithoutEvenement(null);
								avSimpleVd1.Text=LoadResources.LoadPack.Translate("Aucun vendeur");
								avSimpleVd1.SelectAll();
								return;
							}
						}
						v=ven[i];
					}
					SetVendeurSelectedWithoutEvenement(v);
				}
				avSimpleVd1.SelectAll();
			}
			else
			{
				// Checking shows the label in the field instead of a seller.
				avSimpleVd1.Text=FormatString.FiltreEtCommercial(_DefaultValue);
			}
			if (DataChanged!=null)	DataChanged(this,EventArgs.Empty);
		}

		private void avSimpleMag1_ValideSelection(object sender, EventArgs e)
		{
			// The choice validated in the search field is looked up among the available sellers
			// and goes through SelectedVendeur so that the events are raised.
			SelectedVendeur = _VendeursDispo.GetByNo(avSimpleVd1.Choix);
		}

		private void vPrecedent_Click(object sender, EventArgs e)
		{
			InfosVendeurs vds = _VendeursDispo;
			// b marks that the search has wrapped to the end once, and f that a second wrap found
			// no active seller. With no current selection i starts at Count, so the search begins
			// at the last seller. With three sellers, current index 0 and index 2 inactive, i goes
			// to -1, wraps to 2, then moves to 1, which is selected.
			int i=0;
			bool b=false;
			bool f=false;
			for(i=0;i<vds.Count;i++)
			{
				if (vds[i].IsSameEntity(_SelectedVd)) { break;}
			}
			if (vds.Count>0)
			{
				do
				{
					i--;
					if (i<0)
					{
						if (b)
						{
							f=true;
							break;
						}
						i=vds.Count-1;
						b=true;
					}
				}while(!this.IsActif(vds[i]));
				if (!f)
				{
					SelectedVendeur=vds[i];
					avSimpleVd1.SelectAll();
				}
			}
		}

		private void vSuivant_Click(object sender, EventArgs e)
		{
			InfosVendeurs vds = _VendeursDispo;
			// Mirrors vPrecedent_Click going forward. With no current seller i starts at Count and
			// the first step wraps to 0, so the first active seller is picked. When none is
			// active, nothing changes.
			int i=0;
			bool b=false;
			bool f=false;

			for(i=0;i<vds.Count;i++)
			{
				if (vds[i].IsSameEntity(this._SelectedVd)) { break;}
			}

			if (vds.Count>0)
			{
				do
				{
					i++;
					if(i>=vds.Count)
					{
						if (b)
						{
							f=true;
							break;
						}
						i=0;
						b=true;
					}
				}while(!this.IsActif(vds[i]));
				if (!f)
				{
					SelectedVendeur=vds[i];
					avSimpleVd1.SelectAll();
				}
			}


		}

		private void InitialisationDemarrage()
		{
			// Acts as a step to the next seller, so with nothing selected yet it selects the first
			// active one.
			vSuivant_Click(this,new System.EventArgs());

			vPrecedent.Enabled=!vCheckBox1.Checked;
			vSuivant.Enabled=!vCheckBox1.Checked;
			avSimpleVd1.Enabled=!vCheckBox1.Checked;
			if (!vCheckBox1.Checked)
			{
				avSimpleVd1.SelectAll();
			}
			else
			{
				avSimpleVd1.Text=FormatString.FiltreEtCommercial(_DefaultValue);
			}
		}

		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
		{
			// Home and End start outside the list, so the first step lands on the first or last
			// seller and the search walks inward, wrapping once. PageUp steps to the next seller
			// and PageDown to the previous one. These four keys are consumed even when nothing
			// changes.
			InfosVendeurs vds = _VendeursDispo;
			switch(keyData)
			{
				case Keys.Home :
					{
						int i=-1;
						bool b=false;
						bool f=false;
						if (vds.Count>0)
						{
							do
							{
								i++;
								if (i>=vds.Count)
								{
									if (b)
									{
										f=true;
										break;
									}
									i=0;
									b=true;
								}
							}while(!this.IsActif(vds[i]));
							if (!f)
							{
								SelectedVendeur=vds[i];
								avSimpleVd1.SelectAll();
							}
						}
					}
					return true;
				case Keys.End :
					{
						int i=vds.Count;
						bool b=false;
						bool f=false;
						if (vds.Count>0)
						{
							do
							{
								i--;
								if (i<0)
								{
									if (b)
									{
										f=true;
										break;
									}
									i=vds.Count-1;
									b=true;
								}
							}while(!this.IsActif(vds[i]));
							if (!f)
							{
								SelectedVendeur=vds[i];
								avSimpleVd1.SelectAll();
							}
						}
					}
					return true;
				case Keys.PageUp : vSuivant.PerformClick();return true;
				case Keys.PageDown : vPrecedent.PerformClick();return true;
				default : return base.ProcessCmdKey(ref msg, keyData);
			}
		}

		#region Methodes

		public void SelectToCorrect()
		{
			avSimpleVd1.SelectToCorrect();
		}

		public bool CheckMustExist(bool bAlert)
		{
			return avSimpleVd1.CheckMustExist(bAlert);
		}

		public void ResetObject()
		{
			avSimpleVd1.ResetObject();
		}

		public void SetNoVendeur(string numeroVendeur)
		{
			// Unchecking first makes the seller field the active choice, which can itself run the
			// check box handler and its events, before the given number is looked up and selected.
			Checked = false;
		    SelectedVendeur = _VendeursDispo.GetByNo(numeroVendeur);
		}
		#endregion
		#region Interfaces

		#region IHotModifiableCtrl
		/// <summary>
		/// Lets callers raise DataChanged without any change of selection.
		/// </summary>
		public void OnDataChanged()
		{
			if (DataChanged != null) DataChanged(this, EventArgs.Empty);
		}
		#endregion

		#endregion
	}
}
