/*
 * Shows a client's or member's sale lines together with their invoice state, filtered by whichever
 * context control is active: a client list grid, a client edit form or a member edit form.
 * ContextControlChanged builds a SQL WHERE fragment from that context's reference, saves the
 * member number in _No_Membre and reloads browseFactures. Each row selection rewires the shared
 * vButtonFacturer. A line with no invoice gets "Facturer", which opens an invoice entry window and
 * prints the result. An invoiced line gets "Voir" and also enables vEdition for duplicate
 * printing.
 */
using ObnoTor;
using ObnoTor.FormFlottante;
using Browse;
using ElneVel.Data;
using CustomReports;
using Factures.Facturation;
using Listes;
using LoadResources;
using ManagedReports.Elements;
using torbeZo.Description;
using DalvaFen;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using VegaControl;
using VegaControl.ColorPicker;

namespace Clients
{
	public class ListeFactures : TabForm
	{
		private System.ComponentModel.IContainer components;

		private Browse.Browse browseFactures;

		private VegaControl.Templates.VButtonTemplate vEdition;

		private BrowseColumnHeader bDateVte;

		private BrowseColumnHeader bMagasin;

		
		/// <summary>
		/// Last WHERE fragment that ContextControlChanged handed to browseFactures.
		/// </summary>
		private string _cacheRef = "";

		private Browse.BrowseColumnHeader bCaisse;

		private BrowseColumnHeader bn_debit;

		private BrowseColumnHeader blibelle;

		private BrowseColumnHeader bMontantBrut;
		private BrowseColumnHeader bFacture;

		private VButton vButtonFacturer;
		private BrowseColumnHeader bMontantPvTTC;

		/// <summary>
		/// Member number of the current context; _Facturer runs long.Parse on it, so it must hold a
		/// numeric reference before that button is clicked.
		/// </summary>
		private string _No_Membre = "";

		public string No_Membre { get => _No_Membre; set => _No_Membre = value; }


        public ListeFactures()
        {
            InitializeComponent();
            // Replaces the Numeric casing set by InitializeComponent with PCode procedure
            // formatting in upper case.
            bn_debit.procStyle = ProcedureFormatage.PCode;
            bn_debit.FormatChamp = ColumnCasing.Uppercase;
            // The "ma" and "f" aliases match the table aliases used in SqlAddColSelect and the
            // column SQL.
            Browse.AutoFormat.ForceFormat(this.bMagasin, FormatHeaderType.magasin, new string[]
            {
                "ma"
            });
			Browse.AutoFormat.ForceFormat(bMontantBrut, FormatHeaderType.ResultSum, new string[]
            {
                "ma"
            });
			Browse.AutoFormat.ForceFormat(bMontantPvTTC, FormatHeaderType.ResultSum, new string[]
            {
                "ma"
            });
			Browse.AutoFormat.ForceFormat(bFacture, FormatHeaderType.return_no_facture, new string[]
			{
				"f"
			});
			

			new AvSaisie.Lieur.LieurDebit(this.browseFactures, this.bn_debit.Index, false);
            new AvSaisie.Lieur.LieurFacture(this.browseFactures, this.bFacture.Index, 0, 1, piu_GestionStock.Metier.Mouvement.MetierFacture.TypeFacture.Vente);
            // These fields are excluded from the grid filter's extraction.
            this.browseFactures.GetFilterComponent().AddImpossibleExtraction(new List<string>
            {
                "magasin",
                "Date.Mouvement",
                "Date.Vte",
                "Caisse"
            });

			// The button starts hidden in InitializeComponent and is shown only when the user
			// holds at least one of the two invoice rights.
			if(LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(IOLicence.CSTRights.READ_FACTURE_CLIENT, IOLicence.CSTRights.CREATE_WRITE_EDIT_FACTURE_CLIENT))
            {
				vButtonFacturer.Visible = true;
            }

        }

		/// <summary>
		/// Doubles single quotes so a reference can sit inside a quoted SQL literal, e.g. O'Neil
		/// becomes O''Neil; a null object becomes an empty string.
		/// </summary>
		private static string _EscapeSql(object value)
		{
			return Convert.ToString(value).Replace("'", "''");
		}

