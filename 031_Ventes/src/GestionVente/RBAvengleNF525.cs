/*
 * Drives a record screen that records a bank deposit for one sales day, with a currency entry
 * control set to Aveugle mode above an editable grid of payment lines, stored in table
 * remisaveugle. The day object comes from the constructor or from SetBrowseContext. The deposit
 * object is built from it on create or on load, and DataLoaded then pushes its lines into the
 * grid. Counting events in the currency control copy the computed deposit into the matching cash
 * line, while other lines are edited by hand in the grid. Validation checks both the day and the
 * deposit, and saving prints the deposit log.
 */
using ObnoTor;
using AvTextBox;
using Browse;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using logger;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TemplateObjet.ParamsControl;
using TemplateRecord;
using ImpressionDirect;
using static ImpressionDirect.ParamIDirect;
using static evroBex.MetierJourneeVente;
using Ventes.NF525;
using static LoadResources.LString;

namespace Ventes.GestionVente
{
	/// <summary>
	/// Grid of deposit lines with two columns: a read-only payment label and an editable monetary
	/// amount.
	/// </summary>
	internal class BRb : Listes.BrowseMem<evroBex.MetierRBAvengle.RemiseAvengle>
	{
		/// <summary>
		/// Internal so the owning screen can attach its label formatting procedure to this column.
		/// </summary>
		internal Listes.BColumnHeader bReglement;
		Listes.BColumnHeader bMontant;

		public BRb()
		{
			bReglement = new Listes.BColumnHeader();
			bMontant = new Listes.BColumnHeader();
			this.Columns.AddRange(
				new Listes.BColumnHeader[]{
						bReglement,
						bMontant
						});
			// 
			// bReglement
			// 
			this.bReglement.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bReglement.ColForeColor = System.Drawing.Color.Black;
			this.bReglement.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bReglement.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bReglement.FormatChamp = DalvaFen.ColumnCasing.PremiereMajuscule;
			this.bReglement.IconPackImg = null;
			this.bReglement.ListView = this;
			this.bReglement.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bReglement.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bReglement.Text = "Règlements";
			this.bReglement.Width = 150;
			//
			// bMontant 
			// 
			this.bMontant.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bMontant.ColForeColor = System.Drawing.Color.Black;
			this.bMontant.ColonneEdit = true;
			this.bMontant.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bMontant.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bMontant.FormatChamp = DalvaFen.ColumnCasing.Monetaire;
			this.bMontant.IconPackImg = null;
			this.bMontant.ListView = this;
			this.bMontant.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bMontant.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bMontant.Text = "Montants";
			this.bMontant.TypeSaisie = 1;
			this.bMontant.Width = 60;
			// Forces numeric formatting on the amount column with the "mon" format key.
			Browse.AutoFormat.ForceFormat(bMontant, FormatHeaderType.Numerique, "mon");

			// Editor for the amount column. Its minimum is lowered to decimal.MinValue so negative
			// amounts can be typed.
			AvRControlMonetaire bControlSaisie1 = new AvRControlMonetaire();
			bControlSaisie1.AvNumerique.Minimum = decimal.MinValue;
			this.ControlSaisies.Add(bControlSaisie1);
			// Fills each row from its RemiseAvengle: the label, and the amount paired with its
			// currency symbol as an object array that the monetary column reads.
			this.AppelLigneParLigne += delegate (List<evroBex.MetierRBAvengle.RemiseAvengle> Liste, evroBex.MetierRBAvengle.RemiseAvengle DonneeDansListe, Listes.BListViewItem Ligne)
			{
				Ligne.data[bReglement.Index].donnee = DonneeDansListe.Libelle;
				Ligne.data[bMontant.Index].donnee = new object[] { DonneeDansListe.Montant, DonneeDansListe.SymboleMonnaies};
				return;
			};

			// Writes the edited amount back to the underlying RemiseAvengle. That object sits in
			// the data slot at index Columns.Count, one past the visible columns. The editor's
			// value is an object array whose first element is the amount.
			this.ValideChampSaisie += delegate (object sender, Listes.EventArgsEdit e)
			{
				(this.Items[e.Ligne].data[this.Columns.Count].donnee as evroBex.MetierRBAvengle.RemiseAvengle).Montant = Convert.ToDecimal((e.ControlSaisie.Donnee as object[])[0]);
			};
			// Cash lines are locked because inject sets their amount from the currency control.
			this.CanEditLine += delegate (object sender, Listes.EventArgsEdit e)
			{
				if ((this.Items[e.Ligne].data[this.Columns.Count].donnee as evroBex.MetierRBAvengle.RemiseAvengle).IsEspece())
					e.Valide = false;
			};
		}
	}

