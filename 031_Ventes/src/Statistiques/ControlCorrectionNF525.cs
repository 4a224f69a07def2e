/*
 * Collects the settings for automatic correction of negative stock: a method from an enum combo
 * box, an optional sub-family code that sales on unknown codes are moved to, an ordered store
 * selection, and a day-closing checkbox. The constructor narrows the methods offered according to
 * the user profile and the licence. Choosing a method enables or disables the other fields. The
 * host reads the settings through the properties, calls GeneListe to fill the store list, calls
 * CheckValidate before accepting, then calls CloseCheck.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using AvControl;
using ObnoTor;
using AvTextBox;
using IOLicence;
using LienSGBDM;
using Parametre;
using VegaControl;

namespace Ventes.Statistiques
{
	public class ControlCorrectionNF525 : VUserControl
	{
		private VCtrlHotSpot _CtrlHotSpot;

		private IContainer components;

		private VLabel vLabel1;

		private AvComboBoxEnum avAction;

		private VCheckBox vCheckRfs;

		private AvRechFile avRechRFS;

		private AvMagOrdre avMagOrdre1;

		private VLabel vLabel2;

		private VTooltip vTooltip1;

		private VCheckBox vCloture;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public DalvaFen.ParameCaisse.TOptionAuto OptionAuto
		{
			get
			{
				// Unboxing a null SelectedItem throws, so read this only once a method is
				// selected.
				return (DalvaFen.ParameCaisse.TOptionAuto)avAction.SelectedItem;
			}
			set
			{
				// Any exception raised by setting the selection is swallowed, so this setter never
				// throws.
				try
				{
					avAction.SelectedItem = value;
				}
				catch
				{
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public List<AvMagOrdre.DonneeMag> ListMagasin
		{
			get
			{
				return avMagOrdre1.ListeMagasin;
			}
			set
			{
				avMagOrdre1.ListeMagasin = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool CheckRFS
		{
			get
			{
				return vCheckRfs.Checked;
			}
			set
			{
				vCheckRfs.Checked = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public string No_Sous_Famille
		{
			get
			{
				return avRechRFS.Choix;
			}
			set
			{
				avRechRFS.Choix = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool CheckCloture
		{
			get
			{
				// The checkbox is disabled for the Root profile, so it reads as false there even
				// when ticked.
				if (!vCloture.Enabled)
				{
					return false;
				}
				return vCloture.Checked;
			}
			set
			{
				vCloture.Checked = value;
			}
		}

		public ControlCorrectionNF525()
		{
			InitializeComponent();
			// At design time no user or licence is queried.
			if (!Params.DesignMode)
			{
				// Root, Directeur and Administratif profiles get Filter with Off only. For other
				// profiles, when the licence allows at most one store, the store list and its
				// label are hidden and Filter gets Off and ModifierSeul.
				if (SGBDM.Replicateur.CurrentUser.ProfilToken == TokenKind.Root || SGBDM.Replicateur.CurrentUser.ProfilToken == TokenKind.Directeur || SGBDM.Replicateur.CurrentUser.ProfilToken == TokenKind.Administratif)
				{
					avAction.Filter(DalvaFen.ParameCaisse.TOptionAuto.Off);
				}
				else if (SGBDM.Replicateur.CurrentLicence.Magasins <= 1)
				{
					vLabel2.Visible = (avMagOrdre1.Visible = false);
					avAction.Filter(DalvaFen.ParameCaisse.TOptionAuto.Off, DalvaFen.ParameCaisse.TOptionAuto.ModifierSeul);
				}
				if (SGBDM.Replicateur.CurrentUser.ProfilToken == TokenKind.Root)
				{
					vCloture.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Also wired to EnabledChanged, so the code search field is enabled only while the
		/// checkbox is both checked and enabled.
		/// </summary>
		private void vCheckRfs_CheckedChanged(object sender, EventArgs e)
		{
			if (vCheckRfs.Checked)
			{
				if (vCheckRfs.Enabled)
				{
					avRechRFS.Enabled = true;
					return;
				}
			}
			avRechRFS.Enabled = false;
		}

		/// <summary>
		/// Returns true when a problem was found, not when the input is valid. Any earlier
		/// highlight is closed first.
		/// </summary>
		public bool CheckValidate()
		{
			if (_CtrlHotSpot != null)
			{
				_CtrlHotSpot.Close();
			}
			_CtrlHotSpot = null;
			bool result = false;
			if (CheckRFS)
			{
				// A code that does not exist fails without a highlight. The code "16384" fails
				// with a highlight on the search field.
				if (!avRechRFS.CheckMustExist(true))
				{
					result = true;
				}
				else if (avRechRFS.Choix == "16384")
				{
					_CtrlHotSpot = new VCtrlHotSpot(avRechRFS, 150994945);
					result = true;
				}
			}
			// Every method except ModifierSeul and Off needs at least one checked store. An empty
			// list leaves flag true and fails.
			if ((DalvaFen.ParameCaisse.TOptionAuto)avAction.SelectedItem != DalvaFen.ParameCaisse.TOptionAuto.ModifierSeul && (DalvaFen.ParameCaisse.TOptionAuto)avAction.SelectedItem != DalvaFen.ParameCaisse.TOptionAuto.Off)
			{
				List<AvMagOrdre.DonneeMag> get_ListMagasin = ListMagasin;
				bool flag = true;
				foreach (AvMagOrdre.DonneeMag item in get_ListMagasin)
				{
					if (item.Check)
					{
						flag = false;
						break;
					}
				}
				if (flag)
				{
					_CtrlHotSpot = new VCtrlHotSpot(avMagOrdre1, 150994985);
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Dismisses the highlight left open by CheckValidate.
		/// </summary>
		public void CloseCheck()
		{
			if (_CtrlHotSpot != null)
			{
				_CtrlHotSpot.Close();
			}
			_CtrlHotSpot = null;
		}

		private void avAction_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Valider and any method outside the listed cases enable both the store list and the
			// code option. ModifierSeul enables only the code option, and Off disables both.
			switch ((DalvaFen.ParameCaisse.TOptionAuto)avAction.SelectedItem)
			{
			case DalvaFen.ParameCaisse.TOptionAuto.Off:
				avMagOrdre1.Enabled = false;
				vCheckRfs.Enabled = false;
				break;
			case DalvaFen.ParameCaisse.TOptionAuto.Valider:
				avMagOrdre1.Enabled = true;
				vCheckRfs.Enabled = true;
				break;
			case DalvaFen.ParameCaisse.TOptionAuto.ModifierSeul:
				avMagOrdre1.Enabled = false;
				vCheckRfs.Enabled = true;
				break;
			default:
				avMagOrdre1.Enabled = true;
				vCheckRfs.Enabled = true;
				break;
			}
		}

		public void GeneListe()
		{
			avMagOrdre1.GeneListe();
		}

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

		/// <summary>
		/// The code checkbox, the search field and the store list start disabled until a method is
		/// selected.
		/// </summary>
		private void InitializeComponent()
		{
			vLabel1 = new VLabel();
			avAction = new AvComboBoxEnum();
			vCheckRfs = new VCheckBox();
			avRechRFS = new AvRechFile();
			avMagOrdre1 = new AvMagOrdre();
			vLabel2 = new VLabel();
			vTooltip1 = new VTooltip();
			vCloture = new VCheckBox();
			SuspendLayout();
			vLabel1.AutoSize = true;
			vLabel1.BackColor = System.Drawing.SystemColors.Control;
			vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			vLabel1.Location = new System.Drawing.Point(3, 6);
			vLabel1.Name = "vLabel1";
			vLabel1.Size = new System.Drawing.Size(215, 13);
			vLabel1.TabIndex = 0;
			vLabel1.Text = "&Méthode d'auto correction des stocks négatifs";
			vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			vTooltip1.SetToolTip(vLabel1, "");
			avAction.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
			avAction.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			avAction.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			avAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			avAction.DropDownWidth = 328;
			avAction.Enumeration = "DalvaFen.ParameCaisse+TOptionAuto,DalvaFen";
			avAction.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			avAction.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			avAction.FormattingEnabled = true;
			avAction.Location = new System.Drawing.Point(246, 3);
			avAction.Name = "avAction";
			avAction.Size = new System.Drawing.Size(213, 21);
			avAction.TabIndex = 1;
			vTooltip1.SetToolTip(avAction, "");
			avAction.SelectedIndexChanged += avAction_SelectedIndexChanged;
			vCheckRfs.BackColor = System.Drawing.SystemColors.Control;
			vCheckRfs.Enabled = false;
			vCheckRfs.ImageFromIconPack = null;
			vCheckRfs.Location = new System.Drawing.Point(6, 30);
			vCheckRfs.Name = "vCheckRfs";
			vCheckRfs.Size = new System.Drawing.Size(234, 34);
			vCheckRfs.TabIndex = 2;
			vCheckRfs.Text = "&Transformer les ventes en code inexistant en ventes de la sous-famille de :";
			vTooltip1.SetToolTip(vCheckRfs, "");
			vCheckRfs.UseVisualStyleBackColor = true;
			vCheckRfs.CheckedChanged += vCheckRfs_CheckedChanged;
			vCheckRfs.EnabledChanged += vCheckRfs_CheckedChanged;
			avRechRFS.BackColor = System.Drawing.SystemColors.Control;
			avRechRFS.Enabled = false;
			avRechRFS.FormSize = new System.Drawing.Size(0, 0);
			avRechRFS.IgnoreRef = "";
			avRechRFS.Location = new System.Drawing.Point(246, 37);
			avRechRFS.Name = "avRechRFS";
			avRechRFS.Size = new System.Drawing.Size(213, 21);
			avRechRFS.TabIndex = 3;
			avRechRFS.TableToUse = AvRechFile.table.CodeFamille;
			vTooltip1.SetToolTip(avRechRFS, "");
			avMagOrdre1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			avMagOrdre1.BackColor = System.Drawing.SystemColors.Control;
			avMagOrdre1.Enabled = false;
			avMagOrdre1.Location = new System.Drawing.Point(0, 106);
			avMagOrdre1.Name = "avMagOrdre1";
			avMagOrdre1.Size = new System.Drawing.Size(464, 239);
			avMagOrdre1.TabIndex = 6;
			vTooltip1.SetToolTip(avMagOrdre1, "");
			vLabel2.AutoSize = true;
			vLabel2.BackColor = System.Drawing.SystemColors.Control;
			vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			vLabel2.Location = new System.Drawing.Point(3, 90);
			vLabel2.Name = "vLabel2";
			vLabel2.Size = new System.Drawing.Size(292, 13);
			vLabel2.TabIndex = 5;
			vLabel2.Text = "&Ordre de priorité et sélection des magasins pour les transferts";
			vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			vTooltip1.SetToolTip(vLabel2, "");
			vTooltip1.AutoPopDelay = 5000;
			vTooltip1.ToolTipTitle = "";
			vTooltip1.UseAnimation = true;
			vCloture.AutoSize = true;
			vCloture.BackColor = System.Drawing.SystemColors.Control;
			vCloture.ImageFromIconPack = null;
			vCloture.Location = new System.Drawing.Point(6, 70);
			vCloture.Name = "vCloture";
			vCloture.Size = new System.Drawing.Size(287, 17);
			vCloture.TabIndex = 8;
			vCloture.Text = "Clôturer les journées de ventes entièrement mises à jour";
			vTooltip1.SetToolTip(vCloture, "Clôturer les journées de ventes entièrement mises à jour");
			vCloture.UseVisualStyleBackColor = true;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(vCloture);
			base.Controls.Add(vLabel2);
			base.Controls.Add(avMagOrdre1);
			base.Controls.Add(avRechRFS);
			base.Controls.Add(vCheckRfs);
			base.Controls.Add(avAction);
			base.Controls.Add(vLabel1);
			base.Name = "ControlCorrectionNF525";
			base.Size = new System.Drawing.Size(464, 345);
			vTooltip1.SetToolTip(this, "");
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