		public override void ContextControlChanged(Control ContextControl, bool IsVisible)
		{
			if (ContextControl is ClientsModif)
			{
				string Ref = (ContextControl as ClientsModif).Reference;
				// An empty reference means the edit form holds no saved record, so the tab is
				// docked back or removed and no query runs.
				if (Ref == "")
				{
					if (ModeFenetre)
						Encrage();
					if (TabPageInsert.Parent != null)
						(TabPageInsert.Parent as VTabControl).TabPages.Remove(TabPageInsert);
					return;
				}
			}
			else if (ContextControl is MembreModif)
			{
				string Ref = (ContextControl as MembreModif).Reference;
				if (Ref == "")
				{
					if (ModeFenetre)
						Encrage();
					if (TabPageInsert.Parent != null)
						(TabPageInsert.Parent as VTabControl).TabPages.Remove(TabPageInsert);
					return;
				}
			}
			if (IsVisible)
			{
				// Keeps lines whose invoice is neither cancelled nor replaced by a later one, plus
				// lines not yet invoiced; every branch below appends its member test after the
				// trailing AND.
				string csql = "((f.t_annulation = false  and f.no_last_facture is null) OR f.no_facture IS NULL) AND ";
				if (ContextControl is Browse.Browse)
				{
					Browse.Browse b = ContextControl as Browse.Browse;
					if (b.SelectValide())
					{
						// Assumes the grid's form is a ListeClients; when its checkbox is checked
						// only the selected member is shown, otherwise every member of the same
						// no_familleclient.
						CheckBox cb = ((ListeClients)ContextControl.FindForm()).vCheckBoxChefs;
						if (cb.Checked)
						{
							csql = csql + "c.no_membre = '" + _EscapeSql(b.ChampDeReference) + "'";
						}
						else //on recherche les comptes au niveau de la famille
						{
							csql += $"c.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{_EscapeSql(b.ChampDeReference)}'))";
						}
						_No_Membre = Convert.ToString(b.ChampDeReference);
					}
					else
						csql = "false";
				}
				else if (ContextControl is ClientsModif)
				{
					ClientsModif f = ContextControl as ClientsModif;
					// Both sides of the OR are grouped so they stay under the base AND; when
					// vCheckCompte is unchecked, reference 42 gives "(c.no_membre = '42' OR
					// c.no_membre = '42')".
					csql += "(c.no_membre = '" + _EscapeSql(f.Reference) + "' OR ";
					if (f.vCheckCompte.Checked)
					{
						csql += $"c.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{_EscapeSql(f.Reference)}'))";
                    }
                    else
					{
						csql +=$"c.no_membre = '{_EscapeSql(f.Reference)}'";
                    }
                    csql += ")";
                    _No_Membre = f.Reference;
                }
                else if (ContextControl is MembreModif)
                {
                    MembreModif f = ContextControl as MembreModif;
                    csql += $"c.no_membre = '{_EscapeSql(f.Reference)}'";
                    _No_Membre = f.Reference;
                }

				if (csql == "")
					csql = "false";
				_cacheRef = csql;
                browseFactures.SqlAddWhere = csql;
				// The clause must be assigned before GeneListe, which regenerates the list with
				// it.
				browseFactures.GeneListe();
			}
		}
		