	public class RBAvengleNF525 : TemplateRecord.RecordMetier
	{
		/// <summary>
		/// Sales day the deposit belongs to. It supplies the currency name, the titles, and the
		/// factory for the deposit object.
		/// </summary>
		evroBex.MetierJourneeVente _MetierJourneeVente;
		evroBex.MetierRBAvengle _MetierRBAvengle;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private BRb browse1;
		#region FabriqueDeControl
		private SaisieMonnaies saisieMonnaies1;
		#endregion
		public RBAvengleNF525()
		{
			InitializeComponent();
			// The Règlements column shows its text through _Transforme instead of the raw label.
			browse1.bReglement.procStyle = new ProcedureFormatage.PTransform(_Transforme);
			saisieMonnaies1.Aveugle = true;
		}
		/// <summary>
		/// Treats Reader[0] as a format string and puts the styled currency name of the day in
		/// place of {0}. With "Espèces {0}" and a currency named Euro, the result is the styled
		/// form of "Espèces Euro". This needs _MetierJourneeVente to be set first.
		/// </summary>
		string _Transforme(IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader)
		{
			return TemplateObjet.API.FormatString.Style(string.Format((string)Reader[0], TemplateObjet.API.FormatString.Style(_MetierJourneeVente.GetNomMonnaire())));
		}
		public RBAvengleNF525(evroBex.MetierJourneeVente MetierJourneeVente)
			: this()
		{
			_MetierJourneeVente = MetierJourneeVente;
			saisieMonnaies1.SetGestionCaisse(_MetierJourneeVente, false);
		}

		#region Action Métier de base
		protected override string GetSQLTableName()
		{
			return "remisaveugle";
		}

		protected override string GetTitleOnCreate()
		{
			if (_MetierJourneeVente != null)
				return LoadPack.Translate("Remise en banque") + String.Format(" : {0:d} magasin {1} caisse {2}", _MetierJourneeVente.GetEntVteDateVte(), _MetierJourneeVente.GetCodeMagasin(), _MetierJourneeVente.GetEntVteCaisse());
			return LoadPack.Translate("Remise en banque");
		}
		protected override string GetTitleOnUpdate()
		{
			if (_MetierJourneeVente != null)
				return LoadPack.Translate("Remise en banque") + String.Format(" : {0:d} magasin {1} caisse {2}", _MetierJourneeVente.GetEntVteDateVte(), _MetierJourneeVente.GetCodeMagasin(), _MetierJourneeVente.GetEntVteCaisse());
			return LoadPack.Translate("Remise en banque");
		}

		/// <summary>
		/// Builds the deposit object at once from the loading context, for an existing record.
		/// </summary>
		protected override RepMetier.CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
		{
			_MetierRBAvengle = _MetierJourneeVente.CreateMetierRBAvengle(new LienSGBDM.ContexteFrontEnd(LoadingTraitment));
			return _MetierRBAvengle;
		}

		/// <summary>
		/// The deposit object is built inside SGBDM.Action. The completion delegate stores it and
		/// calls DataLoaded to fill the grid.
		/// </summary>
		protected override RepMetier.CMetier CreationMetier()
		{
			evroBex.MetierRBAvengle metierrbavengle = null;
			SGBDM.Action(FindForm(), c =>
			{
				metierrbavengle = _MetierJourneeVente.CreateMetierRBAvengle(c);
			},
			_ =>
			{
				_MetierRBAvengle = metierrbavengle;
				DataLoaded(_MetierRBAvengle);

			}, null);
			return _MetierRBAvengle;
		}

