/*
 * Shows a dialog listing the sales debits of the current sales day, so that the user can pick one.
 * The database rows come from the list's SQL query, which SetVendeur limits to the day's entry
 * and, optionally, to one seller. After each build, paused debits held in memory are added at the
 * top of the list. A selection fills either MetierDebit or No_LigVte, and clears the other.
 */
using ObnoTor;
using Browse;
using Listes;
using LoadResources;
using evroBex;
using DalvaFen;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VegaControl.Templates;

namespace Ventes.GestionVente
{
	public class ListeDebitAttenteNF525 : VForm
	{
		/// <summary>
		/// Set by the selection handler when the chosen row is a paused in-memory debit; it is null
		/// when a database row is chosen.
		/// </summary>
		public MetierDebit MetierDebit;

		/// <summary>
		/// Holds the chosen database row's reference value (l.no_ligvte); it is null when a paused
		/// debit is chosen.
		/// </summary>
		public long? No_LigVte;

		public ListeDebitAttenteNF525()
		{
			this.InitializeComponent();
			AutoFormat.ForceFormat(this.bCodedebit, Browse.FormatHeaderType.Texte_Centre, new string[]
			{
				"l"
			});
			AutoFormat.ForceFormat(this.bTotalCa, Browse.FormatHeaderType.Money1, new string[]
			{
				"mag"
			});
			AutoFormat.ForceFormat(this.bCaissier, Browse.FormatHeaderType.AvCodePrenomNom, new string[]
			{
				"v"
			});
			this.browse1.StyleCase.Add(new BStyle
			{
				ImageIndex = 2
			});
			this.imageList.Images.Add(LoadPack.Images("propa_out32"));
		}

		/// <summary>
		/// Chaining to this() runs InitializeComponent first, so browse1 exists before SetVendeur
		/// assigns its filter. SetVendeur reads the sales day, so the day must be set before that
		/// call.
		/// </summary>
		public ListeDebitAttenteNF525(MetierJourneeVente MetierJourneeVente, bool debitEnAttent = true) : this()
		{
			this._MetierJourneeVente = MetierJourneeVente;
			this._debitEnAttent = debitEnAttent;
			this.SetVendeur(null);
		}

		private void browse1_EventSelection(object sender, BrowseEventDataArgs e)
		{
			if (this.browse1.SelectValide())
			{
				// Only rows built in ApresConstructionListe have the extra slot at index
				// Columns.Count filled with a MetierDebit, so this test separates paused debits
				// from database rows.
				if (this.browse1.Items[this.browse1.Selected].data[this.browse1.Columns.Count].donnee is MetierDebit)
				{
					this.No_LigVte = null;
					this.MetierDebit = (this.browse1.Items[this.browse1.Selected].data[this.browse1.Columns.Count].donnee as MetierDebit);
				}
				else
				{
					this.No_LigVte = new long?(Convert.ToInt64(this.browse1.ChampDeReference));
					this.MetierDebit = null;
				}
			}
		}

		/// <summary>
		/// A null seller removes the seller condition, so the list shows every seller's rows for
		/// the day.
		/// </summary>
		public void SetVendeur(long? no_vendeur)
		{
			this._No_Vendeur = no_vendeur;
			if (this._No_Vendeur != null)
			{
				this.browse1.SqlAddWhere = string.Format("l.no_entvte = {0} and l.no_vendeur = {1}", this._MetierJourneeVente.GetEntVteNoEntVte(), this._No_Vendeur);
			}
			else
			{
				this.browse1.SqlAddWhere = string.Format("l.no_entvte = {0}", this._MetierJourneeVente.GetEntVteNoEntVte());
			}
		}

