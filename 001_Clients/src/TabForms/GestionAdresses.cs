/*
 * Manages the address list of a client or member inside a tab. LoadFromTabForm builds a SQL filter
 * from its context, keeps it in _cacheRef, gives it to browse1.SqlAddWhere and reloads the list.
 * The member number it stores in _No_Membre drives the other actions. Creating an address for an
 * unsaved client first saves that client. The principal button promotes the selected address, and
 * deletion is refused for the principal row.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Listes;
using CustomReports;
using VegaControl;
using LienSGBDM;
using LoadResources;

namespace Clients.TabForms
{
	public class GestionAdresses : VUserControl
	{
		private ClientsModif _ClientsModif;
		private VegaControl.Templates.VButtonTemplate vButtonModif;
		private VegaControl.Templates.VButtonTemplate vButtonSupp;
		private VegaControl.Templates.VButtonTemplate vButtonCreate;
		private VegaControl.VButton vBPrincipal;
		private BrowseAdresses browse1;
		
		/// <summary>
		/// Last WHERE fragment handed to browse1, exposed read-only through CacheRef.
		/// </summary>
		private string _cacheRef = "";
		private Browse.Browse _BrowseParent;

		private IContainer components;

		public bool ShowButtonAdrPrincipale
		{
			get
			{
				return vBPrincipal.Visible;
			}
			set
			{
				vBPrincipal.Visible = value;
			}
		}

		public string CacheRef
		{
			get
			{
				return _cacheRef;
			}
		}

		public Browse.Browse BrowseParent
		{
			set
			{
				_BrowseParent = value;
			}
			get
			{
				return _BrowseParent;
			}
		}

		public Browse.Browse BrowseAdresses
		{
			get
			{
				return this.browse1;
			}
		}

		/// <summary>
		/// Member number of the current context. "" or null means none is known yet, and the
		/// principal-button checks treat "%nil%" like "".
		/// </summary>
		private string _No_Membre = "";

		public GestionAdresses()
		{

			InitializeComponent();
		}

		#region Evenements
		private void browse1_EventCreation(object sender, Listes.BrowseEventDataArgs e)
		{
			// With no member known, the default creation is cancelled. If the client form has no
			// member number yet, its data is prepared, checked and saved. The callback then stores
			// the new number, clicks the create button again so creation restarts with a known
			// member, and rebuilds the filter.
			if (_No_Membre == "" || _No_Membre == null)
			{
				e.Cancel = true;
				if (_ClientsModif != null)
				{
					if (!_ClientsModif._MetierClient.GetMembreNoMembre().HasValue)
					{
						_ClientsModif.iPrepareData();
						if (_ClientsModif.iCheckData())
						{
							SGBDM.Action(FindForm(), 
							             c => _ClientsModif._MetierClient.Sauvegarde(c, true), delegate(DesignProgress.Traitment t)
						{
							_ClientsModif.iSetRef(_ClientsModif._MetierClient.GetMembreNoMembre().Value);
							_No_Membre = _ClientsModif._MetierClient.GetMembreNoMembre().HasValue ? _ClientsModif._MetierClient.GetMembreNoMembre().GetValueOrDefault().ToString() : null;

							this.browse1.BCreer.PerformClick();

							string query = QueryClient();
							_cacheRef = query;
							this.browse1.SqlAddWhere = query;
						});
						}
					}
				}
			}
			// The member number, which may still be empty after a cancelled creation, is handed to
			// the entry form.
			e.BrowseContext = _No_Membre;
		}

		private void browse1_ApresConstructionListe(object sender, Listes.EventBrowseArgs e)
		{
			// The principal button is usable only when the list holds at least one row.
			if (e.Items.Count > 0)
			{
				vBPrincipal.Enabled = true;
			}
			else
			{
				vBPrincipal.Enabled = false;
			}
		}

		private void vBPrincipal_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(this.FindForm(), LoadPack.Translate("Voulez-vous réellement faire de cette adresse l'adresse principale?"), LoadPack.Translate("Modification?"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				// The dialog defaults to No. The selected row's reference is an ad.no_adresses
				// value, converted to long. After promotion, both this list and the parent list
				// are regenerated.
				if (_No_Membre != "" && _No_Membre != "%nil%")
				{
					long no_adresses = Convert.ToInt64(browse1.ChampDeReference);

					SGBDM.Action(FindForm(), 
					             c => torbeZo.MetierAdresses.EnPrincipale(c, no_adresses), delegate(DesignProgress.Traitment t)
					{
						this.browse1.GeneListe();
						if (_BrowseParent != null) _BrowseParent.GeneListe();
					});
				}
			}
		}
		#endregion

		#region Fonctions
		public void LoadFromTabForm(string NoMembre)
		{
			// Matches the member's own addresses plus the address its familleclient points to. The
			// left join keeps members that have no family.
			string query = string.Format("ad.no_adresses IN (select ba.no_adresses from membre as bm left join familleclient as bf on (bf.no_familleclient = bm.no_familleclient), adresses AS ba where bm.no_membre = '{0}' and (ba.no_membre = bm.no_membre or ba.no_adresses = bf.no_adresses))", EchapperSql(NoMembre));
			_No_Membre = NoMembre;
			_cacheRef = query;
			this.browse1.SqlAddWhere = query;
			this.browse1.GeneListe();
			vBPrincipal.Enabled = (_No_Membre != "" && _No_Membre != "%nil%");
		}

		/// <summary>
		/// A Browse context filters on the selected member, or on its whole familleclient when the
		/// ListeClients form's vCheckBoxChefs is unchecked. An empty reference becomes "0".
		/// ClientsModif uses QueryClient, and MembreModif uses that member only; both hide the
		/// principal button. Any other control, or a Browse with no valid selection, leaves the
		/// query empty.
		/// </summary>
		public void LoadFromTabForm(Control ContextControl)
		{
			string query = "";
			if (ContextControl is Browse.Browse)
			{
				Browse.Browse bbrowse = ContextControl as Browse.Browse;
				this._BrowseParent = bbrowse;
				if (bbrowse.SelectValide())
				{
					if (((ListeClients)ContextControl.FindForm()).vCheckBoxChefs.Checked)
						query = string.Format("m.no_membre = '{0}'",
							EchapperSql(Convert.ToString(bbrowse.ChampDeReference.ToString() != "" ? bbrowse.ChampDeReference : "0")));
					else
						query = string.Format("m.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))",
							EchapperSql(Convert.ToString(bbrowse.ChampDeReference.ToString() != "" ? bbrowse.ChampDeReference : "0")));

					_No_Membre = Convert.ToString(bbrowse.ChampDeReference);
					vBPrincipal.Enabled = (_No_Membre != "" && _No_Membre != "%nil%");
				}
				vBPrincipal.Visible = true;
			}
			else if (ContextControl is ClientsModif)
			{
				_ClientsModif = ContextControl as ClientsModif;
				query = QueryClient();
				_No_Membre = _ClientsModif.Reference;
				vBPrincipal.Enabled = (_No_Membre != "" && _No_Membre != "%nil%");
				vBPrincipal.Visible = false;
			}
			else if (ContextControl is MembreModif)
			{
				MembreModif modif = ContextControl as MembreModif;

				query = string.Format("m.no_membre = '{0}'", EchapperSql(modif.Reference));
				_No_Membre = modif.Reference;
				vBPrincipal.Enabled = (_No_Membre != "" && _No_Membre != "%nil%");
				vBPrincipal.Visible = false;
			}

			// An empty filter is replaced by "false", so the list loads with no rows.
			if (query == "")
				query = "false";

			_cacheRef = query;
			this.browse1.SqlAddWhere = query;
			this.browse1.GeneListe();
		}

		private string QueryClient()
		{
			// An empty reference is replaced by "0". When vCheckCompte is checked, the filter
			// covers every member sharing this member's familleclient; otherwise only this member.
			string reference_client = EchapperSql((_ClientsModif.Reference != "") ? _ClientsModif.Reference : "0");

			string queryClient = "m.no_membre = '" + reference_client + "' ";
			if (_ClientsModif.vCheckCompte.Checked)
			{
				queryClient = string.Format("m.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))", reference_client);
			}
			else
			{
				queryClient = string.Format("m.no_membre = '{0}'", reference_client);
			}

			return queryClient;
		}

		private static string EchapperSql(string valeur)
		{
			// Doubles single quotes so the value fits inside a quoted SQL literal, for example
			// O'Neil becomes O''Neil. Null is returned as null.
			return valeur == null ? null : valeur.Replace("'", "''");
		}
		#endregion

		#region Evenements
		private void browse1_EventSuppression(object sender, Listes.BrowseEventDataArgs e)
		{
			if (this.browse1.SelectValide())
			{

				// A first custom value that is neither null nor DBNull marks the selected row as
				// the principal address. The message is shown and the deletion is cancelled.
				if (this.browse1.GetCustomData(0) != DBNull.Value && this.browse1.GetCustomData(0) != null)
				{
					MessageBox.Show(this.FindForm(), LoadPack.Translate("Il est impossible de supprimer l'adresse principale"), LoadPack.Translate("Attention"), MessageBoxButtons.OK);
					e.Cancel = true;
				}
			}
		}
		#endregion
		protected override void Dispose(bool disposing)
		{
			// Releases the designer container, if any, before the base disposal.
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.vButtonModif = new VegaControl.Templates.VButtonTemplate();
			this.vButtonSupp = new VegaControl.Templates.VButtonTemplate();
			this.vButtonCreate = new VegaControl.Templates.VButtonTemplate();
			this.vBPrincipal = new VegaControl.VButton();
			this.browse1 = new Clients.TabForms.BrowseAdresses();
			this.SuspendLayout();
			// 
			// vButtonModif
			// 
			this.vButtonModif.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Modifier;
			this.vButtonModif.Location = new System.Drawing.Point(81, 204);
			this.vButtonModif.Name = "vButtonModif";
			this.vButtonModif.TabIndex = 7;
			this.vButtonModif.UseVisualStyleBackColor = true;
			// 
			// vButtonSupp
			// 
			this.vButtonSupp.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Supprimer;
			this.vButtonSupp.Location = new System.Drawing.Point(162, 204);
			this.vButtonSupp.Name = "vButtonSupp";
			this.vButtonSupp.TabIndex = 6;
			this.vButtonSupp.UseVisualStyleBackColor = true;
			// 
			// vButtonCreate
			// 
			this.vButtonCreate.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Ajouter;
			this.vButtonCreate.Location = new System.Drawing.Point(0, 204);
			this.vButtonCreate.Name = "vButtonCreate";
			this.vButtonCreate.TabIndex = 5;
			this.vButtonCreate.UseVisualStyleBackColor = true;
			// 
			// vBPrincipal
			// 
			this.vBPrincipal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vBPrincipal.Enabled = false;
			this.vBPrincipal.IconSize = 32;
			this.vBPrincipal.ImageFromIconPack = null;
			this.vBPrincipal.Location = new System.Drawing.Point(466, 204);
			this.vBPrincipal.MultiLineLabel = true;
			this.vBPrincipal.Name = "vBPrincipal";
			this.vBPrincipal.Size = new System.Drawing.Size(110, 23);
			this.vBPrincipal.TabIndex = 8;
			this.vBPrincipal.Text = "&Adresse principale";
			this.vBPrincipal.UseVisualStyleBackColor = true;
			this.vBPrincipal.Click += new System.EventHandler(this.vBPrincipal_Click);
			// 
			// browse1
			// 
			this.browse1.ActiveLecture = false;
			this.browse1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.browse1.BackColor = System.Drawing.SystemColors.Control;
			this.browse1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.browse1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.browse1.BClone = null;
			this.browse1.BCreer = this.vButtonCreate;
			this.browse1.BLien = null;
			this.browse1.BModifier = this.vButtonModif;
			this.browse1.BSelect = null;
			this.browse1.BSupprimer = this.vButtonSupp;
			this.browse1.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.browse1.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.browse1.ColorGrille = System.Drawing.Color.LightGray;
			this.browse1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
			this.browse1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.browse1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
			this.browse1.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.browse1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browse1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browse1.GuidBrowse = "{C7F32A98-B081-4074-A014-EF63683F3A24}";
			this.browse1.LinkedTabForms = null;
			this.browse1.Location = new System.Drawing.Point(0, 3);
			this.browse1.Metro = false;
			this.browse1.Name = "browse1";
			this.browse1.Rights = IOLicence.CSTRights.SansRestriction;
            this.browse1.SelectNiveauTree = 0;
			this.browse1.Size = new System.Drawing.Size(576, 195);
			this.browse1.SqlAddColSelect = "fc.no_familleclient ";
			this.browse1.SqlAddTable = "adresses AS ad LEFT JOIN membre AS m ON (m.no_membre = ad.no_membre) LEFT JOIN pays" +
				" AS p ON (p.no_pays = ad.no_pays) LEFT JOIN familleclient as fc  ON (fc.no_adres" +
				"ses  = ad.no_adresses)";
			this.browse1.SqlChampDeReference = "ad.no_adresses";
			this.browse1.SQLLien = "";
			this.browse1.SupportLocalization = false;
			this.browse1.TabIndex = 9;
			this.browse1.TailleHeader = 20;
			this.browse1.Tailleligne = 18;
			this.browse1.TailleSupHeader = 20;
			this.browse1.Text = "browse1";
			this.browse1.TreeColumn = null;
			this.browse1.TypeFormSaisie = "Clients.ModifAdresses,Clients";
			this.browse1.EventCreation += new Listes.EventData(this.browse1_EventCreation);
			this.browse1.EventSuppression += new Listes.EventData(this.browse1_EventSuppression);
			this.browse1.ApresConstructionListe += new Listes.EventBrowse(this.browse1_ApresConstructionListe);
			// 
			// GestionAdresses
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.browse1);
			this.Controls.Add(this.vBPrincipal);
			this.Controls.Add(this.vButtonModif);
			this.Controls.Add(this.vButtonSupp);
			this.Controls.Add(this.vButtonCreate);
			this.Name = "GestionAdresses";
			this.Size = new System.Drawing.Size(576, 227);
			this.ResumeLayout(false);

		}
	}
}