		private void vEdition_Click(object sender, EventArgs e)
		{
			if (!browseFactures.SelectValide())
				return;
			// Selected values are sale line numbers (SqlChampDeReference is l.no_ligvte);
			// MultiSelect allows several.
			var selected = browseFactures.GetSelectedNoInterne();
			if(selected.Length > 0)
			{
				var modif = new Templates.ModificationDuplicata();
				// Printing waits until the duplicate dialog hands control back, and runs only when
				// it returned OK; its Motif is passed to the invoice reports.
				modif.ApresParentReactive += (sender2, e2) =>
				{
					if(modif.DialogResult == DialogResult.OK)
					{
						var motif = modif.Motif;
						LienSGBDM.Impressions.VReporter.LoadPrintEnvAndLaunch((VForm)this.FindForm(), ctx => {
							// Several lines of one invoice resolve to the same number, so the set
							// renders each invoice once: three lines of F1 and one of F2 give {F1,
							// F2}.
							HashSet<string> noFacSet = new HashSet<string>();
							foreach (var ligVteId in selected)
							{


								string noFac = piu_GestionStock.Metier.Mouvement.MetierFacture.GetNoFactureFromLigVte(ctx, ligVteId, true);
								if (noFac != null && noFac != "")
									noFacSet.Add(noFac);
							}
							bool dirToPrint = false;
							var arrFac = piu_GestionStock.Metier.Mouvement.MetierFacture.GetFacturesReports(ctx, noFacSet, ref dirToPrint, motif);
							// The first argument is true in isolated mode, in ModeEcoleCaisse, or
							// when GetFacturesReports set dirToPrint.
							var output = new CustomReportFormater(ctx.IsolatedMode || ctx.ModeEcoleCaisse || dirToPrint, "SPECIMEN");
							foreach (var report in arrFac)
								report.RenderInto(ctx, output);
							return output;
						});
					}
				};
				modif.ShowOwned(this.FindForm());
				return;
			}
		}

		private void browseFactures_DoubleClick(object sender, EventArgs e)
		{
			if (this.browseFactures.SelectValide())
			{
				// vEdition is enabled only for invoiced lines, so double-clicking a line that has
				// no invoice does nothing.
				if (vEdition.Enabled)
					vEdition_Click(sender, e);
			}
		}

		private void _See(object sender, EventArgs e)
		{
			if (!browseFactures.SelectValide())
				return;
			// Opens the invoice form in view mode, loaded from custom data 0 of the selected row.
			var v = System.Activator.CreateInstance(typeof(SaisieFactureMembre)) as IBrowseRecordFormTemplate;
			var f = v.CreateRecordWindow(this.FindForm());
			f.Owner = this.FindForm();
			
			v.LoadData(browseFactures.GetCustomData(0), false, "");
		}