		private void vAnnule_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		private void browse1_ApresConstructionListe(object sender, EventBrowseArgs e)
		{
			// When this flag is false, the list shows only the rows returned by the SQL query.
			if (this._debitEnAttent)
			{
				List<MetierDebit> list = this._MetierJourneeVente.GetDebitPause();
				// Sorts by temporary number in descending order, because each row is inserted at
				// index 0. For example, 5,3,1 ends up as 1,3,5 at the top of the list.
				list.Sort((MetierDebit x, MetierDebit y) => -x.GetNumeroTmp().CompareTo(y.GetNumeroTmp()));
				foreach (MetierDebit metierDebit in list)
				{
					// Applies the same seller filter that SetVendeur adds to the SQL query.
					if (this._No_Vendeur == null || metierDebit.GetCaissier().No_Vendeur == this._No_Vendeur.Value)
					{
						BListViewItem bListViewItem = new BListViewItem(this.browse1.Columns.Count + 1);
						bListViewItem.data[this.bCodedebit.Index].donnee = metierDebit.GetNumeroTmp();
						bListViewItem.data[this.bCaissier.Index].donnee = metierDebit.GetCaissier().GetAffichage();
						bListViewItem.data[this.bTotalCa.Index].donnee = new object[]
						{
							metierDebit.GetTotalDetail(),
							this._MetierJourneeVente.GetSymboleMonnaire()
						};
						bListViewItem.data[this.bQte.Index].donnee = metierDebit.GetTotalArticle();
						if (metierDebit.IsCarte())
						{
							// Shows only the first code of the card.
							bListViewItem.data[this.bCarte.Index].donnee = metierDebit.MetierCarteClient.GetCodes()[0].Code;
							if (metierDebit.IsMembre())
							{
								bListViewItem.data[this.bNom.Index].donnee = metierDebit.MetierCarteClient.GetMembreNom();
								bListViewItem.data[this.bPrenom.Index].donnee = metierDebit.MetierCarteClient.GetMembrePrenom();
							}
						}
						// Stores the debit in the extra slot that the selection handler reads
						// back.
						bListViewItem.data[this.browse1.Columns.Count].donnee = metierDebit;
						bListViewItem.data[this.bCodedebit.Index].Apparence = 2;
						this.browse1.Items.Insert(0, bListViewItem);
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ListeDebitAttenteNF525));
			this.vAnnule = new VButtonTemplate();
			this.vOk = new VButtonTemplate();
			this.browse1 = new Browse.Browse();
			this.bCodedebit = new BrowseColumnHeader();
			this.bCaissier = new BrowseColumnHeader();
			this.bTotalCa = new BrowseColumnHeader();
			this.bQte = new BrowseColumnHeader();
			this.bCarte = new BrowseColumnHeader();
			this.bNom = new BrowseColumnHeader();
			this.bPrenom = new BrowseColumnHeader();
			this.imageList = new ImageList(this.components);
			this.bStyle1 = new BStyle();
			base.SuspendLayout();
			this.vAnnule.ButtonTemplate = VButtonTemplateType.Cancel;
			this.vAnnule.Location = new Point(642, 416);
			this.vAnnule.Name = "vAnnule";
			this.vAnnule.TabIndex = 2;
			this.vToolTip.SetToolTip(this.vAnnule, "Annule la modification des données et revient aux valeurs précédentes");
			this.vAnnule.UseVisualStyleBackColor = true;
			this.vAnnule.Click += this.vAnnule_Click;
			this.vOk.ButtonTemplate = VButtonTemplateType.Ok;
			this.vOk.Location = new Point(545, 416);
			this.vOk.Name = "vOk";
			this.vOk.TabIndex = 1;
			this.vToolTip.SetToolTip(this.vOk, "Sélectionne l'élément");
			this.vOk.UseVisualStyleBackColor = true;
			this.browse1.ActiveGroupeBy = true;
			this.browse1.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.browse1.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
			this.browse1.BackColor_ligne2 = SystemColors.Window;
			this.browse1.BClone = null;
			this.browse1.BCreer = null;
			this.browse1.BLien = null;
			this.browse1.BModifier = null;
			this.browse1.BSelect = this.vOk;
			this.browse1.BSupprimer = null;
			this.browse1.ColorDisable = SystemColors.GrayText;
			this.browse1.ColorFondTotal = SystemColors.Window;
			this.browse1.ColorGrille = Color.LightGray;
			this.browse1.ColorPreSelectFond = Color.FromArgb(224, 238, 249);
			this.browse1.ColorSelectContour = SystemColors.Highlight;
			this.browse1.ColorSelectFond = Color.FromArgb(160, 208, 246);
			this.browse1.ColorTotal = SystemColors.WindowText;
			this.browse1.Columns.AddRange(new BColumnHeader[]
			{
				this.bCodedebit,
				this.bCaissier,
				this.bTotalCa,
				this.bQte,
				this.bCarte,
				this.bNom,
				this.bPrenom
			});
			this.browse1.ForeColor_ligne1 = SystemColors.WindowText;
			this.browse1.ForeColor_ligne2 = SystemColors.WindowText;
			this.browse1.GuidBrowse = "{F0E73317-3AC3-4353-B1E2-BBA81A6E5BB3}";
			this.browse1.LinkedTabForms = null;
			this.browse1.Location = new Point(12, 12);
			this.browse1.Metro = false;
			this.browse1.Name = "browse1";
			this.browse1.SelectNiveauTree = 0;
			this.browse1.Size = new Size(705, 398);
			this.browse1.SmallImageList = this.imageList;
			this.browse1.SqlAddColSelect = "l.n_detail, l.n_maj, l.flag, COALESCE(m.no_membre,0),c.no_carte";
			this.browse1.SqlAddTable = componentResourceManager.GetString("browse1.SqlAddTable");
			this.browse1.SqlChampDeReference = "l.no_ligvte";
			this.browse1.SQLLien = "";
			this.browse1.StyleCase.AddRange(new BStyle[]
			{
				this.bStyle1
			});
			this.browse1.SupportLocalization = false;
			this.browse1.TabIndex = 0;
			this.browse1.TailleHeader = 20;
			this.browse1.Tailleligne = 60;
			this.browse1.TailleLigneAuto = false;
			this.browse1.TailleSupHeader = 20;
			this.browse1.Text = "browse1";
			this.vToolTip.SetToolTip(this.browse1, "");
			this.browse1.TreeColumn = null;
			this.browse1.TypeFormSaisie = "";
			this.browse1.EventSelection += this.browse1_EventSelection;
			this.browse1.ApresConstructionListe += this.browse1_ApresConstructionListe;
			this.bCodedebit.AutoGt = true;
			this.bCodedebit.ChampSQL = "l.n_debit";
			this.bCodedebit.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bCodedebit.ColForeColor = Color.Black;
			this.bCodedebit.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bCodedebit.ForeColor = SystemColors.ControlText;
			this.bCodedebit.FormatChamp = ColumnCasing.Texte_Centre;
			this.bCodedebit.IconPackImg = null;
			this.bCodedebit.ImageIndex = 0;
			this.bCodedebit.ListView = this.browse1;
			this.bCodedebit.MargeColumn = new Rectangle(0, 0, 0, 0);
			this.bCodedebit.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bCodedebit.Text = "Numéro de débit";
			this.bCodedebit.Width = 120;
			this.bCaissier.AutoGt = true;
			this.bCaissier.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bCaissier.ColForeColor = Color.Black;
			this.bCaissier.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bCaissier.ForeColor = SystemColors.ControlText;
			this.bCaissier.IconPackImg = null;
			this.bCaissier.ListView = this.browse1;
			this.bCaissier.MargeColumn = new Rectangle(0, 0, 0, 0);
			this.bCaissier.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bCaissier.Text = "Caissier";
			this.bCaissier.Width = 90;
			this.bTotalCa.AutoGt = true;
			this.bTotalCa.AutoTotal = true;
			this.bTotalCa.ChampSQL = "SUM(d.pvt)";
			this.bTotalCa.ColAlign = ContentAlignment.MiddleRight;
			this.bTotalCa.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bTotalCa.ColForeColor = Color.Black;
			this.bTotalCa.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bTotalCa.ForeColor = SystemColors.ControlText;
			this.bTotalCa.FormatChamp = ColumnCasing.Money;
			this.bTotalCa.IconPackImg = null;
			this.bTotalCa.ListView = this.browse1;
			this.bTotalCa.MargeColumn = new Rectangle(0, 0, 0, 0);
			this.bTotalCa.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bTotalCa.Text = "Total C.A.";
			this.bTotalCa.Width = 59;
			this.bQte.AutoGt = true;
			this.bQte.AutoTotal = true;
			this.bQte.ChampSQL = "SUM(d.qt_vte)";
			this.bQte.ColAlign = ContentAlignment.MiddleRight;
			this.bQte.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bQte.ColForeColor = Color.Black;
			this.bQte.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bQte.ForeColor = SystemColors.ControlText;
			this.bQte.FormatChamp = ColumnCasing.Texte_Centre;
			this.bQte.IconPackImg = null;
			this.bQte.ListView = this.browse1;
			this.bQte.MargeColumn = new Rectangle(0, 0, 0, 0);
			this.bQte.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bQte.Text = "Nombre d'articles";
			this.bQte.Width = 66;
			this.bCarte.AutoGt = true;
			this.bCarte.ChampSQL = "(select MAX(co.code) FROM   codecarte AS cc LEFT JOIN code AS co ON(cc.no_code = co.no_code) where cc.no_carte = c.no_carte)";
			this.bCarte.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bCarte.ColForeColor = Color.Black;
			this.bCarte.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bCarte.ForeColor = SystemColors.ControlText;
			this.bCarte.FormatChamp = ColumnCasing.Nombre;
			this.bCarte.IconPackImg = null;
			this.bCarte.InfoToolTip = "Code de la carte de fidélité";
			this.bCarte.ListView = this.browse1;
			this.bCarte.MargeColumn = new Rectangle(0, 0, 0, 0);
			this.bCarte.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bCarte.Text = "Carte";
			this.bCarte.Width = 80;
			this.bNom.AutoGt = true;
			this.bNom.ChampSQL = "m.nom";
			this.bNom.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bNom.ColForeColor = Color.Black;
			this.bNom.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bNom.ForeColor = SystemColors.ControlText;
			this.bNom.FormatChamp = ColumnCasing.Minuscules;
			this.bNom.IconPackImg = null;
			this.bNom.ListView = this.browse1;
			this.bNom.MargeColumn = new Rectangle(0, 0, 0, 0);
			this.bNom.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bNom.Text = "Nom";
			this.bNom.Width = 70;
			this.bPrenom.AutoGt = true;
			this.bPrenom.ChampSQL = "m.prenom";
			this.bPrenom.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bPrenom.ColForeColor = Color.Black;
			this.bPrenom.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bPrenom.ForeColor = SystemColors.ControlText;
			this.bPrenom.IconPackImg = null;
			this.bPrenom.ListView = this.browse1;
			this.bPrenom.MargeColumn = new Rectangle(0, 0, 0, 0);
			this.bPrenom.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bPrenom.Text = "Prénom";
			this.bPrenom.Width = 70;
			this.imageList.ColorDepth = ColorDepth.Depth32Bit;
			this.imageList.ImageSize = new Size(32, 32);
			this.imageList.TransparentColor = Color.Transparent;
			this.bStyle1.BackColor = Color.White;
			this.bStyle1.CadreColor = Color.Black;
			this.bStyle1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bStyle1.ForeColor = SystemColors.ControlText;
			this.bStyle1.IconPackImg = null;
			this.bStyle1.IconSize = 32;
			this.bStyle1.ImageIndex = 0;
			this.bStyle1.SelectBackColor = SystemColors.Highlight;
			this.bStyle1.SelectFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.bStyle1.SelectForeColor = SystemColors.ControlText;
			base.AcceptButton = this.vOk;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.vAnnule;
			base.ClientSize = new Size(729, 451);
			base.Controls.Add(this.browse1);
			base.Controls.Add(this.vOk);
			base.Controls.Add(this.vAnnule);
			base.Name = "ListeDebitAttenteNF525";
			this.Text = "Liste des débits";
			this.vToolTip.SetToolTip(this, "");
			base.ResumeLayout(false);
		}

		private bool _debitEnAttent = true;

		private readonly MetierJourneeVente _MetierJourneeVente;

		private long? _No_Vendeur;

		private IContainer components;

		private VButtonTemplate vAnnule;

		private VButtonTemplate vOk;

		private Browse.Browse browse1;

		private BrowseColumnHeader bCodedebit;

		private BrowseColumnHeader bTotalCa;

		private BrowseColumnHeader bQte;

		private BrowseColumnHeader bCarte;

		private BrowseColumnHeader bNom;

		private BrowseColumnHeader bPrenom;

		private ImageList imageList;

		private BStyle bStyle1;

		private BrowseColumnHeader bCaissier;
	}
}
