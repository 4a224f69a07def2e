/*
 * A print-preview window that hosts a VPreviewControl and drives it from a bottom toolbar for
 * paging, zoom, printing, export, options and page pre-generation, plus a top panel built at run
 * time from a formatter's preview actions. CreatePreviewBox is the entry point: it builds the
 * form, gives the control its formatter, adds the action controls and then opens the form through
 * the window manager. Preview options are saved to and restored from the current user's settings
 * under NomDeSauveGarde through the save and load events. The page box counts pages from 1 while
 * the preview control counts them from 0, so each side converts when it talks to the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using VegaControl;
using VegaControl.Templates;

using VReport.Formaters;

using TemplateObjet;
using LoadResources;

namespace LienSGBDM.Impressions
{
	/// <summary>
	/// Description résumée de VPreviewWindow.
	/// </summary>
	public class VPreviewWindow : ObnoTor.VForm
	{
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private VPreviewControl vPreviewControl1;

		public VPreviewWindow()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();



			// Just before the form state is saved, the preview options are written as XML under
			// this form's save name with the key "Options".
			AvantSauvegardXml += delegate
			{
				Parametre.CurrentUser.ConfortParams.SetParam(NomDeSauveGarde, "Options", vPreviewControl1.Options.ToXml());
			};

			ApresLectureXml += delegate
			{
				// The default handed to GetParam is the XML of new options, so a user with no
				// saved entry gets default options.
				vPreviewControl1.Options = SerializableXml<VPreviewControl.SaveableOptions>.LoadFromXML((string)Parametre.CurrentUser.ConfortParams.GetParam(NomDeSauveGarde, "Options", 
					new VPreviewControl.SaveableOptions().ToXml()));
				// When loading gives back null, fresh default options are used so the control is
				// never left without options.
				if (vPreviewControl1.Options == null)
				{
					vPreviewControl1.Options = new VPreviewControl.SaveableOptions();
				}
			};

			// The action panel stays hidden until MaterializePreviewActions has actually added
			// controls to it.
			vPanelSpecPrev.Visible = false;
		}

		#region Gestion des contrôles spécifiques

		/// <summary>
		/// Lays out one label and one input per preview action, left to right, in the top panel.
		/// Example: the first label sits at x=3; if its width is 40, the stepper goes at x=43, and
		/// the next label starts at 43+50+3=96.
		/// </summary>
		public void MaterializePreviewActions(VReportFormater Formater)
		{
			// Layout is suspended while controls are added, and the finally block resumes it even
			// when an unsupported action throws.
			vPanelSpecPrev.SuspendLayout();
			try
			{
				if (Formater != null)
				{
					// One counter feeds both labels and inputs, so the tab order runs label,
					// input, label, input.
					int TabIndex = 0;

					int leftIndex;
					VLabel lab;

					leftIndex = 3;
					foreach (ReportFormaterPreviewAction pAction in Formater.PreviewActions)
					{
						Control ctrl = null;
						lab = new VLabel();
						lab.Text = pAction.Name;
						lab.AutoSize = true;
						lab.TabIndex = TabIndex++;
						lab.Location = new Point(leftIndex, 9);

						vPanelSpecPrev.Controls.Add(lab);

						leftIndex += lab.Width;

						//Type du contrôle
						if (pAction.Action == ReportFormaterPreviewAction.TypeAction.IntStepper)
						{
							// IntStepper is the only supported action type; any other type throws,
							// and controls added for earlier actions stay in the panel.
							VNumericUpDown numerica = new VNumericUpDown();
							ctrl = numerica;
							numerica.Width = 50;
							numerica.Location = new Point(leftIndex, 5);
							numerica.Tag = pAction;

							// ctrl is declared inside the loop, so each handler captures its own
							// stepper. The value is pushed to the action and the preview redrawn
							// only when it differs from the action's current value.
							numerica.ValueChanged += delegate
							{
								VNumericUpDown vNumeric = (VNumericUpDown)ctrl;
								ReportFormaterPreviewAction pAct = (ReportFormaterPreviewAction)vNumeric.Tag;
								if ((int)pAct.GetValue() != vNumeric.ValueInt)
								{
									pAct.SetValue(vNumeric.ValueInt);
									vPreviewControl1.InvalidatePreview();
								}
							};

							// Validated repeats the ValueChanged check, so a value the user typed
							// is also applied when focus leaves the box.
							numerica.Validated += delegate
							{
								VNumericUpDown vNumeric = (VNumericUpDown)ctrl;
								ReportFormaterPreviewAction pAct = (ReportFormaterPreviewAction)vNumeric.Tag;
								if ((int)pAct.GetValue() != vNumeric.ValueInt)
								{
									pAct.SetValue(vNumeric.ValueInt);
									vPreviewControl1.InvalidatePreview();
								}
							};

							// The initial value is set after the handlers are attached. It already
							// equals the action's value, so the check stops a needless redraw.
							numerica.ValueInt = (int)pAction.GetValue();
						}
						else
						{
							throw new NotSupportedException(LoadPack.StringFormat("Type «{0}» non supporté dans les actions de prévisualisation !",
								pAction.Action.ToString()));
						}

						// With no TestMethod the input is always enabled; otherwise TestMethod's
						// result decides whether it is enabled.
						if (pAction.TestMethod != null)
						{
							if (pAction.TestMethod())
							{
								ctrl.Enabled = true;
							}
							else
							{
								ctrl.Enabled = false;
							}
						}
						else
						{
							ctrl.Enabled = true;
						}

						ctrl.TabIndex = TabIndex++;

						vPanelSpecPrev.Controls.Add(ctrl);

						vToolTip.SetToolTip(ctrl, pAction.Name);

						leftIndex += ctrl.Width + 3;
					}

					// If the formatter has no preview actions, nothing is added and the panel
					// stays hidden.
					if (vPanelSpecPrev.Controls.Count > 0)
					{
						vPanelSpecPrev.Visible = true;
					}
					else
					{
						vPanelSpecPrev.Visible = false;
					}
				}
				else
				{
					vPanelSpecPrev.Visible = false;
				}
			}
			finally
			{
				vPanelSpecPrev.ResumeLayout();
			}
		}
		#endregion

		#region Création de la boite de "Prévisualisation"
		/// <summary>
		/// Formater must not be null because GetName is called on it. A formatter that is not a
		/// PrintableFormater reaches MaterializePreviewActions as null, which only hides the action
		/// panel.
		/// </summary>
		public static VPreviewWindow CreatePreviewBox(IPrintableFormater Formater)
		{
			VPreviewWindow PreviewForm = new VPreviewWindow();

			PreviewForm.Text = Formater.GetName(LoadPack.CurrentCulture);

			PreviewForm.vPreviewControl1.Formater = Formater;
			PreviewForm.MaterializePreviewActions(Formater as PrintableFormater);

			ObnoTor.WindowsManager.Manager.Open(null, PreviewForm);

			return PreviewForm;
		}
		#endregion

		#region Code généré par le Concepteur Windows Form
		#region vButtonTemplate1_Click
		//******************************
		//Fermer
		//******************************
		private void vButtonTemplate1_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		#endregion

		#region vButtonImpr_Click
		//******************************
		//Imprimer
		//******************************
		private void vButtonImpr_Click(object sender, System.EventArgs e)
		{
			vPreviewControl1.AskPrint();
		}
		#endregion

		private VNumericUpDown vNumericUpDownNoPage;
		private VButton vButtonPageEnd;
		private VButton vButtonPageNext;
		private VButton vButtonPageBack;
		private VButtonTemplate vButtonTemplate1;
		private VButton vButtonImpr;
		private VLabel vLabelNoPage;
		private VButton vButtonPageStart;

		private void vNumericUpDownNoPage_ValueChanged(object sender, EventArgs e)
		{
			// Converts the page shown in the box, counted from 1, into the control's page index,
			// counted from 0. For example, showing 3 asks for page index 2.
			vPreviewControl1.SetToPage(vNumericUpDownNoPage.ValueInt - 1);
		}

		private VPanel vPanelBordure;

		private void vButtonPageStart_Click(object sender, EventArgs e)
		{
			vPreviewControl1.SetToPage(0);
		}

		private void vButtonPageBack_Click(object sender, EventArgs e)
		{
			vPreviewControl1.SetToPage(vPreviewControl1.CurrentPage - 1);
		}

		private void vButtonPageNext_Click(object sender, EventArgs e)
		{
			vPreviewControl1.SetToPage(vPreviewControl1.CurrentPage + 1);
		}

		private void vButtonPageEnd_Click(object sender, EventArgs e)
		{
			// The last page has index LengthPage - 1.
			vPreviewControl1.SetToPage(vPreviewControl1.LengthPage - 1);
		}

		private VPanel vPanel1;
		private VCheckBox vCheckBoxTGN;
		private VButton vButtonExport;

		private void vPreviewControl1_AfterRefresh(object sender, EventArgs e)
		{
			// BeginInvoke queues UpdatePage on the form's UI thread instead of running it inside
			// the refresh callback.
			BeginInvoke(new ThreadStart(UpdatePage));
		}

		/// <summary>
		/// Shows the page count as "/ N" and caps the page box at N. For example, if 12 was shown
		/// and a refresh gives 8 pages, the box goes back to 1.
		/// </summary>
		private void UpdatePage()
		{
			int lengthPage = vPreviewControl1.LengthPage;

			vLabelNoPage.Text = "/ " + lengthPage.ToString();
			vNumericUpDownNoPage.Maximum = lengthPage;

			if (vNumericUpDownNoPage.ValueInt > lengthPage) vNumericUpDownNoPage.ValueInt = 1;
		}

		private void vPreviewControl1_ChangeCurrentPage(object sender, EventArgs e)
		{
			// Converts the control's page index, counted from 0, back to the number shown in the
			// box, counted from 1.
			vNumericUpDownNoPage.ValueInt = vPreviewControl1.CurrentPage + 1;
		}

		private void vCheckBoxTGN_CheckedChanged(object sender, System.EventArgs e)
		{
			vPreviewControl1.PreGeneratePages = ((VCheckBox)sender).Checked;
		}

		private void vButtonExport_Click(object sender, System.EventArgs e)
		{
			// PDF export is always offered, and CSV export only when the control supports it. An
			// empty file name from ChooseFileExport means the user cancelled, so nothing is
			// exported.
			List<VegaControl.VMenuItem> vmList = new List<VegaControl.VMenuItem>();

			VMenuItem vmi = new VMenuItem(LoadPack.Translate("Fichier PDF"));
			vmi.Click += delegate
			{
				string fname = vPreviewControl1.ChooseFileExport("pdf", LoadPack.Translate("Fichier Portable d'Adobe"));
				if (fname != "")
				{
					vPreviewControl1.ExportToPDF(fname);
				}
			};
			vmList.Add(vmi);

			if (vPreviewControl1.SupportCSVExportation())
			{
				vmi = new VMenuItem(LoadPack.Translate("Fichier CSV"));
				vmi.Click += delegate
				{
					string fname = vPreviewControl1.ChooseFileExport("csv", LoadPack.Translate("Fichier CSV"));
					if (fname != "")
					{
						vPreviewControl1.ExportToCSV(fname);
					}
				};
				vmList.Add(vmi);
			}

			if (vmList.Count > 0)
			{
				VContextMenu vmenu = new VContextMenu();
				vmenu.MenuItems.AddRange(vmList.ToArray());
				vmenu.Show(vButtonExport, new Point(0, vButtonExport.Height));

			}


		}

		private VPanel vPanelSpecPrev;
		private VButton vButtonOpt;

		private void vButtonOpt_Click(object sender, EventArgs e)
		{
			vPreviewControl1.ShowMenuOptions(vButtonOpt, new Point(0, 0));
		}
		
		private VButton vButtonOut;
		private VButton vButtonIn;

		private void vButtonIn_Click(object sender, EventArgs e)
		{
			vPreviewControl1.ZoomIn();
		}

		private void vButtonOut_Click(object sender, EventArgs e)
		{
			vPreviewControl1.ZoomOut();
		}

		/// <summary>
		/// The keypad + and - keys zoom in and out; returning true consumes them, and every other
		/// key goes on to the base handling.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Add:
					vPreviewControl1.ZoomIn();
					return true;
				case Keys.Subtract:
					vPreviewControl1.ZoomOut();
					return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			VPreviewControl.SaveableOptions vPreviewWindowOptions1 = new VPreviewControl.SaveableOptions();
			this.vNumericUpDownNoPage = new VegaControl.VNumericUpDown();
			this.vButtonPageEnd = new VegaControl.VButton();
			this.vButtonPageNext = new VegaControl.VButton();
			this.vButtonPageBack = new VegaControl.VButton();
			this.vButtonTemplate1 = new VegaControl.Templates.VButtonTemplate();
			this.vButtonImpr = new VegaControl.VButton();
			this.vLabelNoPage = new VegaControl.VLabel();
			this.vButtonPageStart = new VegaControl.VButton();
			this.vPanelBordure = new VegaControl.VPanel();
			this.vPreviewControl1 = new VPreviewControl();
			this.vPanel1 = new VegaControl.VPanel();
			this.vButtonOut = new VegaControl.VButton();
			this.vButtonIn = new VegaControl.VButton();
			this.vButtonOpt = new VegaControl.VButton();
			this.vButtonExport = new VegaControl.VButton();
			this.vCheckBoxTGN = new VegaControl.VCheckBox();
			this.vPanelSpecPrev = new VegaControl.VPanel();
			this.vPanelBordure.SuspendLayout();
			this.vPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// vNumericUpDownNoPage
			// 
			this.vNumericUpDownNoPage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vNumericUpDownNoPage.BackColor = System.Drawing.SystemColors.Window;
			this.vNumericUpDownNoPage.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vNumericUpDownNoPage.Location = new System.Drawing.Point(239, 5);
			this.vNumericUpDownNoPage.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.vNumericUpDownNoPage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.vNumericUpDownNoPage.Name = "vNumericUpDownNoPage";
			this.vNumericUpDownNoPage.Size = new System.Drawing.Size(62, 23);
			this.vNumericUpDownNoPage.TabIndex = 18;
			this.vNumericUpDownNoPage.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.vToolTip.SetToolTip(this.vNumericUpDownNoPage, "");
			this.vNumericUpDownNoPage.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.vNumericUpDownNoPage.ValueChanged += new System.EventHandler(this.vNumericUpDownNoPage_ValueChanged);
			// 
			// vButtonPageEnd
			// 
			this.vButtonPageEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonPageEnd.IconSize = 32;
			this.vButtonPageEnd.ImageFromIconPack = "sqlpc_fast";
			this.vButtonPageEnd.Location = new System.Drawing.Point(406, 5);
			this.vButtonPageEnd.MultiLineLabel = true;
			this.vButtonPageEnd.Name = "vButtonPageEnd";
			this.vButtonPageEnd.Size = new System.Drawing.Size(32, 23);
			this.vButtonPageEnd.TabIndex = 17;
			this.vToolTip.SetToolTip(this.vButtonPageEnd, "");
			this.vButtonPageEnd.UseVisualStyleBackColor = true;
			this.vButtonPageEnd.Click += new System.EventHandler(this.vButtonPageEnd_Click);
			// 
			// vButtonPageNext
			// 
			this.vButtonPageNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonPageNext.IconSize = 32;
			this.vButtonPageNext.ImageFromIconPack = "sqlpc_play";
			this.vButtonPageNext.Location = new System.Drawing.Point(368, 5);
			this.vButtonPageNext.MultiLineLabel = true;
			this.vButtonPageNext.Name = "vButtonPageNext";
			this.vButtonPageNext.Size = new System.Drawing.Size(32, 23);
			this.vButtonPageNext.TabIndex = 16;
			this.vToolTip.SetToolTip(this.vButtonPageNext, "");
			this.vButtonPageNext.UseVisualStyleBackColor = true;
			this.vButtonPageNext.Click += new System.EventHandler(this.vButtonPageNext_Click);
			// 
			// vButtonPageBack
			// 
			this.vButtonPageBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonPageBack.IconSize = 32;
			this.vButtonPageBack.ImageFromIconPack = "sqlpc_back";
			this.vButtonPageBack.Location = new System.Drawing.Point(201, 5);
			this.vButtonPageBack.MultiLineLabel = true;
			this.vButtonPageBack.Name = "vButtonPageBack";
			this.vButtonPageBack.Size = new System.Drawing.Size(32, 23);
			this.vButtonPageBack.TabIndex = 15;
			this.vToolTip.SetToolTip(this.vButtonPageBack, "");
			this.vButtonPageBack.UseVisualStyleBackColor = true;
			this.vButtonPageBack.Click += new System.EventHandler(this.vButtonPageBack_Click);
			// 
			// vButtonTemplate1
			// 
			this.vButtonTemplate1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonTemplate1.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Fermer;
			this.vButtonTemplate1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButtonTemplate1.IconSize = 32;
			this.vButtonTemplate1.Image = null;
			this.vButtonTemplate1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplate1.ImageFromIconPack = "Fermer";
			this.vButtonTemplate1.Location = new System.Drawing.Point(693, 5);
			this.vButtonTemplate1.MultiLineLabel = true;
			this.vButtonTemplate1.Name = "vButtonTemplate1";
			this.vButtonTemplate1.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplate1.TabIndex = 12;
			this.vButtonTemplate1.Text = "&Fermer";
			this.vToolTip.SetToolTip(this.vButtonTemplate1, "Ferme la fenêtre");
			this.vButtonTemplate1.UseVisualStyleBackColor = true;
			this.vButtonTemplate1.Click += new System.EventHandler(this.vButtonTemplate1_Click);
			// 
			// vButtonImpr
			// 
			this.vButtonImpr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonImpr.IconSize = 32;
			this.vButtonImpr.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonImpr.ImageFromIconPack = "imprimer";
			this.vButtonImpr.Location = new System.Drawing.Point(612, 5);
			this.vButtonImpr.MultiLineLabel = true;
			this.vButtonImpr.Name = "vButtonImpr";
			this.vButtonImpr.Size = new System.Drawing.Size(75, 23);
			this.vButtonImpr.TabIndex = 13;
			this.vButtonImpr.Text = "&Imprimer";
			this.vToolTip.SetToolTip(this.vButtonImpr, "");
			this.vButtonImpr.UseVisualStyleBackColor = true;
			this.vButtonImpr.Click += new System.EventHandler(this.vButtonImpr_Click);
			// 
			// vLabelNoPage
			// 
			this.vLabelNoPage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vLabelNoPage.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelNoPage.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelNoPage.Location = new System.Drawing.Point(307, 8);
			this.vLabelNoPage.Name = "vLabelNoPage";
			this.vLabelNoPage.Size = new System.Drawing.Size(55, 16);
			this.vLabelNoPage.TabIndex = 19;
			this.vLabelNoPage.Text = "/ 1";
			this.vLabelNoPage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.vToolTip.SetToolTip(this.vLabelNoPage, "");
			// 
			// vButtonPageStart
			// 
			this.vButtonPageStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonPageStart.IconSize = 32;
			this.vButtonPageStart.ImageFromIconPack = "sqlpc_slow";
			this.vButtonPageStart.Location = new System.Drawing.Point(163, 5);
			this.vButtonPageStart.MultiLineLabel = true;
			this.vButtonPageStart.Name = "vButtonPageStart";
			this.vButtonPageStart.Size = new System.Drawing.Size(32, 23);
			this.vButtonPageStart.TabIndex = 14;
			this.vToolTip.SetToolTip(this.vButtonPageStart, "");
			this.vButtonPageStart.UseVisualStyleBackColor = true;
			this.vButtonPageStart.Click += new System.EventHandler(this.vButtonPageStart_Click);
			// 
			// vPanelBordure
			// 
			this.vPanelBordure.BackColor = System.Drawing.SystemColors.Control;
			this.vPanelBordure.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.vPanelBordure.Controls.Add(this.vPreviewControl1);
			this.vPanelBordure.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vPanelBordure.Location = new System.Drawing.Point(0, 38);
			this.vPanelBordure.Name = "vPanelBordure";
			this.vPanelBordure.Size = new System.Drawing.Size(772, 228);
			this.vPanelBordure.TabIndex = 20;
			this.vToolTip.SetToolTip(this.vPanelBordure, "");
			// 
			// vPreviewControl1
			// 
			this.vPreviewControl1.BackColor = System.Drawing.SystemColors.Control;
			this.vPreviewControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vPreviewControl1.Formater = null;
			this.vPreviewControl1.Location = new System.Drawing.Point(0, 0);
			this.vPreviewControl1.Name = "vPreviewControl1";
			this.vPreviewControl1.Options = vPreviewWindowOptions1;
			this.vPreviewControl1.PreGeneratePages = false;
			this.vPreviewControl1.Size = new System.Drawing.Size(768, 224);
			this.vPreviewControl1.TabIndex = 0;
			this.vToolTip.SetToolTip(this.vPreviewControl1, "");
			this.vPreviewControl1.AfterRefresh += new System.EventHandler(this.vPreviewControl1_AfterRefresh);
			this.vPreviewControl1.ChangeCurrentPage += new System.EventHandler(this.vPreviewControl1_ChangeCurrentPage);
			// 
			// vPanel1
			// 
			this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
			this.vPanel1.Controls.Add(this.vButtonOut);
			this.vPanel1.Controls.Add(this.vButtonIn);
			this.vPanel1.Controls.Add(this.vButtonOpt);
			this.vPanel1.Controls.Add(this.vButtonExport);
			this.vPanel1.Controls.Add(this.vCheckBoxTGN);
			this.vPanel1.Controls.Add(this.vButtonTemplate1);
			this.vPanel1.Controls.Add(this.vButtonImpr);
			this.vPanel1.Controls.Add(this.vLabelNoPage);
			this.vPanel1.Controls.Add(this.vNumericUpDownNoPage);
			this.vPanel1.Controls.Add(this.vButtonPageEnd);
			this.vPanel1.Controls.Add(this.vButtonPageBack);
			this.vPanel1.Controls.Add(this.vButtonPageNext);
			this.vPanel1.Controls.Add(this.vButtonPageStart);
			this.vPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.vPanel1.Location = new System.Drawing.Point(0, 266);
			this.vPanel1.Name = "vPanel1";
			this.vPanel1.Size = new System.Drawing.Size(772, 34);
			this.vPanel1.TabIndex = 21;
			this.vToolTip.SetToolTip(this.vPanel1, "");
			// 
			// vButtonOut
			// 
			this.vButtonOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonOut.IconSize = 32;
			this.vButtonOut.ImageFromIconPack = "sqlpc_zoom_out";
			this.vButtonOut.Location = new System.Drawing.Point(79, 5);
			this.vButtonOut.MultiLineLabel = true;
			this.vButtonOut.Name = "vButtonOut";
			this.vButtonOut.Size = new System.Drawing.Size(32, 23);
			this.vButtonOut.TabIndex = 24;
			this.vToolTip.SetToolTip(this.vButtonOut, "");
			this.vButtonOut.UseVisualStyleBackColor = true;
			this.vButtonOut.Click += new System.EventHandler(this.vButtonOut_Click);
			// 
			// vButtonIn
			// 
			this.vButtonIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonIn.IconSize = 32;
			this.vButtonIn.ImageFromIconPack = "sqlpc_zoom_in";
			this.vButtonIn.Location = new System.Drawing.Point(113, 5);
			this.vButtonIn.MultiLineLabel = true;
			this.vButtonIn.Name = "vButtonIn";
			this.vButtonIn.Size = new System.Drawing.Size(32, 23);
			this.vButtonIn.TabIndex = 23;
			this.vToolTip.SetToolTip(this.vButtonIn, "");
			this.vButtonIn.UseVisualStyleBackColor = true;
			this.vButtonIn.Click += new System.EventHandler(this.vButtonIn_Click);
			// 
			// vButtonOpt
			// 
			this.vButtonOpt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonOpt.IconSize = 32;
			this.vButtonOpt.ImageFromIconPack = null;
			this.vButtonOpt.Location = new System.Drawing.Point(7, 5);
			this.vButtonOpt.MultiLineLabel = true;
			this.vButtonOpt.Name = "vButtonOpt";
			this.vButtonOpt.Size = new System.Drawing.Size(66, 23);
			this.vButtonOpt.TabIndex = 22;
			this.vButtonOpt.Text = "&Options";
			this.vToolTip.SetToolTip(this.vButtonOpt, "");
			this.vButtonOpt.UseVisualStyleBackColor = true;
			this.vButtonOpt.Click += new System.EventHandler(this.vButtonOpt_Click);
			// 
			// vButtonExport
			// 
			this.vButtonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonExport.IconSize = 32;
			this.vButtonExport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonExport.ImageFromIconPack = "pdf";
			this.vButtonExport.Location = new System.Drawing.Point(545, 5);
			this.vButtonExport.MultiLineLabel = true;
			this.vButtonExport.Name = "vButtonExportToPdf";
			this.vButtonExport.Size = new System.Drawing.Size(61, 23);
			this.vButtonExport.TabIndex = 21;
			this.vButtonExport.Text = "Export.";
			this.vToolTip.SetToolTip(this.vButtonExport, "Exporter au format PDF ou CSV");
			this.vButtonExport.UseVisualStyleBackColor = true;
			this.vButtonExport.Click += new System.EventHandler(this.vButtonExport_Click);
			// 
			// vCheckBoxTGN
			// 
			this.vCheckBoxTGN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vCheckBoxTGN.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckBoxTGN.ImageFromIconPack = null;
			this.vCheckBoxTGN.Location = new System.Drawing.Point(449, 9);
			this.vCheckBoxTGN.Name = "vCheckBoxTGN";
			this.vCheckBoxTGN.Size = new System.Drawing.Size(90, 17);
			this.vCheckBoxTGN.TabIndex = 20;
			this.vCheckBoxTGN.Text = "Prégénérer";
			this.vToolTip.SetToolTip(this.vCheckBoxTGN, "Générer toutes les pages de l\'édition pour une meilleure consultation");
			this.vCheckBoxTGN.UseVisualStyleBackColor = true;
			this.vCheckBoxTGN.CheckedChanged += new System.EventHandler(this.vCheckBoxTGN_CheckedChanged);
			// 
			// vPanelSpecPrev
			// 
			this.vPanelSpecPrev.BackColor = System.Drawing.SystemColors.Control;
			this.vPanelSpecPrev.Dock = System.Windows.Forms.DockStyle.Top;
			this.vPanelSpecPrev.Location = new System.Drawing.Point(0, 0);
			this.vPanelSpecPrev.Name = "vPanelSpecPrev";
			this.vPanelSpecPrev.Padding = new System.Windows.Forms.Padding(7);
			this.vPanelSpecPrev.Size = new System.Drawing.Size(772, 38);
			this.vPanelSpecPrev.TabIndex = 22;
			this.vToolTip.SetToolTip(this.vPanelSpecPrev, "");
			this.vPanelSpecPrev.Visible = false;
			// 
			// VPreviewWindow
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(772, 300);
			this.Controls.Add(this.vPanelBordure);
			this.Controls.Add(this.vPanel1);
			this.Controls.Add(this.vPanelSpecPrev);
			this.MinimumSize = new System.Drawing.Size(780, 332);
			this.Name = "VPreviewWindow";
			this.NomDeSauveGarde = "PreviewWindow";
			this.Text = "Fenêtre de prévisualisation";
			this.vToolTip.SetToolTip(this, "");
			this.vPanelBordure.ResumeLayout(false);
			this.vPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