		/// <summary>
		/// Base handling runs first. Then the grid list is replaced by the deposit's lines and
		/// redrawn.
		/// </summary>
		protected override void DataLoaded(object LoadedData)
		{
			base.DataLoaded(LoadedData);
			browse1.Liste = _MetierRBAvengle.GetRemiseAvengles();
			browse1.GeneListeNonThread();
		}
		/// <summary>
		/// The day check runs first and its result is kept in OK. The deposit check sits on the
		/// left of &amp;&amp;, so it always runs too, and both can place their error hotspots on
		/// the grid.
		/// </summary>
		protected override bool CheckData()
		{
			bool OK = _MetierJourneeVente.CheckData(new LienSGBDM.ContexteFrontEnd(new TemplateObjet.ProgressTraitment(null, null, null)),
				(o, e) =>
				{
					if (e.Erreur == DesignProgress.EError.RBAvengleIncomplet)
					{
						new VCtrlHotSpot(browse1, 150995082);
					}
				});
			return _MetierRBAvengle.CheckData(new LienSGBDM.ContexteFrontEnd(new TemplateObjet.ProgressTraitment(null, null, null)),
				(o, e) =>
				{
					if (e.Erreur == DesignProgress.EError.RBAvengle_TexteReste)
					{
						// The hotspot message carries the remaining counter value from the deposit
						// object.
						new VCtrlHotSpot(browse1, new FENBEZO_Error(150994967, _MetierRBAvengle.GetValeurCptReste()));
					}
				}) && OK;
		}

		public override void SetBrowseContext(object Data)
		{
			// Data must be an object array whose first element is the sales day. The currency
			// control is bound to it, and the window title is refreshed if the control is already
			// hosted.
			_MetierJourneeVente = ((object[])Data)[0] as evroBex.MetierJourneeVente;
			saisieMonnaies1.SetGestionCaisse(_MetierJourneeVente, false);
			if (FindForm() != null)
				FindForm().Text = GetTitleOnUpdate();
		}
		protected override void WritingData(DesignProgress.Traitment WritingTraitment, object Data)
		{
			base.WritingData(WritingTraitment, Data);
			// After the base write, the deposit's LogImpression goes to the band printer with the
			// writing context.
			OptionIDirect.PortBand.PrintLogBand(new LienSGBDM.ContexteFrontEnd((TemplateObjet.ProgressTraitment)WritingTraitment), _MetierRBAvengle.LogImpression);
		}
		#endregion
		private void RBAvengleNF525_Load(object sender, EventArgs e)
		{
			// Register codes are compared on the last two digits. A register value of 1203 gives
			// 1203 % 100 = 3 and matches a token code of 3. The drawer opens only if the day is
			// not being created, the option is on, and the store number matches as a string.
			if (!_MetierJourneeVente.IsCreation() && SGBDM.Replicateur.CurrentToken.CodeCaisse == _MetierJourneeVente.GetEntVteCaisse() % 100 && Parametre.CurrentUser.Params.LocalComportement.OptionVente.OpenTiroirFC)//cloture de caisse utilisateur en cours-> tiroir si option
			{
				if (SGBDM.Replicateur.CurrentToken.NoMagasin == _MetierJourneeVente.GetEntVteNoMagasin().ToString())
				{
					SGBDM.Action(FindForm(), c =>
					{
						OptionIDirect.PortTiroir.OpenTiroir(c);
					}, null, null);
				}
			}
		}