		private void _Facturer(object sender, EventArgs e)
		{
			if (!browseFactures.SelectValide())
				return;
			// Isolated mode forbids creating a sale or invoice, so nothing is opened.
			if (LienSGBDM.SGBDM.Replicateur.CurrentService.IsolatedMode) //| Browse | Isolé : modif abslolu interdite
			{
				MessageBox.Show(this.FindForm(), LoadPack.Translate("La base est en mode isolé. Il est impossible de créer ou de modifier une vente ou une facture")
									   , LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			var v = System.Activator.CreateInstance(typeof(SaisieFactureMembre)) as IBrowseRecordFormTemplate;
			var f = v.CreateRecordWindow(this.FindForm());
			f.Owner = this.FindForm();
			// Captured before the grid reloads, so the handler below still prints the line that
			// was clicked.
			var no_vente = browseFactures.GetChampDeReference(browseFactures.SelectedItem).ToString();
			f.ApresParentReactive += delegate (object sender2, EventArgs e2)
			{
				// The list is regenerated first so the new invoice state shows; the print delegate
				// returns null when the line still has no invoice.
				this.browseFactures.GeneListe();
				LienSGBDM.Impressions.VReporter.LoadPrintEnvAndLaunch((VForm)this.FindForm(), ctx =>
				{
					HashSet<string> noFacSet = new HashSet<string>();


					string noFac = piu_GestionStock.Metier.Mouvement.MetierFacture.GetNoFactureFromLigVte(ctx, no_vente, true);
					if (noFac != null && noFac != "")
						noFacSet.Add(noFac);
					if (noFacSet.Count > 0)
					{

						bool dirToPrint = false;
						var arrFac = piu_GestionStock.Metier.Mouvement.MetierFacture.GetFacturesReports(ctx, noFacSet, ref dirToPrint, "");
						var output = new CustomReportFormater(ctx.IsolatedMode || ctx.ModeEcoleCaisse || dirToPrint, "SPECIMEN");
						foreach (var report in arrFac)
							report.RenderInto(ctx, output);
						return output;
					}

					return null;
				});
			};
			piu_GestionStock.Metier.Mouvement.MetierFacture.SaisieFactureArgsDet det = new piu_GestionStock.Metier.Mouvement.MetierFacture.SaisieFactureArgsDet();
			// The user's FactCliMode parameter picks the issuer: custom data 2 under
			// SystemeFacturation, otherwise custom data 3.
			det.ModeMembre = (piu_GestionStock.Metier.Mouvement.MetierFacture.ModeFacturationMembre) Parametre.CurrentUser.Params.GetValue("FactCliMode");
			det.NoRecept = long.Parse(_No_Membre);
			det.Type = piu_GestionStock.Metier.Mouvement.MetierFacture.TypeRecepteurFacture.Membre;
			if (det.ModeMembre == piu_GestionStock.Metier.Mouvement.MetierFacture.ModeFacturationMembre.SystemeFacturation)
			{
				det.NoEmet = long.Parse(browseFactures.GetCustomData(2).ToString());
			}
			else
			{
				det.NoEmet = long.Parse(browseFactures.GetCustomData(3).ToString());

			}
			det.Nos = new string[]
			{
						browseFactures.GetChampDeReference(browseFactures.SelectedItem).ToString()
			};
			// The context must be set before LoadData, which is called with an empty key so that a
			// new invoice is entered.
			v.SetBrowseContext(det);
			v.LoadData("", false, "");

		}

		private void browseFactures_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Both handlers are detached first so that repeated selections never stack handlers on
			// the shared button; removing a handler that is not attached has no effect.
			vButtonFacturer.Click -= _See;
			vButtonFacturer.Click -= _Facturer;
			if (!browseFactures.SelectValide())
			{
				
				vButtonFacturer.Enabled = false;
				vEdition.Enabled = false;
				return;
			}
			// The first element of the invoice column's value is null or DBNull when the line is
			// not invoiced.
			var v = ((object[])browseFactures.SelectedItem.data[bFacture.Index].donnee)[0];
			if (v == null || v == DBNull.Value)
			{
				vEdition.Enabled = false;
				_SetButtonFacturer();
			}
			else
			{
				_SetButtonSee();
				vEdition.Enabled = true;
			}
		}

		private void _SetButtonFacturer()
		{
			// Must be paired with the detaching in browseFactures_SelectedIndexChanged, so that
			// only one action is attached.
			vButtonFacturer.Click += _Facturer;

			vButtonFacturer.Text = LoadPack.Translate("Facturer");
			vButtonFacturer.ImageFromIconPack = "facture_16";
			vButtonFacturer.Enabled = true;
		}

		private void _SetButtonSee()
		{
			vButtonFacturer.Click += _See;
			vButtonFacturer.Text = LoadPack.Translate("Voir");
			vButtonFacturer.ImageFromIconPack = "filtre";
			vButtonFacturer.Enabled = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the grid's eight columns, the added select columns, and a Facturer
		/// button that starts hidden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListeFactures));
			this.browseFactures = new Browse.Browse();
			this.bn_debit = new Browse.BrowseColumnHeader();
			this.bMagasin = new Browse.BrowseColumnHeader();
			this.bCaisse = new Browse.BrowseColumnHeader();
			this.bDateVte = new Browse.BrowseColumnHeader();
			this.bFacture = new Browse.BrowseColumnHeader();
			this.blibelle = new Browse.BrowseColumnHeader();
			this.bMontantBrut = new Browse.BrowseColumnHeader();
			this.vEdition = new VegaControl.Templates.VButtonTemplate();
			this.vButtonFacturer = new VegaControl.VButton();
			this.bMontantPvTTC = new Browse.BrowseColumnHeader();
			this.SuspendLayout();
			// 
			// browseFactures
			// 
			this.browseFactures.ActiveGroupeBy = true;
			this.browseFactures.ActiveLecture = false;
			this.browseFactures.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.browseFactures.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.browseFactures.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.browseFactures.BClone = null;
			this.browseFactures.BCreer = null;
			this.browseFactures.BLien = null;
			this.browseFactures.BModifier = null;
			this.browseFactures.BSelect = null;
			this.browseFactures.BSupprimer = null;
			this.browseFactures.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.browseFactures.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.browseFactures.ColorGrille = System.Drawing.Color.LightGray;
			this.browseFactures.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
			this.browseFactures.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.browseFactures.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
			this.browseFactures.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.browseFactures.Columns.AddRange(new Listes.BColumnHeader[] {
			this.bn_debit,
			this.bMagasin,
			this.bCaisse,
			this.bDateVte,
			this.bFacture,
			this.blibelle,
			this.bMontantBrut,
			this.bMontantPvTTC});
			this.browseFactures.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browseFactures.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browseFactures.GuidBrowse = "{D743839F-1542-4CD7-A43F-F39C5D843585}";
			this.browseFactures.LinkedTabForms = null;
			this.browseFactures.Location = new System.Drawing.Point(0, 0);
			this.browseFactures.Metro = false;
			this.browseFactures.MultiSelect = true;
			this.browseFactures.Name = "browseFactures";
			this.browseFactures.Rights = ((IOLicence.CSTRights)((IOLicence.CSTRights.UPDATE_OBJ|IOLicence.CSTRights.UPDATE_ABSOLU)));
			this.browseFactures.SelectNiveauTree = 0;
			this.browseFactures.Size = new System.Drawing.Size(650, 218);
			this.browseFactures.SqlAddColSelect = "f.no_facture, f.t_annulation, ma.no_magasin, ma.no_societe";
			this.browseFactures.SqlAddTable = resources.GetString("browseFactures.SqlAddTable");
			this.browseFactures.SqlChampDeReference = "l.no_ligvte";
			this.browseFactures.SQLLien = "";
			this.browseFactures.SupportLocalization = false;
			this.browseFactures.TabIndex = 1;
			this.browseFactures.TailleHeader = 20;
			this.browseFactures.Tailleligne = 18;
			this.browseFactures.TailleSupHeader = 20;
			this.browseFactures.Text = "Liste des factures du client";
			this.vToolTip.SetToolTip(this.browseFactures, "");
			this.browseFactures.TreeColumn = null;
			this.browseFactures.TypeFormSaisie = "";
			this.browseFactures.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseFactures_SelectedIndexChanged);
			this.browseFactures.DoubleClick += new System.EventHandler(this.browseFactures_DoubleClick);
			// 
			// bn_debit
			// 
			this.bn_debit.AutoGt = true;
			this.bn_debit.ChampSQL = "COALESCE(l.n_debit, '0')";
			this.bn_debit.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bn_debit.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bn_debit.ColForeColor = System.Drawing.Color.Black;
			this.bn_debit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bn_debit.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bn_debit.FormatChamp = DalvaFen.ColumnCasing.Numeric;
			this.bn_debit.IconPackImg = null;
			this.bn_debit.ListView = this.browseFactures;
			this.bn_debit.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bn_debit.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bn_debit.Text = "Code du Débit";
			this.bn_debit.Width = 90;
			// 
			// bMagasin
			// 
			this.bMagasin.AutoGt = true;
			this.bMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMagasin.ColForeColor = System.Drawing.Color.Black;
			this.bMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bMagasin.IconPackImg = null;
			this.bMagasin.ListView = this.browseFactures;
			this.bMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMagasin.Text = "Magasin";
			this.bMagasin.Width = 100;
			// 
			// bCaisse
			// 
			this.bCaisse.AutoGt = true;
			this.bCaisse.ChampSQL = "e.caisse";
			this.bCaisse.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bCaisse.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaisse.ColForeColor = System.Drawing.Color.Black;
			this.bCaisse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaisse.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCaisse.FormatChamp = DalvaFen.ColumnCasing.PadLeftZero7;
			this.bCaisse.IconPackImg = null;
			this.bCaisse.ListView = this.browseFactures;
			this.bCaisse.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCaisse.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaisse.Text = "Caisse";
			this.bCaisse.Width = 50;
			// 
			// bDateVte
			// 
			this.bDateVte.AutoGt = true;
			this.bDateVte.ChampSQL = "e.date_vte";
			this.bDateVte.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bDateVte.ColForeColor = System.Drawing.Color.Black;
			this.bDateVte.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bDateVte.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bDateVte.FormatChamp = DalvaFen.ColumnCasing.Date;
			this.bDateVte.IconPackImg = null;
			this.bDateVte.ListView = this.browseFactures;
			this.bDateVte.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bDateVte.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bDateVte.Text = "Date de vente";
			this.bDateVte.Width = 90;
			// 
			// bFacture
			// 
			this.bFacture.AutoGt = true;
			this.bFacture.ChampSQL = "f.codefacture";
			this.bFacture.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bFacture.ColForeColor = System.Drawing.Color.Black;
			this.bFacture.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bFacture.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bFacture.IconPackImg = null;
			this.bFacture.ListView = this.browseFactures;
			this.bFacture.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bFacture.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bFacture.Text = "Facture";
			this.bFacture.Width = 90;
			// 
			// blibelle
			// 
			this.blibelle.AutoGt = true;
			this.blibelle.ChampSQL = "l.libelle";
			this.blibelle.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.blibelle.ColForeColor = System.Drawing.Color.Black;
			this.blibelle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.blibelle.ForeColor = System.Drawing.SystemColors.ControlText;
			this.blibelle.IconPackImg = null;
			this.blibelle.ListView = this.browseFactures;
			this.blibelle.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.blibelle.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.blibelle.Text = "Libellé";
			this.blibelle.Width = 140;
			// 
			// bMontantBrut
			// 
			this.bMontantBrut.AutoGt = true;
			this.bMontantBrut.ChampSQL = "SUM(mr.rg)";
			this.bMontantBrut.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantBrut.ColForeColor = System.Drawing.Color.Black;
			this.bMontantBrut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantBrut.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bMontantBrut.FormatChamp = DalvaFen.ColumnCasing.Currency;
			this.bMontantBrut.IconPackImg = null;
			this.bMontantBrut.ListView = this.browseFactures;
			this.bMontantBrut.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bMontantBrut.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantBrut.Text = "Montant Brut du ticket";
			this.bMontantBrut.Width = 65;
			// 
			// vEdition
			// 
			this.vEdition.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Ok;
			this.vEdition.Location = new System.Drawing.Point(575, 224);
			this.vEdition.Name = "vEdition";
			this.vEdition.TabIndex = 5;
			this.vToolTip.SetToolTip(this.vEdition, "Valide les modifications et prépare l\'impression des informations");
			this.vEdition.UseVisualStyleBackColor = true;
			this.vEdition.Click += new System.EventHandler(this.vEdition_Click);
			// 
			// vButtonFacturer
			// 
			this.vButtonFacturer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonFacturer.IconSize = 32;
			this.vButtonFacturer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonFacturer.ImageFromIconPack = "facture_16";
			this.vButtonFacturer.Location = new System.Drawing.Point(494, 224);
			this.vButtonFacturer.MultiLineLabel = true;
			this.vButtonFacturer.Name = "vButtonFacturer";
			this.vButtonFacturer.Size = new System.Drawing.Size(75, 23);
			this.vButtonFacturer.TabIndex = 6;
			this.vButtonFacturer.Text = "Facturer";
			this.vToolTip.SetToolTip(this.vButtonFacturer, "");
			this.vButtonFacturer.UseVisualStyleBackColor = true;
			this.vButtonFacturer.Visible = false;
			// 
			// bMontantPvTTC
			// 
			this.bMontantPvTTC.AutoGt = true;
			this.bMontantPvTTC.ChampSQL = "f.pvtttc";
			this.bMontantPvTTC.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantPvTTC.ColForeColor = System.Drawing.Color.Black;
			this.bMontantPvTTC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantPvTTC.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bMontantPvTTC.FormatChamp = DalvaFen.ColumnCasing.Currency;
			this.bMontantPvTTC.IconPackImg = null;
			this.bMontantPvTTC.ListView = this.browseFactures;
			this.bMontantPvTTC.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bMontantPvTTC.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantPvTTC.Text = "Montant de la facture";
			this.bMontantPvTTC.Width = 60;
			// 
			// ListeFactures
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.vButtonFacturer);
			this.Controls.Add(this.vEdition);
			this.Controls.Add(this.browseFactures);
			this.Name = "ListeFactures";
			this.Size = new System.Drawing.Size(650, 247);
			this.Titre = "Débits et Factures";
			this.vToolTip.SetToolTip(this, "");
			this.ResumeLayout(false);

		}
	}
}
