/*
 * Shows and edits a memo for the control currently in context, as a floating tab panel. When the
 * panel becomes visible, ContextControlChanged takes the memo from a Browse (read-only) or from a
 * ClientsModif or MembreModif business object (editable), then forces read-only without the
 * required rights. ReturnControl writes the box text back to the business object. The _First flag
 * links the two: it gates loading in one and saving in the other.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Browse;
using IOLicence;
using LienSGBDM;
using VegaControl;

namespace Clients
{
	/// <summary>
	/// Description résumée de ListeMemo.
	/// </summary>
	public class ListeMemo : ObnoTor.FormFlottante.TabForm
	{
		private VTextBox vTextBox1;
		public bool memo_modified;
		/// <summary>
		/// Starts true and is reset whenever a Browse becomes the context. It turns false after any
		/// visible context change.
		/// </summary>
		private bool _First = true;

		public ListeMemo()
		{
			InitializeComponent();
		}
		

		public override void ContextControlChanged(Control ContextControl, bool IsVisible)
		{
			string Memo = "";
			if (IsVisible)
			{
				if (ContextControl is Browse.Browse)
				{
					Memo = (string)(ContextControl as Browse.Browse).GetCustomData(CSTCustomData.CurrentMemo);
					string currentref = (string)(ContextControl as Browse.Browse).ChampDeReference;
					vTextBox1.ReadOnly = true;
					_First = true;
				}

				if (ContextControl is ClientsModif)
				{
					Memo = (ContextControl as ClientsModif)._MetierClient.GetMembreMemo();
					vTextBox1.ReadOnly = false;
				}
				else if (ContextControl is MembreModif)
				{
					Memo = (ContextControl as MembreModif)._MetierMembre.GetMembreMemo();
					vTextBox1.ReadOnly = false;
				}
				if (Memo == null)
				{
					Memo = "";
				}
				// After a switch to ClientsModif or MembreModif with no Browse in between, the box
				// keeps its current text instead of reloading.
				if (_First)
				{
					// Splitting on both "\r\n" and '\n' keeps no '\r' at line ends inside each line.
					vTextBox1.Lines = Memo.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
				}

				
				// Read-only is forced unless the user holds every Rights_Military right, whatever
				// the context.
				if (!SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.Rights_Military))
				{
					vTextBox1.ReadOnly = true;
				}
							
				_First = false;
			}
		}

		private void vRichTextBox1_TextChanged(object sender, EventArgs e)
		{
			// Nothing in this class resets the flag to false.
			memo_modified = true;
		}

		/// <summary>
		/// Text is written back only after the panel has been shown once, so an unshown, empty box
		/// cannot overwrite the stored memo.
		/// </summary>
		public override void ReturnControl(Control ContextControl)
		{
			if (ContextControl is ClientsModif)
			{
				ClientsModif ClientModif = ContextControl as ClientsModif;
				if (!_First)
				{
					ClientModif._MetierClient.SetMembreMemo(vTextBox1.Text);
				}
			}
			else if (ContextControl is MembreModif)
			{
				MembreModif MembreModif = ContextControl as MembreModif;
				if (!_First)
				{
					MembreModif._MetierMembre.SetMembreMemo(vTextBox1.Text);
				}
			}
		}
		

		#region Code généré par le Concepteur de composants

		private void InitializeComponent()
		{
            this.vTextBox1 = new VegaControl.VTextBox();
            this.SuspendLayout();
            // 
            // vTextBox1
            // 
            this.vTextBox1.AcceptsReturn = true;
            this.vTextBox1.AcceptsTab = true;
            this.vTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vTextBox1.Location = new System.Drawing.Point(0, 0);
            this.vTextBox1.Multiline = true;
            this.vTextBox1.Name = "vTextBox1";
            this.vTextBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.vTextBox1.Size = new System.Drawing.Size(446, 159);
            this.vTextBox1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vTextBox1, "");
            this.vTextBox1.WordWrap = false;
            // 
            // ListeMemo
            // 
            this.Controls.Add(this.vTextBox1);
            this.FormHeight = 150;
            this.FormMinimumSize = new System.Drawing.Size(470, 150);
            this.FormSize = new System.Drawing.Size(470, 150);
            this.FormWidth = 470;
            this.Name = "ListeMemo";
            this.Size = new System.Drawing.Size(446, 159);
            this.Titre = "Memo";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		/// <summary>
		/// Whether the panel is active depends on the current user's AutorisationRGPDMemo setting.
		/// </summary>
		public override bool Actif
		{
			get
			{
				return Parametre.CurrentUser.Params.GetBool("AutorisationRGPDMemo");
			}
		}
	}
}