		private void saisieMonnaies1_EvValeurs(object sender, EventArgs e)
		{
			inject();
			
		}
		/// <summary>
		/// Recomputes the bank deposit for the chosen currency, then refreshes the cash line
		/// through inject once the computation completes.
		/// </summary>
		private void saisieMonnaies1_DataValidated(object sender, EventArgs e)
		{
			long? no_monnaie = saisieMonnaies1.GetGestionCaisse().No_Monnaies;
			System.Globalization.NumberFormatInfo nbFormat = _MetierJourneeVente.GetNumberFormatInfo(no_monnaie);
			evroBex.MetierJourneeVente.DonneesRemiseBanque donnees = null;
			SGBDM.Action(FindForm(), c =>
			{ 
				donnees = _MetierJourneeVente.CalCulRemiseEnBanque(c, saisieMonnaies1.GetGestionCaisse(), no_monnaie);
			},
			_ =>
			{
				inject();
			}, null);

		}
		/// <summary>
		/// Copies the counted deposit into the first cash line of the selected currency. A line
		/// with no currency matches when the day's own currency is the one selected. The loop stops
		/// at the first match, and the grid is redrawn even when no line matches.
		/// </summary>
		private void inject()
		{
			foreach (evroBex.MetierRBAvengle.RemiseAvengle pair in browse1.Liste)
			{
				if (pair.IsEspece())
				{
					if ((pair.No_Monnaies == null && _MetierJourneeVente.GetNoMonnaies() == saisieMonnaies1.GetMonnaies()) ||
						(pair.No_Monnaies == saisieMonnaies1.GetMonnaies()))
					{
						pair.Montant = saisieMonnaies1.GetGestionCaisse().RemiseBanque;
						break;
					}
				}
			}
			browse1.GeneListeNonThread();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			this.browse1 = new Ventes.GestionVente.BRb();
			this.saisieMonnaies1 = new Ventes.NF525.SaisieMonnaies();
			this.SuspendLayout();
			// 
			// browse1
			// 
			this.browse1.ActiveLecture = false;
			this.browse1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
			this.browse1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.browse1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.browse1.BClone = null;
			this.browse1.BCreer = null;
			this.browse1.BModifier = null;
			this.browse1.BSelect = null;
			this.browse1.BSupprimer = null;
			this.browse1.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.browse1.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.browse1.ColorGrille = System.Drawing.Color.LightGray;
			this.browse1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
			this.browse1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.browse1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
			this.browse1.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.browse1.FenetrePop = false;
			this.browse1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browse1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browse1.Location = new System.Drawing.Point(0, 319);
			this.browse1.Metro = false;
			this.browse1.Name = "browse1";
			this.browse1.SaisieBox = true;
			this.browse1.SelectNiveauTree = 0;
			this.browse1.Size = new System.Drawing.Size(412, 235);
			this.browse1.TabIndex = 0;
			this.browse1.TailleHeader = 20;
			this.browse1.Tailleligne = 18;
			this.browse1.TailleSupHeader = 20;
			this.browse1.Text = "browse1";
			this.browse1.TreeColumn = null;
			this.browse1.TypeFormSaisie = "";
			// 
			// saisieMonnaies1
			// 
			this.saisieMonnaies1.BackColor = System.Drawing.SystemColors.Control;
			this.saisieMonnaies1.Location = new System.Drawing.Point(0, 0);
			this.saisieMonnaies1.MaximumSize = new System.Drawing.Size(410, 313);
			this.saisieMonnaies1.MinimumSize = new System.Drawing.Size(410, 313);
			this.saisieMonnaies1.Name = "saisieMonnaies1";
			this.saisieMonnaies1.Size = new System.Drawing.Size(410, 313);
			this.saisieMonnaies1.TabIndex = 1;
			this.saisieMonnaies1.DataValidated += new System.EventHandler(this.saisieMonnaies1_DataValidated);
			this.saisieMonnaies1.EvValeurs += new System.EventHandler(this.saisieMonnaies1_EvValeurs);
			// 
			// RBAvengleNF525
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.saisieMonnaies1);
			this.Controls.Add(this.browse1);
			this.Name = "RBAvengleNF525";
			this.Size = new System.Drawing.Size(412, 557);
			this.Load += new System.EventHandler(this.RBAvengleNF525_Load);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
